using System;
using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// Base of all styles: a named set of values that objects take (ApplyStyle) and that an object is
/// checked against (CheckObject) to know whether saving the style's name is enough to restore it.
/// A style is found by its name in the loaded style sheets; its text form is the name.
/// </summary>
public class GLUStyle
{
	[XmlAttribute("name")]
	[GLUInspectableMember(GLUMemberGroup.Design)]
	public string name = "";

	[XmlIgnore]
	private GLUStyleSheet _stylesSheet = null;

	[XmlIgnore]
	public GLUStyleSheet stylesSheet
	{
		get { return _stylesSheet; }
		set { _stylesSheet = value; }
	}

	public GLUStyle()
	{
	}

	public GLUStyle(GLUStyleSheet sheet, string name)
	{
		_stylesSheet = sheet;
		this.name = name;
	}

	/// <summary>
	/// Whether obj still matches this style. callInherited also asks the base styles.
	/// </summary>
	public virtual bool CheckObject(object obj, bool callInherited)
	{
		return obj != null;
	}

	/// <summary>
	/// Whether obj still matches this style, asking the base styles too.
	/// </summary>
	public bool CheckObject(object obj)
	{
		return CheckObject(obj, true);
	}

	/// <summary>
	/// Makes a new object of the style's target type that uses this style.
	/// </summary>
	public virtual object CreateObject()
	{
		return null;
	}

	/// <summary>
	/// Passes a check result through, logging a failed one when GLU.debug is on.
	/// </summary>
	public static bool C(bool r)
	{
		if (!r) if (GLU.debug) GLUDebug.Log("Style check failed");
		return r;
	}

	/// <summary>
	/// Finds a style by name: in the default sheet first, then in the other loaded sheets. A name
	/// of the form "sheet.style" looks in that sheet only.
	/// </summary>
	public static GLUStyle Find(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		GLUStyle s;
		int dot = name.IndexOf('.');
		if (dot > 0)
		{
			GLUStyleSheet sheet = (GLUStyleSheet)name.Substring(0, dot);
			if (sheet != null && sheet.items.TryGetValue(name.Substring(dot + 1), out s)) return s;
		}
		if (GLUStyleSheet.defaultSheet.items.TryGetValue(name, out s)) return s;
		foreach (GLUStyleSheet sheet in GLUStyleSheet.sheets.Values)
			if (sheet.items.TryGetValue(name, out s)) return s;
		return null;
	}

	public static implicit operator GLUStyle(string name)
	{
		GLUStyle s = Find(name);
		if (s == null && GLU.debug) GLUDebug.LogWarning("Style not found: " + name);
		return s;
	}

	public override string ToString()
	{
		return name;
	}
}
