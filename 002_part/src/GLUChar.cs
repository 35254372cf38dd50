/*
 * Pairs one character with a text style; two values are equal only when both the character and the
 * style compare equal with ==.
 */
using UnityEngine;

public struct GLUChar 
{
	public char character;
	
	public GLUTextStyle style;
	
	public override string ToString()
	{
		return character.ToString();
	}
	
	public GLUChar(char c, GLUTextStyle ta)
	{
		this.character = c;
		this.style = ta;
	}
	
	public override bool Equals(object obj)
	{
		if(!(obj is GLUChar))
			return false;
		GLUChar tc = (GLUChar)obj;
		return  (character == tc.character && style == tc.style );	
	}
	
	public override int GetHashCode ()
	{
		return base.GetHashCode();
	}
}
