using UnityEngine;

/// <summary>
/// A tooltip made from a hint style (GLUHintStyle): the style's background image behind the hint
/// text in the style's text style, sized to the text.
/// </summary>
public class GLUHint : GLUInternalLabel
{
	public GLUHint(string text, GLUHintStyle style)
		: base(new GLUNumber(0), new GLUNumber(0), Size(text, style).x, Size(text, style).y, new GLUPadding(4), text, TextStyle(style),
			Background(style), Borders(style), GLURotation.ccw0, GLUHorizontalAlignment.center, GLUVerticalAlignment.middle)
	{
	}

	private static GLUTextStyle TextStyle(GLUHintStyle style)
	{
		GLUInternalTextStyle t = style == null || style.textLayer == null ? null : style.textLayer.style as GLUInternalTextStyle;
		return t == null ? null : t.textStyle;
	}

	private static GLUTexture Background(GLUHintStyle style)
	{
		GLUInternalImageStyle b = style == null || style.backgroundLayer == null ? null : style.backgroundLayer.style as GLUInternalImageStyle;
		return b == null || b.material == null ? null : b.material.mainTexture;
	}

	private static GLUBorders Borders(GLUHintStyle style)
	{
		GLUInternalImageStyle b = style == null || style.backgroundLayer == null ? null : style.backgroundLayer.style as GLUInternalImageStyle;
		return b == null ? new GLUBorders(2) : b.borders;
	}

	/// <summary>
	/// The text's size and 12 by 4 pixels around it.
	/// </summary>
	private static Vector2 Size(string text, GLUHintStyle style)
	{
		GLUTextStyle ts = TextStyle(style);
		Vector2 s = ts == null ? Vector2.zero : ts.CalculateTextSize(text);
		return new Vector2(s.x + 12, s.y + 4);
	}
}
