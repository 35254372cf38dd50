/*
 * Holds a run of styled characters with its position and rectangle. Update measures the width as
 * the sum of glyph widths under the style active at each character, and the height as the tallest
 * character height. LTrim strips leading spaces, carries their style onto the new first character
 * and measures the word again.
 */
using UnityEngine;

public class GLUWord
	{
	public int pos;
	public GLUString text;
	public GLURect rect;
	public int spaceCount;
	public GLUWord(GLUString text,GLURect rect,int pos)
		{
		this.text=text;
		this.rect=rect;
		this.pos=pos;
		}
	public void Destroy()
		{
		text=null;
		}
	public static void Destroy(GLUWord wrd)
		{
		if(wrd!=null) wrd.Destroy();
		}
	
	public void Update(GLUTextStyle startTextStyle)
		{
		GLUTextStyle ts = startTextStyle;
		GLUChar ch;
		GLUFontUVRect fuvr;
		int ht=ts.charHeight;
		float width=0;
		for(int cx=0;cx<text.Length;cx++)
			{
			ch=text[cx];
			// A character that has a style switches the active style for itself and all characters
			// after it.
			if(ch.style!=null) {ts = ch.style;if(ts.charHeight>ht)ht =ts.charHeight;}
			fuvr=ts.LetterByName(ch.character).GetUVRect(ts.fontStyle,ts.underline);
			width +=fuvr.rWidth;
			}
		rect.height= ht;
		rect.width= Mathf.RoundToInt(width);
		}
	public void LTrim(GLUTextStyle startTextStyle)
		{
		var ts = startTextStyle;
		GLUChar ch;
		ch=default(GLUChar);
		int i=0;
		while(i<text.Length && text[i].character==' ')
			{
			ch = text[i];
			i++;
			if (ch.style!=null) ts = ch.style;
			}
		spaceCount=0;
		if(i>0)
			{
			text = text.SubString(i,text.Length-i);
			if(text.Length>0)
				{
				ch = text[0];
				// Without this, the style set by the removed spaces would be lost for the rest of
				// the word.
				if(ch.style==null) 
					{
					ch.style = ts;
					text[0] = ch;
					}

				}
			if(ch.style!=null) Update(ch.style);
			}
		}
	}
