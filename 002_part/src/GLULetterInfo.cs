using System.IO;
using UnityEngine;

/// <summary>
/// One glyph of a font mipmap: its place in each of the mipmap's four textures (normal, normal
/// underlined, bold, bold underlined). Italic is drawn from the normal texture and bold italic
/// from the bold one, as GLUFontMipmap picks the textures.
/// </summary>
[System.Serializable]
public class GLULetterInfo
{
	public char letter;
	public GLUFontUVRect normal;
	public GLUFontUVRect normalUnderline;
	public GLUFontUVRect bold;
	public GLUFontUVRect boldUnderline;

	public GLULetterInfo()
	{
	}

	public GLUFontUVRect GetUVRect(FontStyle fontStyle, bool underline)
	{
		switch (fontStyle)
		{
			case FontStyle.Bold:
			case FontStyle.BoldAndItalic:
				return underline ? boldUnderline : bold;
			default:
				return underline ? normalUnderline : normal;
		}
	}

	/// <summary>
	/// Stream layout: the letter as an unsigned 16-bit code, then the four rects in the order
	/// normal, normal underlined, bold, bold underlined (see GLUFontUVRect.ReadFromStream).
	/// </summary>
	public static GLULetterInfo ReadFromStream(BinaryReader reader)
	{
		GLULetterInfo info = new GLULetterInfo();
		info.letter = (char)reader.ReadUInt16();
		info.normal = GLUFontUVRect.ReadFromStream(reader);
		info.normalUnderline = GLUFontUVRect.ReadFromStream(reader);
		info.bold = GLUFontUVRect.ReadFromStream(reader);
		info.boldUnderline = GLUFontUVRect.ReadFromStream(reader);
		return info;
	}
}
