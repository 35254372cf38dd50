/*
 * Builds a drop-down control from three children: a text edit, a combo button and a drop-down
 * control. Each child is created on first access from the control's GLUComboControlStyle. Setting
 * any of them removes the old child, adds the new one and wires its event. The button's press
 * toggles the drop-down, and the drop-down's loss of focus hides it and releases the button. Edits
 * in the text box copy into text and raise OnChange. RefreshControl lays the text edit and button
 * side by side. Serialization writes the children inline only when no combo style already
 * describes them.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// This is a base class for all controls using a drop-down list. it contains a textbox and a button.
/// </summary>
[System.Serializable]
public class GLUComboControl : GLUControl, IGLUTextControl {
  //////////////////////////////////////////////////////////////////
  #region Button Management

  private GLUButton _comboButton = null;
  /// <summary>
  /// The getter creates the button only when style is a GLUComboControlStyle; otherwise
  /// CreateComboButton receives null and the getter keeps returning null.
  /// </summary>
  [XmlIgnore]
  [GLUEditWith("GLUControlEditor")]
  [GLUInspectableMember(GLUMemberGroup.Behaviour)]
  public GLUButton comboButton {
    get {
      if (_comboButton==null)
        CreateComboButton(style as GLUComboControlStyle);
      return _comboButton;
    }
    set {
      if (_comboButton!=value) {
        if (_comboButton != null)
          RemoveChild(_comboButton);
        _comboButton = value;
        if (_comboButton != null) {
          AddChild(_comboButton, true);
          // Assigning OnPress replaces any handler the button already had, so the button always
          // toggles the drop-down.
          _comboButton.OnPress = new GLUControlEvent(ComboButtonPress);
        }
      }
    }
  }

  [XmlIgnore]
  bool _showComboButton = true;
  [XmlAttribute("showComboButton")]
  [GLUInspectableMember(GLUMemberGroup.Appearance)]
  public bool showComboButton {
    get {
      return _showComboButton;
    }
    set {
      // Refresh runs only when the value actually changes and visual updates are enabled.
      if (_showComboButton!=value) {
        _showComboButton=value;
        if (!disableVisualUpdates)
          Refresh();
      }
    }
  }

  /// <summary> offset of the combo button from the right side</summary>
  [XmlIgnore]
  protected int _comboButtonOffset = 1;
  /// <summary>
  /// The offset is used twice: as the gap between the text edit and the button in RefreshControl,
  /// and as the gap below the control when CorrectDropDownControlPosition opens the drop-down
  /// downward. Unlike showComboButton, setting it refreshes even when the value is unchanged.
  /// </summary>
  [XmlAttribute("comboButtonOffset")]
  [GLUInspectableMember(GLUMemberGroup.Appearance)]
  public virtual int comboButtonOffset {
    get {
      return _comboButtonOffset;
    }
    set {
      _comboButtonOffset=value;
      if (!disableVisualUpdates)
        Refresh();
    }
  }

  /// <summary>
  /// Reading or writing this creates the text edit and button if they do not exist yet; read-only
  /// also disables the button so the list cannot be opened.
  /// </summary>
  public bool readOnly {
      get{ 
          return textEdit.readOnly;
      }
      set{ 
          textEdit.readOnly = value;
          comboButton.enabled = !value;
      }
  }
  
  /// <summary>
  /// Displays the drop-down control, and gives it the focus.
  /// </summary>
  protected virtual void ShowDropDownControl() {
    // The steps run in order. The control is raised above its siblings and the drop-down is placed
    // before it pops up. Focus is given last, so that losing focus later calls DropDownUnFocus and
    // closes it.
    BringToFront();
    CorrectDropDownControlPosition();
    dropDownControl.Popup();
    dropDownControl.ResetState();
    dropDownControl.SetFocus();
  }

  /// <summary>
  /// Releases the combo button and hides the drop-down control when it loses the focus.
  /// </summary>
  /// <param name='sender'>
  /// the control that lost the focus
  /// </param>
  /// <param name='focusedControl'>
  /// The control that will receive the focus next
  /// </param>
  protected virtual void DropDownUnFocus(GLUControl sender, GLUControl focusedControl){
    // Releases the button so its pressed look matches the closed list.
    comboButton.pressed = false;
    dropDownControl.Hide();
  }
  
  void ComboButtonPress(GLUControl sender) {
    // A press toggles the list: it opens when hidden and closes when shown.
    if (!dropDownControl.visible)
      ShowDropDownControl();
    else
      dropDownControl.Hide();
  }
  #endregion

  //////////////////////////////////////////////////////////////////
  #region TextEdit Management

  protected GLUTextEdit _textEdit =null;
  /// <summary>
  /// combo text box
  /// </summary>
  [GLUInspectableMember(GLUMemberGroup.Behaviour)]
  [GLUEditWith("GLUControlEditor")]
  [XmlIgnore]
  public GLUTextEdit textEdit {
    get {
      // Created lazily from the combo style; with no combo style nothing is created and null is
      // returned.
      if (_textEdit==null)
        CreateTextEdit(style as GLUComboControlStyle);
      return _textEdit;
    }
    set {
      if (_textEdit!=value) {
        if (_textEdit != null)
          RemoveChild(_textEdit);
        _textEdit = value;
        if (_textEdit != null) {
          AddChild(_textEdit, true);
          // OnChange is replaced, so typing always flows into TextEditChanged.
          _textEdit.OnChange = new GLUControlEvent(TextEditChanged);
        }
      }
    }
  }

  #endregion

  //////////////////////////////////////////////////////////////////
  #region Drop-Down Management

  /// <summary>
  /// Gets or sets the drop-down control associated with this control
  /// </summary>
  [XmlIgnore]
  protected GLUControl _dropDownControl = null;
  /// <summary>
  /// The base CreateDropDownControl creates nothing, so a subclass must override it or assign this
  /// property for a drop-down to exist.
  /// </summary>
  public virtual GLUControl dropDownControl {
    get {
      if (_dropDownControl==null)
        CreateDropDownControl(style as GLUComboControlStyle);
      return _dropDownControl;
    }
    set {
      if (value!=_dropDownControl) {
        if (_dropDownControl != null)
          RemoveChild(_dropDownControl);
        _dropDownControl = value;
        if (_dropDownControl != null) {
          // Wiring OnUnFocus lets the drop-down close itself when focus leaves it.
          _dropDownControl.OnUnFocus = new GLUFocusEvent(DropDownUnFocus);
          AddChild(_dropDownControl, true);
        }
      }
    }
  }

  /// <summary>
  /// Hook for subclasses to build the actual list from the style.
  /// </summary>
  protected virtual void CreateDropDownControl(GLUComboControlStyle style) {}
  #endregion

  //////////////////////////////////////////////////////////////////
  #region Text

  public bool dropDownOnFocus=true;

  protected string _text = "";
  [GLUInspectableMember(GLUMemberGroup.Appearance)]
  [XmlAttribute("text")]
  public virtual string text {
    get {
      return _text;
    }
    set {
      // Pushes the value into the text edit only on change. Typing does not loop back here,
      // because TextEditChanged writes _text directly.
      if (_text!=value) {
        _text = value;
        textEdit.text = value;
      }
    }
  }
  #endregion

  //////////////////////////////////////////////////////////////////
  #region Constructor

  public GLUComboControl()
  { }

  public GLUComboControl(GLUObject parent, string name, GLUNumber x, GLUNumber y, GLUNumber width, GLUNumber height, bool visible, string text, GLUStyle style)
    : base(parent, name, x, y, width, height, visible, style)
  {
    // Only the backing field is set, because the text edit is created later and CreateTextEdit
    // passes _text to it.
    _text = text;
  }
  #endregion

  //////////////////////////////////////////////////////////////////
  #region Utilities

  /// <summary>
  /// Determines if the point is in this control's drawing space
  /// </summary>
  /// <returns>
  /// <c>true</c> if this instance contains the specified point; otherwise, <c>false</c>.
  /// </returns>
  /// <param name='p'>
  /// point in Unity3D screen coordinates
  /// </param>
  public override bool Contains(Vector3 p) {
    // While the list is open it counts as part of the control. The point is shifted by
    // clientOffset before the drop-down tests it.
    if (dropDownControl.visible)
      return base.Contains(p) || dropDownControl.Contains(p - clientOffset);
    else
      return base.Contains(p);
  }

  private void CorrectDropDownControlPosition() {
    // Right-aligns the list with the control: with a width of 120 and a list width of 150, x
    // becomes -30, so the list extends left past the control.
    dropDownControl.x  = new GLUNumber( width - (int)dropDownControl.width, false);
    var pos = ParentToWorld(new Vector3(x,y));
    // The test uses the control's top in world space. With pos.y 500, a list height of 200 and a
    // terminal height of 600, 700 > 600, so the list opens above at y = -200; otherwise it opens
    // below at height + comboButtonOffset.
    if ((pos.y + (int)dropDownControl.height) > GLU.terminal.height)
      dropDownControl.y = new GLUNumber(-(int)dropDownControl.height, false);
    else
      dropDownControl.y = new GLUNumber(height + comboButtonOffset, false);
  }

  /// <summary>
  /// Just call Hide on the drop-down.
  /// </summary>
  private void HideDropDownControl(GLUControl sender) {
    dropDownControl.Hide();
  }
  #endregion

  //////////////////////////////////////////////////////////////////
  #region overrides of GLUControl inherited methods
  public override void Focus(GLUControl sender, bool internalCall) {
    // Focus moving from this control or one of its children, such as the drop-down, is not a new
    // focus and is ignored.
    if (sender==this || HasChild(sender)) // this already has the focus
      return;
    base.Focus(sender, internalCall);
    // The list opens on focus only when editable, when dropDownOnFocus is set and when the left
    // mouse button is down, so focus gained without a mouse press does not open it.
    if (!readOnly)
    if (dropDownOnFocus)
    if (GLU.terminal.input.leftButtonPressed && !dropDownControl.visible)
      ShowDropDownControl();
  }

  public override void UnFocus(GLUControl sender, GLUControl focused, bool internalCall) {
    // Focus passing to this control or a child keeps the list open; focus going elsewhere closes
    // it.
    if (focused==this || HasChild(focused)) // this already has the focus
      return;
    base.UnFocus(sender, focused, internalCall);
    dropDownControl.Hide();
  }

  protected virtual void TextEditChanged(GLUControl sender) {
    // The backing field is written directly, so the text edit is not set again; listeners then
    // receive this control as the sender.
    _text = textEdit.text;
    if (OnChange!=null)
      OnChange(this);
  }

  [XmlIgnore]
  [GLUInspectableMember(GLUMemberGroup.Action)]
  public GLUControlEvent OnChange;

  protected override void Destroy() {
    // Assigning null through each setter removes the child from this control before the base
    // teardown runs.
    this.comboButton = null;
    this.textEdit = null;
    this.dropDownControl = null;
    base.Destroy();
  }

  public override XmlNode SerializeToNode( XmlDocument doc, string nodeName="") {
    XmlNode ctrl = null;
    bool serializeChildren = true;
    // If the combo style can reproduce this control (CheckObject returns true), the children are
    // not written and the style is kept.
    if (_style as GLUComboControlStyle != null)
    if ((style as GLUComboControlStyle).CheckObject(this, true))
      serializeChildren = false;
    var savedStyle = _style;
    // Otherwise _style is cleared for the base call and restored afterwards, so the base output is
    // produced as if no style were set, and the children follow inline.
    if (serializeChildren)
      _style = null;
    ctrl = base.SerializeToNode(doc, nodeName);
    _style = savedStyle;
    if (serializeChildren)
    { // serialize childs if no Styles are used
      // The node names "textEdit" and "comboButton" and the comboButtonOffset attribute match what
      // Parse reads back.
      ctrl.AppendChild(textEdit.SerializeToNode(doc, "textEdit"));
      ctrl.AppendChild(comboButton.SerializeToNode(doc, "comboButton"));
      ctrl.Attributes.Append(doc.CreateAttribute("comboButtonOffset")).Value = comboButtonOffset.ToString();
    }
    return ctrl;
  }

  public override void Parse(XmlNode n) {
    base.Parse(n);
    XmlNode tempNode;
    tempNode = n["textEdit"];
    if (tempNode!=null) {
      // Assigning through the properties re-adds each child and rewires its event. int.Parse
      // throws on an attribute that is not an integer, and writing the field skips Refresh.
      textEdit = GLUTextEdit.Deserialize( tempNode);
    }
    tempNode = n["comboButton"];
    if (tempNode!=null) {
      comboButton = GLUButton.Deserialize( tempNode);
    }
    XmlAttribute att = n.Attributes["comboButtonOffset"];
    if (att!=null)
      _comboButtonOffset= int.Parse(att.Value);
  }

  #endregion

  //////////////////////////////////////////////////////////////////
  #region Style 

  public override void FillStyleContent(GLUStyle style, GLUStyleSheet sheet) {
    base.FillStyleContent(style, sheet);
    if (style as GLUComboControlStyle!=null) {
      GLUComboControlStyle st = style as GLUComboControlStyle;
      // Each child's style is stored under the parent style's name plus "_textEdit" or
      // "_comboButton".
      GLUTextEditStyle textEditStyle = textEdit.GetStyle(sheet, style.name+"_textEdit") as GLUTextEditStyle;
      st.textEditStyle = textEditStyle;
      GLUButtonStyle buttonStyle = comboButton.GetStyle(sheet, style.name+"_comboButton") as GLUButtonStyle;
      // The button's current size is copied into its style, so RefreshControl and
      // CreateComboButton size the button from the style later.
      buttonStyle.width = comboButton.width;
      buttonStyle.height = comboButton.height;
      st.textEditStyle = textEditStyle;
      st.comboButtonStyle = buttonStyle;
      st.showComboButton = showComboButton;
      st.comboButtonOffset = comboButtonOffset;
    }
  }

  public override void ApplyStyle() {
    base.ApplyStyle();
    if (style as GLUComboControlStyle!=null) {
      GLUComboControlStyle st = style as GLUComboControlStyle;
      // Pushes the stored child styles onto the children. The offset goes to the field, so no
      // extra Refresh is triggered.
      comboButton.style = st.comboButtonStyle;
      textEdit.style = st.textEditStyle;
      _comboButtonOffset = st.comboButtonOffset;
    }
  }
  #endregion

  //////////////////////////////////////////////////////////////////
  #region Control Management

  protected override void RefreshControl() {
    base.RefreshControl();
    // The text edit fills the width left of the button: with clientWidth 100, a button width of 20
    // and an offset of 1, it gets 79; with the button hidden it gets all 100.
    textEdit.SetValues(this, 0, 0, _showComboButton?clientWidth - (int)comboButton.width - comboButtonOffset:clientWidth, clientHeight, textEdit.style);
    textEdit.Refresh();
		GLUButtonStyle buttonStyle = comboButton.style as GLUButtonStyle;
		if (buttonStyle != null)
		{
			// The button is right-aligned at full height when its style height is below 1;
			// otherwise it uses the style height.
			comboButton.SetValues(this, clientWidth - (int)buttonStyle.width, 0, (int)buttonStyle.width, (int)buttonStyle.height < 1 ? clientHeight : (int)buttonStyle.height, buttonStyle);
			comboButton.Refresh();
		} else
      comboButton.x = new GLUNumber(clientWidth - (int)comboButton.width, false);

    comboButton.visible = _showComboButton;
  }

  /// <summary>
  /// Nothing is created without a combo style. Assigning through the property adds the child and
  /// wires OnChange. RefreshControl later sets the final size.
  /// </summary>
  protected virtual void CreateTextEdit(GLUComboControlStyle style) {
    if (style!=null) {
      GLUTextEditStyle ts = style.textEditStyle.style as GLUTextEditStyle;
      textEdit =  new GLUTextEdit(this, "textEdit", 0, 0, clientWidth - (int)ts.width - comboButtonOffset,clientHeight, true, _text, false, false, ts);
    }
  }

  /// <summary>
  /// Creates the combo button using the parameters of the given style.
  /// if no style is provided then nothing is created.
  /// </summary>
  protected virtual void CreateComboButton(GLUComboControlStyle style) {
    // A button style height below 1 means the button matches the client height. If construction
    // throws, the error is logged, nothing is assigned and the getter returns null.
    if (style!=null)
    {
      GLUButtonStyle bs = style.comboButtonStyle.style as GLUButtonStyle;
      try {
        comboButton = new GLUButton(this, "comboButton", clientWidth - (int)bs.width, 0, bs.width, (int)bs.height < 1? new GLUNumber(clientHeight, false) : bs.height, true, "", bs);
      } catch {
        GLUDebug.LogError("erro creating comboButton :  comboButtonStyle.style = " + style.comboButtonStyle.style);
      }
    }
  }
  #endregion
}
