using System.Xml;
using UnityEngine;

/// <summary>
/// A check box: a toggle button drawn as a box with its text beside it (style "checkBox"); it is
/// checked while the button is pressed.
/// </summary>
[System.Serializable]
[GLUVisualControl("Buttons")]
public class GLUCheckBox : GLUButton
{
	public GLUCheckBox() : base()
	{
		toggle = true;
	}

	public GLUCheckBox(GLUObject parent, string name, GLUNumber x, GLUNumber y, GLUNumber width, GLUNumber height, bool visible, string text = "", GLUStyle style = null)
		: base(parent, name, x, y, width, height, visible, text, style == null ? "checkBox" : style)
	{
		toggle = true;
	}

	public static new GLUCheckBox Deserialize(XmlNode node)
	{
		GLUCheckBox c = new GLUCheckBox();
		c.Parse(node);
		return c;
	}

	public static new GLUCheckBox CreateDefault(GLUObject parent, string name, GLUNumber x, GLUNumber y)
	{
		return new GLUCheckBox(parent, name, x, y, new GLUNumber(120), new GLUNumber(20), true, name);
	}
}
