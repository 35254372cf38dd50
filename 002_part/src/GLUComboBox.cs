/*
 * Drop-down control that pairs a text edit with a GLUListBox child. The list box is created on
 * first access of listBox from the GLUComboBoxStyle, and setting it hooks its selection and
 * item-change events back to this control. Choosing an item hides the list, unpresses the combo
 * button, copies the first selected item's text into the text edit and raises OnItemSelected and
 * then OnChange. The list box height follows the number of rows to show, capped by
 * listBoxRowCount, and is recomputed on refresh, item changes and child changes. Serialization
 * writes the full list box only when the style does not already describe the object, and otherwise
 * just the items.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

[Serializable]
[GLUVisualControl("Dropdown")]
public class GLUComboBox : GLUComboControl, IGLUSerializable, IGLUStyleFactory
{
	[GLUInspectableMember(GLUMemberGroup.Action)][XmlIgnore]
	public GLUControlEvent OnItemSelected;

	[XmlIgnore][GLUInspectableMember(GLUMemberGroup.Behaviour)][GLUEditWith("GLUControlEditor")]
	public GLUListBox listBox
	{
		get
		{
			// When the style is not a GLUComboBoxStyle, CreateDropDownControl creates nothing and
			// this returns null.
			if (_listBox == null) CreateDropDownControl(style as GLUComboBoxStyle);
			return _listBox;
		}
		set
		{
			if (_listBox != value)
			{
				// The same control becomes the drop-down the base class shows, and its selection
				// and item events are pointed at this combo box.
				dropDownControl = _listBox = value;
				if (_listBox != null)
				{
					_listBox.OnSelectionChanged = ListBoxSelectionChanged;
					_listBox.OnItemsChanged = ListBoxItemsChanged;
				}
			}
		}
	}

	protected GLUListBox _listBox = null;

	protected void ListBoxItemsChanged(GLUControl sender)
	{
		int lbrc = CalculateListBoxHeightInRows();
		listBox.height = CalculateListBoxHeight(lbrc);
	}

	[GLUInspectableMember(GLUMemberGroup.Appearance)][XmlAttribute("listBoxRowCount")]
	public int listBoxRowCount
	{
		get { return _listBoxRowCount; }
		set
		{
			// Refreshes at once so the list box height follows the new row count, unless visual
			// updates are held off.
			_listBoxRowCount = value;
			if (!disableVisualUpdates) Refresh();
		}
	}

	[XmlIgnore]
	private int _listBoxRowCount = 1;

	[GLUInspectableMember(GLUMemberGroup.Data)]
	public GLUList<GLUListItem> items
	{
		get { return listBox.items; }
		set
		{
			// Only a different list instance triggers the resize; changes inside the same list do
			// not pass through here.
			if (listBox.items != value)
			{
				listBox.items = value;
				ListBoxItemsChanged(listBox);
			}
		}
	}

	public GLUListItem selectedItem
	{
		get { return listBox.lastSelectedItem; }
	}

	/// <summary>
	/// Adds up the heights of the first lbrc items that have controls, each plus the items
	/// control's horizontalInterval, then the top and bottom padding of the list box and of its
	/// items control. Two rows of 20 with interval 2 and paddings 2, 2, 1 and 1 give 44 + 6 = 50.
	/// </summary>
	private GLUNumber CalculateListBoxHeight(int lbrc)
	{
		int h = 0, c = 0;

		foreach(GLUListItem li in listBox.itemsControl.items)
		{
			if (li != null) if (li.control != null) { h += li.control.height + listBox.itemsControl.horizontalInterval; c++; }
			if (c >= lbrc) break;
		}

		int rh = h + (int)listBox.padding.top + (int)listBox.padding.bottom + (int)listBox.itemsControl.padding.top + (int)listBox.itemsControl.padding.bottom;

		return new GLUNumber(rh);
	}

	/// <summary>
	/// The last height set from ChildChanged, so repeated change notifications set the height only
	/// when it differs.
	/// </summary>
	int oldListBoxHeight = 0;

	public override void ChildChanged(GLUObject child)
	{
		if (child == _listBox && _listBox != null)
		{
			int ch = (int)CalculateListBoxHeight(CalculateListBoxHeightInRows());
			if (ch != oldListBoxHeight) 
			{
				listBox.height = new GLUNumber(ch);
				oldListBoxHeight = (int)new GLUNumber(ch);
			}
		}

		base.ChildChanged(child);
	}

	protected override void CreateDropDownControl(GLUComboControlStyle style)
	{
		if (style is GLUComboBoxStyle)
		{
			GLUComboBoxStyle cs = style as GLUComboBoxStyle;
			// Placed below the combo at its height plus comboButtonOffset and assigned through
			// listBox so its events are hooked.
			listBox =
			AddChild(
				new GLUListBox(this, "listBox", new GLUNumber(0), new GLUNumber(height + comboButtonOffset), new GLUNumber(clientWidth), new GLUNumber(clientHeight), false, false, true, cs.listBoxStyle)
			) as GLUListBox;
		}
	}

	public override void ApplyStyle()
	{
		base.ApplyStyle();
		if (style is GLUComboBoxStyle)
		{
			GLUComboBoxStyle cbs = style as GLUComboBoxStyle;

			// The backing field is set directly so applying a style does not trigger a Refresh.
			_listBoxRowCount = cbs.listBoxRowCount;
			listBox.style = cbs.listBoxStyle;
		}
	}

	public override void FillStyleContent(GLUStyle style, GLUStyleSheet sheet)
	{
		base.FillStyleContent(style, sheet);

		if (style is GLUComboBoxStyle)
		{
			GLUComboBoxStyle cbs = style as GLUComboBoxStyle;
			// The list box style is taken from the sheet under the combo style's name plus
			// "_listBox".
			GLUListBoxStyle lbs = listBox.GetStyle(sheet, style.name + "_listBox") as GLUListBoxStyle;
			cbs.listBoxStyle = lbs;
			cbs.listBoxRowCount = listBoxRowCount;
		}
	}

	public override GLUStyle GetStyle(GLUStyleSheet sheet, string name)
	{
		// The current style is reused when it matches this object; otherwise a new style is filled
		// from the control's values and added to the sheet.
		if (style is GLUComboBoxStyle) if ((style as GLUComboBoxStyle).CheckObject(this)) return style;

		GLUComboBoxStyle r = new GLUComboBoxStyle();
		r.name = name;
		FillStyleContent(r, sheet);
		sheet.AddStyle(r);
		return r;
	}

	public GLUComboBox() {}

	public GLUComboBox(GLUObject parent, string name, GLUNumber x, GLUNumber y, GLUNumber width, GLUNumber height, bool visible, string text, GLUStyle style = null, params GLUListItem[] items) : 
		base(parent, name, x, y, width, height, visible, text, style == null ? "comboBox" : style)
	{
		// Going through items creates the list box on first access.
		this.items.AddRange(items);
		Refresh();
	}

	public void SetListItems(params GLUListItem[] items)
	{
		// A new list is assigned so the items setter sees a different instance and resizes the
		// list box.
		GLUList<GLUListItem> l = new GLUList<GLUListItem>();
		l.AddRange(items);
		this.items = l;
	}

	private void ListBoxSelectionChanged(GLUControl sender)
	{
		listBox.Hide();
		if (comboButton != null) comboButton.pressed = false;

		// With nothing selected, only a log line is written; the text stays, but focus and both
		// events still follow.
		if (listBox.selectedItems.Count > 0)
		{
			textEdit.text = listBox.selectedItems[0].text;
		}
		else GLUDebug.Log("listBox.selectedItems.Count = " + listBox.selectedItems.Count);

		textEdit.SetFocus();

		if (OnItemSelected != null) OnItemSelected(this);
		if (OnChange != null) OnChange(this);
	}

	private int CalculateListBoxHeightInRows()
	{
		// A null item list gives listBoxRowCount, an empty one gives 1, and otherwise the smaller
		// of the two counts, so a listBoxRowCount of 5 with 3 items gives 3.
		if (items == null) return listBoxRowCount;
		if (items.Count == 0) return 1;
		return listBoxRowCount > items.Count ? items.Count : listBoxRowCount;
	}

	protected override void RefreshControl()
	{
		base.RefreshControl();

		// Updates are held off so the position and size changes lead to a single Refresh at the
		// end.
		listBox.disableVisualUpdates = true;

		listBox.x = new GLUNumber(0);
		listBox.y = new GLUNumber(height + comboButtonOffset);
		listBox.width = width;

		int lbrc = CalculateListBoxHeightInRows();
		listBox.height = new GLUNumber((int)CalculateListBoxHeight(lbrc));

		listBox.disableVisualUpdates = false;
		listBox.Refresh();
	}

	public void ClearItems()
	{
		listBox.ClearItems();
	}

	protected override void Destroy()
	{
		// Assigning null through the setter clears dropDownControl as well before the base
		// teardown.
		listBox = null;
		base.Destroy();
	}

	public override XmlNode SerializeToNode(XmlDocument doc, string nodeName = "")
	{
		XmlNode n = null;

		bool store = true;
		// store is true when the style does not describe this object; _style is then null while
		// the base serializes and is restored before returning.
		if (_style is GLUComboBoxStyle) if ((style as GLUComboBoxStyle).CheckObject(this)) store = false;

		GLUStyle savedStyle = _style;
		if (store) _style = null;
		n = base.SerializeToNode(doc, nodeName);

		// The list box and row count are written only when the style cannot supply them; otherwise
		// items are written, and only if there are any.
		if (store) 
		{
			n.AppendChild(listBox.SerializeToNode(doc, "listBox"));
			n.Attributes.Append(doc.CreateAttribute("listBoxRowCount")).Value = listBoxRowCount.ToString();
		}
		else if (items.Count > 0)
		{
			XmlNode ni = n.AppendChild(doc.CreateNode(XmlNodeType.Element, "items", ""));
			foreach(GLUListItem li in items) ni.AppendChild(li.SerializeToNode(doc));
		}

		if (text != null) n.Attributes.Append(doc.CreateAttribute("text")).Value = text;

		_style = savedStyle;
		return n;
	}

	public override void Parse(XmlNode n)
	{
		base.Parse(n);

		XmlAttribute a = n.Attributes["listBoxRowCount"];
		// int.Parse throws if the attribute is not a whole number.
		if (a != null) _listBoxRowCount = int.Parse(a.Value);

		a = n.Attributes["text"];
		if (a != null) text = a.Value;

		XmlNode nd = n["listBox"];

		// A stored listBox node replaces the list box as a whole; only when there is none does an
		// items node build a new item list.
		if (nd != null) listBox = GLUListBox.Deserialize(nd);
		else
		{
			nd = n["items"];

			if (nd != null)
			{
				GLUListItem ni;
				GLUList<GLUListItem> l = new GLUList<GLUListItem>();
				foreach(XmlNode n2 in nd)
				{
					ni = GLUListItem.Deserialize(n2);
					l.Add(ni);
				}

				items = l;
			}
		}
	}
 
	protected override void ShowDropDownControl()
	{
		// Scrolls the list back to its start each time it opens.
		listBox.viewportOffset = new UnityEngine.Vector3(0, 0);
		base.ShowDropDownControl();
	}

	static public GLUComboBox CreateDefault(GLUObject parent, string name, GLUNumber x, GLUNumber y)
	{
		// The default is 100 by 22, visible, shows its own name as text and is styled "comboBox"
		// with no items.
		return new GLUComboBox(parent, name, x, y, new GLUNumber(100), new GLUNumber(22), true, name, "comboBox", new GLUListItem[] {});
	}
}
