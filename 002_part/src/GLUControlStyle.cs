using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// Style of a control: adds the hint text and the style of its tooltip, and the colour multiplier
/// a disabled control is drawn with.
/// </summary>
public class GLUControlStyle : GLUGraphicObjectStyle
{
	[XmlAttribute("hint")]
	[GLUInspectableMember(GLUMemberGroup.Appearance)]
	public string hint = "";

	[XmlAttribute("controlName")]
	[GLUInspectableMember(GLUMemberGroup.Design)]
	public string controlName = "";

	[GLUInspectableMember(GLUMemberGroup.Appearance)]
	public GLUStyleLink hintStyle = null;

	[XmlAttribute("disabledColorMultiplier")]
	[GLUInspectableMember(GLUMemberGroup.Appearance)]
	public GLUColorOperand disabledColorMultiplier = new GLUColorOperand(1.1f, 1.1f, 1.1f, 1f);

	public GLUControlStyle()
	{
	}

	public GLUControlStyle(GLUStyleSheet sheet, string name) : base(sheet, name)
	{
	}

	public override bool CheckObject(object obj, bool callInherited)
	{
		bool r = true;
		if (callInherited) r = base.CheckObject(obj, callInherited);
		if (!r) return false;
		if (obj is GLUControl) return C((obj as GLUControl).disabledColorMultiplier == disabledColorMultiplier);
		return true;
	}
}
