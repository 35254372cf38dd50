/*
 * Shows list items as toggle buttons and turns button presses into selection changes.
 * UpdateControl makes each item's button a toggle and routes its OnPress to ItemSelected, which
 * passes the item stored in the button's tag to SelectItem. SelectItem reads the button's pressed
 * state to update selectedItems and lastSelectedItem, then raises OnSelectionChanged.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;

[Serializable]
[GLUStyle(typeof(GLUButton))]
[GLUVisualControl("Lists")]
public class GLUButtonsList:GLUControlsList<GLUButton>
	{
	private GLUControlEvent _OnItemButtonPress=null;
	public  GLUControlEvent OnItemButtonPress
		{
		get { return _OnItemButtonPress; }
		// Setting this pushes the handler to every child through UpdateItemsHandlers.
		// UpdateControl later assigns ItemSelected to OnPress, so whichever of the two runs last
		// holds the button's OnPress.
		set { if(_OnItemButtonPress!=value) {_OnItemButtonPress = value;UpdateItemsHandlers();} }
		}
	protected override void SetItemHandlers(GLUControl c)
		{
		base.SetItemHandlers(c);
		// A null handler leaves the button's current OnPress in place rather than clearing it.
		if (_OnItemButtonPress!=null &&  c is GLUButton) (c as GLUButton).OnPress =_OnItemButtonPress;
		}
	public GLUButtonsList()
		{
		
		}
	public GLUButtonsList(GLUObject parent, string name, GLUNumber x, GLUNumber y, GLUNumber width, GLUNumber height,bool visible,GLUStyle style=null,params GLUListItem[] items) 
		:base(parent,name,x,y,width,height,visible,style==null?"button":style,items) 
		{}

	protected override void  UpdateControl(ref int x,ref int y,GLUListItem li)
		{
		if(li.control as GLUButton!=null)
			{
			GLUButton t= li.control as GLUButton;
			// Toggle mode keeps pressed set between presses, which SelectItem reads to decide
			// between adding and removing in multi-select mode.
			t.toggle=true;
			t.OnPress= ItemSelected;
			}
		base.UpdateControl(ref x,ref y,li);
		}
	protected override void ResetItemControl(GLUControl sender)
		{
		base.ResetItemControl(sender);
		if(sender as GLUButton!=null)
			{
			(sender as GLUButton).pressed=false;
			}
		}
	public override void SelectItem(GLUListItem item)
		{
		base.SelectItem(item);
		
		if(item.control as GLUButton!=null)
			{
			GLUButton bbt = item.control as GLUButton;
			// The first else belongs to if(bbt.pressed) and the second to if(multiSelect). In
			// single mode, with A selected, pressing B resets A's button, clears selectedItems and
			// leaves it as [B]; pressing A again changes nothing.
			if(multiSelect)
			if(bbt.pressed) 
				{
				lastSelectedItem = item;
				// There is no duplicate check, so each press that leaves the button pressed adds
				// the item.
				selectedItems.Add(lastSelectedItem);
				}
			else
				{
				selectedItems.Remove(bbt.tag as GLUListItem);
				}
			else
			if(bbt.tag != lastSelectedItem)
				{
				if(lastSelectedItem!=null ) ResetItemControl(lastSelectedItem.control);
				selectedItems.Clear();
				lastSelectedItem = bbt.tag as GLUListItem;
				selectedItems.Add(lastSelectedItem);
				}
			// Raised whenever the item has a button, even if the selection did not change, and
			// only while the terminal has events enabled.
			if(OnSelectionChanged!=null && GLU.terminal.enableEvents)OnSelectionChanged(this);
			}
		}
	protected virtual void ItemSelected(GLUControl sender)
		{
		
		// Hidden controls have their tag cleared, so presses on them select nothing.
		if(sender.tag is GLUListItem)
			SelectItem(sender.tag as GLUListItem);
		
		}
	public static GLUButtonsList Deserialize(XmlNode n)
		{
		GLUButtonsList o = new GLUButtonsList();
		o.Parse(n);
		return o;
		}
	public static GLUButtonsList CreateDefault(GLUObject parent, string name, GLUNumber x, GLUNumber y)
		{

		// The size is 100 by 100, built with the same GLUNumber(value,false,1f) form that
		// UpdateControl uses for item positions.
		return new GLUButtonsList(parent,name,x,y,new GLUNumber(100,false,1f),new GLUNumber(100,false,1f),true,"button");
		}

	}
