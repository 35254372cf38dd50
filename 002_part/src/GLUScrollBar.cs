using System;
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.Linq;

#region Control

/// <summary>
/// Base scroll bar holding the value range and four child buttons; subclasses set their layout and
/// map input to a value. The value stays clamped to [minValue, maxValue] once the child buttons
/// exist.
/// </summary>
[System.Serializable]
public class GLUScrollBar : GLUControl, IGLUSerializable, IGLUStyleFactory, IGLUScrollBar
{
	/// <summary>
	/// This event is triggered when the user change the value by interacting with the scrollbar thumbnail
	/// </summary>
	[XmlIgnoreAttribute]
	public GLUControlEvent OnChange;
	/// <summary>
	/// The position that the thumbnail occopies in the control. 
	/// Must lie between minValue and maxValue
	/// </summary>
	[GLUInspectableMember(GLUMemberGroup.Behaviour)]
	[XmlAttributeAttribute("scrollBarPosition")]
	public float scrollBarPosition { get { return _scrollBarPosition; } set { SetPosition(value); if (OnChange != null && GLU.terminal.enableEvents) OnChange(this); } }
	/// <summary>
	/// The fraction of the value range moved by each press of the increase or decrease button
	/// Defaults to 0.1
	/// </summary>
	[XmlIgnoreAttribute]
	public float idButtonStep = 0.1f;
	/// <summary>
	/// the min value that can have the variable scrollBarPosition
	/// </summary>
	[XmlAttributeAttribute("minValue")]
	public float minValue = 0.0f;
	/// <summary>
	/// the max value that can have the variable scrollBarPosition
	/// </summary>
	[XmlAttributeAttribute("maxValue")]
	public float maxValue = 100.0f;
	/// <summary>
	/// return the main internal variable _scrollBarPosition
	/// _scrollBarPosition represent the position of the thumbnail 
	/// It also determine the value of the variable scrollBarPosition
	/// </summary>
	[XmlIgnoreAttribute]
	private float _scrollBarPosition = 0.0f;
	/// <summary>
	/// a var used for calcs inside this class
	/// </summary>
	[XmlIgnoreAttribute]
	protected float internalSize = 0f;
	/// <summary>
	/// Setting this hides or shows both step buttons at once and relays out unless visual updates
	/// are disabled.
	/// </summary>
	[GLUInspectableMember(GLUMemberGroup.Behaviour)]
	[XmlAttributeAttribute("showButtons")]
	/// <summary>
	/// If true, the scroll bar have two buttons. Defaults to true
	/// </summary>
	public bool showButtons { get { return _showButtons; } set { _showButtons = value; if (increaseButton != null) increaseButton.visible = value; if (_decreaseButton != null) _decreaseButton.visible = value; if (!disableVisualUpdates) Refresh(); } }
	[XmlIgnoreAttribute]
	private bool _showButtons = true;

	protected GLUButton _decreaseButton = null;
	protected GLUButton _increaseButton = null;
	protected GLUButton _track = null;
	protected GLUButton _thumbnail = null;

	/// <summary>
	/// the buttons and scroll area size!
	/// </summary>
	protected int db_width = 0, db_height = 0, ib_width = 0, ib_height = 0, tr_width = 0, tr_height = 0, th_width = 0, th_height = 0;
	/// <summary>
	/// the first button of this component
	/// </summary>
	[GLUInspectableMember(GLUMemberGroup.Behaviour)]
	[XmlIgnoreAttribute]
	[GLUEditWith("GLUControlEditor")]
	public GLUButton decreaseButton
	{
		// Reading any child accessor builds that child from the current style on first use, so
		// reading it with no scroll bar style set calls the Create method with a null style.
		get
		{
			if (_decreaseButton == null)
				CreateDecreaseButton(style as GLUScrollBarStyle);
			return _decreaseButton;
		}
		set
		{
			// Replacing a child removes the old one from this control and wires the new one's
			// events; assigning the same instance again does nothing, so its handlers are not
			// added twice.
			if (_decreaseButton != value)
			{
				if (_decreaseButton != null)
					RemoveChild(_decreaseButton);
				_decreaseButton = value;
				if (_decreaseButton != null)
				{
					_decreaseButton.OnPress += new GLUControlEvent(DecreaseButtonPress);
					AddChild(_decreaseButton);
				}
			}
		}
	}
	/// <summary>
	/// the second button of this component
	/// </summary>
	[GLUInspectableMember(GLUMemberGroup.Behaviour)]
	[XmlIgnoreAttribute]
	[GLUEditWith("GLUControlEditor")]
	public GLUButton increaseButton
	{
		get
		{
			if (_increaseButton == null)
				CreateIncreaseButton(style as GLUScrollBarStyle);
			return _increaseButton;
		}
		set
		{
			if (_increaseButton != value)
			{
				if (_increaseButton != null)
					RemoveChild(_increaseButton);
				_increaseButton = value;
				if (_increaseButton != null)
				{
					_increaseButton.OnPress += new GLUControlEvent(IncreaseButtonPress);
					AddChild(_increaseButton);
				}
			}
		}
	}
	/// <summary>
	/// track on which moves the thumbnail
	/// </summary>
	[XmlIgnoreAttribute]
	[GLUInspectableMember(GLUMemberGroup.Behaviour)]
	[GLUEditWith("GLUControlEditor")]
	public GLUButton track
	{
		get
		{
			if (_track == null)
				CreateTrack(style as GLUScrollBarStyle);
			return _track;
		}
		set
		{
			if (_track != value)
			{
				if (_track != null)
					RemoveChild(_track);
				_track = value;
				if (_track != null)
				{
					_track.OnInputDown += new GLUControlInputEvent(TrackInputDown);
					AddChild(_track);
				}
			}
		}
	}
	/// <summary>
	/// the thumbnail of this component, who moves inside the track
	/// </summary>
	[GLUInspectableMember(GLUMemberGroup.Behaviour)]
	[XmlIgnoreAttribute]
	[GLUEditWith("GLUControlEditor")]
	public GLUButton thumbnail
	{
		get
		{
			if (_thumbnail == null)
				CreateThumbnail(style as GLUScrollBarStyle);
			return _thumbnail;
		}
		set
		{
			if (_thumbnail != value)
			{
				if (_thumbnail != null)
					RemoveChild(_thumbnail);
				_thumbnail = value;
				if (_thumbnail != null)
				{
					_thumbnail.OnDrag += new GLUControlInputEvent(ThumbnailDrag);
					_thumbnail.OnStartDrag += new GLUControlInputEvent(ThumbnailStartDrag);
					AddChild(_thumbnail);
				}
			}
		}
	}


	/// <summary>
	/// Left empty so the scroll bar itself never starts a drag; only the thumbnail drags.
	/// </summary>
	public override void StartDrag(Vector3/*mouse position*/ mp, bool internalCall)
	{
	}

	/// <summary>
	/// Create the decrease button
	/// Used in GLUscrollbar component. Must be overridden by subclasses who use styles
	/// </summary>
	protected virtual void CreateDecreaseButton(GLUScrollBarStyle style)
	{
		// The subclass override must assign _decreaseButton before calling this base version,
		// since this only adds and wires the field.
		AddChild(_decreaseButton);
		_decreaseButton.OnPress += new GLUControlEvent(DecreaseButtonPress);
	}

	/// <summary>
	/// Create the increase button
	/// Used in GLUscrollbar component. 
	/// </summary>
	protected virtual void CreateIncreaseButton(GLUScrollBarStyle style)
	{
		AddChild(_increaseButton);
		_increaseButton.OnPress += new GLUControlEvent(IncreaseButtonPress);
	}

	/// <summary>
	/// Create the track on which the thumbnail moves
	/// Used in GLUscrollbar component. 
	/// </summary>
	protected virtual void CreateTrack(GLUScrollBarStyle style)
	{
		AddChild(_track);
		_track.OnInputDown += new GLUControlInputEvent(TrackInputDown);
	}
	/// <summary>
	/// Create the thumbnail that move inside the track
	/// Used in GLUscrollbar component. 
	/// </summary>
	protected virtual void CreateThumbnail(GLUScrollBarStyle style)
	{
		AddChild(_thumbnail);
		_thumbnail.OnDrag += new GLUControlInputEvent(ThumbnailDrag);
		_thumbnail.OnStartDrag += new GLUControlInputEvent(ThumbnailStartDrag);
	}



	/// <summary>
	/// initializer for the GLUscrollbar class, with basic settings
	/// </summary>
	/// <param name='parent'>Reference to the parent GLUobject</param>
	/// <param name='name'>Studly name of object (must be unique within scene and contain valid path characters)</param>
	/// <param name='x'>Desired horizontal placement of object. Can be percentage (0-1)</param>
	/// <param name='y'>Desired vertical placement of object. Can be percentage (0-1)</param>
	/// <param name='width'>Desired width of object. Can be percentage (0-1)</param>
	/// <param name='height'>Desired height of object. Can be percentage (0-1)</param>
	/// <param name='visible'>Initial visibility state</param>
	public GLUScrollBar(GLUObject parent, string name, GLUNumber x, GLUNumber y, GLUNumber width, GLUNumber height, bool visible, GLUStyle style)
		: base(parent, name, x, y, width, height, visible, style)
	{

		UpdateLayout();
		Refresh();
	}

	/// <summary>
	/// Empty constructor for use by deserializer
	/// </summary>
	public GLUScrollBar()
		: base()
	{
	}

	public override void ProcessChar(char character)
	{
	}

	public override void ProcessControlKey(KeyCode key)
	{
	}

	/// <summary>
	/// Sets the control focus to this object
	/// </summary>
	public override void SetFocus()
	{
		GLU.terminal.SetControlFocus(this);
	}

	public override void Initialize()
	{
		base.Initialize();
		UpdateLayout();
	}

	/// <summary>
	/// Uses the control's own width when positive, otherwise the width from its control style,
	/// otherwise 0.
	/// </summary>
	private int GetControlWidth(GLUControl c)
	{
		if ((int)c.width > 0)
			return (int)c.width;
		else if (c.style is GLUControlStyle)
			return (int)(c.style as GLUControlStyle).width;
		else
			return 0;
	}

	private int GetControlHeight(GLUControl c)
	{
		if ((int)c.height > 0)
			return (int)c.height;
		else if (c.style is GLUControlStyle)
			return (int)(c.style as GLUControlStyle).height;
		else
			return 0;
	}

	/// <summary>
	/// Caches each child's size for layout and serialization. Reading the accessors here also
	/// creates any missing child.
	/// </summary>
	private void SetupInternals()
	{
		if (decreaseButton != null)
		{
			db_width = GetControlWidth(decreaseButton);
			db_height = GetControlHeight(decreaseButton);
		}
		if (increaseButton != null)
		{
			ib_width = GetControlWidth(increaseButton);
			ib_height = GetControlHeight(increaseButton);
		}
		if (track != null)
		{
			tr_width = GetControlWidth(track);
			tr_height = GetControlHeight(track);
		}
		if (thumbnail != null)
		{
			th_width = GetControlWidth(thumbnail);
			th_height = GetControlHeight(thumbnail);
		}
	}


	/// <summary>
	/// This method in turn calls methods inside style class
	/// </summary>
	/// <param name="style">The GLUstyle object that need to fill</param>
	/// <param name="sheet">The GLUstylesheet object that contains it</param>
	public override void FillStyleContent(GLUStyle style, GLUStyleSheet sheet)
	{
		base.FillStyleContent(style, sheet);
		if (style is GLUScrollBarStyle)
		{
			GLUScrollBarStyle ssty = style as GLUScrollBarStyle;
			ssty.showButtons = showButtons;

			// Each child gets a style named after this style plus a suffix, so "bar" yields
			// "bar_decreaseButton". The button styles keep the current sizes; the track's width is
			// filled in by subclasses.
			GLUButtonStyle bs = decreaseButton.GetStyle(sheet, style.name + "_decreaseButton") as GLUButtonStyle;
			bs.width = decreaseButton.width;
			bs.height = decreaseButton.height;
			ssty.decreaseButtonStyle = bs;

			bs = increaseButton.GetStyle(sheet, style.name + "_increaseButton") as GLUButtonStyle;
			bs.width = increaseButton.width;
			bs.height = increaseButton.height;
			ssty.increaseButtonStyle = bs;

			ssty.trackStyle = track.GetStyle(sheet, style.name + "_track") as GLUButtonStyle;

			bs = thumbnail.GetStyle(sheet, style.name + "_thumbnail") as GLUButtonStyle;
			bs.width = thumbnail.width;
			bs.height = thumbnail.height;
			ssty.thumbnailStyle = bs;
		}
	}

	/// <summary>
	/// Called when the track is pressed
	/// Used to define where the thumbnail needs to move
	/// </summary>
	/// <param name="sender">The sender.</param>
	/// <param name="mp">The mouse position.</param>
	protected virtual void TrackInputDown(GLUControl sender, Vector3 mp)
	{
	}

	/// <summary>
	/// This method assign the needed style properties to the scrollbar.
	/// </summary>
	public override void ApplyStyle()
	{
		base.ApplyStyle();

		if (style is GLUScrollBarStyle)
		{
			GLUScrollBarStyle ssty = style as GLUScrollBarStyle;
			// The backing field is set directly so the showButtons setter does not refresh halfway
			// through applying the style.
			_showButtons = ssty.showButtons;
			idButtonStep = ssty.idButtonStep;
			track.style = ssty.trackStyle;
			decreaseButton.style = ssty.decreaseButtonStyle;
			increaseButton.style = ssty.increaseButtonStyle;
			thumbnail.style = ssty.thumbnailStyle;
			// Free travel of the thumbnail along the track, for example a track of 100 and a
			// thumbnail of 20 gives 80.
			internalSize = track.width - (int)thumbnail.width;
			increaseButton.visible = decreaseButton.visible = showButtons;
			SetupInternals();
		}
	}

	/// <summary>
	/// Called when the thumbnail is dragged
	/// Used to define in which position the thumbnail ends.
	/// </summary>
	/// <param name="sender">The sender.</param>
	/// <param name="mp">The mouse position.</param>
	protected virtual void ThumbnailDrag(GLUControl sender, Vector3 mp)
	{
	}
	/// <summary>
	/// The cursor offset inside the thumbnail when dragging starts
	/// </summary>
	protected Vector3 startDragCursorPosition = Vector3.zero;
	/// <summary>
	/// Called when the thumbnail starts dragging
	/// Used to define the first position of the thumbnail.
	/// </summary>
	/// <param name="sender">The sender.</param>
	/// <param name="mp">The mouse position.</param>
	protected void ThumbnailStartDrag(GLUControl sender, Vector3 mp)
	{
		// Remembers where inside the thumbnail the cursor grabbed it, so dragging keeps that
		// offset instead of jumping the thumbnail's top to the cursor.
		startDragCursorPosition.x = mp.x - (int)sender.x;
		startDragCursorPosition.y = mp.y - (int)sender.y;
		thumbnail.SetFocus();
	}

	/// <summary>
	/// Called when the increase button is pressed!
	/// </summary>
	/// <param name="sender">GLUControl</param>
	protected void IncreaseButtonPress(GLUControl sender)
	{
		// Each press moves by a fraction of the full range: a step of 0.1 on 0 to 100 moves by 10,
		// clamped at the ends. The setter already raises OnChange, so it fires twice per press.
		scrollBarPosition = Mathf.Clamp(scrollBarPosition + idButtonStep * (maxValue - minValue), minValue, maxValue);
		if (OnChange != null && GLU.terminal.enableEvents) OnChange(this);
	}

	/// <summary>
	/// Called when the decrease button is pressed!
	/// </summary>
	/// <param name="sender">GLUControl</param>
	protected void DecreaseButtonPress(GLUControl sender)
	{
		scrollBarPosition = Mathf.Clamp(scrollBarPosition - idButtonStep * (maxValue - minValue), minValue, maxValue);
		if (OnChange != null && GLU.terminal.enableEvents) OnChange(this);
	}

	/// <summary>
	/// Destroys this control
	/// </summary>
	protected override void Destroy()
	{
		base.Destroy();
		decreaseButton = null;
		increaseButton = null;
		track = null;
		thumbnail = null;
	}

	/// <summary>
	/// Sets the position in which the thumbnail needs to be
	/// </summary>
	/// <param name="position">The position value</param>
	public virtual void SetPosition(float position)
	{
		// Until the buttons and thumbnail exist the value is not stored, so a position set before
		// layout is dropped.
		if (decreaseButton == null || increaseButton == null || thumbnail == null)
			return;
		_scrollBarPosition = Mathf.Clamp(position, minValue, maxValue);
	}
	/// <summary>
	/// Called when the wheel is used. It triggers a position change
	/// </summary>
	/// <param name="mp">The mouse position.</param>
	/// <param name="wheelDelta">The wheel rotation amount.</param>
	/// <param name="internalCall">If set to <c>true</c> is a internal call.</param>
	public override void WheelRotated(Vector3 mp, float wheelDelta, bool internalCall)
	{
		// The wheel delta is scaled by the full range, so a delta of 0.1 on 0 to 100 moves by 10;
		// the setter clamps the result.
		scrollBarPosition = scrollBarPosition - wheelDelta * (maxValue - minValue);
	}

	/// <summary>
	/// This method return a XmlNode representation of this control
	/// The control is serialized in the node nodeName or in it's class name if nodeName is ""
	/// </summary>
	/// <param name="doc">XmlDocument that contains the control</param>
	/// <param name="nodeName">The name of the node in which the control is stored</param>
	/// <returns>an XmlNode containing an XML representation of this control</returns>
	public override XmlNode SerializeToNode(XmlDocument doc, string nodeName = "")
	{
		// When the current style already matches this control, only a reference to it is written;
		// otherwise the style is dropped and the children are written out in full.
		bool createAndIncludeStyle = true;
		if (style is GLUScrollBarStyle)
			if ((style as GLUScrollBarStyle).CheckObject(this))
				createAndIncludeStyle = false;
		GLUStyle savedStyle = _style;
		if (createAndIncludeStyle)
			_style = null;
		XmlNode n = base.SerializeToNode(doc, nodeName);
		if (createAndIncludeStyle)
		{
			// Children are written with their cached sizes and then restored. Visual updates are
			// off meanwhile so the temporary sizes cause no relayout.
			PushChildSizes();
			decreaseButton.disableVisualUpdates = true;
			increaseButton.disableVisualUpdates = true;
			track.disableVisualUpdates = true;
			thumbnail.disableVisualUpdates = true;
			decreaseButton.width = new GLUNumber(db_width);
			increaseButton.width = new GLUNumber(ib_width);
			track.width = new GLUNumber(tr_width);
			thumbnail.width = new GLUNumber(th_width);
			decreaseButton.height = new GLUNumber(db_height);
			increaseButton.height = new GLUNumber(ib_height);
			track.height = new GLUNumber(tr_height);
			thumbnail.height = new GLUNumber(th_height);
			n.AppendChild(decreaseButton.SerializeToNode(doc, "decreaseButton"));
			n.AppendChild(increaseButton.SerializeToNode(doc, "increaseButton"));
			n.AppendChild(track.SerializeToNode(doc, "track"));
			n.AppendChild(thumbnail.SerializeToNode(doc, "thumbnail"));
			PopChildSizes();
			decreaseButton.disableVisualUpdates = false;
			increaseButton.disableVisualUpdates = false;
			track.disableVisualUpdates = false;
			thumbnail.disableVisualUpdates = false;
		}
		// Values equal to the defaults of the check are left out; a maxValue of 0 is never
		// written, so reading it back keeps the default of 100.
		if (minValue != 0f)
			n.Attributes.Append(doc.CreateAttribute("minValue")).Value = minValue.ToString();
		if (maxValue != 0f)
			n.Attributes.Append(doc.CreateAttribute("maxValue")).Value = maxValue.ToString();
		if (_scrollBarPosition != 0f)
			n.Attributes.Append(doc.CreateAttribute("scrollBarPosition")).Value = _scrollBarPosition.ToString();
		if (!_showButtons)
			n.Attributes.Append(doc.CreateAttribute("showButtons")).Value = showButtons.ToString();
		_style = savedStyle;
		return n;
	}

	/// <summary>
	/// Reads the xml node
	/// </summary>
	/// <param name="n">The XmlNode to parse</param>
	public override void Parse(XmlNode n)
	{
		// The base parse runs first so the style is known before the children are replaced by
		// deserialized ones.
		base.Parse(n);
		XmlNode node = n["decreaseButton"];
		if (node != null)
		{
			decreaseButton = GLUButton.Deserialize(node);
		}
		node = n["increaseButton"];
		if (node != null)
		{
			increaseButton = GLUButton.Deserialize(node);
		}
		node = n["track"];
		if (node != null)
		{
			track = GLUButton.Deserialize(node);
		}
		node = n["thumbnail"];
		if (node != null)
		{
			thumbnail = GLUButton.Deserialize(node);
		}

		XmlAttribute att = n.Attributes["minValue"];
		if (att != null)
			minValue = float.Parse(att.Value);
		att = n.Attributes["maxValue"];
		if (att != null)
			maxValue = float.Parse(att.Value);
		att = n.Attributes["scrollBarPosition"];
		if (att != null)
			_scrollBarPosition = float.Parse(att.Value);
		att = n.Attributes["showButtons"];
		if (att != null)
			showButtons = bool.Parse(att.Value);
		SetupInternals();
	}
}
#endregion

/// <summary>
/// Vertical scroll bar: decrease button at the top, increase button at the bottom, track and
/// thumbnail between them.
/// </summary>
[System.Serializable]
[GLUVisualControl("ScrollBars")]
/// <summary>
/// This is the class responsible for displaying a vertical GLUscrollbar control
/// </summary>
public class GLUVScrollBar : GLUScrollBar
{
	/// <summary>
	/// Create the decrease button
	/// Used in CreateOwnedComponents method. 
	/// </summary>
	protected override void CreateDecreaseButton(GLUScrollBarStyle style)
	{
		GLUButtonStyle bsty = style.decreaseButtonStyle.style as GLUButtonStyle;
		int x = (_width - (int)bsty.width) / 2;
		// When the track has no height yet, each button takes half the bar's height.
		int h = (int)track.height > 0 ? (int)bsty.height : _height / 2;
		_decreaseButton = new GLUButton(this, "decreaseButton", new GLUNumber(x), new GLUNumber(0), new GLUNumber((int)bsty.width), new GLUNumber(h), true, "", bsty, GLURotation.reserved);
		base.CreateDecreaseButton(style);
	}
	/// <summary>
	/// Create the increase button
	/// Used in CreateOwnedComponents method. 
	/// </summary>
	protected override void CreateIncreaseButton(GLUScrollBarStyle style)
	{
		GLUButtonStyle bsty = style.increaseButtonStyle.style as GLUButtonStyle;
		int x = (_width - (int)bsty.width) / 2;
		int h = (int)track.height > 0 ? (int)bsty.height : _height / 2;
		_increaseButton = new GLUButton(this, "increaseButton", new GLUNumber(x), new GLUNumber(_height - h), new GLUNumber((int)bsty.width), new GLUNumber(h), true, "", bsty, GLURotation.reserved);
		base.CreateIncreaseButton(style);
	}

	/// <summary>
	/// Create the track on which the thumbnail moves
	/// Used in CreateOwnedComponents method. 
	/// </summary>
	protected override void CreateTrack(GLUScrollBarStyle style)
	{
		GLUButtonStyle bsty = style.trackStyle.style as GLUButtonStyle;
		GLUButtonStyle dbsty = style.decreaseButtonStyle.style as GLUButtonStyle;
		GLUButtonStyle ibsty = style.increaseButtonStyle.style as GLUButtonStyle;
		int x = (_width - (int)bsty.width) / 2;
		// Track height is the bar height minus both buttons, floored at 0, for example 128 minus
		// 16 and 16 gives 96.
		int h = _height - (showButtons ? dbsty.height + ibsty.height : 0);
		h = h < 0 ? 0 : h;
		if (showButtons)
			_track = new GLUButton(this, "track", new GLUNumber(x), new GLUNumber((int)dbsty.height), new GLUNumber((int)ibsty.width), new GLUNumber(h), true, "", bsty, GLURotation.reserved);
		else
			_track = new GLUButton(this, "track", new GLUNumber(x), new GLUNumber(0), new GLUNumber((int)bsty.width), new GLUNumber(h), true, "", bsty, GLURotation.reserved);
		base.CreateTrack(style);
	}
	/// <summary>
	/// Create the thumbnail that move inside the track
	/// Used in CreateOwnedComponents method. 
	/// </summary>
	protected override void CreateThumbnail(GLUScrollBarStyle style)
	{
		GLUButtonStyle bsty = style.thumbnailStyle.style as GLUButtonStyle;
		int x = (_width - (int)bsty.width) / 2;
		// The thumbnail is never taller than the track.
		int h = (int)((int)track.height > (int)bsty.height ? bsty.height : track.height);
		_thumbnail = new GLUButton(this, "thumbnail", new GLUNumber(x), new GLUNumber(showButtons ? (int)decreaseButton.height : 0), new GLUNumber((int)bsty.width), new GLUNumber(h), true, "", bsty, GLURotation.reserved);
		// A zero-height thumbnail is hidden.
		_thumbnail.visible = h > 0;
		base.CreateThumbnail(style);
	}

	/// <summary>
	/// initializer for the GLUvscrollbar class, with basic settings
	/// </summary>
	/// <param name='parent'>Reference to the parent GLUobject</param>
	/// <param name='name'>Studly name of object (must be unique within scene and contain valid path characters)</param>
	/// <param name='x'>Desired horizontal placement of object. Can be percentage (0-1)</param>
	/// <param name='y'>Desired vertical placement of object. Can be percentage (0-1)</param>
	/// <param name='width'>Desired width of object. Can be percentage (0-1)</param>
	/// <param name='height'>Desired height of object. Can be percentage (0-1)</param>
	/// <param name='visible'>Initial visibility state</param>
	public GLUVScrollBar(GLUObject parent, string name, GLUNumber x, GLUNumber y, GLUNumber width, GLUNumber height, bool visible, GLUStyle style = null)
		: base(parent, name, x, y, width, height, visible, style == null ? "vertScrollBar" : style)
	{
	}

	/// <summary>
	/// Empty constructor for use by deserializer
	/// </summary>
	public GLUVScrollBar()
		: base()
	{
	}


	/// <summary>
	/// This method in turn calls methods in style class
	/// </summary>
	/// <param name="style">The GLUstyle object that need to fill</param>
	/// <param name="sheet">The GLUstylesheet object that contains it</param>
	public override void FillStyleContent(GLUStyle style, GLUStyleSheet sheet)
	{
		base.FillStyleContent(style, sheet);
		if (style is GLUVScrollBarStyle)
		{
			GLUVScrollBarStyle ssty = style as GLUVScrollBarStyle;
			GLUButtonStyle bsty = ssty.trackStyle.style as GLUButtonStyle;
			bsty.width = track.width;
		}
	}


	/// <summary>
	/// Creates a style of the  same type of this control and with exactly the same values
	/// </summary>
	public override GLUStyle GetStyle(GLUStyleSheet sheet, string name)
	{
		if (style is GLUVScrollBarStyle)
			if ((style as GLUVScrollBarStyle).CheckObject(this))
				return style;
		GLUVScrollBarStyle s = new GLUVScrollBarStyle();
		s.name = name;
		FillStyleContent(s, sheet);
		sheet.AddStyle(s);
		return s;
	}

	/// <summary>
	/// Fits the components inside the scrollbar to the proper position
	/// </summary>
	protected override void RefreshControl()
	{
		base.RefreshControl();
		// Buttons keep their own height only when both fit with room left over; otherwise each
		// takes half the client height.
		bool useButtons = (clientHeight > ib_height + db_height);

		//setup decrease button
		int decreaseButtonX = 0;
		decreaseButton.x = new GLUNumber(decreaseButtonX);
		decreaseButton.y = new GLUNumber(0);
		decreaseButton.height = new GLUNumber(useButtons ? db_height : clientHeight / 2);
		decreaseButton.width = new GLUNumber(clientWidth);

		//setup increase button
		int increaseButtonX = 0;
		increaseButton.x = new GLUNumber(increaseButtonX);
		increaseButton.height = new GLUNumber(useButtons ? ib_height : clientHeight / 2);
		increaseButton.y = new GLUNumber((clientHeight - (int)increaseButton.height));
		increaseButton.width = new GLUNumber(clientWidth);

		// Track space left after the buttons; the thumbnail height is taken off below, leaving its
		// travel distance.
		internalSize = clientHeight - (showButtons ? decreaseButton.height + increaseButton.height : 0);
		//setup track
		track.width = new GLUNumber(clientWidth);
		int trackX = (clientWidth - (int)track.width) / 2;
		track.x = new GLUNumber(trackX);
		track.y = new GLUNumber(showButtons ? (int)decreaseButton.height : 0);
		track.height = new GLUNumber(internalSize);
		track.visible = ((int)track.height > 0);
		//setup thumbnail
		thumbnail.y = new GLUNumber(showButtons ? (int)decreaseButton.height : 0);
		thumbnail.width = new GLUNumber(clientWidth);
		int thumbX = (clientWidth - (int)thumbnail.width) / 2;
		thumbnail.x = new GLUNumber(thumbX);
		thumbnail.height = new GLUNumber(Mathf.Clamp((int)internalSize, 0, th_height));
		internalSize -= (int)thumbnail.height;
		thumbnail.visible = ((int)thumbnail.height > 0);
		decreaseButton.visible = increaseButton.visible = showButtons;

		// A travel of at least 1 keeps the value-to-pixel division from being by zero.
		if (internalSize <= 0f)
			internalSize = 1f;
		// Moves the thumbnail to match the current value under the new layout.
		SetPosition(scrollBarPosition);
	}

	/// <summary>
	/// Called when the track is clicked
	/// Used to define where the thumbnail needs to move
	/// </summary>
	/// <param name="sender">The sender.</param>
	/// <param name="mp">The mouse position.</param>
	protected override void TrackInputDown(GLUControl sender, Vector3 mp)
	{
		// Aims to centre the thumbnail on the click point; only the vertical part is used.
		Vector3 res = new Vector3(mp.x - (showButtons ? (int)decreaseButton.width : 0) - (int)(thumbnail.width) / 2, mp.y - (showButtons ? (int)decreaseButton.height : 0) - (int)(thumbnail.height) / 2);
		startDragCursorPosition.y = mp.y - (int)sender.y;
		float c = Mathf.Clamp(res.y, 0, internalSize);
		// Maps the pixel offset to the range, for example 40 of 80 pixels on 0 to 100 gives 50.
		scrollBarPosition = Mathf.Lerp(minValue, maxValue, c / internalSize);
		if (OnChange != null && GLU.terminal.enableEvents) OnChange(this);
	}

	/// <summary>
	/// Called when the thumbnail is dragged
	/// Used to define in which position the thumbnail ends.
	/// </summary>
	/// <param name="sender">The sender.</param>
	/// <param name="mp">The mouse position.</param>
	protected override void ThumbnailDrag(GLUControl sender, Vector3 mp)
	{
		// Subtracts the grab offset and the top button so the thumbnail follows the cursor,
		// clamped to the travel.
		float c = Mathf.Clamp((mp - startDragCursorPosition).y - (showButtons ? (int)decreaseButton.height : 0), 0f, internalSize);
		scrollBarPosition = Mathf.Lerp(minValue, maxValue, c / internalSize);
		if (OnChange != null && GLU.terminal.enableEvents) OnChange(this);
	}


	/// <summary>
	/// Sets the position in which the thumbnail needs to be
	/// </summary>
	/// <param name="position">The position value</param>
	public override void SetPosition(float position)
	{
		base.SetPosition(position);
		// Travel is worked out again from the raw height, since this is called outside
		// RefreshControl as well.
		internalSize = _height - (showButtons ? decreaseButton.height + increaseButton.height : 0) - (int)thumbnail.height;
		if (internalSize <= 0)
			internalSize = 1f;
		// Value to pixels: 25 on 0 to 100 with 80 pixels of travel gives y 20, plus the top button
		// height. Equal min and max place the thumbnail at the top.
		thumbnail.y = new GLUNumber(Mathf.Lerp(0f, internalSize, maxValue != minValue ? (scrollBarPosition - minValue) / (maxValue - minValue) : 0f) + (showButtons ? (int)decreaseButton.height : 0));
	}

	/// <summary>
	/// Creates a default vertical scrollbar.
	/// </summary>
	/// <returns>The new scroll bar.</returns>
	/// <param name="parent">Parent.</param>
	/// <param name="name">Name.</param>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	public static GLUVScrollBar CreateDefault(GLUObject parent, string name, GLUNumber x, GLUNumber y)
	{
		return new GLUVScrollBar(parent, name, x, y, new GLUNumber(24), new GLUNumber(128), true, null);
	}
	/// <summary>
	/// Create an instance of this control from a XmlNode
	/// </summary>
	/// <param name="n">The XmlNode to parse</param>
	public new static GLUVScrollBar Deserialize(XmlNode n)
	{
		GLUVScrollBar cb = new GLUVScrollBar();
		cb.Parse(n);
		return cb;
	}
}
