using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// Style of a text layer: the text style and how the text is aligned inside the layer.
/// </summary>
[GLUInspectableMember(GLUMemberGroup.Behaviour)]
[GLUStyle(typeof(GLUInternalText))]
public class GLUInternalTextStyle : GLUInternalGraphicStyle
{
	[XmlAttribute("textStyle")]
	[GLUInspectableMember(GLUMemberGroup.Appearance)]
	public GLUTextStyle textStyle = null;

	[XmlAttribute("textAlignment")]
	[GLUInspectableMember(GLUMemberGroup.Appearance)]
	public GLUHorizontalAlignment textAlignment = GLUHorizontalAlignment.center;

	[XmlAttribute("textVerticalAlignment")]
	[GLUInspectableMember(GLUMemberGroup.Appearance)]
	public GLUVerticalAlignment textVerticalAlignment = GLUVerticalAlignment.middle;

	public GLUInternalTextStyle()
	{
	}

	public GLUInternalTextStyle(GLUStyleSheet sheet, string name) : base(sheet, name)
	{
	}

	public override object CreateObject()
	{
		return new GLUInternalText(this, "");
	}

	/// <summary>
	/// A text layer matches when, beyond the graphic checks, it has the style's text style and
	/// text alignment.
	/// </summary>
	public override bool CheckObject(object obj, bool callInherited)
	{
		bool r = true;
		if (callInherited) r = base.CheckObject(obj, callInherited);
		if (!r) return false;
		if (obj is GLUInternalText)
		{
			GLUInternalText t = obj as GLUInternalText;
			return C(t.textStyle == textStyle) && C(t.textAlignment == textAlignment) && C(t.textVerticalAlignment == textVerticalAlignment);
		}
		return false;
	}

	/// <summary>
	/// The style of a text that fills its parent, in the default font.
	/// </summary>
	public static GLUInternalTextStyle CreateDefault()
	{
		GLUInternalTextStyle s = new GLUInternalTextStyle(GLUStyleSheet.defaultSheet, "internalText");
		s.objectName = "text";
		s.textStyle = new GLUTextStyle("arial", 12, FontStyle.Normal, new GLUColor(0, 1), false);
		s.alignment = GLUHorizontalAlignment.client;
		s.verticalAlignment = GLUVerticalAlignment.client;
		s.material = new GLUMaterial("GLU/GLU Text Shader", null, new GLUColor(0, 1));
		return s;
	}
}
