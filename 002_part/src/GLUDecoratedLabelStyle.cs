using UnityEngine;

/// <summary>
/// Style of a decorated label. The label draws its own rich text, so the default style has no
/// layers; it sets the padding.
/// </summary>
[GLUStyle(typeof(GLUDecoratedLabel))]
public class GLUDecoratedLabelStyle : GLULayeredControlStyle
{
	public GLUDecoratedLabelStyle()
	{
	}

	public GLUDecoratedLabelStyle(GLUStyleSheet sheet, string name) : base(sheet, name)
	{
	}

	public override object CreateObject()
	{
		return new GLUDecoratedLabel() { style = this };
	}

	public static GLUDecoratedLabelStyle CreateDefault()
	{
		GLUDecoratedLabelStyle s = new GLUDecoratedLabelStyle(GLUStyleSheet.defaultSheet, "decoratedLabel");
		s.padding = new GLUPadding(4);
		return s;
	}
}
