/*
 * A window-style container control that draws a title bar, can be dragged by that bar, shows a
 * close button that hides it, can be made modal, hosts popup controls drawn above its contents,
 * and can render itself into a snapshot texture. Construction registers the form with the
 * terminal, then loads either the XML node staged by CreateForm in currentXmlNode or the XML named
 * by a GLUXmlLink attribute on the runtime type. Every load path ends in SetupXmlLinks, which uses
 * reflection to bind fields and delegate members to the loaded children. Dragging runs through
 * StartDrag, Drag and EndDrag, which share dragFormMode and the recorded start positions.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using System.IO;

[Serializable]
public class GLUForm : GLULayeredTextControl, IGLUPopupContainer {
    public static string fileExtension = "gluform";
    /// <summary>
    /// Static hand-off slot between CreateForm and the parameterless constructor: CreateForm stores
    /// the root node here, and the constructor loads it and then clears it. Because it is static,
    /// only one node can be staged at a time.
    /// </summary>
    private static XmlNode currentXmlNode = null;

    [XmlIgnore] public List<IGLUPopupMenu> popupMenus = new List<IGLUPopupMenu>();

    [XmlIgnore]
    public GLUList<GLUControl> popupControls {
        get {
            return _popupControls;
        }
        set {
            if (_popupControls != value) _popupControls = value;
        }
    }
    /// <summary>
    /// Popup controls are drawn after everything else in DefaultDraw. They are hit-tested before
    /// the ordinary children in ChildByCoord and are also counted by Contains, so a popup that
    /// reaches outside the form's bounds still counts as part of the form.
    /// </summary>
    private GLUList<GLUControl> _popupControls = new GLUList<GLUControl>();

    [GLUInspectableMember(GLUMemberGroup.Debug)]
    public GLUButton internalCloseButton = null;
    #region Internals
    /// <summary>
    /// Height of the title strip. UpdateInternals moves the client area down by this amount, and
    /// ArrangeInternalControls moves the close button back up into the strip by the same amount.
    /// </summary>
    private int _titleHeight = 24;
    [GLUInspectableMember(GLUMemberGroup.Behaviour)]
    public int titleHeight {
        get {
            return _titleHeight;
        }
        set {
            if (_titleHeight != value) {
                _titleHeight = value;
                UpdateLayout();
            }
        }
    }

    /// <summary>
    /// The close button's x is width minus this offset minus padding.left; for example width 300,
    /// offset 20 and padding.left 5 give x = 275.
    /// </summary>
    private int _closeButtonXOffset = 20;
    /// <summary>
    /// Horizontal offset for close button in pixels.
    /// </summary>
    public int closeButtonXOffset {
        get {
            return _closeButtonXOffset;
        }

        set {
            if (_closeButtonXOffset != value) {
                _closeButtonXOffset = value;
                ArrangeInternalControls();
            }
        }
    }
    private int _closeButtonYOffset = 4;
    /// <summary>
    /// Vertical offset for close button in pixels.
    /// </summary>
    public int closeButtonYOffset {
        get {
            return _closeButtonYOffset;
        }

        set {
            if (_closeButtonYOffset != value) {
                _closeButtonYOffset = value;
                ArrangeInternalControls();
            }
        }
    }

    [XmlIgnore]
    public GLURect titleRect = GLURect.zero;

    [XmlIgnore]
    private bool _loading = false;
    [XmlIgnore]
    public bool loading {
        get {
            return _loading;
        }
    }

    #endregion
    #region Properties
    private bool _hasTitleBar = true;
    /// <summary>
    /// Form title bar enable flag. If set to false form will only have OnDrag event without title bar. Title bar area will become user area.
    /// </summary>
    [GLUInspectableMember(GLUMemberGroup.Appearance)]
    [XmlAttribute("hasTitleBar")]
    public bool hasTitleBar {
        get {
            return _hasTitleBar;
        }

        // Unlike the other setters, this one re-runs UpdateLayout even when the value is
        // unchanged.
        set {
            _hasTitleBar = value;
            UpdateLayout();
        }
    }

    private bool _showCloseButton = true;
    /// <summary>
    /// Close button visibility flag. 
    /// </summary>
    [GLUInspectableMember(GLUMemberGroup.Appearance)]
    [XmlAttribute("showCloseButton")]
    public bool showCloseButton {
        get {
            return _showCloseButton;
        }

        set {
            // Only shows or hides a close button that already exists; it never creates one.
            if (_showCloseButton != value) {
                _showCloseButton = value;
                if (internalCloseButton != null) internalCloseButton.visible = value;
            }
        }
    }

    [GLUInspectableMember(GLUMemberGroup.Layout)]
    [XmlIgnore]
    public override int clientHeight {
        get {
            return _height - (int)padding.top - (int)padding.bottom - titleRect.height;
        }

        set {
            height &= value + (int)padding.top + (int)padding.bottom + titleRect.height;
        }
    }

    /// <summary>
    /// Form-level scale. It is multiplied into drawing in DefaultDraw and divided out of cursor
    /// math in DoFormDrag, ChildByCoord and Contains.
    /// </summary>
    [XmlAttribute("scale")]
    private Vector3 _scale = Vector3.one;

    [XmlAttribute("scale")]
    public Vector3 scale {
        get {
            return _scale;
        }
        set {
            if (_scale != value) {
                SetScale(value);
            }
        }
    }

    /// <summary>
    /// Virtual so subclasses can react to a scale change; this version only stores the value.
    /// </summary>
    protected virtual void SetScale(Vector3 value) {
        _scale = value;
    }

    [XmlIgnore]
    public bool needToCreateSnapshot = false;

    [XmlIgnore]
    private string _snapshotUrl = "";
    /// <summary>
    /// Form snapshot fixed texture url. 
    /// </summary>
    [XmlAttribute("snapshotUrl")]
    public string snapshotUrl {
        get {
            return _snapshotUrl;
        }

        set {
            _snapshotUrl = value;
            // A non-empty url loads the texture through GLUTexture.GetTexture. An empty url only
            // clears the stored url and leaves any existing texture in place.
            if (value != "")_snapshot = GLUTexture.GetTexture(value, true);
        }
    }

    [XmlIgnore]
    protected GLUTexture _snapshot = null;

    /// <summary>
    /// Texture that is loaded from snapshotUrl
    /// </summary>
    [XmlIgnore]
    public GLUTexture snapshot {
        get {
            return _snapshot;
        }

        // Also records the texture's name as the url, so SerializeToNode writes it out as
        // snapshotUrl.
        set {
            _snapshot = value;
            _snapshotUrl = value.name;
        }
    }
    #endregion
    #region Events
    /// <summary>
    /// OnLoad is raised when form is completely loaded.
    /// </summary>
    [XmlIgnore]
    [GLUInspectableMember(GLUMemberGroup.Action)]
    public GLUControlEvent OnLoad;
    /// <summary>
    /// OnClose is raised when form is closed.
    /// </summary>
    [XmlIgnore]
    [GLUInspectableMember(GLUMemberGroup.Action)]
    public GLUControlEvent OnClose;
    /// <summary>
    /// OnUpdate is raised on control update.
    /// </summary>
    [XmlIgnore]
    [GLUInspectableMember(GLUMemberGroup.Action)]
    public GLUControlEvent OnUpdate;
    /// <summary>
    /// OnSnapshotChanged is raised when snapshot is created
    /// </summary>
    [XmlIgnore]
    public GLUControlEvent OnSnapshotChanged;

    #endregion
    #region Constructors
    /// <summary>
    /// Used by CreateForm and by reflection-based deserialization. If no terminal is registered, it
    /// falls back to GLU.screen; otherwise it logs an error.
    /// </summary>
    public GLUForm() {
        if (GLU.terminal == null)
            if (GLU.screen != null) GLU.terminal = GLU.screen;
            else GLUDebug.LogError("Unable to find any terminal in scene. Please add a GLUInteractiveTerminal component to main camera");

        terminal = GLU.terminal;        
 
        UpdateLayout();
        GLU.terminal.AddControl(this);
        acceptsChildren = true;

        var doRefresh = true;
        // When CreateForm staged a node, that node is loaded. The close button handler is then
        // assigned with =, which replaces any handler added by Parse so that a press only calls
        // CloseButtonPressed.
        if (currentXmlNode != null) {
            LoadContent(currentXmlNode);
            if (internalCloseButton != null) internalCloseButton.OnPress = CloseButtonPressed;
            currentXmlNode = null;
            doRefresh = false;
        }
        else doRefresh = !LoadXML();  

        // Refresh runs only on the LoadXML path; the staged-node path skips it.
        if (doRefresh) Refresh();
        UpdateLayers(0);
    }

    /// <summary>
    /// Same loading sequence as the parameterless constructor, but with explicit geometry. When no
    /// style is given, the "form" style is used through a string-to-GLUStyle conversion.
    /// </summary>
    public GLUForm(string name, GLUNumber x, GLUNumber y, GLUNumber width, GLUNumber height, bool visible, string title, bool drawCloseButton = true, GLUStyle style = null)
        : base(null, name, x, y, width, height, visible, title, style == null ? (GLUStyle)"form" : style, GLURotation.reserved) {
        if (GLU.terminal == null)
            if (GLU.screen != null) GLU.terminal = GLU.screen;
            else GLUDebug.LogError("Unable to find any terminal in scene. Please add a GLUInteractiveTerminal component to main camera");

        GLU.terminal.AddControl(this);

        acceptsChildren = true;
        terminal = GLU.terminal;
       

        var doRefresh = true;
        if (currentXmlNode != null) {
            LoadContent(currentXmlNode);
            if (internalCloseButton != null) internalCloseButton.OnPress = CloseButtonPressed;
            currentXmlNode = null;
            doRefresh = false;
        }
        else doRefresh = !LoadXML();
        if (doRefresh) Refresh();
        UpdateLayers(0);
    }
    #endregion
    #region Layout: close button, rect
    /// <summary>
    /// Builds the close button from the form style's own offsets and visibility flag, not from this
    /// instance's offset fields. The button is sized from the button style. For example,
    /// closeButtonYOffset 4 and padding.top 2 give y = 2. Nothing happens when fs is null.
    /// </summary>
    protected void CreateCloseButton(GLUFormStyle fs) {
        if (fs != null) {
            var bs = fs.closeButtonStyle.style as GLUButtonStyle;
            internalCloseButton = new GLUButton(this, "closeButton", new GLUNumber(width - fs.closeButtonXOffset - (int)padding.left), new GLUNumber(fs.closeButtonYOffset - (int)padding.top), new GLUNumber((int)bs.width), new GLUNumber((int)bs.height), fs.showCloseButton, "", bs, bs.rotation);
            internalCloseButton.OnPress += CloseButtonPressed;
        }
    }

    /// <summary>
    /// Copies form-style settings into the form. The offsets and flags are written to their backing
    /// fields so their setters do not each trigger layout; titleHeight goes through its property,
    /// and one final UpdateLayout follows. When the style shows a close button, the button is
    /// created if missing or restyled if its style differs. When the style hides it, any existing
    /// button is left untouched.
    /// </summary>
    public override void ApplyStyle() {
        base.ApplyStyle();
        if (style is GLUFormStyle) {
            var fs = style as GLUFormStyle;
            titleHeight = fs.titleHeight;
            _closeButtonXOffset = fs.closeButtonXOffset;
            _closeButtonYOffset = fs.closeButtonYOffset;
            _hasTitleBar = fs.hasTitleBar;
            _showCloseButton = fs.showCloseButton;
            if (_showCloseButton)
                if (internalCloseButton == null) CreateCloseButton(fs);
                else
                    if (internalCloseButton.style != fs.closeButtonStyle.style) internalCloseButton.style = fs.closeButtonStyle;
        }
        UpdateLayout();
    }
    #endregion
    #region Show & Close
    
	/// <summary>
	/// While this form is the terminal's modalControl, SetFocus refuses focus to every other form.
	/// </summary>
	public virtual void ShowModal(bool drawModalBackground = true) {
        GLUDebug.Log(this + " Show modal");
        visible = true;
        if (terminal != null) terminal.SetModal(this, drawModalBackground);
    }

    /// <summary>
    /// Only clears visible. It neither raises OnClose nor removes the form from the terminal.
    /// CloseButtonPressed uses this, so the close button never raises OnClose.
    /// </summary>
    public override void Hide() {
        visible = false;
    }

    /// <summary>
    /// Removes the form from the terminal first and then notifies OnClose listeners.
    /// </summary>
    public void Close() {
        terminal.CloseControl(this);
        if (OnClose != null) OnClose(this);
    }
    #endregion
    #region Update & Event Handling & Drag methods
    /// <summary>
    /// After the base computes offsets, the title strip is carved out by moving clientDrawOffset up
    /// and clientOffset down by titleHeight, so children sit below the strip. titleRect spans the
    /// full width at the form's offset; with no title bar it gets zero height.
    /// </summary>
    public override void UpdateInternals() {
        base.UpdateInternals();
        if (_hasTitleBar) {
            clientDrawOffset.y -= titleHeight;
            titleRect = GLURect.Rect((int)offset.x, (int)offset.y, (int)_width, titleHeight);
            clientOffset.y += titleHeight;            
        }
        else
            titleRect = GLURect.Rect((int)offset.x, (int)offset.y, (int)_width, 0);
    }

    /// <summary>
    /// Drawn relative to clientDrawOffset, the same origin the children use.
    /// ArrangeInternalControls subtracts the title height from the button's y to place it inside
    /// the title strip.
    /// </summary>
    protected virtual void DrawInternalControls(Vector3 offset, Vector3 scale) {
        if (showCloseButton) if (internalCloseButton != null) internalCloseButton.Draw(clientDrawOffset + offset, scale);
    }

    [XmlIgnore]
    protected bool dragFormMode = false;

    [XmlIgnore]
    protected Vector3 startDragCursorPosition = Vector3.zero;
    [XmlIgnore]
    protected Vector3 startDragControlPosition = Vector3.zero;

    /// <summary>
    /// The new position is the recorded start position plus the cursor movement divided by scale,
    /// then clamped. The x lower bound leaves 24 px on screen, and centered alignment shifts that
    /// bound by half the terminal width. For example, with terminal width 800, form width 300, left
    /// alignment and scale 1, x is clamped to [-276, 776]. The y upper bound is the terminal height
    /// minus titleHeight, so the title bar stays reachable.
    /// </summary>
    protected virtual void DoFormDrag() {
        var dragDistance = terminal.input.cursorPosition - startDragCursorPosition;

        SetPosition(
            new GLUNumber(Mathf.Clamp(startDragControlPosition.x + dragDistance.x / scale.x, (_alignment == GLUHorizontalAlignment.center ? -terminal.width / 2 : 0) - (int)width + 24, (terminal.width - 24) / scale.x)),
            new GLUNumber(Mathf.Clamp(startDragControlPosition.y + dragDistance.y / scale.y, _verticalAlignment == GLUVerticalAlignment.middle ? (height - terminal.height) / 2:0, (terminal.height - titleHeight) / scale.y))
            );
        // OnDrag receives the cursor in parent coordinates.
        if (OnDrag != null) OnDrag(this, WorldToParent(terminal.input.cursorPosition));
    }
    #endregion
    #region Drawing
    private Vector3 baseDrawOffset = Vector3.zero;
    private Vector3 ts = Vector3.zero;

    /// <summary>
    /// The combined scale is the form scale times the incoming scale, per component; for example
    /// (2,2,1) and (0.5,0.5,1) give (1,1,1). The incoming y offset is divided by the combined y
    /// scale, while x passes through unchanged. Popups are drawn last so they appear above the
    /// contents and the close button.
    /// </summary>
    public override void DefaultDraw(Vector3 offset, Vector3 scale) {
        ts = Vector3.Scale(this.scale, scale);
        baseDrawOffset = new Vector3(offset.x, offset.y / ts.y);
        
        base.DefaultDraw(baseDrawOffset, ts);
        DrawInternalControls(baseDrawOffset, ts);

        foreach (var c in _popupControls) c.DrawPopped();
    }
    #endregion
    #region Input & Event

    /// <summary>
    /// A form drag starts only with the left button down inside titleRect while the title bar is
    /// enabled. It sets the terminal-wide dragControlMoving flag along with dragFormMode and
    /// records the integer x and y as the start point.
    /// </summary>
    protected virtual void DoStartDrag(Vector3 mp) {
        if (hasTitleBar && titleRect.Contains(mp) && terminal.input.leftButtonDown) {
            GLU.terminal.dragControlMoving = dragFormMode = true;
            startDragCursorPosition = terminal.input.cursorPosition;
            startDragControlPosition.x = (int)x;
            startDragControlPosition.y = (int)y;
        }
    }
    /// <summary>
    /// A press anywhere focuses the form unless the form or one of its descendants already holds
    /// focus. That avoids repeating SetFocus and BringToFront on every click inside.
    /// </summary>
    public override void InputPressed(Vector3 mp, bool internalCall) {
        base.InputPressed(mp, internalCall);
        if (GLU.terminal.focusedParentControl != this && !HasChild(GLU.terminal.focusedControl)) SetFocus();
    }

    /// <summary>
    /// Form dragging is handled only in play mode. For internal calls, the point is rebuilt from
    /// the current cursor position plus clientOffset before the title-bar test.
    /// </summary>
    public override void StartDrag(Vector3 mp, bool internalCall) {
        if (Application.isPlaying) {
            if (internalCall) mp = WorldToParent(terminal.input.cursorPosition) + clientOffset;
            DoStartDrag(mp);
        }
        base.StartDrag(mp, internalCall);
    }

    public override void Drag(Vector3 mp, bool internalCall) {
        if (Application.isPlaying)
            if (dragFormMode) {
                DoFormDrag();
            }        
        base.Drag(mp, internalCall);
    }

    /// <summary>
    /// Clears both drag flags whether or not a form drag was started.
    /// </summary>
    public override void EndDrag(GLUControl target, bool internalCall) {
        GLU.terminal.dragControlMoving = dragFormMode = false;
        base.EndDrag(target, internalCall);
    }

    /// <summary>
    /// The bounds test scales the form rectangle; for example offset.x 10, width 100 and scale.x 2
    /// accept x from 20 to 220. The point is also converted into each popup's parent space, so a
    /// hit on any popup counts as a hit on the form.
    /// </summary>
    public override bool Contains(Vector3 p) {
        bool popupContains = false;
        foreach (var c in popupControls) {
            if (c.Contains(c.WorldToParent(p))) {
                popupContains = true;
                break;
            }
        }

        return ((offset.x * scale.x <= p.x && p.x <= (offset.x + (int)_width) * scale.x) &&
           (offset.y * scale.y <= p.y && p.y <= (offset.y + (int)_height) * scale.y)) || popupContains;
    }
    #endregion
    #region Helper Methods
    /// <summary>
    /// Sets the form on the top of other controls.
    /// </summary>

    public override void BringToFront() {
        terminal.BringToFront(this);
    }

    /// <summary>
    /// Focus is refused while a different control is modal; otherwise the form is also raised above
    /// other controls.
    /// </summary>
    public override void SetFocus() {
        if (terminal.modalControl != null && terminal.modalControl != this) return;
        base.SetFocus();
        BringToFront();
    }

    /// <summary>
    /// Finds control by it's name.
    /// </summary>
    /// <returns>Child control or null if control is not found.</returns>
    /// <param name="name">Name of the control.</param>
    /// <param name="recursive">Defines if search have to me recursive <see cref="GLUControl.GetChildByName(string, bool)"/>.</param>      

    public virtual GLUControl ControlByName(string name, bool recursive) {
        var cuname = name.ToUpper();
        GLUControl result, c;
        if (recursive) {
            foreach (var child in children) {
                c = child as GLUControl;
                if (c.name.ToUpper() == cuname) return c;
                result = c.GetChildByName(name, recursive);
                if (result != null) return result;

            }
        }
        else
            foreach (var child in children) {
                c = child as GLUControl;
                if (c.name.ToUpper() == cuname) return c;
            }
        return null;
    }

    /// <summary>
    /// Writes the backing fields directly so that layout runs only once for both coordinates.
    /// </summary>
    public void SetPosition(GLUNumber x, GLUNumber y) {
        _x = x;
        _y = y;
        UpdateLayout();
    }

    /// <summary>
    /// The coordinate is divided by scale and shifted by clientOffset into client space. Hits are
    /// checked in this order: the visible close button, then visible popups (tested against the
    /// live cursor position), then children from last to first so the topmost drawn child wins.
    /// Popped-up children are skipped in that last step because the popup pass covers them. The
    /// form itself is returned unless it is inputTransparent.
    /// </summary>
    public override GLUControl ChildByCoord(Vector3 coord, bool enabledOnly) {        
        var scl = scale;
        Vector3 p;
        Vector3 mp = new Vector3((coord.x) / scl.x - clientOffset.x, (coord.y) / scl.y - clientOffset.y);
        GLUControl c = null;
        if (internalCloseButton != null) if (showCloseButton) if (internalCloseButton.Contains(mp)) return internalCloseButton;  
      
        foreach (var child in popupControls)
            if (child.visible && !(child.enabled == false && enabledOnly)) {
                p = child.WorldToParent(terminal.input.cursorPosition);
                if (child.Contains(p)) {                    
                    return child.ChildByCoord(p, enabledOnly);
                }
            }

        GLUControl result;
        for (int i = _children.Count - 1; i >= 0; i--) {
            c = _children[i];
            if (c.visible) if (c.enabled || !enabledOnly) if (!c.poppedUp)                    
                    if (c.Contains(mp)) {
                        result = c.ChildByCoord(mp, enabledOnly);
                        if (result != null) return result;                                
                    }
        }
        if (inputTransparent) return null;
        else return this;
    }

    /// <summary>
    /// Creates the button from the current style if it is missing. Otherwise it repositions the
    /// button while keeping its size. With a title bar, y is offset minus padding.top minus
    /// titleHeight; for example 4 - 2 - 24 = -22, which cancels the client-area shift.
    /// </summary>
    protected virtual void ArrangeInternalControls() {
        if (internalCloseButton == null)
            CreateCloseButton(style as GLUFormStyle);
        else
            internalCloseButton.SetValues(this, new GLUNumber(width - closeButtonXOffset - (int)padding.left), new GLUNumber(closeButtonYOffset - (int)padding.top - (_hasTitleBar ? _titleHeight : 0)), new GLUNumber((int)internalCloseButton.width), new GLUNumber((int)internalCloseButton.height), internalCloseButton.padding);
    }
    /// <summary>
    /// After the base refresh, the close button is re-placed only when it is shown.
    /// </summary>
    protected override void RefreshLayeredTextControl() {
        base.RefreshLayeredTextControl();
        if(_showCloseButton) ArrangeInternalControls();
    }

    public void CloseButtonPressed(GLUControl sender) {
        Hide();
    }
    #endregion
    #region Rendering, Contents and Initialisation
    /// <summary>
    /// The close button is initialized before the base, then each child gets Setup, and Reorder
    /// runs last.
    /// </summary>
    public override void Initialize() {
        if (internalCloseButton != null) internalCloseButton.Initialize();
        base.Initialize();
        foreach (var child in _children) child.Setup();
        Reorder();
    }

    public override void PrepareSerialization() {
        base.PrepareSerialization();
        if (_children != null) {
            foreach (var c in _children) c.PrepareSerialization();
        }
    }


    /// <summary>
    /// Clears the active target to transparent and draws the form at unit scale. The offset (0,
    /// height) minus drawOffset places the form inside the pixel matrix that CreateSnapshot sets
    /// up.
    /// </summary>
    public virtual void DrawSnapshotContent() {
        var offset = new Vector3(0, (int)height, 0) - drawOffset;
        var scale = Vector3.one;
        GL.Clear(true, true, new Color(0, 0, 0, 0));
        Draw(offset, scale);
    }

    /// <summary>
    /// Runs only in the editor. It expects a snapshot created earlier, for example by
    /// CreateSnapshot, and saves it as thumb_&lt;name&gt; under the Resources forms folder,
    /// recording that path as the url.
    /// </summary>
    public virtual void SaveSnapshot() {
        if (Application.isEditor) {
            _snapshotUrl = "GLU/Forms/Thumbs/thumb_" + name;
            snapshot.Save("Assets/Resources/" + _snapshotUrl + ".png");
        }
    }

    /// <summary>
    /// The camera is temporarily moved to (0,0,-50) with identity rotation. The form is drawn into
    /// a temporary render texture of its own size, read back with ReadPixels from the active
    /// target, and scaled to the target size. An existing Texture2D snapshot is overwritten in
    /// place with the new pixels; otherwise the scaled texture replaces the snapshot's texture. The
    /// render target, camera, matrix and viewport are then restored, and OnSnapshotChanged is
    /// raised.
    /// </summary>
    public virtual GLUTexture CreateSnapshot(int targetWidth, int targetHeight) {
        if (_snapshot == null) _snapshot = new GLUTexture();
        Vector3 oldp = new Vector3();
        Quaternion oldr = Quaternion.identity;

        var t = (terminal as GLUTerminal);
        if (t != null)
            if (t.monoBehaviour.camera != null) {
                oldp = t.monoBehaviour.camera.transform.position;
                t.monoBehaviour.camera.transform.position = new Vector3(0, 0, -50);
                oldr = t.monoBehaviour.camera.transform.rotation;
                t.monoBehaviour.camera.transform.rotation = Quaternion.identity;
            }

        RenderTexture oldRenderTarget = RenderTexture.active;
        RenderTexture tempRenderTarget = RenderTexture.GetTemporary((int)width, (int)height, 24, RenderTextureFormat.ARGB32);
        RenderTexture.active = tempRenderTarget;

        Rect oldv = GLU.viewport;
        GLU.viewport = Rect.MinMaxRect(0, 0, (int)width, (int)height);
        GL.PushMatrix();
        GL.LoadPixelMatrix(0, (int)width, 0, (int)height);
        DrawSnapshotContent();
        Texture2D renderTex = new Texture2D((int)width, (int)height, TextureFormat.ARGB32, false);
        renderTex.ReadPixels(new Rect(0, 0, (int)width, (int)height), 0, 0);
        Texture2D snap = GLU.SmartScaleTexture(renderTex, targetWidth, targetHeight);

        if (_snapshot.texture is Texture2D) {
            (_snapshot.texture as Texture2D).SetPixels32(snap.GetPixels32());
            (_snapshot.texture as Texture2D).Apply();
        }
        else _snapshot.texture = snap;

        RenderTexture.active = oldRenderTarget;
        RenderTexture.ReleaseTemporary(tempRenderTarget);

        if (t != null)
            if (t.monoBehaviour.camera != null) {
                t.monoBehaviour.camera.transform.position = oldp;
                t.monoBehaviour.camera.transform.rotation = oldr;
            }

        GL.PopMatrix();
        GLU.viewport = oldv;
        if (OnSnapshotChanged != null) OnSnapshotChanged(this);
        return _snapshot;

    }

    /// <summary>
    /// The result is initialized only when it is a GLUObject; any other result is returned as
    /// loaded.
    /// </summary>
    public static object LoadFormFromResources(string formName) {
        var result = GLUObject.Load("Assets/Resources/GLU/Forms/" + formName);
        if (result is GLUObject) (result as GLUObject).Initialize();
        return result;
    }

    /// <summary>
    /// Empty hook for subclasses.
    /// </summary>
    public virtual void CreateControls() { }


    public override void ToggleVisualUpdates(bool v) {
        base.ToggleVisualUpdates(v);
        foreach (var c in _children) c.ToggleVisualUpdates(v);
    }

    /// <summary>
    /// This method will destroy form and clean up resources
    /// </summary>
    protected override void Destroy() {
        ClearChildren();
        _children = null;

        _snapshot = null;
        _snapshotUrl = null;
        GLUObject.Destroy(internalCloseButton);
        internalCloseButton = null;
        name = null;
        GLUObject.NullList(popupControls);
        popupControls = null;
        GLUObject.NullList(popupMenus);
        popupMenus = null;
        terminal = null;

        base.Destroy();
    }

    #endregion
    #region Serialization
    /// <summary>
    /// Setting XmlResolver to null stops the XmlDocument from resolving external resources. A
    /// missing file returns null. The type comes from the root node; when it cannot be resolved, an
    /// error is logged and null is returned. Unless createOnly is set, the root node is staged in
    /// currentXmlNode so the parameterless constructor loads it.
    /// </summary>
    public static object CreateForm(string filename, bool createOnly) {
        object result = null;
        XmlDocument xdoc = new XmlDocument();
        xdoc.XmlResolver = null;
        if (File.Exists(filename)) xdoc.Load(filename); else return null;
        var n = xdoc.DocumentElement;
        var t = GLUDeserializer.GetNodeType(n);
        Type type = GLU.GetType(t);
        if (type == null) GLUDebug.LogError("Getting object type Failed. Node name = " + n.Name + ", type = " + t);
        else {
            if (!createOnly) currentXmlNode = n;
            result = GLUDeserializer.InvokeParameterlessConstructor(type);
        }
        return result;
    }
    #endregion

    #region GLU Serialization
    public override void NeedRepaint() {
        if (terminal != null) terminal.needRepaint = true;
    }

    /// <summary>
    /// Runs in two passes. The first assigns each field whose type derives from GLUControl and
    /// which carries GLUXMLControlLink to the child found recursively by the link's guid, skipping
    /// public fields declared by GLUForm itself; fields with no matching child keep their value.
    /// The second binds each method carrying GLUXMLDelegateLink as a delegate: an empty xmlName
    /// targets this form's own field or property named delegateFieldName, while any other xmlName
    /// targets the IGLUMemberHolder found by guid. Only the first attribute on each member is used.
    /// </summary>
    private void SetupXmlLinks() {
        var controlType = typeof(GLUControl);
        var formType = typeof(GLUForm);
        Type xmlLinkType = typeof(GLUXMLControlLink), xmlDelegateLinkType = typeof(GLUXMLDelegateLink);
        GLUXMLControlLink xmlLink;
        GLUXMLDelegateLink xmlDelegateLink;
        object[] a;
        GLUControl child;
        IGLUMemberHolder mh;
        FieldInfo fi, dfi;
        PropertyInfo pi, dpi;
        MethodInfo[] ms;
        var fields = this.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        foreach (var f in fields) {
            if (f.FieldType.IsSubclassOf(controlType)) {
                if (formType.GetField(f.Name) == null) {
                    a = f.GetCustomAttributes(xmlLinkType, false);
                    if (a.Length > 0) {
                        xmlLink = a[0] as GLUXMLControlLink;
                        child = GetChildByID(xmlLink.guid, true) as GLUControl;
                        if (child != null) {
                            f.SetValue(this, child);
                        }

                    }
                }
            }
        }
        ms = this.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        foreach (var m in ms) {
            a = m.GetCustomAttributes(xmlDelegateLinkType, false);
            if (a.Length > 0) {
                xmlDelegateLink = a[0] as GLUXMLDelegateLink;
                if (xmlDelegateLink.xmlName == "") {
                    dfi = this.GetType().GetField(xmlDelegateLink.delegateFieldName);
                    if (dfi != null)
                        SetMemberValue(xmlDelegateLink.delegateFieldName, Delegate.CreateDelegate(dfi.FieldType, this, m.Name), dfi);
                    else {
                        dpi = this.GetType().GetProperty(xmlDelegateLink.delegateFieldName);
                        if (dpi != null)
                            SetMemberValue(xmlDelegateLink.delegateFieldName, Delegate.CreateDelegate(dpi.PropertyType, this, m.Name), dpi);

                    }
                    //form method linking
                }
                else {
                    mh = GetObjectByID(xmlDelegateLink.guid, true) as IGLUMemberHolder;
                    if (mh != null) {
                        fi = mh.GetType().GetField(xmlDelegateLink.delegateFieldName);
                        if (fi != null)
                            mh.SetMemberValue(xmlDelegateLink.delegateFieldName, Delegate.CreateDelegate(fi.FieldType, this, m.Name), fi);
                        else {
                            pi = mh.GetType().GetProperty(xmlDelegateLink.delegateFieldName);
                            if (pi != null)
                                mh.SetMemberValue(xmlDelegateLink.delegateFieldName, Delegate.CreateDelegate(pi.PropertyType, this, m.Name), pi);
                        }
                    }
                    else {
                        // The error reports xmlName even though the lookup was done by guid.
                        GLUDebug.LogError("Cannot find control with provided name = " + xmlDelegateLink.xmlName);
                    }
                    //normal method linking
                }
            }
        }
    }

    /// <summary>
    /// Each load entry point re-runs linking afterwards so that linked fields and delegates refer
    /// to the freshly loaded children.
    /// </summary>
    public override void LoadContentFromResource(string filename) {
        base.LoadContentFromResource(filename);
        SetupXmlLinks();
    }

    public override void LoadContent(XmlNode node) {
        base.LoadContent(node);
        SetupXmlLinks();
    }

    public override void LoadContent(string filename) {
        base.LoadContent(filename);
        SetupXmlLinks();
    }

    /// <summary>
    /// Uses the GLUXmlLink attribute on the runtime type, if present, to choose the content source.
    /// It returns false in both cases, so the constructors call Refresh after it.
    /// </summary>
    public virtual bool LoadXML() {
        var attrs = this.GetType().GetCustomAttributes(typeof(GLUXmlLink), false);
        if (attrs.Length > 0) {
            var attr = attrs[0] as GLUXmlLink;
            LoadXML(attr.name, attr.loadFromUrl);
        }
        return false;
    }

    public virtual void LoadXML(string xmlName, bool loadFromUrl) {
        if (loadFromUrl) LoadContentFromUrl(xmlName);
        else LoadContentFromResource(xmlName);
        // Assigning with = after the load replaces whatever handler the loaded XML attached.
        if (internalCloseButton != null) internalCloseButton.OnPress = CloseButtonPressed;
    }

    /// <summary>
    /// Direct children flagged internalChild are skipped along with their subtrees. Every other
    /// child is added, followed by its descendants from GetAllChildren.
    /// </summary>
    public virtual List<GLUControl> GetAllControls(bool includeInternal = false) {
        var result = new List<GLUControl>();
        GLUControl c;
        foreach (var child in _children) {
            c = child as GLUControl;
            if (!c.internalChild) { 
                result.Add(c);
                result.AddRange(c.GetAllChildren(includeInternal));
            }
        }
        
        return result;
    }

    /// <summary>
    /// When the form's style already describes this form (CheckObject), only the style reference is
    /// written. Otherwise the style is dropped and the close button and titleHeight are written out
    /// explicitly. The style is cleared only while the node is written.
    /// </summary>
    public override XmlNode SerializeToNode(XmlDocument doc, string nodeName = "") {
        var neededSerializeStyle = true;
        if (style is GLUFormStyle)
            if ((style as GLUFormStyle).CheckObject(this, true)) neededSerializeStyle = false;
        GLUStyle savedStyle = _style;
        if (neededSerializeStyle) _style = null;
        XmlNode result = base.SerializeToNode(doc, nodeName);
        if (neededSerializeStyle) {
            if (internalCloseButton != null)
                result.AppendChild(internalCloseButton.SerializeToNode(doc, "internalCloseButton"));
            result.Attributes.Append(doc.CreateAttribute("titleHeight")).Value = titleHeight.ToString();
        }

        // These attributes are written only when they differ from the defaults, so Parse leaves
        // the defaults in place when they are absent.
        if (!showCloseButton) result.Attributes.Append(doc.CreateAttribute("showCloseButton")).Value = "false";
        if (!hasTitleBar) result.Attributes.Append(doc.CreateAttribute("hasTitleBar")).Value = "false";
        if (snapshotUrl != "") result.Attributes.Append(doc.CreateAttribute("snapshotUrl")).Value = snapshotUrl;

        // Children are nested under a "children" element, and each child serializes itself; Parse
        // reads them back from the same element.
        if (children.Count > 0) {
            var childrenNode = result.AppendChild(doc.CreateNode(XmlNodeType.Element, "children", ""));
            foreach (var child in children) childrenNode.AppendChild(child.SerializeToNode(doc));            
        }
        // Restores the style that may have been cleared for writing.
        _style = savedStyle;
        return result;
    }

    /// <summary>
    /// Reads back the attributes written by SerializeToNode into backing fields, so no layout or
    /// re-arrange runs here; only snapshotUrl goes through its property so its texture loads. Each
    /// child node's type is resolved first, and nodes with unknown types are skipped. A child is
    /// built by its custom serializer if one is registered, or else by its parameterless
    /// constructor followed by a data load.
    /// </summary>
    public override void Parse(XmlNode n) {
        base.Parse(n);        
        XmlAttribute xa = n.Attributes["showCloseButton"];
        if (xa != null) _showCloseButton = bool.Parse(xa.Value);
 
        var cn = n["internalCloseButton"];
        if (cn != null) {
            internalCloseButton = GLUButton.Deserialize(cn);
            // The handler added here with += is later replaced with = by the constructors and
            // LoadXML.
            internalCloseButton.OnPress += CloseButtonPressed;            
        }



        xa = n.Attributes["titleHeight"];
        if (xa != null) _titleHeight = int.Parse(xa.Value);

        xa = n.Attributes["hasTitleBar"];
        if (xa != null) _hasTitleBar = bool.Parse(xa.Value);

        xa = n.Attributes["snapshotUrl"];
        if (xa != null) snapshotUrl = xa.Value;
        cn = n["children"];
        if (cn != null) {
            string t; object o; Type type; IGLUCustomSerializer cs;
            foreach (XmlNode c in cn) {
                o = null;
                t = GLUDeserializer.GetNodeType(c);
                type = GLU.GetType(t);
                if (type != null) {                    
                    cs = GLUCustomSerializerAttribute.GetSerializer(type);
                    if (cs != null) {
                        o = cs.Deserialize(c);
                    }
                    else {
                        o = GLUDeserializer.InvokeParameterlessConstructor(type);                        
                        GLUDeserializer.LoadDataFromXMLNode(o, c);
                    }
                }                                    
                if (o != null) {
                    _children.Add(o as GLUControl);
                }
            }
        }

    }

    #endregion
}
