/*
 * Implements a popup menu that shows its items as a vertical list of buttons, opens a submenu when
 * an item is hovered, and runs the item's handler when it is released. Items live in _items and
 * are pushed into a GLUButtonsList child on each RefreshLayeredControl; that autosized list then
 * sets the menu's client size. While not playing, and unless testShow is set, the menu reports a
 * fixed editor size, draws a placeholder label, lists no children and always reads as visible.
 * Show places the menu at a point, flips it away from terminal edges and takes focus, while
 * ShowInternal opens submenus without taking focus.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Xml.Serialization;
using System.Xml;
using GLUEditor;

[GLUVisualControl("Menus")]
[Serializable]
public class GLUPopupMenu : GLULayeredControl, IGLUPopupMenu
{	

	/// <summary>
	/// Stays null until itemsControl is first read, which builds it from the style, or until a list
	/// is assigned.
	/// </summary>
	protected GLUButtonsList _itemsControl = null;
	
	[XmlAttribute("itemControl")]
	[GLUEditWith("GLUControlEditor")]
	[GLUInspectableMember(GLUMemberGroup.Appearance)]
	public virtual GLUButtonsList itemsControl
	{
		get
		{
			// Lazy creation only succeeds for a GLUPopupMenuStyle; with any other style this
			// getter still returns null.
			if (_itemsControl == null)
				CreateItemsControl();
			
			return _itemsControl;
		}
		set
		{
			if (_itemsControl != value)
				SetupItemsControl(value);
		}
	}
	
	/// <summary>
	/// Detaches the old list, forces single selection and autosizing on the new one, and adopts it
	/// as a child so the menu's layout and drawing include it.
	/// </summary>
	protected virtual void SetupItemsControl(GLUButtonsList value)
	{
		if (_itemsControl != null)
			RemoveChild(_itemsControl);
			
		_itemsControl = value;
		
		if (_itemsControl != null)
		{
			_itemsControl.multiSelect = false;
			_itemsControl.autoSize = true;
	
			AddChild(_itemsControl, true);
			
			// If a refresh is already running, it only sets a flag so the running refresh handles
			// it instead of starting a nested one.
			if (!disableVisualUpdates)
				if (!refreshInProgress) Refresh();
				else needToRefresh = true;
		}
	}
	
	[XmlIgnore]
	private GLUList<GLUListItem> _items;
	[GLUInspectableMember(GLUMemberGroup.Data)]
	[GLUEditWith("GLUMenuItemsEditor")]
	public GLUList<GLUListItem> items
	{
		get
		{
			return _items;
		}
		set{
			if (_items != value)
			{
				SetupItems(value);
			}
		}
	}
	
	public void ClearItems()
	{
		// Reading itemsControl may create the list here, so _items is cleared directly only when
		// no list could be built.
		if (itemsControl!=null)
			itemsControl.ClearItems();
		else
			_items.Clear();
	}
	
	private void SetupItems(GLUList<GLUListItem> value)
	{
		// Refreshes at once, or sets needToRefresh when updates are disabled or a refresh is
		// running, as during the constructors.
		_items = value;
		
		if (!disableVisualUpdates && !refreshInProgress)
		{
			Refresh();
		}
		else needToRefresh = true;
	}
	
	private void CreateItemsControl()
	{
		// Builds a zero-sized, autosizing button list using the button style nested in the menu
		// style's itemControlStyle.
		if (style is GLUPopupMenuStyle)
		{
			GLUPopupMenuStyle thisStyle = style as GLUPopupMenuStyle;
			
			GLUButtonStyle bstyle = (thisStyle.itemControlStyle.style as GLUButtonStyle);
			GLUTextStyle tstyle = bstyle.textStyle;
			
			// Assigning through the property runs SetupItemsControl, so the new list becomes a
			// child before the getter below returns it for wiring.
			itemsControl = 
				new GLUButtonsList(
				this,
				"itemsControl",
				0,
				0,
				0,
				0,
				true,
				bstyle);
				
			// Hover opens submenus in ItemEnter; release runs the item's action in ItemSelected.
			itemsControl.OnItemEnter = 
				new GLUControlInputEvent(ItemEnter);
			itemsControl.OnItemInputReleased =
				new GLUControlInputEvent(ItemSelected);
		}
	}
	
	[XmlIgnore]
	public GLUObject sender = null;
	
	GLUInternalLabel editorRepresentation = null;
	
	public override GLUNumber width
	{
		get
		{
			// In the editor the fixed placeholder size is reported, so it can be placed on the
			// form; the setter still stores the real width.
			if (Application.isPlaying || _testShow)
				return base.width;
			else
				return new GLUNumber(GLUPopupMenuStyle.editorRepresentationSize.x);
		}
		set
		{
			
			base.width = value;
		}
	}

	public override GLUNumber height
	{
		get
		{
			if (Application.isPlaying || _testShow)
				return base.height;
			else
				return new GLUNumber(GLUPopupMenuStyle.editorRepresentationSize.y);
		}
		set
		{
			base.height = value;
		}
	}
	
	public override void UpdateInternals()
	{
		base.UpdateInternals();
		
		if (!Application.isPlaying)
		{
			// With testShow the real base size is used; otherwise width and height return the
			// placeholder size.
			if (_testShow)
				bounds = new GLURect((int)x,(int)y,x+base.width,y+base.height);
			else
				bounds = new GLURect((int)x,(int)y,x+width,y+height);
		}
	}
	
	private void CreateEditorRepresentation()
	{
		editorRepresentation = new GLUInternalLabel(0,0,GLUPopupMenuStyle.editorRepresentationSize.x,GLUPopupMenuStyle.editorRepresentationSize.y,GLUPadding.zero,"",null,GLUPopupMenuStyle.editorRepresentation);
	}
	
	/// <summary>
	/// Used by Deserialize: updates are off so assigning the empty item list defers its refresh
	/// until Parse has filled the menu.
	/// </summary>
	public GLUPopupMenu() 
	{
		
		disableVisualUpdates = true;
		_autoSize = true;
		items = new GLUList<GLUListItem>();
		disableVisualUpdates = false;
	}

	public GLUPopupMenu(GLUObject parent, string name, GLUNumber x, GLUNumber y, GLUStyle style, params GLUListItem[] items) : 
		base(parent,name,x,y,0,0,false,style == null?"popupMenu":style)
	{
		
		disableVisualUpdates = true; 
		
		_autoSize = true;
		
		this.items = new GLUList<GLUListItem>();
		if (!Application.isPlaying)
		{
			_x = x;
			_y = y;
		}
		
		// Items are added while updates are off, so only the single Refresh at the end lays them
		// out.
		this.items.AddRange(items);
		
		disableVisualUpdates = false;
		
		Refresh();
	}

	public override void ApplyStyle()
	{
		base.ApplyStyle();
		if (style is GLUPopupMenuStyle) 
		{	
			GLUPopupMenuStyle thisStyle = style as GLUPopupMenuStyle;
			
			GLUButtonStyle bstyle = (thisStyle.itemControlStyle.style as GLUButtonStyle);
			
			// Reading itemsControl here may create the list before the item style is applied.
			itemsControl.style = thisStyle.itemControlStyle;
		}
	}

		
	public override void FillStyleContent(GLUStyle style, GLUStyleSheet sheet)
	{
		base.FillStyleContent(style, sheet);
		if (style is GLUPopupMenuStyle) 
		{
			
			GLUPopupMenuStyle thisStyle = style as GLUPopupMenuStyle;
			
			// The item style is named after this style, so a style named "popupMenu" yields
			// "popupMenu_menuItem"; minWidth is taken from width, which is the placeholder width
			// when not playing and testShow is off.
			thisStyle.itemControlStyle = itemsControl.GetStyle(sheet,style.name+"_menuItem");
			thisStyle.minWidth = (int)width;
		}
	}
	
	public override GLUStyle GetStyle(GLUStyleSheet sheet, string name)
	{
		// Reuses the current style when it matches this menu; otherwise a new style is built,
		// filled and added to the sheet.
		if (style is GLUPopupMenuStyle) 
			if ((style as GLUPopupMenuStyle).CheckObject(this,true)) return style;
			
		GLUPopupMenuStyle result = new GLUPopupMenuStyle();
		result.name = name;
		FillStyleContent(result, sheet);
		
		sheet.AddStyle(result);
		return result;
	}


	public override void DefaultDraw (Vector3 offset, Vector3 scale)
	{
		if (Application.isPlaying || _testShow)
			base.DefaultDraw (offset, scale);
		else
		{
			// The placeholder label is created on the first editor draw and drawn at the control's
			// draw offset.
			if (editorRepresentation==null) CreateEditorRepresentation();
			editorRepresentation.Draw(offset+drawOffset,scale);
		}
	}
	
	public override void DefaultDraw (Vector3 offset, Vector3 scale, int minX, int minY, int maxX, int maxY)
	{
		if (Application.isPlaying || _testShow)
			base.DefaultDraw (offset, scale, minX, minY, maxX, maxY);
		else
		{
			if (editorRepresentation==null) CreateEditorRepresentation();
			editorRepresentation.Draw(offset+drawOffset,scale);
		}
	}
	
	public override List<GLUControl> GetAllChildren (bool includeInternal = false)
	{
		// Not playing, the item buttons are left out of the child list.
		if (Application.isPlaying)
			return base.GetAllChildren(includeInternal);
		else
			return new List<GLUControl>();
	}
	
	private void ItemsChanged(object sender)
	{
		if (!disableVisualUpdates)
			if (refreshInProgress) needToRefresh = true;
			else
				Refresh();
	}
	
	private void ItemAdded(object sender, object item)
	{
		if (!Application.isPlaying)
		{
			GLUMenuItem mi = item as GLUMenuItem;
			string n = "";
			int id1 = 0;
			mi.id = Guid.NewGuid().ToString();
			do
			{
				n = name + "Item" + id1;
				id1++;
			}
			while (_items.Find(mmi=>((mmi is GLUMenuItem)?((mmi as GLUMenuItem).name.Equals(n)):false))!=null);
			mi.name = n;
		}
	}
	
	/// <summary>
	/// Depth-first search: each menu item is checked by exact id, then, if recursive, its own items
	/// are searched before the next sibling; entries that are not GLUMenuItem are skipped and null
	/// means no match.
	/// </summary>
	public override IGLUMemberHolder GetObjectByID(string id, bool recursive = false)
	{
		IGLUMemberHolder r = null;
		foreach (GLUListItem li in items)
			if (li is GLUMenuItem)
			{
				GLUMenuItem mi = li as GLUMenuItem;
				
				if (id.Equals(mi.id))
					return mi;
					
				if (recursive)
				{
					r = mi.GetObjectByID(id, recursive);
					if (r!=null)
						return r;
				}
			}
		
		return null;
	}
	
	private void ItemEnter(GLUControl sender, Vector3 mp)
	{
		if (sender.tag is GLUMenuItem)
		{
			// Any submenu opened by another item is hidden first, so at most one submenu is open
			// at a time.
			if (activeSubmenu!=null)
			{
				activeSubmenu.Hide();
				activeSubmenu = null;
			}
			GLUMenuItem mi = sender.tag as GLUMenuItem;
			if (mi.items != null && mi.items.Count > 0 && mi.submenu != null)
			{
				activeSubmenu = mi.submenu;
				// The submenu opens to the right of the hovered button at its top: a button at x
				// 0, width 120 and y 40 opens it at (120, 40).
				Vector3 np = new Vector3(sender.x + sender.width, (int)sender.y);
				mi.submenu.ShowInternal(sender, np);
			}
		}
	}
	
	public override bool Contains(Vector3 p)
	{
		// A point over the open submenu counts as inside this menu; clientOffset is removed first
		// to move the point into the submenu's frame.
		if (activeSubmenu!=null)
			if (activeSubmenu.Contains(p-clientOffset)) return true;
		
		return base.Contains(p);
	}
	
	private void ItemSelected(GLUControl sender, Vector3 mp)
	{
		GLUMenuItem mi = sender.tag as GLUMenuItem;
		
		if (mi!=null)
		{
			if (mi.handler != null)
			{
				mi.handler(sender);
			}
		}
		
		// After the handler runs the menu hides and focus goes back to the control that opened it.
		Hide();
		if (this.sender!=null)
		if (this.sender is GLUComboControl)
		{
			GLUComboControl combo = this.sender as GLUComboControl;
			// dropDownOnFocus is turned off around SetFocus so refocusing the combo does not open
			// its dropdown again, then restored.
			combo.dropDownOnFocus = false;
			combo.SetFocus();
			combo.dropDownOnFocus = true;
		}
		else
			if (this.sender is GLUControl)
				(this.sender as GLUControl).SetFocus();
		
	}
	
	public override void ResetState ()
	{
		base.ResetState ();
		if (items!=null)
		{
			foreach (GLUMenuItem mi in items)
			{
				if (mi.control!=null) mi.control.Reset();
			}
		}
	}
	
	protected override GLURect CalculatePaddedContentBounds (GLUConstraints widthConstraints, GLUConstraints heightConstraints, int? pw = null, int? ph = null)
	{
		GLUConstraints wconst = widthConstraints;
		GLUConstraints hconst = heightConstraints;
		
		GLURect result = GLURect.zero;
		
		if (_itemsControl!=null)
		{
			// The content bounds are exactly the item list's bounds; a zero rectangle is returned
			// while no list exists.
			localBounds = new GLURect(0,0,0,0);
			result = _itemsControl.CalculateBounds(wconst, hconst, pw, ph);
		}
		
		return result;
	}
	
	public override void ChildChanged (GLUObject child)
	{
		base.ChildChanged (child);
	}
	
	protected override void UpdateLayout ()
	{
		// Guards against re-entry, since the steps below can trigger layout updates themselves.
		if (updateLayoutInProgress) return;
		updateLayoutInProgress = true;

		UpdateParentSize();
		
		Vector2 bsize = new Vector2(parentWidth, parentHeight);
		
		UpdatePadding(bsize);
		UpdateConstraints(bsize);
		
		UpdateAutosizeLayout();
		
		// The parent size is recorded only after the autosize layout has been computed against it.
		opw = parentWidth;
		oph = parentHeight;

		ApplyConstraints();
		UpdateInternals();
		updateLayoutInProgress = false;
	}
	
	protected override void RefreshLayeredControl ()
	{
		if (itemsControl != null)
		{
			// Items and width go to the list before the base refresh; afterwards the list's
			// autosized size becomes the client size.
			itemsControl.items = _items;
			itemsControl.width = new GLUNumber(clientWidth);
		}
		else
			GLUDebug.LogError("ItemsControl == null !!!");
			
		base.RefreshLayeredControl ();
			
		clientWidth = (int)itemsControl.width;
		clientHeight = (int)itemsControl.height;
	}

	public GLUMenuItem AddItem(GLUMenuItem mi)
	{
		// The index is the count before adding, so a third item gets 2.
		mi.index = items.Count;
		items.Add(mi);
		if (!disableVisualUpdates)
		{
			Refresh();
		}
		
		return mi;
	}

	public void RemoveItem(GLUListItem li)
	{
		itemsControl.RemoveItem(li);
	}
	
	public override void Setup ()
	{
		base.Setup ();
		// Hidden by default; the visible setter only takes effect while playing.
		visible = false;
	}
	
	[GLUInspectableMember(GLUMemberGroup.Behaviour)]
	public override bool visible
	{
		get
		{
			// Not playing, the menu always reads as visible so its placeholder is drawn on the
			// form.
			if (Application.isPlaying)
				return base.visible;
			else
				return true;
		}
		set
		{
			if (Application.isPlaying)
				base.visible = value;
		}
	}
	
	private bool _testShow = false;
	[GLUInspectableMember(GLUMemberGroup.Design)]
	public bool testShow
	{
		get
		{
			return _testShow; 
		}
		set
		{
			if (_testShow != value)
				SetTestShow(value);
		}
	}
	
	protected virtual void SetTestShow(bool value)
	{
		// The flag is passed to child popup menus so nested menus show or hide together.
		_testShow = value;
		Refresh();
		foreach (GLUControl c in children)
			if (c is GLUPopupMenu)
				(c as GLUPopupMenu).testShow = value;
	}
	
	public override void UnFocus (GLUControl sender, GLUControl focused, bool internalCall)
	{
		// Focus moving to one of the menu's own children, such as an item button, keeps it open;
		// any other focus hides it.
		if (!HasChild(focused))
		{
			GLUDebug.Log(this + " focused=" + focused);
			base.UnFocus (sender, focused, true);
			Hide();
		}
	}

	protected override void DrawSelectedMesh (Vector3 offset, Vector3 scale)
	{
		if (!_testShow)
			base.DrawSelectedMesh (offset, scale);
	}
	
	IGLUMenu activeSubmenu = null;
	
	public void Show(GLUObject sender, Vector3 mp)
	{
		if (activeSubmenu!=null)
		{
			activeSubmenu.Hide();
			activeSubmenu = null;
		}
		
		this.sender = sender;
		x = new GLUNumber(mp.x);
		y = new GLUNumber(mp.y);
		
		// The edge test uses the cursor position, not mp: with a terminal width of 800, cursor x
		// 700 and width 150, 850 exceeds 800, so the menu is placed at mp.x minus 150.
		if (GLU.terminal.input.cursorPosition.x+(int)width> GLU.terminal.width)
			x = new GLUNumber(mp.x-(int)width);
		
		if (GLU.terminal.input.cursorPosition.y+(int)height> GLU.terminal.height)
			y = new GLUNumber(mp.y-(int)height);
		
		itemsControl.ResetState();
		
		Popup();

		GLUDebug.Log(this + " Show: left = "+x+", top = "+y+", width = "+width+", height = "+height);
		
		BringToFront();

		SetFocus();
	}

	public void ShowInternal(GLUObject sender, Vector3 mp)
	{
		if (activeSubmenu!=null)
		{
			activeSubmenu.Hide();
			activeSubmenu = null;
		}
		
		this.sender = sender;
		x = new GLUNumber(mp.x);
		y = new GLUNumber(mp.y);

		if (GLU.terminal.input.cursorPosition.x+(int)width> GLU.terminal.width)
			x = new GLUNumber(mp.x-(int)width-(int)sender.width);
		
		if (GLU.terminal.input.cursorPosition.y+(int)height> GLU.terminal.height)
			y = new GLUNumber(mp.y-(int)height);
			
		itemsControl.ResetState();
		
		// Unlike Show, this sets visible directly and does not take focus, so the parent menu
		// keeps it.
		visible = true;

		BringToFront();
	}
	
	public override void SetFocus ()
	{
		GLU.terminal.SetControlFocus(this);
	}
	
	public override void SetParent (GLUObject parent)
	{
		// Keeps GLUForm.popupMenus in step: the menu leaves the old form's list and joins the new
		// one's.
		if (this.parent is GLUForm) (this.parent as GLUForm).popupMenus.Remove(this);
		base.SetParent (parent);
		if (this.parent is GLUForm) (this.parent as GLUForm).popupMenus.Add(this);
	}

	protected override void Destroy ()
	{
		// Each slot is set to null before the list is cleared, and sender is released.
		for (int i=0; i<items.Count; i++)
		{
			items[i] = null;
		}

		items.Clear();
		sender = null;
		base.Destroy ();
	}

	#region Serialization

	public override XmlNode SerializeToNode(XmlDocument doc, string nodeName = "")
	{
		bool ouputStyle = true;

		if (style is GLUPopupMenuStyle)
			if ((style as GLUPopupMenuStyle).CheckObject(this,true)) 
				ouputStyle = false;

		// When the style does not match this menu, _style is cleared for the base call and the
		// item list is written inline instead; the saved style is restored before returning.
		GLUStyle savedStyle = _style;
		if (ouputStyle)
			_style = null;

		XmlNode n = base.SerializeToNode(doc, nodeName);

		if (ouputStyle)
			n.AppendChild(itemsControl.SerializeToNode(doc, false, "itemsControl"));

		// An items element is written only when there is at least one item.
		if (items.Count>0)
		{
			XmlNode items = n.AppendChild(doc.CreateNode(XmlNodeType.Element,"items",""));
			foreach (GLUListItem li in this.items)
				items.AppendChild(li.SerializeToNode(doc));
		}
		_style = savedStyle;
		return n;
	}

	public override void Parse(XmlNode n)
	{
		base.Parse (n);

		XmlNode _in = n["itemsControl"];

		if (_in!=null)
			itemsControl = GLUButtonsList.Deserialize(_in);

		_in = n["items"];
		if (_in!=null)
		{
			GLUList<GLUListItem> _items = new GLUList<GLUListItem>();
			// Every child node is read as a GLUMenuItem.
			foreach (XmlNode cn in _in)
				_items.Add(GLUMenuItem.Deserialize(cn));

			items = _items;
		}
	}

	public static GLUPopupMenu Deserialize(XmlNode n)
	{
		GLUPopupMenu result = new GLUPopupMenu();

		result.Parse(n);

		return result;
	}
	#endregion

	public static GLUPopupMenu CreateDefault(GLUObject parent, string name, GLUNumber x, GLUNumber y)
	{
		// Uses the shared "popupMenu" style name.
		return new GLUPopupMenu(parent, name, x, y, "popupMenu");
	}
}
