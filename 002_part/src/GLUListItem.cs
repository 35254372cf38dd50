/*
 * Holds the text, attached object and optional glyph of one entry in a list and pushes changes to
 * the control that shows it. When the control's parent is an IGLUControlsList, text and glyph
 * changes go through that list's UpdateControl; otherwise a text change is written straight to a
 * text control. UpdateControl lays out a button's text and glyph layers. SerializeToNode and Parse
 * write and read the entry as XML attributes, with obj stored as its type name plus its string
 * form.
 */
using System;
using UnityEngine;
using System.Xml;

[Serializable]
public class GLUListItem
{
	[System.Xml.Serialization.XmlIgnore]
	public GLUControl control = null;

	[System.Xml.Serialization.XmlAttribute("text")]
	[GLUInspectableMember(GLUMemberGroup.Appearance)]
	public string text
	{
		get{return _text;}
		// Assigning the current text again does nothing, so the control is refreshed only on real
		// changes.
		set{if(_text != value)SetText(value);}
	}
	private string _text = "";
	protected virtual void SetText(string value)
	{
		_text = value;
		if(control != null)
		{
			if(control.parent is IGLUControlsList)
			{
				(control.parent as IGLUControlsList).UpdateControl(this);
			}
			else if(control is IGLUTextControl)
			{
				(control as IGLUTextControl).text = value;
			}
		}
	}

	[System.Xml.Serialization.XmlAttribute("obj")]
	[GLUInspectableMember(GLUMemberGroup.Data)]
	public object obj
	{
		get{return _obj;}
		set{SetObj(value);}
	}
	private object _obj = null;
	/// <summary>
	/// Only stores the value; no control is refreshed when obj changes.
	/// </summary>
	protected virtual void SetObj(object value)
	{
		if(_obj != value)
			_obj = value;
	}

	[System.Xml.Serialization.XmlAttribute("glyphTexture")]
	[GLUInspectableMember(GLUMemberGroup.Appearance)]
	public GLUTexture glyphTexture
	{
		get{return _glyphTexture;}
		set{if(_glyphTexture != value)SetGlyphTexture(value);}
	}
	protected GLUTexture _glyphTexture = null;
	protected virtual void SetGlyphTexture(GLUTexture value)
	{
		_glyphTexture = value;
		if(control != null)
		{
			if(control.parent is IGLUControlsList)
			{
				(control.parent as IGLUControlsList).UpdateControl(this);
			}
		}
	}

	[System.Xml.Serialization.XmlIgnore]
	public int index = 0;

	/// <summary>
	/// Text goes through the property before control is assigned, so SetText only stores it and
	/// notifies nothing.
	/// </summary>
	public GLUListItem(string text, object obj, GLUControl control, int index, GLUTexture glyphTexture = null)
	{
		this.text = text;
		this.obj = obj;
		this.control = control;
		this.index = index;
		_glyphTexture = glyphTexture;
	}

	public GLUListItem(string text, object obj, GLUTexture glyphTexture = null)
	{
		_text = text;
		this.obj = obj;
		_glyphTexture = glyphTexture;
	}

	/// <summary>
	/// A node parsed without a "text" attribute keeps this "Item" default.
	/// </summary>
	public GLUListItem()
	{
		this.text = "Item";
		this.obj = null;
		this.control = null;
	}

	public virtual void UpdateControl(GLUControl c)
	{
		if(c is IGLUTextControl)
		{
			(c as IGLUTextControl).text = this.text;
		}
		if(c is GLUButton)
		{
			GLUButton b = c as GLUButton;
			if(b.glyphLayer != null)
			{
				// With a glyph the text is left-aligned and shifted past it; for a 16-wide glyph
				// and left padding of 4 the text starts at x = 20.
				if(this.glyphTexture != null)
				{
					b.glyphLayer.visible = true;
					b.glyphLayer.material.mainTexture = glyphTexture;
					if(b.textLayer != null)
					{
						b.textLayer.alignment = GLUHorizontalAlignment.left;
						b.textLayer.x = new GLUNumber(b.glyphLayer.width + b.padding.left);
					}
				}
				else
				{
					b.glyphLayer.visible = false;
					b.glyphLayer.material.mainTexture = null;
					if(b.textLayer != null)
					{
						b.textLayer.alignment = GLUHorizontalAlignment.client;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Control is cleared first so that setting text to null afterwards notifies no list or
	/// control.
	/// </summary>
	public static void Destroy(GLUListItem li)
	{
		if(li != null)
		{
			li.control = null;
			li.obj = null;
			li.text = null;
			li._glyphTexture = null;
		}
	}
	
    public virtual XmlNode SerializeToNode(XmlDocument doc, string nodeName = "")
    {
    	XmlNode node = GLUSerializer.CreateNode(this, doc, nodeName);
    	node.Attributes.Append(doc.CreateAttribute("text")).Value = this.text;
    	if(this.glyphTexture != null)
		    node.Attributes.Append(doc.CreateAttribute("glyph")).Value = this.glyphTexture.ToString();
    	// Stored as the type name, a comma and a space, then ToString of the value; Parse reads the
    	// type name and takes everything after the first comma and space as the value.
    	if(obj != null)
    	    node.Attributes.Append(doc.CreateAttribute("obj")).Value = obj.GetType() + ", " + obj.ToString();
        return node;
    }

    public virtual void Parse(XmlNode n)
    {
    	XmlAttribute curattr;
    	if((curattr = n.Attributes["text"]) != null)
    	    this.text = curattr.Value;
    	if((curattr = n.Attributes["glyph"]) != null)
		{
			this.glyphTexture = (GLUTexture)curattr.Value;
		}
    	if((curattr = n.Attributes["obj"]) != null)
    	{
    	    int ci = 0;
    	    // Reads the type name up to the first space or comma; for "System.Int32, 5" that is
    	    // "System.Int32" and the value text becomes "5".
    	    string t = GLUString.GetWord(ref ci, curattr.Value, " ,");
    	    Type type = GLU.GetType(t);
    	    if(type != null)
    	    {
    	        int sep = curattr.Value.IndexOf(", ");
    	        // Without the ", " separator the next word after the type name is used as the
    	        // value.
    	        t = sep >= 0 ? curattr.Value.Substring(sep + 2) : GLUString.GetWord(ref ci, curattr.Value, " ,");
    	        obj = GLUDeserializer.Parse(type, t);
    	    }
    	}
    }

    /// <summary>
    /// Starts from the default constructor, so absent attributes leave the "Item" text and a null
    /// obj.
    /// </summary>
    public static GLUListItem Deserialize(XmlNode n)
    {
        GLUListItem li = new GLUListItem();
        li.Parse(n);
        return li;
    }
}
