using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using System;
using System.Collections;

[System.Serializable]
public class GLUControl : GLUGraphicObject, IGLUControl {
	#region Variables
	[System.Xml.Serialization.XmlIgnoreAttribute]
	public GLUBaseTerminal terminal=null;
	GLUStyle _hintStyle=null;
	string _name="";
	/// <summary>
	/// All the child controls
	/// </summary>
	[System.Xml.Serialization.XmlIgnoreAttribute()]
	protected GLUList<GLUControl> _children = new GLUList<GLUControl>();
	
	/// <summary>
	/// Multiplier used to alter control appearance when disabled
	/// </summary>
	[System.Xml.Serialization.XmlAttributeAttribute("disabledColorMultiplier")]
	[GLUInspectableMember(GLUMemberGroup.Appearance)]
	public GLUColorOperand disabledColorMultiplier=new GLUColorOperand(1.1f,1.1f,1.1f,1f);
	
	/// <summary>
	/// Used to correctly order controls when a touch or other event happens
	/// </summary>
	[System.Xml.Serialization.XmlIgnoreAttribute()]
	protected List<GLUControl> orderList=new List<GLUControl>();
	
	
	/// <summary>
	/// If set to false, events like click,drag,etc will not be passed to the parent
	/// </summary>
	public bool passEventToParent=true;
	
	int _controlState=0;
	
	/// <summary>
	/// If true, this control is in the process of hiding with a transition
	/// </summary>
	public bool hideTransitionInProgress{get{return _hideTransitionInProgress;}}
	/// <summary>
	/// The routine for the coroutine that keeps an eye on a starrted hide transition
	/// </summary>
	GLUCoroutine hideTransitionWaiter;
	
	bool _hideTransitionInProgress=false;
	
	/// <summary>
	/// The duration of the hiding transition (in seconds)
	/// </summary>
	public float hideTransitionDuration=0f;
	
	/// <summary>
	/// When set to true, bypasses the check if the container full contains the source control during drop events
	/// </summary>
	public bool disableContainingCheck=false;
	
	/// <summary>
	/// When true, the control is only used internally, with a parent-child connection to another control. Internal controls are not serialized, and parsing these is not allowed. They may also not be part of the form's Controls collection
	/// </summary>
	[System.Xml.Serialization.XmlAttributeAttribute()]
	public bool internalChild=false;
	bool _scrollChild=false;
	GLUInternalLabel _hintLabel=null;
	string _hint="";
	[System.Xml.Serialization.XmlIgnoreAttribute()]
	IGLUPopupMenu _popup=null;
	/// <summary>
	/// ID describing which IGLuPopup belongs to this control. Use only during parsing
	/// </summary>
	[System.Xml.Serialization.XmlAttributeAttribute("popupId")]
	public string popupId="";
	bool _stayOnTop=false;
	bool _inputTransparent=false;
	bool _poppedUp=false;
	[System.Xml.Serialization.XmlIgnoreAttribute()]
	int _tabOrder=-1;
	/// <summary>
	/// Obsolete!
	/// </summary>
	[System.ObsoleteAttribute()]
	[System.Xml.Serialization.XmlAttributeAttribute("hoverOnFocus")]
	public bool hoverOnFocus=true;
	/// <summary>
	/// True as long as the Input down event occurred over the control, and the form is dragged
	/// </summary>
	protected bool dragMode=false;
	
	
	bool _selected=false;

	public Vector3 startDragDelta=Vector3.zero;
	
	protected Color tempColor;
	
	/// <summary>
	/// The child control that most recently received focus
	/// </summary>
	[System.Xml.Serialization.XmlIgnoreAttribute()]
	public GLUControl focusedChild=null;
	
	#endregion Variables
	#region Constructors
	public GLUControl()
	{
		pivotType=GLUPivotType.center;
	}
	public GLUControl(GLUObject parent,string name,GLUNumber x,GLUNumber y,GLUNumber width,GLUNumber height,GLUPadding padding,bool visible)
		:base(parent,x,y,width,height,padding,(GLUStyle)null,GLUHorizontalAlignment.left,GLUVerticalAlignment.top)
	{
		this.name=name;
		_visible=visible;
	}
	public GLUControl(GLUObject parent,string name,GLUNumber x,GLUNumber y,GLUNumber width,GLUNumber height,bool visible,GLUStyle style)
		:base(parent,x,y,width,height,style,GLUHorizontalAlignment.left,GLUVerticalAlignment.top)
	{
		pivotType=GLUPivotType.center;
		this.name=name;
		_visible=visible;
	}
	#endregion Constructors
	#region Properties
	[GLUInspectableMember(GLUMemberGroup.Appearance)]
	[GLUEditWith("GLUStyleLinkEditor")]
	[XmlAttribute("hintStyle")]
		public GLUStyle hintStyle
	{
		get
		{
			// Falls back to the "hint" style link the first time it is read.
			if(_hintStyle==null) _hintStyle=(GLUStyle) "hint";
			return _hintStyle;
		}
		set
		{
			if(_hintStyle!=value)
			{
				_hintStyle=value;
			}
		}
	}
	[XmlAttribute("name")]
	[GLUInspectableMember(GLUMemberGroup.Design)]
	public string name
	{
		get
		{
			return _name;
		}
		set
		{
			_name=value;
		}
	}
	[XmlIgnore]
	[GLUInspectableMember(GLUMemberGroup.Debug)]
	[GLUEditWith("GLUCollectionEditor")]
	public virtual GLUList<GLUControl> children
	{
		get
		{
			return _children;
		}
		set
		{
			_children=value;
		}
	}
	[GLUInspectableMember(GLUMemberGroup.Debug)]
	[GLUEditWith("GLUControlStateEditor")]
	public int controlState
	{
		get
		{
			return _controlState;
		}
		set
		{
			if(_controlState!=value)
			{
				ChangeControlState(value);
			}
		}
	}
	protected virtual void ChangeControlState(int value)
	{
		_controlState=value;
	}
	protected virtual void SetControlStateFlag(GLUControlState flag)
	{
		controlState = _controlState | (int)flag;
	}
	protected virtual bool GetControlStateFlag(GLUControlState flag)
	{
		return ((_controlState & (int)flag) != 0);		
	}
	protected virtual void ResetControlStateFlag(GLUControlState flag)
	{
		controlState = _controlState & ~((int)flag);		
	}
	[XmlIgnore]
	public virtual bool scrollChild
	{
		get
		{
			return _scrollChild;
		}
		set
		{
			if(_scrollChild!=value)
			{
				_scrollChild=value;
			}
		}
	}
	[System.Xml.Serialization.XmlIgnoreAttribute()]
	public GLUInternalLabel hintLabel
	{
		get
		{
			return _hintLabel;
		}
		set
		{
			// The previous hint label is destroyed before it is replaced, so setting hintLabel to
			// null also frees it.
			GLUControl.Destroy(_hintLabel);
			_hintLabel=value;
		}
	}
	[System.Xml.Serialization.XmlAttributeAttribute("Hint")]
	[GLUInspectableMember(GLUMemberGroup.Appearance)]
	public string hint
	{
		get
		{
			return _hint;
		}
		set
		{
			_hint=value;
			// An empty hint removes the label. Otherwise the style falls back to the "hint" style
			// link and a label is built.
			if(_hint=="") hintLabel=null; else {
				if(_hintStyle==null) _hintStyle=(GLUStyle) "hint";
				if(_hintStyle!=null)
				{
					CreateHintLabel();
				}
			}
		}
	}
	void CreateHintLabel()
	{
		
		// A label is created only when the hint style is a GLUHintStyle. With any other style the
		// old _hintLabel is kept.
		if (_hintStyle is GLUHintStyle) {
			GLUHintStyle hintStyle = _hintStyle as GLUHintStyle;
			GLUTextStyle textStyle = (hintStyle.textLayer.style as GLUInternalTextStyle).textStyle;
			Vector2 textSize=textStyle.CalculateTextSize(_hint);
			// The label sits fontSize+6 above the control and is padded by 12 horizontally and 4
			// vertically. For example, a text of 40×14 with fontSize 14 gives a label of 52×18 at
			// y=-20.
			_hintLabel=new GLUInternalLabel(new GLUNumber(0),new GLUNumber(-textStyle.fontSize-6),new GLUNumber(textSize.x+12),new GLUNumber(textSize.y+4),
							new GLUPadding(4),_hint,textStyle,(GLUTexture)"GLU/Controls/Textures/HintBg",new GLUBorders(2,2,2,2),GLURotation.ccw0,GLUHorizontalAlignment.center,GLUVerticalAlignment.middle);
		}
		
	}
	/// <summary>
	/// The popup menu shown when this control is right-clicked
	/// </summary>
	[GLUInspectableMember(GLUMemberGroup.Behaviour)]
	[GLUEditWith("GLUControlLinkEditor")]
	[System.Xml.Serialization.XmlIgnoreAttribute()]
	public IGLUPopupMenu popup
	{
		get
		{
			return _popup;
		}
		set
		{
			_popup=value;
			// popupId is kept in step with the popup so that serialization and Setup find it
			// again.
			if(value!=null) popupId=value.id; else popupId="";
		}
	}
	[GLUInspectableMember(GLUMemberGroup.Behaviour)]
	[XmlAttribute("stayOnTop")]
	public bool stayOnTop
	{
		get
		{
			return _stayOnTop;
		}
		set
		{
			if(_stayOnTop!=value) SetStayOnTop(value);
		}
	}
	protected virtual void SetStayOnTop(bool value)
	{
		_stayOnTop=value;
	}
	[XmlAttribute("inputTransparent")]
	[GLUInspectableMember(GLUMemberGroup.Behaviour)]
	public bool inputTransparent
	{
		get
		{
			return _inputTransparent;
		}
		set
		{
			if(_inputTransparent!=value) SetInputTransparent(value);
		}
	}
	protected virtual void SetInputTransparent(bool value)
	{
		_inputTransparent=value;
	}
	public bool poppedUp
	{
		get
		{
			return _poppedUp;
		}
		set
		{
			if(_poppedUp!=value)
			{
				_poppedUp=value;
			}
		}
	}
	[XmlAttribute("TabOrder")]
	public int tabOrder
	{
		get
		{
			return _tabOrder;
		}
		set
		{
			_tabOrder=value;
			// Setting the tab order re-sorts the parent's orderList unless the parent has visual
			// updates turned off.
			if(parent!=null) if(!parent.disableVisualUpdates) parent.Reorder();
		}
	}
	
	#endregion Properties
	#region Internal functions
	/// <summary>
	/// Waits for the end of a hide transition. This is a routine run by a coroutine
	/// </summary>
	IEnumerator WaitForHideTransitionEnd()
	{
		//Wait for the transition to end
		yield return new GLUWaitForSeconds(hideTransitionDuration);
		//Transition is finished
		_hideTransitionInProgress=false;
		//if this control is a root-control, then set it's visibility again, this time the transition effects should not occur, since _hideTransitionInProgress is set to false.
		if(parent==null) GLU.terminal.SetVisible(this,_visible);
	}
	protected override void SetVisible(bool value)
	{
		
		// Holds the visibility from before base.SetVisible runs, so the OnShow/OnHide check below
		// fires only on a real change.
		bool visChanged=_visible;
		//Set the visibility boolean
		base.SetVisible(value);
		//Startup a hiding transition animation if needed
		if(!value)
		{
			//Hide
			//Reset all control states
			if(_poppedUp) 
			{
				_poppedUp=false;
			if(popupContainer!=null) popupContainer.popupControls.Remove(this);
			}
			ResetControlStateFlag(GLUControlState.visible);
			// Any earlier hide waiter is stopped first, so two quick hides never leave two
			// coroutines clearing _hideTransitionInProgress.
			if(hideTransitionWaiter!=null) GLU.StopCoroutine(hideTransitionWaiter);
			if(hideTransitionDuration>0f)
                        {
                            // While this flag is set, DrawChildren still draws the control, so the
                            // hide animation is seen until the waiter clears the flag.
                            _hideTransitionInProgress = true;
                            hideTransitionWaiter = GLU.StartCoroutine(WaitForHideTransitionEnd());
                        }
			
		} else {
			//Show
			if(hideTransitionWaiter!=null)
			{
				//Stop the currently running hiding transition
				if(GLU.terminal!=null) GLU.StopCoroutine(hideTransitionWaiter);
				hideTransitionWaiter=null;
			}
			//Since transition may still be running, stop that as well
			_hideTransitionInProgress=false;
			//Reset all control states
			SetControlStateFlag(GLUControlState.visible);
		}
		
		//change visuals given effect set
		if(!disableVisualUpdates)if(!(visChanged==value)){
			
				if(value) 
				{
					if(OnShow!=null) OnShow(this);
				}else
				{
					if(OnHide!=null) OnHide(this);
				}
				NeedRepaint();
		}
		
		// A root control is handed to the terminal only once no hide transition is running. During
		// a transition WaitForHideTransitionEnd makes this call when the duration has passed.
		if(!hideTransitionInProgress)
			if(parent==null)
				if(terminal!=null) terminal.SetVisible(this,_visible);
			
		
	}
	#endregion Internal functions
	#region Events
	[XmlIgnore]
	[GLUInspectableMember(GLUMemberGroup.Action)]
		public GLUControlEvent OnShow;
	[XmlIgnore]
	[GLUInspectableMember(GLUMemberGroup.Action)]
	public GLUControlEvent OnHide;
	[XmlIgnore]
	[GLUInspectableMember(GLUMemberGroup.Action)]
	public GLUControlEvent OnFocus;
	[XmlIgnore]
	[GLUInspectableMember(GLUMemberGroup.Action)]
	public GLUFocusEvent OnUnFocus;
	[XmlIgnore]
	[GLUInspectableMember(GLUMemberGroup.Action)]
	public GLUDropEvent OnDrop;
	[XmlIgnore]
	[GLUInspectableMember(GLUMemberGroup.Action)]
	public GLUControlInputEvent OnInputMove;
	[XmlIgnore]
	[GLUInspectableMember(GLUMemberGroup.Action)]
	public GLUControlEvent OnClick;
	[XmlIgnore]
	[GLUInspectableMember(GLUMemberGroup.Action)]
	public GLUControlEvent OnDoubleClick;
	[XmlIgnore]
	[GLUInspectableMember(GLUMemberGroup.Action)]
	public GLUControlEvent OnRefresh;
	[XmlIgnore]
	[GLUInspectableMember(GLUMemberGroup.Action)]
	public GLUControlEvent OnChange;
	[XmlIgnore]
	[GLUInspectableMember(GLUMemberGroup.Action)]
	public GLUControlInputEvent OnInputDown;
	[XmlIgnore]
	[GLUInspectableMember(GLUMemberGroup.Action)]
	public GLUControlInputEvent OnInputPressed;
	[XmlIgnore]
	[GLUInspectableMember(GLUMemberGroup.Action)]
	public GLUControlInputEvent OnInputReleased;
	[XmlIgnore]
	[GLUInspectableMember(GLUMemberGroup.Action)]
	public GLUCharEvent OnChar;
	[XmlIgnore]
	[GLUInspectableMember(GLUMemberGroup.Action)]
	public GLUKeyboardEvent OnControlKeyPressed;
	[XmlIgnore]
	[GLUInspectableMember(GLUMemberGroup.Action)]
	public GLUControlInputEvent OnStartDrag;
	[XmlIgnore]
	[GLUInspectableMember(GLUMemberGroup.Action)]
	public GLUControlInputEvent OnDrag;
	[XmlIgnore]
	[GLUInspectableMember(GLUMemberGroup.Action)]
	public GLUDragEvent OnEndDrag;
	[XmlIgnore]
	[GLUInspectableMember(GLUMemberGroup.Action)]
	public GLUControlInputEvent OnLeave;
	[XmlIgnore]
	[GLUInspectableMember(GLUMemberGroup.Action)]
	public GLUControlInputEvent OnEnter;
	[XmlIgnore]
	[GLUInspectableMember(GLUMemberGroup.Action)]
	public GLUControlWheelEvent OnWheelRotated;
	[XmlIgnore]
	[GLUInspectableMember(GLUMemberGroup.Action)]
	public GLUControlDrawEvent OnDraw;
	[XmlIgnore]
	[GLUInspectableMember(GLUMemberGroup.Action)]
	public GLUTerminalEvent OnChangeResolution;
	[XmlIgnore]
	[GLUInspectableMember(GLUMemberGroup.Action)]
	public GLUTerminalEvent OnTerminalDestroy;
	[XmlIgnore]
	[GLUInspectableMember(GLUMemberGroup.Action)]
	public GLUControlMemberEvent OnSetMember;
	#endregion Events
	#region Public functions
	/// <summary>
	/// Gets the children of this control that are of a certain type T
	/// </summary>
	public virtual List<T> GetChildrenOfType<T>() where T:GLUControl
	{
		List<T> list=new List<T>();
		// Internal children and their subtrees are skipped, so only parsed or public controls are
		// returned.
		foreach (GLUControl child in _children) 
                if(!child.internalChild){
			if(child is T)
				list.Add(child as T);
			
			list.AddRange(child.GetChildrenOfType<T>());
		}
		return list;
	}
	/// <summary>
	/// Gets the children of this control, that are derived from a certain type
	/// </summary>
	public virtual List<GLUControl> GetChildrenOfType(Type type)
	{
		List<GLUControl> list=new List<GLUControl>();
		foreach (GLUControl child in _children) if(!child.internalChild) {
			if(GLU.IsOfType(child.GetType(),type))
				list.Add(child);
			
			list.AddRange(child.GetChildrenOfType(type));
		}
		return list;
	}
	/// <summary>
	/// Adds the child to the _children list
	/// </summary>
	public virtual GLUControl AddChild(GLUControl child)
	{
		return AddChild(child,false);
	}
	/// <summary>
	/// Assigns all the members of the other control to this one
	/// </summary>
	/// <param name='o'>
	/// The object containing the data to assign to this control
	/// </param>
	public override void Assign (GLUObject o)
	{
		base.Assign (o);
		if(o is GLUControl){
			GLUControl con=(o as GLUControl);
			this.enabled=con.enabled;
			this._hint=con.hint;
			this._hintStyle=con._hintStyle;
			this.popup=con.popup;
			this._tabOrder=con.tabOrder;
		}
	}
	public override void UpdatePivot ()
	{
		base.UpdatePivot ();
		foreach (GLUControl child in children) {
			child.UpdatePivot();
		}
	}
	public override void UpdateParentSize ()
	{
		if(parent!=null)
			{
				// A scroll child measures against the scroll area rather than the client area, so
				// it can reach past the visible region.
				if(parent is IGLUScrollView && scrollChild) 
				{
					parentWidth=(parent as GLUScrollView).scrollAreaBounds.width;
					parentHeight=(parent as GLUScrollView).scrollAreaBounds.height;
				}	else {
					parentWidth=parent.clientWidth;
					parentHeight=parent.clientHeight;
				}
				//If not Origonal Parent Width and Height, set it to parent Wand H
				if(!(opw > 0))
					opw = parentWidth;
				if(!(oph > 0))
					oph = parentHeight;
			} else 
				base.UpdateParentSize ();
	}
	/// <summary>
	/// Adds the child to the _children list, allowing also that the child is labeled as internal, and therefor not added to the controls list (only available from within code, not usable for parsing)
	/// </summary>
	public virtual GLUControl AddChild(GLUControl child,bool internalChild)
	{
		child.scrollChild=false;
		if (_children==null) _children=new GLUList<GLUControl>();
		
		// A child with no tab order (below zero) is placed after the present children. For
		// example, 3 existing children give tabOrder 3.
		if (child.tabOrder<0)
            	{
			child.tabOrder = _children.Count;
			
		}
		child.SetParent(this);
		child.internalChild=internalChild;
		
		_children.Add(child);
		// orderList is rebuilt after each add so that tab navigation and GetNextChild see the new
		// child.
		Reorder();
		return child;
	}
	
	
public void GenerateBorder(GLUMesh m,Rect rect, float borderWidth)
	{
		GLU.BoxMesh(m,rect.xMin, rect.yMin, borderWidth, rect.height, 0,0,1,1, 0);
		GLU.BoxMesh(m,rect.xMax - borderWidth, rect.yMin, borderWidth, rect.height, 0,0,1,1, 0);
		GLU.BoxMesh(m,rect.xMin, rect.yMax-borderWidth, rect.width, borderWidth, 0,0,1,1, 0);
		GLU.BoxMesh(m,rect.xMin, rect.yMin, rect.width, borderWidth, 0,0,1,1, 0);
	}
	/// <summary>
	/// Gets a child with a specific name, and optionally, searches it's descendants as well
	/// </summary>
	public virtual GLUControl GetChildByName(string name,bool recursive=false)
	{
		
		GLUControl grandChild=null;
		foreach (GLUControl child in _children)
			if(child!=null) if(!child.internalChild){			
	
			if(child.name==name)
				return child;
			
			// The search always goes down into descendants. The recursive flag only comes into
			// play inside the child's own call.
			grandChild=child.GetChildByName(name,recursive);	
			if(grandChild!=null) return grandChild;

		}
		return null;
	}
	/// <summary>
	/// Gets a child by it's identifier, optionally searching it's descendants as well.
	/// </summary>
	public virtual GLUControl GetChildByID(string id,bool recursive=false)
	{
		GLUControl grandChild=null;
		foreach (GLUControl child in _children)
			if(child!=null) if(!child.internalChild){			
	
			// id.Equals throws when id is null, so callers must pass a non-null id.
			if(id.Equals(child.id))
				return child;
			
			if(recursive){
				grandChild=child.GetChildByID(id,recursive);	
				if(grandChild!=null) return grandChild;
			}
		}
		return null;
	}
	/// <summary>
	/// Gets a parsed object with a specific identifier. Optionally, searches the descendants as well
	/// </summary>
	public virtual IGLUMemberHolder GetObjectByID(string id,bool recursive=false)
	{
		IGLUMemberHolder grandChild=null;
		foreach (GLUControl child in _children)
			if(child!=null) if(!child.internalChild){			
	
			if(id.Equals(child.id))
				return child;
			
			if(recursive){
				grandChild=child.GetObjectByID(id,recursive);	
				if(grandChild!=null) return grandChild;
			}
		}
		return null;
	}
	/// <summary>
	/// Gets the holder by I d.
	/// </summary>
	/// <returns>
	/// The holder by I d.
	/// </returns>
	/// <param name='id'>
	/// Identifier.
	/// </param>
	/// <param name='recursive'>
	/// Recursive.
	/// </param>
	public virtual IGLUMemberHolder GetHolderByID(string id,bool recursive=false)
	{
		GLUControl grandChild=null;
		foreach (GLUControl child in _children)
			if(child!=null) if(!child.internalChild){			
	
			if(id.Equals(child.id))
				return child;
			
			if(recursive){
				// Descendants are searched through GetChildByID, so only GLUControl holders are
				// found below the first level.
				grandChild=child.GetChildByID(id,recursive);	
				if(grandChild!=null) return grandChild;
			}
		}
		return null;
	}
	/// <summary>
	/// Processes a control key event on this control, and all it's parents
	/// </summary>
	public virtual void ProcessControlKey(KeyCode key)
	{
		// The flag is set and cleared at once, so ChangeControlState overrides see a short pulse
		// for each key. Nothing is left set afterwards.
		SetControlStateFlag(GLUControlState.controlKeyPressed);
		ResetControlStateFlag(GLUControlState.controlKeyPressed);
		//And call event of the containing control as well
		
		if(parent is GLUControl) (parent as GLUControl).ProcessControlKey(key);
		if(OnControlKeyPressed!=null)OnControlKeyPressed(this,key);
	}
	/// <summary>
	/// Processes a control key event on this control, and all it's parents
	/// </summary>
	public virtual void ProcessChar(char character)
	{
		SetControlStateFlag(GLUControlState.charKeyPressed);
		ResetControlStateFlag(GLUControlState.charKeyPressed);
		//And call event of the containing control as well
		if(parent is GLUControl) (parent as GLUControl).ProcessChar(character);
		if(OnChar!=null)OnChar(this,character);
	}
	/// <summary>
	/// Called when this control is being dropped onto another control
	/// </summary>
	/// <param name="source">
	/// GLUControl 'Source' is the one being dragged.
	/// </param>
	/// <param name="internalCall">
	/// Boolean 'internalCall' is used for this control only.
	/// </param>
	public virtual void Drop(GLUControl source,bool internalCall)
	{
		//Do drop on parent if there is one
	
		if(parent is GLUControl) (parent as GLUControl).Drop(source,true);
		if(OnDrop!=null && GLU.terminal.enableEvents)OnDrop(this,source);
		
		
	}
	/// <summary>
	/// Called when this control has focus
	/// </summary>
	public virtual void Focus(GLUControl sender,bool internalCall)
	{
		SetControlStateFlag(GLUControlState.focused);
		
		if(parent is GLUControl) (parent as GLUControl).Focus(sender,true);
		if(OnFocus!=null && GLU.terminal.enableEvents)OnFocus(this);
		// The parent records this control as its focused child after its own Focus chain has run.
		if(parent!=null) if(parent is GLUControl) (parent as GLUControl).ChildFocused(this);
		NeedRepaint();
	}
	/// <summary>
	/// Traverses the ancestors of this control to find one with a hintlabel, and returns it.
	/// </summary>
	public GLUInternalLabel GetParentHintLabel()
	{
		if(parent!=null) if(parent is GLUControl) 
		{
			GLUControl parentControl=parent as GLUControl;
			if(parentControl.hintLabel!=null) return parentControl.hintLabel; else return parentControl.GetParentHintLabel();
		}
		return null;
	}
	/// <summary>
	/// Called when this control is not focused anymore, and sets the control state before passing it to the ancestor 
	/// </summary>
	/// <param name="Sender">
	/// Control that triggered the unfocus
	/// </param>
	/// <param name="isFocused">
	/// control that is targeted for focus.
	/// </param>
	public virtual void UnFocus(GLUControl sender,GLUControl focused,bool internalCall)
	{
		// Focus stays when it moves to this control or to one of its descendants. A form that is
		// reached through the parent chain (internalCall) also keeps its focused state.
		if(focused!=this && !HasChild(focused) && !(this is GLUForm && internalCall)){
			ResetControlStateFlag(GLUControlState.focused);
                        if (OnUnFocus != null && GLU.terminal.enableEvents) OnUnFocus(this, focused);
                        dragMode = false;
                        if (parent is GLUControl) (parent as GLUControl).UnFocus(this, focused, true);
                        NeedRepaint();
		}
	}
	/// <summary>
	/// Triggered when the cursor enters this control
	/// </summary>
	public virtual void Enter(Vector3 mp,bool internalCall)
	{
	
		if(OnEnter!=null && GLU.terminal.enableEvents)OnEnter(this,mp);
		if(parent is GLUControl) (parent as GLUControl).Enter(mp,true);
		SetControlStateFlag(GLUControlState.hovered);
		NeedRepaint();
	}
	/// <summary>
	/// Called when the cursor leaves this control
	/// </summary>
	public virtual void Leave(GLUControl hovered,Vector3 mp,bool internalCall)
	{
		// Leaving into this control or one of its own children is not a real leave, so the hover
		// state is kept.
		if(hovered==this || HasChild(hovered)) return;
		if(OnLeave!=null && GLU.terminal.enableEvents)OnLeave(this,mp);
		if(parent is GLUControl) (parent as GLUControl).Leave(hovered,mp,true);
		ResetControlStateFlag(GLUControlState.hovered);
		
		NeedRepaint();
		
	}
	/// <summary>
	/// Triggered when this control is clicked
	/// </summary>
	public virtual void Click(Vector3 mp,bool internalCall)
	{
		
		if(OnClick!=null && GLU.terminal.enableEvents)OnClick(this);
		if(parent is GLUControl) (parent as GLUControl).Click(mp,true);
	}
	
	/// <summary>
	/// Triggered when this control is double-clicked
	/// </summary>
	public virtual void DoubleClick(Vector3 mp,bool internalCall)
	{
		
		if(OnDoubleClick!=null && GLU.terminal.enableEvents)OnDoubleClick(this);
		if(parent is GLUControl) (parent as GLUControl).DoubleClick(mp,true);
	}
	/// <summary>
	/// Called when the input cursor moves and is within this control boundaries
	/// </summary>
	public virtual void InputMove(Vector3 mp,bool internalCall)
	{
		if(OnInputMove!=null && GLU.terminal.enableEvents)OnInputMove(this,mp);
		//Run events in parent container
		if(parent is GLUControl) (parent as GLUControl).InputMove(mp,true);
	}
	/// <summary>
	/// Called when the left mouse button is pressed.
	/// </summary>
	public virtual void InputDown(Vector3 mp,bool internalCall)
	{
		if(OnInputDown!=null && GLU.terminal.enableEvents)OnInputDown(this,mp);
		
		if(parent is GLUControl) (parent as GLUControl).InputDown(mp,true);
	}
	/// <summary>
	/// Input button has been up again
	/// </summary>
	public virtual void InputReleased(Vector3 mp,bool internalCall)
	{
		if(GLU.terminal.input.leftButtonReleased)
			ResetControlStateFlag(GLUControlState.leftInputButtonPressed);
		if(GLU.terminal.input.rightButtonReleased)
			ResetControlStateFlag(GLUControlState.rightInputButtonPressed);
		
		if(GLU.terminal.input.middleButtonReleased)
			ResetControlStateFlag(GLUControlState.middleInputButtonPressed);
		
		bool parentToo=true;
		// A right-button release on a control with a popup shows the popup and stops the release
		// from bubbling, so ancestors do not open their own popups too.
		if(popup!=null)
			if(GLU.terminal.input.rightButtonReleased)
				{
				popup.Show(this,popup.WorldToParent(GLU.terminal.input.cursorPosition));
				parentToo=false;
				}
		
		if(OnInputReleased!=null && GLU.terminal.enableEvents)OnInputReleased(this,mp);
		
		if(parent is GLUControl && parentToo) (parent as GLUControl).InputReleased(mp,true);
	}
	/// <summary>
	/// Called when the terminal changes the Resolution.
	/// </summary>
	public virtual void ResolutionChange(GLUTerminal sender)
	{
		if(debug) GLUDebug.Log(this+" ResolutionChange "+sender);
		if(OnChangeResolution!=null) OnChangeResolution(sender);
	}
	/// <summary>
	/// Called when the terminal is destroyed or this control is disconnected from the form/terminal
	/// </summary>
	public virtual void TerminalDestroyed(GLUTerminal sender)
	{
		if(OnTerminalDestroy!=null) OnTerminalDestroy(sender);
	}
	/// <summary>
	/// User pressed input button. Set appropriate control key flags
	/// </summary>
	public virtual void InputPressed(Vector3 mp,bool internalCall)
	{
		
		if(GLU.terminal.input.leftButtonPressed)
			SetControlStateFlag(GLUControlState.leftInputButtonPressed);
		if(GLU.terminal.input.rightButtonPressed)
                        SetControlStateFlag(GLUControlState.rightInputButtonPressed);
		if(GLU.terminal.input.middleButtonPressed)
			SetControlStateFlag(GLUControlState.middleInputButtonPressed);
		if(OnInputPressed!=null && GLU.terminal.enableEvents) OnInputPressed(this,mp);
		if(parent is GLUControl && passEventToParent) (parent as GLUControl).InputPressed(mp,true);
	}
	/// <summary>
	/// Used in the ChangeState fuction, where this control has the drag mode state (while user presses mouse and drags). Pass the drag state down the chain
	/// </summary>
	public virtual void Drag(Vector3 mp,bool internalCall)
	{
		if(OnDrag!=null && GLU.terminal.enableEvents)OnDrag(this,mp);
		
		if(parent is GLUControl) {
			GLUControl parentControl=parent as GLUControl;
			parentControl.Drag(mp,true);
		}
	}
	/// <summary>
	/// Called just after sending InputPressed, InputMove and Drag. Used to indicate where the mouse was pressed, and/or start out dragging the current control
	/// </summary>
	public virtual void StartDrag(Vector3 mp,bool internalCall)
	{
		if(OnStartDrag!=null && GLU.terminal.enableEvents)OnStartDrag(this,mp);
		// Only the control that really started the drag goes into dragMode. Ancestors reached
		// through bubbling do not.
		if(!internalCall)dragMode=true;
		// With passEventToParent off, a focused control keeps the drag to itself. An unfocused one
		// still hands it to its parent.
		if(parent is GLUControl)if(passEventToParent || !GetControlStateFlag(GLUControlState.focused)) (parent as GLUControl).StartDrag(mp,true);
	}
	/// <summary>
	/// Done dragging this control. Pass it down the chain
	/// </summary>
	public virtual void EndDrag(GLUControl target,bool internalCall)
	{
		if(OnEndDrag!=null && GLU.terminal.enableEvents)OnEndDrag(this,target);
		dragMode=false;
		
		if(parent is GLUControl) (parent as GLUControl).EndDrag(target,true);
	}
	/// <summary>
	/// Mouse wheel is rotated up or down
	/// </summary>
	public virtual void WheelRotated(Vector3 mp,float wheelDelta,bool internalCall)
	{
		SetControlStateFlag(GLUControlState.wheelRotated);
		ResetControlStateFlag(GLUControlState.wheelRotated);
		if(OnWheelRotated!=null && GLU.terminal.enableEvents)OnWheelRotated(this,mp,wheelDelta);
		if(parent is GLUControl) (parent as GLUControl).WheelRotated(mp,wheelDelta,true);
	}
	/// <summary>
	/// Draw this control and all of its children.
	/// </summary>
	public virtual void DrawChildren(Vector3 offset,Vector3 scale)
	{
            GLUControl child;
            for (int i = 0; i < _children.Count; i++)
            {
                child = _children[i];
                // A control that is hiding is still drawn until its hide transition ends.
                if (child.visible || child.hideTransitionInProgress)
                    child.Draw(offset, scale);
            }
	}
	/// <summary>
	/// draws all visible children which intersect the given Rect
	/// </summary>
	/// <param name='offset'>
	/// Offset.
	/// </param>
	/// <param name='scale'>
	/// Scale.
	/// </param>
	/// <param name='minX'>
	/// The minimal x coordinate.
	/// </param>
	/// <param name='minY'>
	/// The minmal y coordinate.
	/// </param>
	/// <param name='maxX'>
	/// The maximum x coordinate.
	/// </param>
	/// <param name='maxY'>
	/// The maximum y coordinate.
	/// </param>
		public virtual void DrawChildren(Vector3 offset,Vector3 scale,int minX,int minY,int maxX,int maxY)
	{
            GLUControl child;
            for (int i = 0; i < _children.Count; i++)
            {
                child = _children[i];
                if ((child.visible || child.hideTransitionInProgress) && child.Intersects(minX, minY, maxX, maxY))
	                    child.Draw(offset, scale);
		}
	}
	/// <summary>
	/// Defaults the draw.
	/// </summary>
	/// <param name='offset'>
	/// Offset.
	/// </param>
	/// <param name='scale'>
	/// Scale.
	/// </param>
	/// <param name='minX'>
	/// Minimum x.
	/// </param>
	/// <param name='minY'>
	/// Minimum y.
	/// </param>
	/// <param name='maxX'>
	/// Max x.
	/// </param>
	/// <param name='maxY'>
	/// Max y.
	/// </param>
	public virtual void DefaultDraw(Vector3 offset,Vector3 scale,int minX,int minY,int maxX,int maxY)
	        {
                    if (_children != null) if (!enabled)
                        {
                            GLUColorOperand colorOp = GLUMesh.colorMultiplier;
                            GLUMesh.colorMultiplier = disabledColorMultiplier;
                            // Children of a disabled control are drawn with
                            // disabledColorMultiplier. The old global multiplier is restored
                            // straight after, so sibling controls are not tinted.
                            DrawChildren(clientDrawOffset + offset, scale, minX, minY, maxX, maxY);
                            GLUMesh.colorMultiplier = colorOp;
                        } else
                            DrawChildren(clientDrawOffset + offset, scale, minX, minY, maxX, maxY);


	        }
	/// <summary>
	/// Default draw routine, used to draw using the internal drawing system
	/// </summary>
	public virtual void DefaultDraw(Vector3 offset,Vector3 scale)
	        {
                    if (_children != null) if (!enabled)
                        {
                            GLUColorOperand colorOp = GLUMesh.colorMultiplier;
                            GLUMesh.colorMultiplier = disabledColorMultiplier;
                            DrawChildren(clientDrawOffset + offset, scale);
                            GLUMesh.colorMultiplier = colorOp;
                        } else
                            DrawChildren(clientDrawOffset + offset, scale);


	        }
	public bool selected
	{
		get
		{
			return _selected;
		}
		set
		{
			_selected=value;
			NeedRepaint();
		}
	}
	protected IGLUPopupContainer popupContainer=null;
	Vector3 poppedOffset=Vector3.zero;
	Vector3 poppedScale=Vector3.zero;
	protected bool CheckPopped(Vector3 offset,Vector3 scale)
	{
		if(_poppedUp)
		{	
			poppedOffset=offset; 
			poppedScale=scale;
			return true;
		} else return false;
	}
	public void Draw(Vector3 offset,Vector3 scale)
		{
                    // A popped-up control only records offset and scale here. Its popup container
                    // draws it later through DrawPopped, above its siblings.
                    if (CheckPopped(offset, scale)) return;
			//Multicast delegate if present
                    if (OnDraw != null) OnDraw(this, offset, scale, 0, 0, 0, 0); else DefaultDraw(offset, scale);

                    // The editor selection outline is drawn only outside play mode.
                    if (!Application.isPlaying) if (selected) DrawSelectedMesh(offset, scale);
			
		}
	/// <summary>
	/// Draw the specified offset, scale and bounds.
	/// </summary>
        public void Draw(Vector3 offset, Vector3 scale, int minX, int minY, int maxX, int maxY)
		{
                    if (CheckPopped(offset, scale)) return;
			//Multicast delegate if present
			if(minX==0 && minY==0 && maxX==0 && maxY==0){
				//Undefined. Do nothing
				
			} else {
				//Calculate drawbounds
				//Offset our bounds by x and y
                            int minus = x.result + (int)padding.left;
                            minX -= minus;
                            maxX -= minus;
                            minus = y.result + (int)padding.top;
                            minY -= minus;
                            maxY -= minus;
			}
			if(OnDraw!=null)OnDraw(this,offset,scale,minX,minY,maxX,maxY);
			else DefaultDraw(offset,scale,minX,minY,maxX,maxY);
            if (!Application.isPlaying) if (selected) DrawSelectedMesh(offset, scale);
			
		}
	public virtual void DrawPopped(){
		// The flag is cleared for a moment so Draw does not return early in CheckPopped, and it is
		// set again afterwards so normal drawing keeps skipping this control.
		_poppedUp=false;
		Draw(poppedOffset,poppedScale);
		_poppedUp=true;
	}
	/// <summary>
	/// Gets the child that is currently responsible for the given coordinate. Returns the coord relative to it's parent
	/// </summary>
	public virtual GLUControl ChildByCoord(Vector3 coord,bool enabledOnly)
	{
		//First, convert the coord to child coords
		
		Vector3 childCoord=coord-clientOffset;
		//Check if this contains
		if(_children!=null)
		{
			GLUControl child;
                    // Children are walked from last to first, because later children are drawn on
                    // top. The topmost control under the coordinate therefore wins the hit test.
                    for (int i = _children.Count - 1; i >= 0; i--)
                    {
                        child = _children[i];
					//Check for visible and enabled
					if(child.visible && !(child.enabled==false && enabledOnly))if(child.Contains(childCoord))

					{
						return child.ChildByCoord(childCoord,enabledOnly);
					}
			}
		}
		//No child contains the coord. An inputTransparent control never is the result.
		
		if(_inputTransparent) return null; else
			return this;
	}
	/// <summary>
	/// Sets the global focus this control.
	/// </summary>
	public virtual void SetFocus()
	{
		if(GLU.terminal!=null)
			GLU.terminal.SetControlFocus(this);	
	}
	/// <summary>
	/// Applies the settings from the current style.
	/// </summary>
	public override void ApplyStyle ()
	{
		base.ApplyStyle ();
		if(style is GLUControlStyle){
			GLUControlStyle cStyle=style as GLUControlStyle;
			_hint=cStyle.hint;
			if(cStyle.hintStyle==null) cStyle.hintStyle=(GLUStyleLink) "hint";
			
			hintStyle=(GLUStyle)cStyle.hintStyle;
			disabledColorMultiplier=cStyle.disabledColorMultiplier;
		}
	}
		
	/// <summary>
	/// Used to update/create the mesh
	/// </summary>
	protected virtual void RefreshControl()
	{

	}
	/// <summary>
	/// Moves it's childs if needed.
	/// </summary>
	/// <param name='dx'>
	/// Dx.
	/// </param>
	/// <param name='dy'>
	/// Dy.
	/// </param>
	/// <param name='w'>
	/// W.
	/// </param>
	/// <param name='h'>
	/// H.
	/// </param>
	protected override void MoveContent (int dx, int dy, int w, int h)
	{
		base.MoveContent (dx, dy, w, h);	
		if(_children!=null)
		if(_children.Count>0)
		{
			//Move content to within boundaries of this control
			GLUNumber result;
			
			foreach (GLUControl child in _children) {
				if(child.alignment!=GLUHorizontalAlignment.client)
                                {
					result=child.x;
					// Centered or middle-aligned children have their position reset to 0, while
					// other children are shifted by dx/dy. Client-aligned children are not moved
					// at all.
					if(child.alignment==GLUHorizontalAlignment.center)	
						result.result=0;
					else	
						result.result+=dx;
					child.x=result;
                                        
				}				
				
				if(child.verticalAlignment!=GLUVerticalAlignment.client)
                                {
					result=child.y;
					
					if(child.verticalAlignment==GLUVerticalAlignment.middle)	
						result.result=0;
					else	
			 			result.result+=dy;
					child.y=result;
				}

			}
		}
	}
	/// <summary>
	/// update all children
	/// </summary>
	protected override void UpdateContent()
	{
		base.UpdateContent();
		if(_children!=null)if(_children.Count>0){
			foreach(GLUControl control in _children){
			//Set parent?
				control.disableVisualUpdates=true;
				
				if(control.parent!=this)
					control.parent=this;
				
				control.disableVisualUpdates=false;
				//Call parentScale to update positions for childs aswell
				control.Update();
			}
		}
	}
	protected override GLURect CalculatePaddedContentBounds(GLUConstraints widthConstraints,GLUConstraints heightConstraints,
	int? pw=null,int? ph=null)
	{
		
		//Update own bounds based on content
		//Backup
		GLUConstraints wBackup=widthConstraints;
		GLUConstraints hBackup=heightConstraints;
		// A control grows to hold its visible children. Hidden children do not add to the maximum
		// width or height.
		GLURect rect=base.CalculatePaddedContentBounds(widthConstraints,heightConstraints,pw,ph);
		if(_children!=null)if(_children.Count>0){
			bool foundChildWidth=true,foundChildHeight=true;
			int maxWd=0,maxHg=0;
			//Call refreshLayout on all children, so they can get their proper size
			foreach(GLUControl child in children)if(child.visible)child.UpdateBounds(ref rect,widthConstraints,heightConstraints,pw,ph,ref foundChildWidth,ref foundChildHeight,ref maxWd,ref maxHg);
				
				
			//Calculate Child bounds in the same way this control would
			if(maxWd>rect.width) rect.width=maxWd;
			if(maxHg>rect.height) rect.height=maxHg;
		}
		return rect;
	}
	/// <summary>
	/// Refreshes the current graphical mesh
	/// </summary>
	protected override void RefreshGraphicObject ()
	{
		if(debug) Debug.Log(this+"RefreshGraphicObject");
		
                base.RefreshGraphicObject();

        RefreshControl();
        // The selection mesh is regenerated only outside play mode, the same as when it is drawn.
        if (!Application.isPlaying) GenerateSelectedMesh(selectionMeshOutlineValue, new GLUColor(1, 1));
		if(OnRefresh!=null)OnRefresh(this);
		NeedRepaint();
	}
	
	/// <summary>
	/// Gets the first enabled control in the chain, looking starting at this control. Returns null if there is none (none of the controls is enabled, also not this control)
	/// </summary>
	public GLUControl GetEnabled()
	{
		if(enabled) return this; else
		{
			if(parent!=null) if(parent is GLUControl)return (parent as GLUControl).GetEnabled();
		}
		return null;
	}
	/// <summary>
	/// Determines if this instance has the child specified by child
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance has the specified child; otherwise, <c>false</c>.
	/// </returns>
	/// <param name='child'>
	/// If set to <c>true</c> child.
	/// </param>
	public virtual bool HasChild(GLUControl child)
	{
		bool res=false;
		
		if(_children!=null)
			if(_children.Contains(child)) res=true; else {
				foreach(GLUControl c in _children){
					res=c.HasChild(child);
					if(res) return res;
				}
			}
		return res;
	}
	/// <summary>
	/// Make the control visible. Make sure a downward chainof isVisible is also up to data
	/// </summary>
	public virtual void Show()
	{
		visible=true;
	}
	/// <summary>
	/// Shows this control as if it where a popup menu.
	/// </summary>
	public virtual void Popup(){
		visible=true;
		_poppedUp=true;
		popupContainer=GetParentOfType<IGLUPopupContainer>();
		// A scroll view counts as this control's popup container only if it owns it as a scroll
		// child. Otherwise the search climbs to the next container up.
		while(true)
		{
			//Check if the parent container has this control as owner of it's scrollchildren
			if(popupContainer is GLUScrollView)if(!(popupContainer as GLUScrollView).HasScrollChild(this))
					popupContainer=(popupContainer as GLUControl).GetParentOfType<IGLUPopupContainer>();else break;
				else
				break;
		}
		// popupContainer must not be null here. The Add call fails if no IGLUPopupContainer
		// ancestor is found.
		popupContainer.popupControls.Add(this);
	}
	/// <summary>
	/// Hides the control.
	/// </summary>
	public virtual void Hide()
	{
		visible=false;
		//Send up until a list of controls is reached
		IGLUPopupContainer container=GetParentOfType<IGLUPopupContainer>();
		if(container!=null) container.popupControls.Remove(this);
	}
	/// <summary>
	/// Brings the control to front.
	/// </summary>
	public virtual void BringToFront()
	{
		//Remove this control from it's current parent's child set, and reinsert at the end.
		
		
		//Find the control's parent. First see if there is a scroll child or a regular child
		GLUControl parent=GetParentOfType<GLUControl>();
		
		// A scroll child is also moved to the end of scrollChildren. Draw order and hit testing
		// treat the last entry as frontmost.
		if(parent is IGLUScrollView)
		{
			IGLUScrollView scrollparent=parent as IGLUScrollView;
			if(scrollparent.scrollChildren.Contains(this))
			{
				scrollparent.scrollChildren.Remove(this);
				scrollparent.scrollChildren.Add(this);
			}
		}
		//Find out if there is a control parent index
		if(parent!=null){
			
			if(parent._children.Contains(this))
				{
				parent._children.Remove(this);
				parent._children.Add(this);
				}
			
		} else {
			//Find the parent form, and do the same
			GLUForm parentForm = GetParentOfType<GLUForm>();
				if(parentForm!=null){
					parentForm._children.Remove(this);
					parentForm._children.Add(this);
				
			}
		}
	}
	
	public override void ToggleVisualUpdates (bool value)
	{
		base.ToggleVisualUpdates (value);
		if(_children!=null)foreach(GLUControl child in _children) child.ToggleVisualUpdates(value);
	}
	/// <summary>
	/// Prepares the deserialization. Call this on each object that's going to be deserialized in the right order
	/// </summary>
	public override void PrepareDeserialization()
	{
		base.PrepareDeserialization();
		if(_children!=null)foreach(GLUControl child in _children) child.PrepareDeserialization();
	}
	/// <summary>
	/// Completes the deserialization. Call this once after all elements have been parsed
	/// </summary>
	public override void CompleteDeserialization()
	{
		base.CompleteDeserialization();
	}
	/// <summary>
	/// Initialize the instance.
	/// </summary>
	public override void Initialize()
	{
		
		//Refresh this control
		Refresh();
		//and the children
		
		if(_children!=null)
                foreach (GLUControl child in _children) {
				child.disableVisualUpdates=true;
				
				// disableVisualUpdates is switched on around the parent assignment, so the relink
				// does not trigger layout or repaint before child.Initialize.
				child.parent=this;
				
				child.disableVisualUpdates=false;
				
				child.Initialize();
			}
		//Finish our business
		base.Initialize();
	}
	/// <summary>
	/// Setup this instance. This includes setup of popupmenus and such, and or functionality which depends on parsed objects
	/// </summary>
	public virtual void Setup()
	{
		//Set the popup to its specified id
		if(popupId!=""){
			GLUControl parent=GetParentOfType<GLUForm>();
			// The popup id is matched case-insensitively against the form's popupMenus. A missing
			// match leaves _popup null without an error.
			if(parent !=null) _popup=(parent as GLUForm).popupMenus.Find(p=>string.Compare(p.id,popupId,true)==0);
			else GLUDebug.LogError(this+": Popup Id found, but parent is null");
			
		}
		if(_children!=null)
		foreach(GLUControl child in _children) child.Setup();
	}
	public override void PrepareSerialization ()
	{
		
		base.PrepareSerialization ();
		if(_children!=null)foreach(GLUControl child in _children) child.PrepareSerialization();
	}
	/// <summary>
	/// Returns a String that represents the current Object.
	/// </summary>
	/// <returns>
	/// A String  that represents the current Object.
	/// </returns>
	public override string ToString()
	{
		return name+"("+base.ToString()+")";
	}
	/// <summary>
	/// Gets the first parent control of this control (or itself), that is not internalcontrol
	/// </summary>
	public virtual GLUObject GetNonInternal()
	{
		// An internal control whose parent is not a GLUControl returns itself.
		if(internalChild){
			if(parent is GLUControl){
				return (parent as GLUControl).GetNonInternal();
			}
		return this;
		} else return this;
	}
	/// <summary>
	/// Clears the children.
	/// </summary>
	public virtual void ClearChildren()
	{
		if(_children!=null)
		{
		for(int i=0;i<_children.Count;i++)
		{
			GLUControl.Destroy(_children[i]);
			// Each slot is set to null before Clear, so the list holds no reference to a destroyed
			// control while it is being cleared.
			_children[i]=null;
		}
		_children.Clear();
		}
		NullList(orderList);
	}
	/// <summary>
	/// cleanup this instance
	/// </summary>
	protected override void Destroy()
	{
		ClearChildren();
		orderList=null;
		
		// The hintLabel setter destroys the current label as well.
		hintLabel=null;
		_children=null;
		
		
		_popup=null;
		popupId=null;
				
		GLUMesh.Destroy(editorSelectedMesh,true);
		
		editorSelectedMesh=null;
		
		
		
		hintStyle=null;
		name=null;
		
		OnDrag=null;
		
		OnDraw=null;
		OnDrop=null;
		OnEndDrag=null;
		OnFocus=null;
		OnHide=null;
		OnClick=null;
		OnInputDown=null;
		OnEnter=null;
		OnLeave=null;
		OnInputMove=null;
		OnInputPressed=null;
		OnInputReleased=null;
		OnWheelRotated=null;
		OnShow=null;
		OnStartDrag=null;
		OnUnFocus=null;
		base.Destroy();
	}
	public override void Reorder()
	{
		if(orderList!=null)
		{
			orderList.Clear();
	
			orderList.AddRange(_children);
			orderList.Sort(CompareByTabOrder);
		}
		else {
			orderList=new List<GLUControl>();
		
		}
	}
	public static int CompareByTabOrder(GLUControl X,GLUControl Y)
	{
		// Plain subtraction is enough for small tab orders. Values of -1 sort before every
		// assigned order.
		return X.tabOrder-Y.tabOrder;
	}
	/// <summary>
	/// Scans forward from orderIndex for the next visible child. It returns null once the end of
	/// orderList is passed. Passing -1 starts the scan at the first entry.
	/// </summary>
	GLUControl GetNextChild(int orderIndex)
	{
		bool testVisible=false;
		int index=orderIndex;
	
		while(!(testVisible))
		{
			index++;
			if(index<orderList.Count)
				testVisible = (orderList[index].visible);
			else
				testVisible=true;
		}
		if(index<orderList.Count)
		return orderList[index]; else return null;
		
	}
	/// <summary>
	/// Focuses the next child when a focused focus is about to leave this control and all it's children
	/// </summary>
	public virtual GLUControl FocusNextChild(GLUControl focused)
	{
		
		if(focused!=null)
		{
				//Find the sibling 
				GLUControl control=GetNextChild(orderList.IndexOf(focused));
				if(control!=null)
				{
			
					control.SetFocus();
					return control;
				
				} else {
					
					// With no later sibling, focus moves to the parent's next child. At the root
					// it wraps around to this control's first visible child.
					if(parent is GLUControl) 
						return (parent as GLUControl).FocusNextChild(this);
					else
					{
						//At end of chain, instead select the first control from the list from this control -1
						control=GetNextChild(-1);
						if(control!=null)control.SetFocus();
						return control;
					}
				}
		} else return null;
	}
	/// <summary>
	/// Remembers the child that received focus
	/// </summary>
	
	public virtual void ChildFocused(GLUControl child)
	{
		
		focusedChild=child;
	}
	
	/// <summary>
	/// When the control is in focus, and the user presses next, this function is called to focus the next control
	/// Normally passes the call to the parent, but a window for instance should have an internal list with controls instead
	/// </summary>
	public virtual GLUControl FocusNext()
	{		
		
		if(parent is GLUControl)  
			return (parent as GLUControl).FocusNextChild(this);
		else return null;
	}
	/// <summary>
	/// Remove child control from this instance
	/// </summary>
	public virtual void RemoveChild(GLUControl child)
	{
		// A destroyed control has no lists left; its parts still let go of their children.
		if(orderList!=null) orderList.Remove(child);
		if(_children!=null) _children.Remove(child);
	}
	/// <summary>
	///Resets the complete control, from render caches, to processed styles, to prefab-states. For example: Removing  a style link window will internally refresh() and reset visuals, hovering states, and reset a set of parsed properties to defaults etc.
	/// </summary>
	public virtual void Reset()
	{
		
	}
	/// <summary>
	/// Resets the state.
	/// </summary>
	public virtual void ResetState()
	{
		foreach(GLUControl child in _children){
			child.ResetState();
		}
	}
	static bool IsInternal(GLUControl c)
	{
		return c.internalChild;
	}
	public virtual List<GLUControl> GetAllChildren(bool includeInternal=false)
	{
		List<GLUControl> list=new List<GLUControl>();
		
		foreach (GLUControl child in _children)
			if(!child.internalChild) {
				list.Add(child);
				list.AddRange(child.GetAllChildren(includeInternal));	
			}
		return list;
	}
	public override string SerializeToString ()
	{
		throw new Exception("Not implemented");
	}
	Stack<GLURect> sizesStack=null;
	public void PushChildSizes()
	{
		if(sizesStack==null) sizesStack=new Stack<GLURect>();
		GLUControl control;
		for(int i=0;i<children.Count;i++){
			control=children[i];
			// Each child's position and size are stored in child order, to be restored by
			// PopChildSizes.
			sizesStack.Push(GLURect.Rect((int) control.x,(int) control.y,(int) control.width,(int) control.height));
		}
	}
	public void PopChildSizes()
	{
		if(sizesStack==null) return;
		GLURect rect;
		GLUControl control;
		for(int i=children.Count-1;i>=0;i--){
			
			control=children[i];
			// Pops in reverse child order to match PushChildSizes. The child count must not have
			// changed in between, or the sizes end up on the wrong children or the stack runs out.
			rect=sizesStack.Pop();
			control.SetValues(control.parent,new GLUNumber(rect.x),new GLUNumber(rect.y),new GLUNumber(rect.width),new GLUNumber(rect.height),control.padding);
		}
	}
	#endregion Public functions
	#region Parsing and serializing functions
	public override void FillStyleContent (GLUStyle style, GLUStyleSheet sheet)
	{
		base.FillStyleContent (style, sheet);
		if(style is GLUControlStyle){
			GLUControlStyle cStyle=style as GLUControlStyle;
			cStyle.controlName=name;
			cStyle.hint=hint;	
			cStyle.disabledColorMultiplier=disabledColorMultiplier;
			cStyle.hintStyle=(GLUStyleLink)hintStyle;
		}
	}
	public override XmlNode SerializeToNode(XmlDocument doc, string nodeName = "")
	{
		XmlNode result=null;
		bool writeNames=true;
		// When the assigned control style already matches this control, style-covered attributes
		// such as name and hintStyle are left out. Otherwise the style is cleared and they are
		// written out directly.
		if(_style is GLUControlStyle) if(style.CheckObject(this,true)) writeNames=false;
		if(writeNames) _style=null;
		// base.SerializeToNode runs after _style may have been cleared, so the base output
		// reflects that choice.
		result=base.SerializeToNode(doc,nodeName);
		if(writeNames){
		
		if(name!="")
		{
			XmlAttribute nameAtt=result.Attributes.Append(doc.CreateAttribute("name"));
			nameAtt.Value=name;
		}
		if(_hintStyle!=null)
		{
			XmlAttribute nameAtt=result.Attributes.Append(doc.CreateAttribute("hintStyle"));
			nameAtt.Value=_hintStyle.ToString();	
		}
		} else 
			if((style as GLUControlStyle).controlName!=name)
			{
				XmlAttribute nameAtt=result.Attributes.Append(doc.CreateAttribute("name"));
				nameAtt.Value=name;
			}
		if(_hint!="")
		{
			XmlAttribute nameAtt=result.Attributes.Append(doc.CreateAttribute("hint"));
			nameAtt.Value=_hint;	
		}
		if(!enabled){
			XmlAttribute enabledAtt=result.Attributes.Append(doc.CreateAttribute("enabled"));
			enabledAtt.Value="false";
		}
		if(stayOnTop){
			XmlAttribute tmp=result.Attributes.Append(doc.CreateAttribute("stayOnTop"));
			tmp.Value="True";
		}
		
		if(_popup!=null)
		{
			XmlAttribute nameAtt=result.Attributes.Append(doc.CreateAttribute("popup"));
			nameAtt.Value=_popup.id;	
		}
		if(!_visible){
			XmlAttribute visAtt=result.Attributes.Append(doc.CreateAttribute("visible"));
			visAtt.Value="false";
		}
		if(_inputTransparent){
			XmlAttribute transparentAtt=result.Attributes.Append(doc.CreateAttribute("inputTransparent"));
			transparentAtt.Value="true";
		}

			XmlAttribute disColAtt=result.Attributes.Append(doc.CreateAttribute("disabledColor"));
			disColAtt.Value=disabledColorMultiplier.ToString();
		
		
		if(_tabOrder>-1){
			XmlAttribute visAtt=result.Attributes.Append(doc.CreateAttribute("tabOrder"));
			visAtt.Value=_tabOrder.ToString();
		}
		
			
		
		if(!internalChild)
		{
				// Every non-internal control gets an id when saved. A missing one is generated, so
				// that ids such as popup references can be resolved on load.
				if(id=="") id=Guid.NewGuid().ToString();
				XmlAttribute tmp=result.Attributes.Append(doc.CreateAttribute("id"));
				tmp.Value=id;
		}
			
		return result;
	}
	public override void Parse (XmlNode n)
	{
            base.Parse(n);
            // Attribute names read here differ in places from the ones SerializeToNode writes. The
            // hint style is read from "hintTextStyle" but written as "hintStyle".
            XmlAttribute tmp = n.Attributes["style"]; if (tmp != null) _style = (GLUStyle)tmp.Value;
			

			//name
            tmp = n.Attributes["name"]; if (tmp != null) name = tmp.Value;
                    //enabled
            tmp = n.Attributes["enabled"]; if (tmp != null) enabled = bool.Parse(tmp.Value);
                    //inputTransparent
            tmp = n.Attributes["inputTransparent"]; if (tmp != null) inputTransparent = bool.Parse(tmp.Value);
                    //stayOnTop
            tmp = n.Attributes["stayOnTop"]; if (tmp != null) stayOnTop = bool.Parse(tmp.Value);
                    //Hint
            tmp = n.Attributes["hint"]; if (tmp != null) _hint = tmp.Value;

            tmp = n.Attributes["hintStyle"]; if (tmp != null) _hintStyle = (GLUHintStyle)(GLUStyle)tmp.Value;

            tmp = n.Attributes["popup"]; if (tmp != null) popupId = tmp.Value;
                    //visible
            tmp = n.Attributes["visible"]; if (tmp != null) visible = bool.Parse(tmp.Value);
			// disabledColorMultiplier
            tmp = n.Attributes["disabledColor"]; if (tmp != null) disabledColorMultiplier = (GLUColorOperand)tmp.Value;
            // TabOrder
            tmp = n.Attributes["tabOrder"]; if (tmp != null) _tabOrder = int.Parse( tmp.Value);
        }
	#endregion Parsing and serializing functions
}
