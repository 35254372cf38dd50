/*
 * Lays out a list of buttons in a grid and turns button presses into list selection. UpdateControl
 * prepares each item's control and places it in a cell worked out from its index and columnsCount.
 * It makes every button a toggle and routes its press to ItemSelected, which calls SelectItem.
 * SelectItem keeps selectedItems and lastSelectedItem in step with the buttons' pressed states and
 * raises OnSelectionChanged. UpdateAutosizeLayout sizes the view from its visible children plus
 * padding and moves it according to its anchors when the parent size changes.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Xml.Serialization;

[Serializable]
[GLUVisualControl("Lists")]
[GLUStyle(typeof(GLUButton))]
public class GLUButtonsView : GLUControlsList<GLUButton> {
#region published properties
	/// <summary>
	/// Setting a different handler re-applies item handlers through UpdateItemsHandlers so existing
	/// buttons pick it up; assigning the same value does nothing.
	/// </summary>
	public GLUControlEvent OnItemButtonPress
	{
		get { return _OnItemButtonPress; }
		set {
			if (_OnItemButtonPress != value)
			{
				_OnItemButtonPress = value;
				UpdateItemsHandlers();
			}
		}
	}
#endregion

#region utility methods
	protected override void SetItemHandlers(GLUControl c)
	{
		base.SetItemHandlers(c);
		// A button's OnPress is replaced only when a handler is set, so a null OnItemButtonPress
		// leaves whatever the base handlers assigned.
		if (_OnItemButtonPress != null && c is GLUButton) (c as GLUButton).OnPress = _OnItemButtonPress;
	}
#endregion

#region private members
	private GLUControlEvent _OnItemButtonPress = null;
#endregion

#region constructors
	public GLUButtonsView() {}

	/// <summary>
	/// A null style falls back to the one named "button".
	/// </summary>
	public GLUButtonsView(GLUObject parent, string name, GLUNumber x, GLUNumber y, GLUNumber width, GLUNumber height, bool visible, GLUStyle style = null, params GLUListItem[] items) : 
		base(parent, name, x, y, width, height, visible, style == null ? "button" : style, items)
	{
	}
#endregion

	/// <summary>
	/// Prepares one item's control and reports its grid cell through x and y. Visual updates are
	/// held off while properties are assigned, so the control refreshes once at Refresh.
	/// </summary>
	protected override void UpdateControl(ref int x, ref int y, GLUListItem li)
	{
		GLUControl c = li.control;

		c.disableVisualUpdates = true;

		c.visible = true;
		c.tag = li;

		c.alignment = GLUHorizontalAlignment.left;
		c.verticalAlignment = GLUVerticalAlignment.top;
		
		c.style = style;

		c.autoSize = _autoSize;

		c.width &= itemWidth;
		c.height &= itemHeight;

		c.disableVisualUpdates = false;
		c.Refresh();

		li.UpdateControl(c);

		// The cell comes from the index: with columnsCount 3, itemWidth 80, horizontalInterval 4,
		// itemHeight 30 and verticalInterval 2, index 7 is column 1, row 2, so x = 84 and y = 64.
		x = ((li.index % columnsCount) * (itemWidth + horizontalInterval));
		y = ((li.index / columnsCount) * (itemHeight + verticalInterval));

		c.x &= x;
		c.y &= y;

		if (li.control is GLUButton)
		{
			GLUButton lbb = li.control as GLUButton;
			if (lbb.textLayer != null) lbb.textLayer.x = new GLUNumber(0);
			// Assigned after li.UpdateControl so the item cannot overwrite the list's own
			// selection handler. Toggles, so the pressed state stands for selection (SelectItem).
			lbb.toggle = true;
			lbb.OnPress = ItemSelected;
		}
	}

	/// <summary>
	/// Only visible children are measured, each growing the shared lb field and the running maxima
	/// mw and mh through UpdateBounds; lb is then widened to at least mw by mh. With no children it
	/// becomes an empty rectangle at the origin.
	/// </summary>
	protected override GLURect CalculatePaddedContentBounds(GLUConstraints widthConstraints, GLUConstraints heightConstraints, int? pw = null, int? ph = null)
	{
		int mw = 0, mh = 0;

		if (_children != null  && _children.Count > 0)
		{
			bool first = true, firstr = true;

			foreach(GLUControl c in children)
			{
				if (c.visible) c.UpdateBounds(ref lb, widthConstraints, heightConstraints, pw, ph, ref first, ref firstr, ref mw, ref mh);
			}

			if (mw > lb.width) lb.width = mw;
			if (mh > lb.height) lb.height = mh;
		}
		else lb = new GLURect(0, 0, mw, mh);

		return lb;
	}

	protected override void UpdateAutosizeLayout()
	{
		// opw and oph are used as the earlier parent size: opw2 and oph2 are how much the parent
		// grew, and rcw and rch are its scale factors, which fall back to 1 when the old size is 0
		// to avoid a division by zero. A parent width going from 400 to 600 gives opw2 200 and rcw
		// 1.5.
		int opw2 = parentWidth - opw;
		float rcw = opw == 0 ? 1 : ((float)parentWidth / opw);

		int oph2 = parentHeight - oph;
		float rch = oph == 0 ? 1 : ((float)parentHeight / oph);

		GLUConstraints tempWidth = _widthConstraints, tempHeight = _heightConstraints;

		//decrease available width for children width padding
		tempWidth.Add(-_padding.left - padding.right);

		// decrease available height for children height padding
		tempHeight.Add(- _padding.top - padding.bottom);

		// Children are measured inside the padding, and the padding is added back to the bounds
		// right after.
		lb = CalculatePaddedContentBounds(tempWidth, tempHeight);

		lb.xMax += _padding.left + _padding.right;
		lb.yMax += _padding.top + _padding.bottom;

		lb += (CalculateNonPaddedContentBounds(_widthConstraints, _heightConstraints));

		//apply new width, height which is already constraint and clamped
		_width ^= parentWidth;
		_height ^= parentHeight;

		// The final size is the measured bounds clamped to the control's own constraints.
		_width.result = _widthConstraints.Clamp(lb.width);
		_height.result = _heightConstraints.Clamp(lb.height);

		// apply the new position of the control
		if (anchors.left)
		{
			// Left- or top-anchored relative positions re-express the current pixel result as a
			// fraction of the new parent size. Right- or bottom-anchored ones also move by the
			// parent's growth. Unanchored absolute positions scale with the parent, so x 100 with
			// rcw 1.5 becomes 150.
			if (_x.relative) _x.value = (float)_x.result / parentWidth;
		}
		else
		if (anchors.right)
		{
			if (_x.relative) _x.value = (float)(_x.result + opw2) / parentWidth;
		}
		else
		// shrink/stretch horizontally scales the absolute horizontal position
		if (!_x.relative) _x.value = Mathf.RoundToInt(rcw * _x.value);

		if (anchors.top)
		{
			if (_y.relative) _y.value = (float)_y.result / parentHeight;
		}
		else
		if (anchors.bottom)
		{
			if (_y.relative) _y.value = (float)(_y.result + oph2) / parentHeight;
		}
		else
		// shrink/stretch vertically scales the absolute vertical position
		if (!_y.relative) _y.value = Mathf.RoundToInt(rch * _y.value);

		_x ^= parentWidth;
		_y ^= parentHeight;
	}

	protected override void ResetItemControl(GLUControl sender)
	{
		base.ResetItemControl(sender);
		// Unpresses the button so its toggled state no longer shows the item as selected.
		if (sender is GLUButton) (sender as GLUButton).pressed = false;
	}

	public override void SelectItem(GLUListItem item)
	{
		// In multi-select, the button's toggled pressed state decides whether the item is added or
		// removed. In single select, pressing a different item resets the previous control and
		// leaves the new item as the only one selected, while pressing the current item again
		// changes nothing. The event fires only while terminal events are enabled.
		base.SelectItem(item);

		if (item.control is GLUButton)
		{
			GLUButton b = item.control as GLUButton;

			if (multiSelect)
			{
				if (b.pressed) 
				{
					lastSelectedItem = item;
					selectedItems.Add(lastSelectedItem);
				}
				else selectedItems.Remove(b.tag as GLUListItem);
			}
			else
			{
				if (b.tag != lastSelectedItem)
				{
					if (lastSelectedItem != null) ResetItemControl(lastSelectedItem.control);
					selectedItems.Clear();

					lastSelectedItem = b.tag as GLUListItem;
					selectedItems.Add(lastSelectedItem);
				}
			}

			if (OnSelectionChanged != null && GLU.terminal.enableEvents) OnSelectionChanged(this);
		}
	}

	protected virtual void ItemSelected(GLUControl sender)
	{
		// Only controls tagged with a list item, as UpdateControl tags them, lead to a selection.
		if (sender.tag is GLUListItem) SelectItem(sender.tag as GLUListItem);
	}

	/// <summary>
	/// Builds a GLUButtonsView from its node.
	/// </summary>
	public static GLUButtonsView Deserialize(XmlNode n)
	{
		GLUButtonsView r = new GLUButtonsView();
		r.Parse(n);
		return r;
	}

	static public GLUButtonsView CreateDefault(GLUObject parent, string name, GLUNumber x, GLUNumber y)
	{
		// The default view is 100 by 100, visible, styled "buttonView" and starts with no items.
		return new GLUButtonsView(parent, name, x, y, new GLUNumber(100), new GLUNumber(100), true, "buttonView", new GLUListItem[] {});
	}
}
