using UnityEngine;

/*
GLUPadding holds the inner margins of an element, each a GLUNumber (absolute or relative).
Text form: "(left, right, top, bottom)"
*/
[System.Serializable]
public struct GLUPadding
{
	public GLUNumber left;
	public GLUNumber right;
	public GLUNumber top;
	public GLUNumber bottom;

	public static GLUPadding zero = new GLUPadding(new GLUNumber(0), new GLUNumber(0), new GLUNumber(0), new GLUNumber(0));

	public GLUPadding(GLUNumber all)
	{
		left = right = top = bottom = all;
	}

	public GLUPadding(GLUNumber left, GLUNumber right, GLUNumber top, GLUNumber bottom)
	{
		this.left = left;
		this.right = right;
		this.top = top;
		this.bottom = bottom;
	}

	public GLUPadding(string text)
	{
		left = right = top = bottom = new GLUNumber(0);
		int i = 0;
		left = new GLUNumber(GLUString.GetWord(ref i, text, "( ,", " ,)", ")"));
		right = new GLUNumber(GLUString.GetWord(ref i, text, "( ,", " ,)", ")"));
		top = new GLUNumber(GLUString.GetWord(ref i, text, "( ,", " ,)", ")"));
		bottom = new GLUNumber(GLUString.GetWord(ref i, text, "( ,", " ,)", ")"));
	}

	/// <summary>
	/// Resolves the sides against a size: x for left and right, y for top and bottom.
	/// </summary>
	public static GLUPadding operator ^(GLUPadding p, Vector2 size)
	{
		// p arrives as a copy, so the caller's padding stays unresolved. Left and right resolve
		// against size.x (the width); top and bottom resolve against size.y.
		p.left = p.left ^ size.x;
		p.right = p.right ^ size.x;
		p.top = p.top ^ size.y;
		p.bottom = p.bottom ^ size.y;
		return p;
	}

	public static bool operator ==(GLUPadding a, GLUPadding b)
	{
		return a.left == b.left && a.right == b.right && a.top == b.top && a.bottom == b.bottom;
	}

	public static bool operator !=(GLUPadding a, GLUPadding b)
	{
		return !(a == b);
	}

	public override bool Equals(object obj)
	{
		if (obj is GLUPadding) return this == (GLUPadding)obj;
		return false;
	}

	public override int GetHashCode()
	{
		// Paddings with the same sides in another order hash alike, because XOR ignores order;
		// equal paddings still hash equal.
		return left.GetHashCode() ^ right.GetHashCode() ^ top.GetHashCode() ^ bottom.GetHashCode();
	}

	public override string ToString()
	{
		return "(" + left + ", " + right + ", " + top + ", " + bottom + ")";
	}

	/// <summary>
	/// Lets a string such as "(4, 4, 2, 2)" be given wherever a padding is expected.
	/// </summary>
	public static implicit operator GLUPadding(string text)
	{
		return new GLUPadding(text);
	}
}
