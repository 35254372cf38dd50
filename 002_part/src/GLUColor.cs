using UnityEngine;
using System;

/*
GLUColor is a serializable colour (r, g, b, a in 0..1) that converts to the engine colour.
Text form: "(r,g,b,a)", as its twin GLUColorOperand writes it.
*/
[Serializable]
public struct GLUColor
{
	public float r;
	public float g;
	public float b;
	public float a;

	public GLUColor(float gray, float a = 1.0f)
	{
		this.r = this.g = this.b = gray;
		this.a = a;
	}

	public GLUColor(float r, float g, float b, float a = 1.0f)
	{
		this.r = r;
		this.g = g;
		this.b = b;
		this.a = a;
	}

	public GLUColor(Color color)
	{
		r = color.r;
		g = color.g;
		b = color.b;
		a = color.a;
	}

	[System.Xml.Serialization.XmlIgnore]
	public Color unityColor
	{
		get { return new Color(r, g, b, a); }
	}

	/// <summary>
	/// Reads "(r,g,b,a)" as its twin GLUColorOperand does; a component that does not parse is 0.
	/// Returns false only when the text cannot be split into words at all.
	/// </summary>
	public bool TryParseColor(string s)
	{
		GLUColorOperand c = new GLUColorOperand(0f, 0f, 0f, 0f);
		// This colour's components are overwritten only when parsing succeeds, so a failure leaves
		// it unchanged.
		if (!c.TryParseColor(s)) return false;
		r = c.r; g = c.g; b = c.b; a = c.a;
		return true;
	}

	public static bool TryParse(string s, ref GLUColor c)
	{
		if (string.IsNullOrEmpty(s)) return false;
		return c.TryParseColor(s);
	}

	public static implicit operator GLUColor(string s)
	{
		// A null, empty or unsplittable string gives transparent black (0, 0, 0, 0) rather than an
		// exception.
		GLUColor c = new GLUColor(0f, 0f, 0f, 0f);
		TryParse(s, ref c);
		return c;
	}

	public static bool operator ==(GLUColor a, GLUColor b)
	{
		return a.r == b.r && a.g == b.g && a.b == b.b && a.a == b.a;
	}

	public static bool operator !=(GLUColor a, GLUColor b)
	{
		return !(a == b);
	}

	public override bool Equals(object obj)
	{
		if (obj is GLUColor) return this == (GLUColor)obj;
		return false;
	}

	public override int GetHashCode()
	{
		// This hashes the same four components that == compares.
		return unityColor.GetHashCode();
	}

	public override string ToString()
	{
		return new GLUColorOperand(r, g, b, a).ToString();
	}
}
