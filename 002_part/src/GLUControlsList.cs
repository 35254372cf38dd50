/*
 * Lays out a list of GLUListItem objects, each shown through a child control of type T, and reuses
 * hidden children before creating new ones. SetItems hooks the list's OnChange, OnAdd and OnRemove
 * events. A change re-runs UpdateItems, which stacks item controls vertically or horizontally with
 * intervals and hides children whose tag is no longer an item. UpdateLayout positions items first,
 * then CalculatePaddedContentBounds and UpdateAutosizeLayout size the list from the visible
 * children. The updateItemsInProgress, refreshInProgress and disableVisualUpdates flags turn
 * nested refreshes into a needToRefresh mark. Selection state lives here; subclasses supply the
 * behaviour through SelectItem and ResetItemControl, and the layout settings and items round-trip
 * through XML.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Linq;

[Serializable]
public class GLUControlsList<T> : GLUControl, IGLUControlsList, IGLUSerializable where T: GLUControl, new()
	{
	[ XmlIgnore]
	private GLUList<GLUListItem> _items;
	[GLUInspectableMember(GLUMemberGroup.Data)]
	public virtual GLUList<GLUListItem> items
		{
		get { 
			if(_items==null) SetItems(new GLUList<GLUListItem>());
			return _items; 
			}
		set { if(_items!=value) SetItems(value); }
		}
	/// <summary>
	/// Each of these item handlers is copied onto every child by UpdateItemsHandlers when it
	/// changes, and onto newly assigned controls by SetItemHandlers.
	/// </summary>
	private GLUControlInputEvent _OnItemLeave;
	[XmlIgnore]
	[GLUInspectableMember(GLUMemberGroup.Action)]
	public GLUControlInputEvent OnItemLeave
		{
		get { return _OnItemLeave; }
		set { if(_OnItemLeave!=value) {_OnItemLeave = value;UpdateItemsHandlers();} }
		}

	private GLUControlInputEvent _OnItemEnter;
	[GLUInspectableMember(GLUMemberGroup.Action)]
	[XmlIgnore]
	public GLUControlInputEvent OnItemEnter
		{
		get { return _OnItemEnter; }
		set { if(_OnItemEnter!=value) {_OnItemEnter = value;UpdateItemsHandlers();} }
		}
	private GLUControlInputEvent _OnItemInputReleased;
	[GLUInspectableMember(GLUMemberGroup.Action)]
	[XmlIgnore]
	public GLUControlInputEvent OnItemInputReleased
		{
		get { return _OnItemInputReleased; }
		set { if(_OnItemInputReleased!=value) {_OnItemInputReleased = value;UpdateItemsHandlers();} }
		}

	private GLUControlInputEvent _OnItemInputPressed;
	[GLUInspectableMember(GLUMemberGroup.Action)]
	[XmlIgnore]
	public GLUControlInputEvent OnItemInputPressed
		{
		get { return _OnItemInputPressed; }
		set { if(_OnItemInputPressed!=value) {_OnItemInputPressed = value;UpdateItemsHandlers();} }
		}

	/// <summary>
	/// Raised from the GLUList's own add and remove events, which are hooked in SetItems.
	/// </summary>
	public GLUControlsListItemsEvent OnAddItem;
	public GLUControlsListItemsEvent OnRemoveItem;
	public GLUControlEvent OnItemsChanged;
	[GLUInspectableMember(GLUMemberGroup.Action)]
	[XmlIgnore]
	public GLUControlEvent OnSelectionChanged;

	private int _columnsCount = 1;
	[GLUInspectableMember(GLUMemberGroup.Layout)]
	public int columnsCount
		{
		get { return _columnsCount; }
		set { if(_columnsCount!=value) { _columnsCount = value; if(!disableVisualUpdates) Refresh();} }
		}

	private int _horizontalInterval = 0;
	[GLUInspectableMember(GLUMemberGroup.Layout)]
	public int horizontalInterval
		{
		get { return _horizontalInterval; }
		set { if(_horizontalInterval!=value) { _horizontalInterval = value; if(!disableVisualUpdates) Refresh();} }
		}

	private int _verticalInterval = 0;
	[GLUInspectableMember(GLUMemberGroup.Layout)]
	public int verticalInterval
		{
		get { return _verticalInterval; }
		set { if(_verticalInterval!=value) { _verticalInterval = value; if(!disableVisualUpdates) Refresh();} }
		}
	private bool _vertical = true;
	[GLUInspectableMember(GLUMemberGroup.Behaviour)]
	public bool vertical
		{
		get { return _vertical; }
		set { SetVertical(value); }
		}
	/// <summary>
	/// Switching the stacking axis invalidates every position, so all items are laid out again from
	/// index 0.
	/// </summary>
	protected virtual void SetVertical(bool value)
		{
		if(_vertical!=value)
			{
			_vertical = value;
			UpdateItems(0);
			if(!disableVisualUpdates) Refresh();
			}
		}

	private int _itemWidth = 22;
	[GLUInspectableMember(GLUMemberGroup.Appearance)]
	public int itemWidth
		{
		get { return _itemWidth; }
		set {SetItemWidth(value);}
		}
	/// <summary>
	/// Refresh is skipped only when autoSize is on in vertical mode; SetItemHeight uses the same
	/// condition.
	/// </summary>
	protected virtual void SetItemWidth(int value)
		{
		if(_itemWidth != value)
			{
			_itemWidth = value;
			if((!autoSize || !vertical) && !disableVisualUpdates) Refresh();
			}
		}

	private int _itemHeight = 22;
	[GLUInspectableMember(GLUMemberGroup.Appearance)]
	public int itemHeight
		{
		get { return _itemHeight; }
		set {SetItemHeight( value);}
		}
	protected virtual void SetItemHeight(int value)
		{
		if(_itemHeight != value)
			{
			_itemHeight = value;
			if((!autoSize || !vertical) && !disableVisualUpdates) Refresh();
			}
		}

	[XmlIgnore]
	public GLUListItem lastSelectedItem=null;
	[XmlAttribute("multiSelect")]
	[GLUInspectableMember(GLUMemberGroup.Behaviour)]
	public bool multiSelect=true;
	[XmlIgnore]
	public List<GLUListItem> selectedItems=new List<GLUListItem>();
	/// <summary>
	/// Set while UpdateItems repositions controls, so that ItemsChanged and ChildChanged, fired by
	/// those changes, mark needToRefresh instead of calling Refresh recursively.
	/// </summary>
	protected bool updateItemsInProgress=false;

	public GLUControlsList()
		{
		// The list creates and manages its own children through AssignControl.
		acceptsChildren = false;
		SetItems(new GLUList<GLUListItem>());
		}
	public GLUControlsList(GLUObject parent, string name, GLUNumber x, GLUNumber y, GLUNumber width, GLUNumber height,bool visible,GLUStyle style=null,params GLUListItem[] items) 
		:base(parent,name,x,y,width,height,visible,style==null?"button":style) 
		{
		acceptsChildren = false;
		SetItems( new GLUList<GLUListItem>());
		this.items.AddRange(items);
		}
	/// <summary>
	/// Old items are detached from their controls, which are reset and unlinked but stay as
	/// children; UpdateItems later hides them because their tag is null.
	/// </summary>
	protected void SetItems(GLUList<GLUListItem> value)
		{
		if(_items!=null)
			{
			for(int i=0;i<_items.Count;i++)
				{
				ResetItemControl(_items[i].control);
				_items[i].control.tag=null;
				_items[i].control=null;
				}
			}
		_items=value;
		if(_items!=null)
			{
			// Unsubscribing first keeps a list that was already hooked from getting duplicate
			// handlers.
			_items.OnChange-=ItemsChanged;
			_items.OnAdd-=ItemAdded;
			_items.OnRemove-=ItemRemoved;
			
			_items.OnChange+=ItemsChanged;
			_items.OnAdd+=ItemAdded;
			_items.OnRemove+=ItemRemoved;
			}
		lastSelectedItem=null;
		// When a refresh cannot run now, it is recorded in needToRefresh for later.
		if(!disableVisualUpdates && !refreshInProgress) Refresh(); else needToRefresh = true;
		}
	private void ItemAdded(object collection,object item)
		{
		if(OnAddItem!=null)OnAddItem(this,item as GLUListItem);
		}
	private void ItemRemoved(object collection,object item)
		{
		if(OnRemoveItem!=null)OnRemoveItem(this,item as GLUListItem);
		}
	private void ItemsChanged(object sender)
		{
		if(OnItemsChanged!=null) OnItemsChanged(this);
		UpdateItems(0);
		if(!disableVisualUpdates && !refreshInProgress && !updateItemsInProgress) Refresh(); else needToRefresh = true;
		}

	private GLUControl GetUnusedControl()
		{
		// A hidden child counts as free, and the first one found is reused.
		return children.Find(c => !c.visible);
		}

	/// <summary>
	/// Style is pushed to item controls in AssignControl and UpdateControl instead.
	/// </summary>
	public override void ApplyStyle()
		{
		}
	protected virtual void SetItemHandlers(GLUControl c)
		{
		// Null handlers are assigned too, so clearing a list handler also clears it on the items.
		c.OnInputPressed = _OnItemInputPressed;
		c.OnEnter = _OnItemEnter;
		c.OnLeave = _OnItemLeave;
		c.OnInputReleased = _OnItemInputReleased;
		}
	protected void UpdateItemsHandlers()
		{
		foreach(var c in children)SetItemHandlers(c);
		}
	protected virtual  void AssignControl(GLUListItem li)
		{
		// The style is copied only when a control is first created; UpdateControl reapplies it on
		// every layout.
		GLUControl c = GetUnusedControl();
		if(c == null)
			{
			c= AddChild(new T(),true);
			c.style = style;
			}
		li.control = c;
		// The tag is the back-link that UpdateItems uses to decide which children stay visible.
		c.tag = li;
		c.visible = true;			
		SetItemHandlers(c);
		} 
	public override void ChildChanged (GLUObject child)
		{
		// The else belongs to the inner if, so needToRefresh is set only during UpdateItems; while
		// refreshing or with visual updates disabled, nothing is recorded. OnChange is raised in
		// every case.
		if(!refreshInProgress && !disableVisualUpdates)  if(!updateItemsInProgress) Refresh(); else needToRefresh=true;
		if(OnChange!=null) OnChange(this);
		}
	/// <summary>
	/// Re-lays one item at its current position. If its size changed, the whole list is refreshed,
	/// because following items must shift.
	/// </summary>
	public virtual void UpdateControl(GLUListItem li)
		{
		int tx= (int)li.control.x;
		int ty = (int)li.control.y;
		int tw=(int)li.control.width;
		int th=(int)li.control.height;
		UpdateControl(ref tx,ref ty,li);
		if(tw!=(int)li.control.width||th!=(int)li.control.height) Refresh();
		}
	
	/// <summary>
	/// Visual updates are suspended while many properties are set, so the control refreshes once at
	/// the end. On return, x or y has advanced past the control: in a vertical list, y=0 with a
	/// 22-high control becomes 22.
	/// </summary>
	protected virtual void UpdateControl(ref int x,ref int y,GLUListItem li)
		{
		GLUControl ic = li.control;
		ic.disableVisualUpdates = true;		
		ic.visible = true;
		ic.tag = li;

		ic.x = new GLUNumber(x,false,1f);
		ic.y = new GLUNumber(y,false,1f);
		ic.alignment = GLUHorizontalAlignment.left;
		ic.verticalAlignment = GLUVerticalAlignment.top;
		ic.style = style;
		ic.autoSize = _autoSize;
		// Vertical lists pin width to the client width through constraints of (clientWidth,
		// clientWidth) and set height to itemHeight. Horizontal lists do the reverse with
		// clientHeight and itemWidth.
		if(_vertical)
			{
			ic.width &= (clientWidth);
			ic.height = new GLUNumber(itemHeight,false,1f);
			ic.widthConstraints = new GLUConstraints(clientWidth,(clientWidth));
			ic.heightConstraints = new GLUConstraints(0,0);
			}
		else
			{
			ic.height &= clientHeight;
			ic.width = new GLUNumber(itemWidth,false,1f);
			ic.heightConstraints = new GLUConstraints(clientHeight,clientHeight);
			ic.widthConstraints = new GLUConstraints(itemWidth,itemWidth);
			}
		ic.disableVisualUpdates = false;
		ic.Refresh();
		// The item is handed its control only after layout, so it sees the final position and
		// size.
		li.UpdateControl(ic);
		if(vertical) y+=(int)ic.height; else x+=(int)ic.width;
		}

	public void AddItem(string text,object obj)
		{AddItem(new GLUListItem(text,obj,null,items.Count,null));}
	public void AddItem(GLUListItem li)
		{
		// Visual updates are held off while the item is added and measured; afterwards a full
		// Refresh happens only if the new control is wider than the client area.
		disableVisualUpdates=true;
		li.index=items.Count;
		items.Add(li);
		AssignControl(li);
		_height&=_padding.top+padding.bottom+(int)li.control.height+(int)li.control.y;
		UpdateInternals();
		// Outside play mode the selection mesh is regenerated to match the new size.
		if(!Application.isPlaying) GenerateSelectedMesh(selectionMeshOutlineValue,new GLUColor(1f,1f));
		disableVisualUpdates=false;
		if((int)li.control.width>clientWidth) Refresh();
		}

	/// <summary>
	/// Hiding the control and clearing its tag makes it available to GetUnusedControl for reuse.
	/// </summary>
	public void RemoveItem(GLUListItem li)
		{
		items.Remove(li);
		li.control.visible=false;
		li.control.tag=null;
		Refresh();
		}

	/// <summary>
	/// Each child gets the new autoSize with its height reset to itemHeight, and then the list lays
	/// itself out and refreshes.
	/// </summary>
	protected override void SetAutoSize(bool value)
		{
		base.SetAutoSize(value);
		_autoSize = value;
		foreach(var c in children)
			{
			c.disableVisualUpdates=true;
			c.autoSize = value;
			c.height = new GLUNumber(itemHeight,false,1f);
			c.disableVisualUpdates=false;
			}
		UpdateLayout();
		DoRefresh();
		}
	/// <summary>
	/// In vertical mode width is handled here, and the call is ignored when the alignment is
	/// client. Layout reruns only if the integer width actually changed.
	/// </summary>
	protected override void SetWidth(GLUNumber value)
		{
		if(_vertical)
			{
			if(_alignment!=GLUHorizontalAlignment.client)
				{
				float oldValue = (int)_width;
				_width = value;
				_width ^= parentWidth;
				ApplyConstraints();
				if(oldValue!=(int)_width)
					{
					UpdateLayout();
					DoRefresh();
					}
				}
			}
		else base.SetWidth (value);
		}
	/// <summary>
	/// Like SetWidth, this branch depends on _vertical and the horizontal alignment, not on the
	/// height axis.
	/// </summary>
	protected override void SetHeight(GLUNumber value)
		{
		if(_vertical)
			{
			if(_alignment!=GLUHorizontalAlignment.client)
				{
				float oldValue = (int)_height;
				_height = value;
				_height ^= parentHeight;
				ApplyConstraints();
				if(oldValue!=(int)_height)
					{
					UpdateLayout();
					DoRefresh();
					}
				}
			}
		else base.SetHeight (value);
		}

	/// <summary>
	/// A startIndex above 0 resumes at that item's current position; otherwise layout starts at the
	/// origin. The interval goes before every item except the first one processed. In a vertical
	/// list with 22-high items and interval 4, the items sit at y=0, 26 and 52.
	/// </summary>
	protected virtual void UpdateItems(int startIndex)
		{
		if(_items!=null)
			{
			updateItemsInProgress = true;
			GLUListItem li=null;
			int x=0;
			int y=0;
			if(startIndex>0 && startIndex<items.Count)
				{
				li = items[startIndex];
				x=(int)li.control.x;
				y=(int)li.control.y;
				}
			bool goff=false;
			
			for(int i=startIndex;i<_items.Count;i++)
				{
				if(_vertical) y+=goff?_verticalInterval:0; else x+=goff?_horizontalInterval:0;
				goff=true;
				li=items[i] as GLUListItem;
				if(li!=null)
					{
					li.index = i;
					// Items that have no control yet get one here, either reused or newly created.
					if(li.control == null) AssignControl(li);
					UpdateControl(ref x,ref y,li);
					}
				}
			}
			
		// This runs even when _items is null, in which case every child is hidden.
		foreach(GLUControl c in children)
			{
			if(_items==null || !_items.Contains(c.tag as GLUListItem))
				{
				c.visible=false;
				c.tag=null;
				}
			}
		updateItemsInProgress = false;
		}

	/// <summary>
	/// Sums the sizes of the visible children along the stacking axis, adding intervals between
	/// them, and takes the largest extent across it. Two vertical 22-high children with interval 4
	/// give mh=48, with mw the larger xMax. The result is also stored in lb.
	/// </summary>
	protected override GLURect CalculatePaddedContentBounds(GLUConstraints widthConstraints,GLUConstraints heightConstraints,int? pw=null,int? ph=null)
		{
		GLURect r=new GLURect(0,0,0,0);
		int mw=0;
		int	mh=0;
		if(_children!=null && _children.Count>0)
			{
			GLUConstraints wc0 = new GLUConstraints(0,0);
			bool off=false;
			foreach(GLUControl c in children)
				if(c.visible)
					{
					r = c.CalculateBounds(widthConstraints,heightConstraints);
					if(vertical)
						{
						mh+=r.height+(off?_verticalInterval:0);
						if(mw<r.xMax) mw=r.xMax;
						}
					else
						{
						mw+=r.width+(off?_horizontalInterval:0);
						if(mh<r.yMax) mh=r.yMax;
						}
					off=true;
					}
			}
		lb=new GLURect(0,0,mw,mh);
		return lb;
		}

	protected override void UpdateAutosizeLayout()
		{
		// Change and ratio of parent size since the last layout, where opw and oph come from
		// UpdateLayout. If the parent width goes from 200 to 300, dx is 100 and xn is 1.5, so an
		// unanchored absolute x of 40 becomes 60. A zero old size gives a ratio of 1.
		int dx=parentWidth-opw;
		float xn=opw==0?1:((float)parentWidth/opw);
		int dy=parentHeight-oph;
		float yn=oph==0?1:((float)parentHeight/oph);
		GLUConstraints wc0;
		GLUConstraints wc;
		GLUConstraints hc0;
		GLUConstraints hc;
		// With autoSize the cross axis follows the list's constraints and the stacking axis is
		// unconstrained. Without it, the cross axis is limited to the current size and each item
		// is fixed to itemHeight or itemWidth. Padding is subtracted for the padded bounds only.
		if(_autoSize)
			{
			if(_vertical)
				{
				wc=wc0=_widthConstraints;
				hc=hc0=new GLUConstraints(0,0);
				wc.Add(-padding.left-padding.right);
				}
			else
				{
				wc0=new GLUConstraints(0,0);
				wc=wc0;
				hc=hc0=_heightConstraints;
				hc.Add(-padding.top-padding.bottom);
				}
			}
		else
			{
			if(_vertical)
				{
				wc=wc0=new GLUConstraints(_widthConstraints.Clamp(0),_widthConstraints.Clamp((int)_width));
				hc=hc0=new GLUConstraints(itemHeight,itemHeight);
				wc.Add(-padding.left-padding.right);
				}
			else
				{
				wc0=new GLUConstraints(itemWidth,itemWidth);
				wc=wc0;
				hc=hc0=new GLUConstraints(_heightConstraints.Clamp(0),_heightConstraints.Clamp((int)_height));
				hc.Add(-padding.top-padding.bottom);
				}
			}
		lb=CalculatePaddedContentBounds(wc,hc);
		lb.xMax+=_padding.left+_padding.right;
		lb.yMax+=_padding.top+ _padding.bottom;
		lb+=CalculateNonPaddedContentBounds(wc0,hc0);
		// Length along the stacking axis always follows the content; the cross size follows it
		// only with autoSize.
		if(_vertical)
			{
			_height&=lb.yMax;
			if(_autoSize) _width&=lb.xMax;
			}
		else
			{
			_width&=lb.xMax;
			if(_autoSize)  _height&=lb.yMax;
			}
		// Anchored sides keep relative coordinates in step with the new parent size; unanchored
		// absolute coordinates scale by the factor.
		if(anchors.left)
			{
			if(_x.relative) _x.value = (float)_x.result/(float)parentWidth;
			}
		else if (anchors.right)
			{if(_x.relative) _x.value = (float)((_x.result+dx)/(float)parentWidth);}
		else if (!_x.relative) _x.value = Mathf.RoundToInt(xn * _x.value);
		
		if(anchors.top)
			{ if(_y.relative) _y.value = (float)_y.result/(float)parentHeight;}
		else if (anchors.bottom)
			{ if(_y.relative) _y.value = (float)((_y.result+dy)/(float)parentHeight);}
		else if (!_y.relative) _y.value = Mathf.RoundToInt(yn * _y.value);

		_x ^= parentWidth;
		_y ^= parentHeight;
		}
	/// <summary>
	/// Items are positioned before measuring so that the content bounds use their current sizes.
	/// opw and oph are recorded after the autosize pass so that the next call sees the size change.
	/// </summary>
	protected override void UpdateLayout()
		{
		if(updateLayoutInProgress) return;
		UpdateItems(0);
		
		updateLayoutInProgress = true;
		UpdateParentSize();

		Vector2 v = new Vector2(parentWidth,parentHeight);
		UpdatePadding(v);
		UpdateConstraints(v);
		UpdateAutosizeLayout();
		
		opw=parentWidth;
		oph=parentHeight;

		ApplyConstraints();
		UpdateInternals();
		updateLayoutInProgress=false;
		}

	protected override void RefreshControl()
		{
		base.RefreshControl();
		}
	/// <summary>
	/// Each selected control is reset (buttons are unpressed) before the list is emptied;
	/// lastSelectedItem is left unchanged.
	/// </summary>
	public void ClearSelection()
		{

		if(selectedItems!=null)
			{
			foreach(var it in selectedItems)
				{
				ResetItemControl(it.control);
				}
			selectedItems.Clear();
			}
		}

	/// <summary>
	/// This base version does nothing; subclasses override it to return an item control to its
	/// unselected look.
	/// </summary>
	protected virtual void ResetItemControl(GLUControl c)
		{

		}
	private void ResetControls()
		{
		foreach(var c in children)
			{
			ResetItemControl(c);
			c.visible=false;
			c.tag=null;
			}
		}
	public override void ResetState()
		{
		base.ResetState();
		if(items!=null)
			foreach(var l in items)
				{
				if(l.control!=null)
					{
					l.control.Reset();
					if(l.control as GLUButton!=null) (l.control as GLUButton).pressed=false;
					}
				}
		}
	/// <summary>
	/// The controls stay as hidden children for reuse rather than being destroyed.
	/// </summary>
	public void ClearItems()
		{
		if(_items!=null)
			{
			for(int i=0;i<_items.Count;i++)
				{
				_items[i]=null;
				}
			_items.Clear();
			}
		ResetControls();
		}
	/// <summary>
	/// ClearItems must run while _items is still set, before the references are dropped and the
	/// base teardown runs.
	/// </summary>
	protected override void Destroy ()
		{
		ClearItems();
		_items = null;
		lastSelectedItem=null;
		selectedItems.Clear();
		selectedItems=null;
		base.Destroy ();
		}

	/// <summary>
	/// Applies the same multi- and single-select rules as GLUButtonsList.SelectItem, but unpresses
	/// the previous button directly instead of through ResetItemControl.
	/// </summary>
	private void ItemSelected(GLUControl sender)
		{
		GLUButton bt = sender as GLUButton;
		if(multiSelect)
		if(bt.pressed) 
			{
			lastSelectedItem = sender.tag as GLUListItem;
			selectedItems.Add(lastSelectedItem);
			}
		else
			{
			selectedItems.Remove(sender.tag as GLUListItem);
			}
		else
		if(sender.tag != lastSelectedItem)
			{
			if(lastSelectedItem!=null ) (lastSelectedItem.control as GLUButton).pressed= false;
			selectedItems.Clear();
			lastSelectedItem = sender.tag as GLUListItem;
			selectedItems.Add(lastSelectedItem);
			}
			

	if(OnSelectionChanged!=null && GLU.terminal.enableEvents)OnSelectionChanged(this);
		}
	public virtual void SelectItem(GLUListItem item)
		{

		}
	/// <summary>
	/// Indices outside 0 to items.Count-1 are ignored.
	/// </summary>
	public virtual void SelectItem(int index)
		{
		if(-1<index && index< items.Count)
			SelectItem(items[index]);
		}
	/// <summary>
	/// Up and Down cycle focus through all children, including hidden ones, and wrap at both ends.
	/// If focus is outside the list, IndexOf gives -1, so Up lands on the last child and Down on
	/// the first.
	/// </summary>
	public override void ProcessControlKey(KeyCode key)
		{
		int i=-1;
		GLUDebug.Log("ProcessControlKey "+key);
		if(children.Count>0)
			switch(key)
				{
				case KeyCode.UpArrow:
				i = children.IndexOf(GLU.terminal.focusedControl);
				i--;
				if(i<0) i=children.Count-1;
				children[i].SetFocus();
					break;
				case KeyCode.DownArrow:
				i = children.IndexOf(GLU.terminal.focusedControl);
				i++;
				if(i >=children.Count)i=0;
				children[i].SetFocus();
					break;
				}
		}
	
	public override XmlNode SerializeToNode(XmlDocument doc,string nodeName="")
		{
		
		// _style is captured before base serialization, written as a style attribute and stored
		// back afterwards. Items go under an "items" element only when there are any.
		var s= _style;
		XmlNode n= base.SerializeToNode(doc,nodeName);
		if(s!=null)
			{
			XmlAttribute xa = n.Attributes.Append(doc.CreateAttribute("style"));
			xa.Value = s.ToString();
			}
		_style=s;
		XmlAttribute a;
		a = n.Attributes.Append(doc.CreateAttribute("vertical"));
		a.Value = vertical.ToString();
		a = n.Attributes.Append(doc.CreateAttribute("itemWidth"));
		a.Value = itemWidth.ToString();
		a = n.Attributes.Append(doc.CreateAttribute("itemHeight"));
		a.Value = itemHeight.ToString();
		a = n.Attributes.Append(doc.CreateAttribute("horizontalInterval"));
		a.Value = horizontalInterval.ToString();
		a = n.Attributes.Append(doc.CreateAttribute("verticalInterval"));
		a.Value = verticalInterval.ToString();
		a = n.Attributes.Append(doc.CreateAttribute("columnsCount"));
		a.Value = columnsCount.ToString();
		a = n.Attributes.Append(doc.CreateAttribute("multiSelect"));
		a.Value = multiSelect.ToString();
		if(items.Count>0)
			{
			XmlNode it=n.AppendChild(doc.CreateNode(XmlNodeType.Element,"items",""));
			foreach(GLUListItem i in items)
				it.AppendChild(i.SerializeToNode(doc));
			}
		return n;
		}
		/// <summary>
		/// Same output as the other overload, but it checks items for null and writes items only
		/// when serializeItems is true.
		/// </summary>
		public  XmlNode SerializeToNode(XmlDocument doc,bool serializeItems,string nodeName="")
		{
		var s= _style;
		XmlNode n= base.SerializeToNode(doc,nodeName);
		if(s!=null)
			{
			XmlAttribute xa = n.Attributes.Append(doc.CreateAttribute("style"));
			xa.Value = s.ToString();
			}
		_style=s;
		Debug.Log(this+"Serialize to node: style = "+s);
		XmlAttribute a;
		a = n.Attributes.Append(doc.CreateAttribute("vertical"));
		a.Value = vertical.ToString();
		a = n.Attributes.Append(doc.CreateAttribute("itemWidth"));
		a.Value = itemWidth.ToString();
		a = n.Attributes.Append(doc.CreateAttribute("itemHeight"));
		a.Value = itemHeight.ToString();
		a = n.Attributes.Append(doc.CreateAttribute("horizontalInterval"));
		a.Value = horizontalInterval.ToString();
		a = n.Attributes.Append(doc.CreateAttribute("verticalInterval"));
		a.Value = verticalInterval.ToString();
		a = n.Attributes.Append(doc.CreateAttribute("columnsCount"));
		a.Value = columnsCount.ToString();
		a = n.Attributes.Append(doc.CreateAttribute("multiSelect"));
		a.Value = multiSelect.ToString();
		if(items!=null)
		if(items.Count>0)if (serializeItems)
			{
			XmlNode it=n.AppendChild(doc.CreateNode(XmlNodeType.Element,"items",""));
			foreach(GLUListItem i in items)
				it.AppendChild(i.SerializeToNode(doc));
			}
		return n;
		}
		

	/// <summary>
	/// Values are applied through the property setters, so each one may trigger a relayout. Missing
	/// attributes keep their current values, and malformed ones throw from int.Parse or bool.Parse.
	/// An "items" element replaces the whole list through SetItems.
	/// </summary>
	public override void Parse(XmlNode n)
		{
		base.Parse(n);
		XmlNode l = n["items"];
		XmlAttribute a = n.Attributes["vertical"];
		if(a!=null) vertical=bool.Parse(a.Value);
		a = n.Attributes["horizontalInterval"];
		if(a!=null) horizontalInterval=int.Parse(a.Value);
		a = n.Attributes["verticalInterval"];
		if(a!=null) verticalInterval=int.Parse(a.Value);
		a = n.Attributes["itemWidth"];
		if(a!=null) itemWidth=int.Parse(a.Value);
		a = n.Attributes["itemHeight"];
		if(a!=null) itemHeight=int.Parse(a.Value);
		a = n.Attributes["columnsCount"];
		if(a!=null) columnsCount=int.Parse(a.Value);
		a = n.Attributes["multiSelect"];
		if(a!=null) multiSelect=bool.Parse(a.Value);
		if(l!=null)
			{
			GLUList<GLUListItem> items = new GLUList<GLUListItem>();
			foreach(XmlNode i in l) items.Add(GLUListItem.Deserialize(i));
			this.items=items;
			}
		}
	}
