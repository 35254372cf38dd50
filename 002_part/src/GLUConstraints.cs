/*
 * Holds a lower and an upper bound as GLUNumbers, stored in XML as the attributes "min" and "max"
 * and read from or written as the text "(min, max)". Clamp and the Add overloads treat a bound
 * whose integer value is zero as absent: Clamp widens it to the full int range, and Add leaves it
 * unshifted.
 */
using UnityEngine;
using GLUExtensions;
using System.Xml.Serialization;


/*
GLUConstraint contains two GLUNumbers, min and max.
min: minWidth or minHeight
max: maxWidth or maxHeight
Values can be constants or relative to the screen/parent dimensions.
Text form: "(min, max)"
*/

[System.Serializable]
public struct GLUConstraints
{
	[XmlIgnore] private GLUNumber _min;
	[XmlIgnore] private GLUNumber _max;
	[GLUInspectableMember(GLUMemberGroup.Layout)][XmlAttribute("min")]public GLUNumber min
	{ 
		get { return _min; } 
		set {
			if(_min != value)
				_min = value;
		}
	}
	[GLUInspectableMember(GLUMemberGroup.Layout)][XmlAttribute("max")]public GLUNumber max
	{ 
		get { return _max; } 
		set {
			if(_max != value)
				_max = value;
		}
	}
	
	
	public static GLUConstraints zero = new GLUConstraints(new GLUNumber(0), new GLUNumber(0));
	
	public GLUConstraints(GLUNumber min, GLUNumber max)
	{
		_min = min;
		_max = max;
	}
	
	public GLUConstraints(int min, int max)
	{
		_min = new GLUNumber(min);
		_max = new GLUNumber(max);
	}
	
	public override string ToString ()
	{
		return string.Format("({0}, {1})", min.ToString(), max.ToString());
	}
	
	/// <summary>
	/// Finds the bounds between '(' and ',' and between that comma and ')'; for "(10, 50)" s=1, e=3
	/// gives "10", then s=4, e=7 gives "50" after Trim. A missing comma or ')' makes e -1, and
	/// Substring throws.
	/// </summary>
	public void Parse(string rawString)
	{
		//constraints are always (num, num)
		int s=rawString.IndexOf('(')+1;
		int e = rawString.IndexOf(',', s);
		min = new GLUNumber(rawString.Substring(s, e - s).Trim());
		s = e + 1;
		e=rawString.IndexOf(')', s);
		max = new GLUNumber(rawString.Substring(s, e - s).Trim());
	}
	
	public GLUConstraints(string s)
	{
		// A struct constructor must assign every field before it can call an instance method such
		// as Parse.
		_min = new GLUNumber(0);
		_max = new GLUNumber(0);
		Parse(s);
	}
	
	public int Clamp(int value)
	{
		// A bound of zero or less becomes unbounded, so with (0, 100) the value -5 stays -5 and
		// 150 becomes 100.
		return Mathf.Clamp(value, (int)_min > 0 ? (int)_min : int.MinValue, (int)_max > 0 ? (int)_max : int.MaxValue);
	}
	
	public static bool operator ==(GLUConstraints a, GLUConstraints b) { return a.min.result == b.min.result && a.max.result == b.max.result; }
	public static bool operator !=(GLUConstraints a, GLUConstraints b) { return !(a==b); }
	
	public override bool Equals(object obj)
	{
		if(obj is GLUConstraints)
			return this == (GLUConstraints)obj;
		else
			return false;
	}
	public override int GetHashCode () { return base.GetHashCode (); }
	
	public void Add(GLUNumber min, GLUNumber max)
	{
		if ((int)_min != 0) _min.Add((int)min);
		if ((int)_max != 0) _max.Add((int)max);
	}
	public void Add(GLUNumber value)
	{
		Add(value, value);
	}
	public void Add(int value)
	{
		Add(new GLUNumber(value), new GLUNumber(value));
	}
	public void Add(float value)
	{
		Add(new GLUNumber(value), new GLUNumber(value));
	}

	public static GLUConstraints operator +(GLUConstraints a, Vector2 b)
	{
		// a is a copy, so the caller's value is unchanged; b.x shifts min and b.y shifts max.
		if ((int)a._min != 0) a._min.Add(b.x);
		if ((int)a._max != 0) a._max.Add(b.y);
		return a;
	}
	public static GLUConstraints operator ^(GLUConstraints a, Vector2 b)
	{
		a._min = a._min ^ b.x;
		a._max = a._max ^ b.y;
		return a;
	}
}
