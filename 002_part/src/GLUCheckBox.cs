using System.Xml;
using UnityEngine;

/// <summary>
/// A check box: a toggle button drawn as a box with its text beside it (style "checkBox").
/// isChecked is the button's pressed state.
/// </summary>
[System.Serializable]
[GLUVisualControl("Buttons")]
public class GLUCheckBox : GLUButton
{
	public GLUCheckBox() : base()
	{
		toggle = true;
	}

	public GLUCheckBox(GLUObject parent, string name, GLUNumber x, GLUNumber y, GLUNumber width, GLUNumber height, bool visible, string text = "", bool isChecked = false, GLUStyle style = null)
		: base(parent, name, x, y, width, height, visible, text, style == null ? "checkBox" : style)
	{
		toggle = true;
		pressed = isChecked;
	}

	[System.Xml.Serialization.XmlIgnore]
	public bool isChecked
	{
		get { return pressed; }
		set { pressed = value; }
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
