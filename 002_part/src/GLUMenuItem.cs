/*
 * Extends a list entry into a menu entry with a lazily generated id, a check state, a press
 * handler and child entries that open as a submenu. UpdateControl turns an entry whose text is "-"
 * into a separator and otherwise sets the check, submenu and text layers, wires the handler to a
 * button and creates the submenu popup on first need under the nearest GLUPopupMenu ancestor.
 * Child entries are serialized as nested XML nodes and read back recursively by Parse, and
 * GetObjectByID searches them by id.
 */
using System;
using UnityEngine;
using System.Xml;

[Serializable]
[GLUVisualControl("Menus")]
public class GLUMenuItem : GLUListItem, IGLUMemberHolder
{
	/// <summary>
	/// Index -1 and a null control mark the entry as not yet bound to a displayed control.
	/// </summary>
	public GLUMenuItem(string text, object obj, GLUControlEvent handler, bool check = false, params GLUMenuItem[] items) :
		base(text, obj)
	{
		this.control = null;
		this.handler = handler;
		this._isChecked = check;
		this.index = -1;
		this.items.AddRange(items);
	}
	
	public GLUMenuItem()
	{
	}

	[GLUEditWith("GLUControlEditor")]
	[System.Xml.Serialization.XmlIgnore]
	[GLUInspectableMember(GLUMemberGroup.Debug)]
	public IGLUPopupMenu submenu;

	[GLUEditWith("GLUGUIDEditor")]
	[GLUInspectableMember(GLUMemberGroup.Design)]
	[System.Xml.Serialization.XmlAttribute("id")]
	public string id
	{
		get
		{
			// An empty id is replaced by a new GUID on first read, so setting "" makes the next
			// read produce a fresh one.
			if(_id == "")_id = System.Guid.NewGuid().ToString();
			return _id;
		}
		set
		{
			if(_id != value)
				_id = value;
		}
	}
	private string _id = "";

	[System.Xml.Serialization.XmlAttribute("name")]
	[GLUInspectableMember(GLUMemberGroup.Design)]
	public string name = "";

	[System.Xml.Serialization.XmlAttribute("check")]
	[GLUInspectableMember(GLUMemberGroup.Behaviour)]
	public bool isChecked
	{
		get{return _isChecked;}
		// Unlike text, the value is applied and pushed to the control even when it is unchanged.
		set
		{
			_isChecked = value;
			if(control != null)
			{
				if(control.parent is IGLUControlsList)
				{
					(control.parent as IGLUControlsList).UpdateControl(this);
				}
				else if(control is GLULayeredControl)
				{
					GLUInternalGraphic ig = (control as GLULayeredControl).GetLayerByName("check");
					if(ig != null)ig.visible = value;
				}
			}
		}
	}
	[System.Xml.Serialization.XmlIgnore]
	private bool _isChecked = false;

	[GLUInspectableMember(GLUMemberGroup.Behaviour)]
	[System.Xml.Serialization.XmlIgnore]
	public GLUControlEvent handler
	{
		get{return _handler;}
		set{_handler = value;}
	}
	private GLUControlEvent _handler = null;

	[GLUEditWith("GLUMenuItemsEditor")]
	[GLUInspectableMember(GLUMemberGroup.Data)]
	public GLUList<GLUListItem> items
	{
		get{return _items;}
		set{if(_items != value)SetItems(value);}
	}
	private GLUList<GLUListItem> _items = new GLUList<GLUListItem>();
	protected virtual void SetItems(GLUList<GLUListItem> value)
	{
		_items = value;
		// Keeps an already created submenu showing the same list as this entry.
		if(submenu != null)((IGLUPopupMenu)submenu).items = value;
	}

	/// <summary>
	/// Control is cleared before text so the null text triggers no control update; items and
	/// submenu are left as they are.
	/// </summary>
	public void Destroy()
	{
		this.control = null;
		this.handler = null;
		obj = null;
		text = null;
	}

	public override void UpdateControl(GLUControl c)
	{
		if(c is GLULayeredControl)
		{
			GLULayeredControl l = c as GLULayeredControl;
			if(text == "-") // Separator
			{
				// A separator shows only its "hr" layers; check, handler and submenu are not
				// applied.
				l.EnableLayers(true, true, true, "hr");
			}
			else
			{
				l.DisableLayers(true, true, false, "hr");
				base.UpdateControl(c);
				GLUInternalGraphic ig = null;
				if((ig = l.GetLayerByName("check")) != null)ig.visible = this.isChecked;
				if((ig = l.GetLayerByName("submenu")) != null)ig.visible = this.items.Count > 0;
				if((ig = l.GetLayerByName("text")) != null)ig.visible = true;
				l.id = this.id;
				if(l is GLUButton) (l as GLUButton).OnPress = this.handler;
				if(items.Count > 0)
				{
					if(submenu == null)
					{
						// The submenu is created once, as a sibling popup placed at this entry's
						// right edge and top, so it needs a GLUPopupMenu ancestor; without one no
						// submenu is made.
						GLUControl parent = l.GetParentOfType<GLUPopupMenu>();
						if(parent != null)
						{
							GLUPopupMenu pm = new GLUPopupMenu(parent, name + "_submenu", new GLUNumber(l.x + l.width), new GLUNumber((int)l.y), parent.style);
							submenu = pm;
							parent.AddChild(pm, true);
						}
					}
					if(submenu != null)submenu.items = this.items;
				}
			}
		}
	}

	/// <summary>
	/// Depth-first search that returns the first match, checking each entry before its children
	/// when recursive is true. Every element of items must be a GLUMenuItem, because the loop casts
	/// each one.
	/// </summary>
	public IGLUMemberHolder GetObjectByID(string id, bool recursive = false)
	{
		IGLUMemberHolder mh = null;
		if(items != null)
		{
			foreach(GLUMenuItem mi in items)
			{
				if(mi != null)
				{
					if(id.Equals(mi.id))return mi;
					if(recursive)
					{
						mh = mi.GetObjectByID(id, recursive);
						if(mh != null)return mh;
					}
				}
			}
		}
		return null;
	}

	public virtual void SetMemberValue(string memberName, object value, System.Reflection.MemberInfo mi = null)
	{
		// Only the supplied MemberInfo is used; memberName appears only in the log, and a null or
		// other member kind sets nothing. Failures are logged, not rethrown.
		if(mi is System.Reflection.FieldInfo)
		{
			try
			{
				System.Reflection.FieldInfo fi = mi as System.Reflection.FieldInfo;
				fi.SetValue(this, value);
			}
			catch(Exception e)
			{
				GLUDebug.LogError(this + "Setting member value failed: fieldName = " + memberName + ", value = " + value + ", message = " + e.Message);
			}
		}
		else if(mi is System.Reflection.PropertyInfo)
		{
			try
			{
				System.Reflection.PropertyInfo pi = mi as System.Reflection.PropertyInfo;
				pi.SetValue(this, value, null);
			}
			catch(Exception e)
			{
				GLUDebug.LogError(this + "Setting member value failed: fieldName = " + memberName + ", value = " + value + ", message = " + e.Message);
			}
		}
	}

	public static void Destroy(GLUMenuItem mi)
	{
		if(mi != null)
		{
			mi.Destroy();
		}
	}
	
	/// <summary>
	/// Recursive; an entry "File" with children "Open" and "Save" gives "GLUMenuItem(File,
	/// GLUMenuItem(Open), GLUMenuItem(Save))".
	/// </summary>
	public override string ToString()
	{
		string subitems = "";
		foreach(GLUMenuItem sub in items) subitems += ", " + sub;
		return "GLUMenuItem(" + text + subitems + ")";
	}
	
    public override XmlNode SerializeToNode(XmlDocument doc, string nodeName = "")
    {
    	XmlNode node = base.SerializeToNode(doc, nodeName);
    	node.Attributes.Append(doc.CreateAttribute("name")).Value = this.name;
    	// Reading id here generates a GUID if none was set, so every written node carries an id.
    	node.Attributes.Append(doc.CreateAttribute("id")).Value = this.id;
		// Only a checked state is written; Parse leaves an absent attribute as false.
		if(this.isChecked)
		    node.Attributes.Append(doc.CreateAttribute("isChecked")).Value = this.isChecked.ToString();
        foreach(GLUMenuItem i in this.items)
        {
            node.AppendChild(i.SerializeToNode(doc));
        }
        return node;
    }

    public override void Parse(XmlNode n)
    {
    	base.Parse(n);
    	XmlAttribute curattr;
    	if((curattr = n.Attributes["name"]) != null)
    	    this.name = curattr.Value;
    	if((curattr = n.Attributes["isChecked"]) != null)
    	    this.isChecked = bool.Parse(curattr.Value);
    	if((curattr = n.Attributes["id"]) != null)
    	    this.id = curattr.Value;
        // Each child node becomes a menu entry appended to the existing items directly, so the
        // setter and any open submenu are not updated.
        foreach(XmlNode cn in n)
        {
            GLUMenuItem li = Deserialize(cn);
            this._items.Add(li);
        }
    }

    /// <summary>
    /// Hides the base Deserialize so that nested nodes are read as menu entries with their own
    /// children.
    /// </summary>
    public static new GLUMenuItem Deserialize(XmlNode n)
    {
        GLUMenuItem mi = new GLUMenuItem();
        mi.Parse(n);
        return mi;
    }
}
