using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// The simples clickable control. Uses GLUControlEvent as an action target.
/// Has two visual states set by the pressed state. If toggle is true, the button will work as a checkbox.
/// </summary>
[GLUVisualControl("Buttons")]
[System.Serializable]
public class GLUButton : GLULayeredTextControl, IGLUSerializable, IGLUStyleFactory, IGLUButton {
	#region Public properties
	/// <summary>
	/// If set to true, this button will be toggled.
	/// </summary>
	[XmlAttribute("toggle")]
	[GLUInspectableMember(GLUMemberGroup.Behaviour)]
	public bool toggle {
		get {
			return _toggle;
		}
		set {
			_toggle = value;
		}
	}
	
	/// <summary>
	/// The current state of this control. Can be true (press down) or false (released).
	/// </summary>
	[GLUInspectableMember(GLUMemberGroup.Behaviour)]
	[XmlAttribute("pressed")]
	public bool pressed {
		get {
			return _pressed;
		}
		set {
			if(_pressed != value) {
				_pressed = value;
				UpdatePressedVisuals();
			}
		}
	}
	
	/// <summary>
	/// Toggles the flag through the opposite value first, so the set or reset is always a real
	/// change even if the flag already had the target value.
	/// </summary>
	private void UpdatePressedVisuals() {
		if(_pressed) {
			ResetControlStateFlag(GLUControlState.leftInputButtonPressed);
			SetControlStateFlag(GLUControlState.leftInputButtonPressed);
		}
		else {
			SetControlStateFlag(GLUControlState.leftInputButtonPressed);
			ResetControlStateFlag(GLUControlState.leftInputButtonPressed);
		}
	}
	
	/// <summary>
	/// Backing field for OnPress; Destroy clears it so the button holds no handler after teardown.
	/// </summary>
	private GLUControlEvent _OnPress;
	
	/// <summary>
	/// Action target that will be called after this control was pressed and released inside the control.
	/// </summary>
	[XmlIgnore]
	[GLUInspectableMember(GLUMemberGroup.Action)]
	public GLUControlEvent OnPress {
		get {
			return _OnPress;
		}
		set {
			_OnPress = value;
		}
	}
	
	/// <summary>
	/// The image layer used as a glyph.
	/// </summary>
	[GLUInspectableMember(GLUMemberGroup.Appearance)]
	public GLUInternalImage glyphLayer {
		// Looked up lazily on first read; stays null if no layer named "glyph" is an image, and is
		// then searched again on every read.
		get {
			if( _glyphLayer == null)
				UpdateGLyphLayer();
			return _glyphLayer;
		}
	}
	#endregion
	
	protected override void SetAutoSize(bool value) {
		base.SetAutoSize(value);
		if( textLayer != null)
			textLayer.autoSize = value;
	}
	
	protected override void SetWidthConstraints(GLUConstraints value) {
		base.SetWidthConstraints(value);
		if(textLayer != null) {
			textLayer.widthConstraints = value;
		}
	}
	
	/// <summary>
	/// Updates the glyph layer.
	/// </summary>
	/// <returns>
	/// True if the glyph was found, false otherwise.
	/// </returns>
	public bool UpdateGLyphLayer() {
		// A "glyph" layer that is not an image clears the cached glyph; a missing layer leaves the
		// previous cache in place.
		GLUInternalGraphic graphic = GetLayerByName("glyph");
		
		if(graphic != null) {
			if(graphic is GLUInternalImage) {
				_glyphLayer = graphic as GLUInternalImage;
				return true;
			}
			else
				_glyphLayer = null;
		}
		return false;
	}
	
	[XmlIgnore] private bool _toggle = false;
	[XmlIgnore] private bool _pressed = false;
	
	/// <summary>
	/// Internal field that holds the glyph layer.
	/// </summary>
	private GLUInternalImage _glyphLayer = null;
	
	#region Constructors
	/// <summary>
	/// Initializes a new instance of the <see cref="GLUButton"/> class.
	/// </summary>
	public GLUButton() : base() {
		// The parameterless constructor, used by Deserialize, starts with an empty layer list that
		// Parse is expected to fill.
		layers = new GLUList<GLUInternalGraphic>();
	}
	
	/// <summary>
	/// Initializes a new instance of the <see cref="GLUButton"/> class.
	/// </summary>
	/// <param name='parent'>
	/// The parent object.
	/// </param>
	/// <param name='name'>
	/// The name of the object
	/// </param>
	/// <param name='x'>
	/// X coordinate
	/// </param>
	/// <param name='y'>
	/// Y coordinate
	/// </param>
	/// <param name='width'>
	/// Width
	/// </param>
	/// <param name='height'>
	/// Height
	/// </param>
	/// <param name='padding'>
	/// Padding
	/// </param>
	/// <param name='visible'>
	/// Visibility
	/// </param>
	/// <param name='text'>
	/// The text that will be initially assigned to this object
	/// </param>
	/// <param name='layers'>
	/// A set of layers with the first layer being the main button image, the second one being the glyph one.
	/// </param>
	public GLUButton(GLUObject parent, string name, GLUNumber x, GLUNumber y, GLUNumber width, GLUNumber height, GLUPadding padding, bool visible, string text = "", bool toggle = false, params GLUInternalGraphic[] layers) 
		: base(parent, name, x, y, width, height, padding, visible, text, layers) {

		_toggle = toggle;
		
		// Refresh runs before UpdateLayers(0) so layer 0 is chosen from the refreshed state.
		Refresh();
		
		UpdateLayers(0);
	}
	
	/// <summary>
	/// Initializes a new instance of the <see cref="GLUButton"/> class.
	/// </summary>
	/// <param name='parent'>
	/// The parent object.
	/// </param>
	/// <param name='name'>
	/// The name of the object
	/// </param>
	/// <param name='x'>
	/// X coordinate
	/// </param>
	/// <param name='y'>
	/// Y coordinate
	/// </param>
	/// <param name='width'>
	/// Width
	/// </param>
	/// <param name='height'>
	/// Height
	/// </param>
	/// <param name='visible'>
	/// Visibility
	/// </param>
	/// <param name='text'>
	/// The text that will be initially assigned to this object
	/// </param>
	/// <param name='rotation'>
	/// Rotation
	/// </param>
	public GLUButton(GLUObject parent, string name, GLUNumber x, GLUNumber y, GLUNumber width, GLUNumber height, bool visible, string text = "", GLUStyle style = null, GLURotation rotation = GLURotation.reserved)
		: base(parent, name, x, y, width, height, visible, text, style == null ? "button" : style, rotation) {
		
		Refresh();
		
		UpdateLayers(0);
	}
	#endregion
	
	public override void Initialize() {
		base.Initialize();
		
		UpdateGLyphLayer();
		
		if(textLayer != null)
			textLayer.text = _text;
		
		// A toggle button may have been loaded pressed, so its visuals are brought in line with
		// the stored state.
		if(_toggle)
			UpdatePressedVisuals();
	}
	
	private void TextStyleChanged(GLUTextStyle ts) {

		if(textLayer != null) textLayer.Refresh();
	}
	
	public override void ApplyStyle() {
		if(style is GLUButtonStyle) {
			GLUButtonStyle bstyle = style as GLUButtonStyle;
			// Reserved means the style leaves rotation alone.
			if(bstyle.rotation != GLURotation.reserved) rotation = bstyle.rotation;
			// Toggle is set before base.ApplyStyle so the base already sees the style's toggle
			// mode.
			toggle = bstyle.toggle;
		}
		
		base.ApplyStyle();
		
		UpdateGLyphLayer();
	}
	
	public override void ProcessControlKey (KeyCode key)
	{
		if(key == KeyCode.Return) {
			// Return acts as a full click at the cursor; Contains must hold for OnPress to fire.
			Vector3 lmp = WorldToParent(GLU.terminal.input.cursorPosition);
			InputPressed (lmp, true);
			InputReleased (lmp, true);
		}
		else
			base.ProcessControlKey (key);
	}
	
	// Input events ------------------------------------------------------------
	public override void InputReleased(Vector3 mp, bool internalCall)
	{
		// A toggle flips only when released inside the button while it has focus; it keeps its
		// pressed flags while on, and it forwards the release to its parent itself rather than
		// calling the base.
		if(toggle) {
			if(Contains(mp))
				if(GLU.terminal.focusedControl == this)
					_pressed = !_pressed;
			
			if(!_pressed) {
				if(GLU.terminal.input.leftButtonReleased)
					ResetControlStateFlag(GLUControlState.leftInputButtonPressed);
				
				if(GLU.terminal.input.rightButtonReleased)
					ResetControlStateFlag(GLUControlState.rightInputButtonPressed);
				
				if(GLU.terminal.input.middleButtonReleased)
					ResetControlStateFlag(GLUControlState.middleInputButtonPressed);
			}
			
			if(popup != null && GLU.terminal.input.rightButtonReleased)
				popup.Show (this, popup.WorldToParent(GLU.terminal.input.cursorPosition));
			
			if(OnInputReleased != null && GLU.terminal.enableEvents)
				OnInputReleased( this, mp);
			 
			if(parent is GLUControl) {
				(parent as GLUControl).InputReleased(mp, true);
			}
		}
		else {
			base.InputReleased (mp, internalCall);
			_pressed = false;
		}
		
		// OnPress fires for both modes, after the pressed state has been updated, so handlers read
		// the new value.
		if(GLU.terminal.focusedControl == this && (Contains(mp) || disableContainingCheck)) {
			if(OnPress != null && GLU.terminal.enableEvents)
				OnPress(this);
		}
		
		NeedRepaint();
	}
	
	public override void InputPressed(Vector3 mp, bool internalCall)
	{
		// A toggle's pressed state changes on release only, never on press.
		if(!toggle) {
			_pressed = true;
		}
		
		base.InputPressed(mp, internalCall);
		
		NeedRepaint();
	}
	
	public override void ProcessChar(char character) {
		base.ProcessChar (character);
		
		// Space clicks the button the same way Return does.
		if(character == ' ') {
			Vector3 lmp = WorldToParent(GLU.terminal.input.cursorPosition);
			InputPressed (lmp, true);
			InputReleased (lmp, true);
		}
	}
	
	protected override void Destroy() {
		base.Destroy();
		
		OnPress = null;
	}
	
	public override void Reset ()
	{
		base.Reset ();
		
		controlState = 0;
	}
	
	// Ready states
	public override void ResetState ()
	{
		base.ResetState ();
		
		// A toggle keeps its state across ResetState; a plain button is fully reset.
		if(!toggle) {
			Reset ();
		}
	}
	
	public override void StartDrag (Vector3 mp, bool internalCall)
	{
		base.StartDrag (mp, internalCall);
		if(OnStartDrag != null) {
			OnStartDrag(this, mp);
		}
	}
	
	public override void FillStyleContent (GLUStyle style, GLUStyleSheet sheet)
	{
		base.FillStyleContent (style, sheet);
		
		if(style is GLUButtonStyle) {
			GLUButtonStyle bstyle = style as GLUButtonStyle;
			bstyle.pressed = pressed;
			bstyle.toggle = toggle; 
		}
		
	}
	
	public override GLUStyle GetStyle (GLUStyleSheet sheet, string name)
	{
		// The current style is reused when it already matches this button; otherwise a new style
		// is built and added to the sheet, so repeated calls can add several styles.
		if(style is GLUButtonStyle) if((style as GLUButtonStyle).CheckObject(this, true)) return style;
		
		GLUButtonStyle bstyle = new GLUButtonStyle();
		bstyle.name = name;
		FillStyleContent(bstyle, sheet);
		sheet.AddStyle(bstyle);
		
		return bstyle;
	}
	
	public static GLUButton Deserialize(XmlNode node) {
		GLUButton button = new GLUButton();
		button.Parse(node);
		return button;
	}
	
	public override XmlNode SerializeToNode(XmlDocument doc, string nodeName = "")
	{
		XmlNode node = base.SerializeToNode(doc, nodeName);
		
		// Empty text and a false toggle are omitted; Parse then keeps the defaults.
		if(text != "")
			node.Attributes.Append(doc.CreateAttribute("text")).Value = text;
 		
		if(toggle) {
			node.Attributes.Append(doc.CreateAttribute("toggle")).Value = toggle.ToString();
			node.Attributes.Append(doc.CreateAttribute("pressed")).Value = pressed.ToString();
		}
		
		return node;
	}
	
	public override void Parse (XmlNode n)
	{
		base.Parse (n);
		
		XmlAttribute att = n.Attributes["text"];
		if(att != null) text = att.Value;
		
		att = n.Attributes["toggle"];
		if(att != null) toggle = bool.Parse(att.Value);
		
		// Pressed is read only for toggles and only after toggle is parsed; bool.Parse throws on
		// values other than true or false.
		if(toggle) {
			att = n.Attributes["pressed"];
			if(att != null) pressed = bool.Parse(att.Value);
		}
	}
	
	/// <summary>
	/// Creates the default GLUButton
	/// </summary>
	/// <returns>
	/// New instance of GLUButton with default settings
	/// </returns>
	/// <param name='parent'>
	/// Parent.
	/// </param>
	/// <param name='name'>
	/// Name.
	/// </param>
	/// <param name='x'>
	/// X coordinate.
	/// </param>
	/// <param name='y'>
	/// Y coordinate.
	/// </param>
	public static GLUButton CreateDefault(GLUObject parent, string name, GLUNumber x, GLUNumber y) {
		// Default size is 100 by 24.
		return new GLUButton(parent, name, x, y, new GLUNumber(100, false, 1), new GLUNumber(24, false, 1), true);
	}
}
