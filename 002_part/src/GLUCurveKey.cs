/*
 * Stores one curve key: a time/value pair held both as two floats and as a Vector2, plus in and
 * out tangent vectors and a tangent mode. The property setters keep the floats and the vector in
 * step. ToString writes "(time, value, inTangent, outTangent, mode)" in invariant culture, and the
 * string constructor reads that same shape back field by field. Equality compares tangents, time,
 * value and mode.
 */
using UnityEngine;
using System.Globalization;

public struct GLUCurveKey
{
	float _time;
	float _value;
	/// <summary>
	/// Mirror of _time (x) and _value (y); each setter of time, value and timeValue updates both
	/// sides so they stay matched.
	/// </summary>
	Vector2 _timeValue;
	public Vector2 outTangent;
	public Vector2 inTangent;
	GLUTangentMode _tangentMode;		// mode of the tangent
	
	public float time
	{
		get { return _time;}
		set {	_time = value;
				_timeValue.x = _time;
		}
	}
	public float value
	{
		get {return _value;}
		set {	_value = value;
				_timeValue.y = value;
		}
	}
	public Vector2 timeValue
	{
		get { return _timeValue;}
		// When the vector is unchanged the floats already match it, so the assignment is skipped.
		set {	if (_timeValue!=value)
				{	_timeValue = value;
					_value = value.y;
					_time = value.x;
				}
		}
	}

	public GLUTangentMode tangentMode
	{
		get {return _tangentMode;}
		set {_tangentMode = value;}
	}
		
	public GLUCurveKey(float time, float value, Vector2 inTangent, Vector2 outTangent, GLUTangentMode tangentMode)
	{
		_time = time;
		_value = value;
		_timeValue = new Vector2 (_time, _value);
		this.inTangent = inTangent;
		this.outTangent = outTangent;
		_tangentMode = tangentMode;
	}
	
	public override string ToString ()
	{
		return string.Format (CultureInfo.InvariantCulture, "({0}, {1}, {2}, {3}, {4})", 
		                      _time, _value, 
		                      GLUVector2Serializer.Vector2ToString (inTangent),
		                      GLUVector2Serializer.Vector2ToString (outTangent),
		                      (int)tangentMode);
	}
	
	/// <summary>
	/// Chaining sets defaults first, so parsing stops at the first empty field and later fields
	/// keep them; e.g. "(1.5, 2)" gives time 1.5, value 2, zero tangents and Editable mode.
	/// </summary>
	public GLUCurveKey (string text) : this(0f, 0f, Vector2.zero, Vector2.zero, GLUTangentMode.Editable)
	{
		int i = 0;
		string word = GLUString.GetWord (ref i, text, ", (", ""); // bounded by ", (", the chars to eat at beginning and no chars to eat at the end
		if (word != "")
		{
			_time = float.Parse (word, CultureInfo.InvariantCulture);
			word = GLUString.GetWord (ref i, text, ", ", "");
			if (word != "")
			{
				_value = float.Parse(word, CultureInfo.InvariantCulture);
				word = GLUString.GetWord (ref i, text, ", ", '(', ')', ""); // bounded by ", ". the chars to eat at the begining '(' and chars to eat ')'
				if (word != "")
				{
					inTangent = GLUVector2Serializer.StringToVector2(word);
					word = GLUString.GetWord (ref i, text, ", ", '(', ')', "");
					if (word != "")
					{
						outTangent = GLUVector2Serializer.StringToVector2(word);
						word = GLUString.GetWord(ref i, text, ", )", "");
						if (word != "")
						{
							// ToString writes the mode as its integer value, which is read back
							// and cast here.
							tangentMode = (GLUTangentMode)int.Parse (word);
						}
					}
				}
			}
		}
		// The parse writes _time and _value directly, bypassing the setters, so the mirror vector
		// is rebuilt here.
		_timeValue = new Vector2 (_time, _value);
	}

	public override bool Equals(object obj)
	{
		if (!(obj is GLUCurveKey)) return false;
		else if (!(obj is GLUCurveKey)) return false;
		else if (object.ReferenceEquals(this, obj)) return true;
		else
		{
			GLUCurveKey other = (GLUCurveKey)obj;
			return inTangent == other.inTangent &&
				outTangent == other.outTangent &&
				_time == other._time &&
				_value == other._value &&
				_tangentMode == other._tangentMode;
		}
	}
	
	/// <summary>
	/// Floats are compared exactly; _timeValue is left out because it only mirrors _time and
	/// _value.
	/// </summary>
	public static bool operator ==(GLUCurveKey a, GLUCurveKey b)
	{
		return 		a.inTangent == b.inTangent &&
					a.outTangent == b.outTangent &&
					a._time == b._time &&
					a._value == b._value &&
					a._tangentMode == b._tangentMode;
	}
	
	public static bool operator !=(GLUCurveKey a, GLUCurveKey b)
	{
		return !(a == b);	
	}	
	
	/* GetHashCode overridden simply to remove a compiler warning. */
	public override int GetHashCode() { return base.GetHashCode(); }
}
