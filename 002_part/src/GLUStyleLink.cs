using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// A reference to a style by name, resolved when first needed (so a style can name another that
/// is registered later). The text form is the style name.
/// </summary>
public class GLUStyleLink
{
	[XmlIgnore]
	public GLUStyleSheet sheet = null;

	[XmlAttribute("styleName")]
	public string styleName = "";

	[XmlIgnore]
	private GLUStyle _style = null;

	public GLUStyleLink()
	{
	}

	public GLUStyleLink(GLUStyleSheet sheet, string styleName)
	{
		this.sheet = sheet;
		this.styleName = styleName;
	}

	/// <summary>
	/// The linked style: from the link's sheet, else by name in the loaded sheets; null while it
	/// cannot be found.
	/// </summary>
	[XmlIgnore]
	public GLUStyle style
	{
		get
		{
			if (_style == null)
			{
				GLUStyle s = null;
				if (sheet != null) sheet.items.TryGetValue(styleName, out s);
				if (s == null) s = GLUStyle.Find(styleName);
				_style = s;
			}
			return _style;
		}
	}

	public static implicit operator GLUStyleLink(string styleName)
	{
		if (styleName == null) return null;
		return new GLUStyleLink(null, styleName);
	}

	public static implicit operator GLUStyleLink(GLUStyle style)
	{
		if (style == null) return null;
		GLUStyleLink l = new GLUStyleLink(style.stylesSheet, style.name);
		l._style = style;
		return l;
	}

	public static implicit operator GLUStyle(GLUStyleLink link)
	{
		if (link == null) return null;
		return link.style;
	}

	public override string ToString()
	{
		return styleName;
	}
}

/// <summary>
/// Writes a style link as its style name.
/// </summary>
[GLUCustomSerializer(typeof(GLUStyleLink))]
public class GLUGLUStyleLinkSerializer : IGLUCustomSerializer
{
	public object Deserialize(string text)
	{
		return (GLUStyleLink)text;
	}

	public object Deserialize(System.Xml.XmlNode node)
	{
		return (GLUStyleLink)node.InnerText;
	}

	public string Serialize(object obj)
	{
		return obj == null ? "" : obj.ToString();
	}

	public System.Xml.XmlNode SerializeToNode(object obj, System.Xml.XmlDocument doc)
	{
		System.Xml.XmlNode n = doc.CreateNode(System.Xml.XmlNodeType.Element, "GLUStyleLink", "");
		n.InnerText = Serialize(obj);
		return n;
	}

	public static IGLUCustomSerializer GetInstance() { return new GLUGLUStyleLinkSerializer(); }
}
