/*
 * Gives four-sided border widths value equality, a hash and a text round trip. ToString writes the
 * form that the implicit string conversion reads back, and GLUSceneSelector uses this pair to
 * store its borders as XML attributes.
 */
using System.Xml.Serialization;
using UnityEngine;


public delegate void GLUBordersEvent(ref GLUBorders sender);

/*
GLUBorders holds the widths in pixels of the texture edges that a bordered box keeps unstretched.
Text form: "(left, right, top, bottom)"
*/
[System.Serializable]
public struct GLUBorders
{
	public int left;
	public int right;
	public int top;
	public int bottom;

	public static GLUBorders zero = new GLUBorders(0);

	public GLUBorders(int all)
	{
		left = right = top = bottom = all;
	}

	public GLUBorders(int left, int right, int top, int bottom)
	{
		this.left = left;
		this.right = right;
		this.top = top;
		this.bottom = bottom;
	}

	public static bool operator ==(GLUBorders a, GLUBorders b)
	{
		return a.left == b.left && a.right == b.right && a.top == b.top && a.bottom == b.bottom;
	}

	public static bool operator !=(GLUBorders a, GLUBorders b)
	{
		return !(a == b);
	}

	public override bool Equals(object obj)
	{
		if (obj is GLUBorders) return this == (GLUBorders)obj;
		return false;
	}

	public override int GetHashCode()
	{
		// Shifts each side into its own byte, so (1, 2, 3, 4) hashes to 67305985. Sides above 255
		// overlap bits, but equal borders still hash equally.
		return left ^ (right << 8) ^ (top << 16) ^ (bottom << 24);
	}

	public override string ToString()
	{
		return "(" + left + ", " + right + ", " + top + ", " + bottom + ")";
	}

	/// <summary>
	/// Reads four integers in left, right, top, bottom order, each with int.Parse, which throws
	/// FormatException when a word is not a number.
	/// </summary>
	public static implicit operator GLUBorders(string text)
	{
		int i = 0;
		GLUBorders b = new GLUBorders(0);
		b.left = int.Parse(GLUString.GetWord(ref i, text, "( ,", " ,)", ")"));
		b.right = int.Parse(GLUString.GetWord(ref i, text, "( ,", " ,)", ")"));
		b.top = int.Parse(GLUString.GetWord(ref i, text, "( ,", " ,)", ")"));
		b.bottom = int.Parse(GLUString.GetWord(ref i, text, "( ,", " ,)", ")"));
		return b;
	}
}
