using UnityEngine;

/*
GLUAnchors tells which parent edges an element keeps its distance to when the parent resizes.
Anchored left and right, it stretches; anchored right only, it moves with the right edge.
Text form: "(left, right, top, bottom)" with True/False.
*/
[System.Serializable]
public struct GLUAnchors
{
	public bool left;
	public bool right;
	public bool top;
	public bool bottom;

	public GLUAnchors(bool left, bool right, bool top, bool bottom)
	{
		this.left = left;
		this.right = right;
		this.top = top;
		this.bottom = bottom;
	}

	public GLUAnchors(string text)
	{
		int i = 0;
		// Words are read in the order left, right, top, bottom. bool.Parse takes True or False in
		// any case and throws on any other word.
		left = bool.Parse(GLUString.GetWord(ref i, text, "( ,", " ,)", ")"));
		right = bool.Parse(GLUString.GetWord(ref i, text, "( ,", " ,)", ")"));
		top = bool.Parse(GLUString.GetWord(ref i, text, "( ,", " ,)", ")"));
		bottom = bool.Parse(GLUString.GetWord(ref i, text, "( ,", " ,)", ")"));
	}

	public override string ToString()
	{
		return "(" + left + ", " + right + ", " + top + ", " + bottom + ")";
	}
}
