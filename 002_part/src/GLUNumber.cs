using System;
using System.Globalization;
using UnityEngine;

/*
GLUNumber is a coordinate or a size that is either absolute (pixels) or relative to the parent
size (a fraction: 0.5 is half of the parent).
value: pixels for an absolute number, the fraction for a relative one
multiplier: the size a relative value is taken of (set by ^ when the layout resolves it)
result: the resolved size in pixels
Text form: "120" for an absolute number, "50%" for a relative one.
*/
[System.Serializable]
public struct GLUNumber
{
	private float _value;
	private bool _relative;
	private float _multiplier;
	private int _result;

	public GLUNumber(float value, bool relative = false, float multiplier = 1f)
	{
		_value = value;
		_relative = relative;
		_multiplier = multiplier;
		_result = 0;
		Resolve();
	}

	public GLUNumber(string text)
	{
		_value = 0;
		_relative = false;
		_multiplier = 1f;
		_result = 0;
		Parse(text);
	}

	/// <summary>
	/// Absolute numbers resolve to their own value; relative ones to value times multiplier.
	/// </summary>
	private void Resolve()
	{
		_result = Mathf.RoundToInt(_relative ? _value * _multiplier : _value);
	}

	public float value
	{
		get { return _value; }
		set { _value = value; Resolve(); }
	}

	public bool relative
	{
		get { return _relative; }
		set { _relative = value; Resolve(); }
	}

	public float multiplier
	{
		get { return _multiplier; }
		set { _multiplier = value; Resolve(); }
	}

	/// <summary>
	/// Setting the pixels keeps the mode: a relative number takes the fraction of its multiplier
	/// that gives those pixels (with no multiplier yet, the value is left alone).
	/// </summary>
	public int result
	{
		get { return _result; }
		set
		{
			_result = value;
			if (!_relative) _value = value;
			else if (_multiplier != 0) _value = (float)value / _multiplier;
		}
	}

	/// <summary>
	/// Shifts the number by d pixels, keeping its mode.
	/// </summary>
	public void Add(float d)
	{
		if (_relative) result = Mathf.RoundToInt(_result + d);
		else value = _value + d;
	}

	/// <summary>
	/// The far edge of a span in pixels: k * (pos + size).
	/// </summary>
	public static float Product(float k, GLUNumber pos, GLUNumber size)
	{
		return k * (pos._result + size._result);
	}

	private void Parse(string text)
	{
		string s = text == null ? "" : text.Trim();
		_multiplier = 1f;
		if (s.EndsWith("%"))
		{
			_relative = true;
			_value = float.Parse(s.Substring(0, s.Length - 1).Trim(), CultureInfo.InvariantCulture) / 100f;
		}
		else
		{
			_relative = false;
			_value = s == "" ? 0 : float.Parse(s, CultureInfo.InvariantCulture);
		}
		Resolve();
	}

	public override string ToString()
	{
		if (_relative) return (_value * 100f).ToString("R", CultureInfo.InvariantCulture) + "%";
		return _value.ToString("R", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Resolves the number against a parent size: n ^ parentWidth.
	/// </summary>
	public static GLUNumber operator ^(GLUNumber n, float size)
	{
		n.multiplier = size;
		return n;
	}

	public static GLUNumber operator ^(GLUNumber n, int size)
	{
		n.multiplier = size;
		return n;
	}

	/// <summary>
	/// Sets the pixels and keeps the mode: width &= 120.
	/// </summary>
	public static GLUNumber operator &(GLUNumber n, int pixels)
	{
		n.result = pixels;
		return n;
	}

	/// <summary>
	/// Two numbers are equal when they have the same mode and value; the pixels of a relative
	/// number depend on its parent, so they are not compared. A plain number is absolute.
	/// </summary>
	public static bool operator ==(GLUNumber a, GLUNumber b)
	{
		return a._relative == b._relative && a._value == b._value;
	}

	public static bool operator !=(GLUNumber a, GLUNumber b)
	{
		return !(a == b);
	}

	public override bool Equals(object obj)
	{
		if (obj is GLUNumber) return this == (GLUNumber)obj;
		return false;
	}

	public override int GetHashCode()
	{
		return _value.GetHashCode() ^ _relative.GetHashCode();
	}

	public static implicit operator int(GLUNumber n)
	{
		return n._result;
	}

	public static implicit operator GLUNumber(float v)
	{
		return new GLUNumber(v);
	}

	public static implicit operator GLUNumber(string text)
	{
		return new GLUNumber(text);
	}
}
