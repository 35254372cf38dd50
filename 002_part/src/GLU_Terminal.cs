using System;
using System.Xml;
using System.Xml.Serialization;

using System.Collections.Generic;
using UnityEngine;

#region Terminal class implementation.

//! A terminal class that handle all input intercepting.
/*!
	GLU handle input singnals and widgets presenting in terminals.
	Terminal is a virtual output surface. <br>
	It can clone current screen by passing Screen.width, Screen.height as terminal size parameters. <br>
	Just pass renderTexture parameter to create different look.
	\sa GLUControl, GLUInteractiveTerminal
*/
public class GLUTerminal : GLUBaseTerminal {
	//! Terminal constructor.
	private GLUTerminal(string name, int width, int height, GLUInteractiveTerminal monoBehaviour, RenderTexture targetTexture) 
		: base(name, width, height) {
		// With a null targetTexture the terminal draws to the screen and takes its size from
		// Screen every Update, otherwise it renders into this texture.
		this.targetTexture = targetTexture;
		this.monoBehaviour = monoBehaviour;
		// Only screen terminals draw their own cursor mesh, and with no monoBehaviour drawCursor
		// keeps the base value.
		if (monoBehaviour != null) drawCursor = (monoBehaviour.type == GLUTerminalType.screen)?true:false;
	}
	//! Destructor.
	public override void Destroy() {
		base.Destroy();
		// Runs after base.Destroy, so handlers see a terminal that is already torn down while the
		// controls list still holds its members.
		foreach (GLUControl c in controls) {
			if (c.OnTerminalDestroy != null) c.OnTerminalDestroy(this);
		}
	}
	#region Variables section.
	//! Controls list.
	/*! Control will be drawn only if it included in this list and visible. */
	[XmlIgnoreAttribute] public List<GLUControl> controls = new List<GLUControl>();
	//! List of controls that ordered in the visibility order.
	/*! Controls in this list can be not in the controls list. This comes in
	    handly for example in modal dialogs. */
	[XmlIgnoreAttribute] public List<GLUControl> drawOrder = new List<GLUControl>();
	//! List of modal controls.
	[XmlIgnoreAttribute] public List<GLUControl> modalControls = new List<GLUControl>();
	//! Background mesh.
	public GLUMesh backgroundMesh = null;
	//! Link to the monoBehaviour derived class.
	[NonSerialized] private GLUInteractiveTerminal _monoBehaviour = null;
	//! Modal background mesh.
	[XmlIgnoreAttribute] private GLUMesh modalBackgroundMesh = null;
	private Vector3 startDragPosition = Vector3.zero;
	//! Last clicked control.
	/*! This field are neccessary comparing with lastPressedControl, to call
		DoubleClick event procedure. So we can control clicking process.*/
	private GLUControl lastClickedControl = null;
	//! Flag indicates that input is reacted by higher terminal.
	private bool ioc = false;
	//! Target render texture for transparent image creation and rendering on Screen.
	public RenderTexture targetTexture = null;
	//! Text cursor blinking timer.
	private static float st = 0f; private static float textCursorInterval = 0.5f;
	private GLUControl oFC = null;
	private System.Object tSK = null;
	#endregion Variables section.
	//Get/Set the link to the parent GLUInteractiveTerminalMonoBehaviour class.
	public GLUInteractiveTerminal monoBehaviour {
		get{ return _monoBehaviour; }
		set{
			_monoBehaviour = value;
		}
	}
	//! Returns the uppermost control in terminal space.
	/*! Thif function can return null value if there is no control under coordinate. */
	public GLUControl ControlByCoord(Vector3 coord) {
		GLUControl d;
		GLUControl c;
		// A focused stayOnTop parent is tested first, so its children win over any other control
		// at the same point, even while a modal control is shown.
		if (focusedParentControl != null) if (focusedParentControl.visible && focusedParentControl.stayOnTop) if (focusedParentControl.Contains(coord)) {
			c = focusedParentControl.ChildByCoord(coord, true);
			if (c != null) return c;
		}
		// Both drawOrder passes walk backwards, so the control drawn last, the topmost, is hit
		// first, and stayOnTop controls beat ordinary ones.
		if (modalControls.Count == 0) {
			for (int i = drawOrder.Count-1; i >= 0; i--) {
				d = drawOrder[i];
				if (d.visible) if (d.stayOnTop) if (d.enabled) if (d.Contains(coord)) {
					c = d.ChildByCoord(coord, true);
					if (c != null) return c;
				}
			}
			for (int i = drawOrder.Count-1; i >= 0; i--) {
				d = drawOrder[i];
				if (d.visible) if (!d.stayOnTop) if (d.enabled) if (d.Contains(coord)) {
					c = d.ChildByCoord(coord, true);
					if (c != null) return c;
				}
			}
		} else if (modalControl != null) return modalControl.ChildByCoord(coord, true);
		return null;
	}
	//! Activate the terminal to get messages.
	/*! When you activate terminal, it's monoBehaviour can get messages from object. For example, OnMouseMove message. */
	public override void Activate() {
		base.Activate();
		if (monoBehaviour != null) monoBehaviour.SendMessage("OnActivate", this, SendMessageOptions.DontRequireReceiver);
	}
	//! Returns the any control under coordinate in the terminal surface, if control is enabled or disabled.
	public GLUControl AnyControlByCoord(Vector3 coord, bool enabledOnly) {
		GLUControl mc;
		// The modal control takes priority, so pointers outside the dialog still resolve inside
		// it.
		if (modalControl != null) mc = modalControl; else mc = ControlByCoord(coord);
		if (mc != null) return mc.ChildByCoord(coord, enabledOnly);
		return null;
	}
	//! Key processing function.
	protected override void InternalProcessControlKey(KeyCode key) {
		// The first press acts at once, then after keyRepeatStartInterval the key repeats every
		// keyRepeatInterval. For example, with 0.5 and 0.05 a held arrow repeats about 20 times a
		// second from half a second on.
		if (Input.GetKey(key)) {
			float t = GLUTime.time;
			if (Input.GetKeyDown(key)) {
				keyTime = t;
				focusedControl.ProcessControlKey(key);
				lastKeyPressed = key;
			} else {
				if (Mathf.Abs (t - keyTime) > keyRepeatStartInterval) {
					if (Mathf.Abs (t - keyRepeatTime) > keyRepeatInterval) {
						keyRepeatTime = t;
						focusedControl.ProcessControlKey(key);
					}
				}
			}
		}
	}
	//! Returns the any stayOnTop control under coordinate in the terminal surface, if control is enabled or disabled.
	private GLUControl StayOnTopControlByCoord(Vector3 coord, bool enabledOnly) {
		// Walks controls in list order, not drawOrder, so with overlapping stayOnTop controls the
		// one added first wins.
		foreach (GLUControl c in controls) if (c.visible) if (!enabledOnly || c.enabled) if (c.stayOnTop) if (c.Contains(coord)) return c.ChildByCoord(coord, enabledOnly);
		return null;
	}
	//! Set control's visibility order.
	public override void SetStayOnTop(GLUControl c, bool value) {
		base.SetStayOnTop(c, value);
		if (value) {
			// Remove then Add moves the control to the end of drawOrder, which is drawn last and
			// hit first.
			drawOrder.Remove(c);
			drawOrder.Add(c);
		}
	}
	//! Search control by its name (ignore letters case).
	public GLUControl ControlByName(string name) { name = name.ToUpper(); return controls.Find(delegate(GLUControl c) { return c.name.ToUpper() == name; }); }
	//! Override the Terminal.SetVisible method to support drawOrder list.
	public override void SetVisible(GLUControl c, bool visible) {
		if (visible) {
			// A control already in modalControls is kept out of drawOrder so it is never drawn or
			// hit-tested twice.
			if (!drawOrder.Contains(c)) if (!modalControls.Contains(c)) drawOrder.Add(c);
			if (OnShowControl != null) OnShowControl(c);
		} else {
			// Hiding a control that holds the focus sends a synthetic release first, so a widget
			// caught mid-press does not stay pressed. leftButtonReleased is forced true only for
			// that call and then restored.
			if (focusedControl != null) if (c.HasChild(focusedControl)) {
				Vector3 localCoord = focusedControl.WorldToParent(input.cursorPosition);
				if (input.anyButtonDown) {
					bool br = input.leftButtonReleased;
					input.leftButtonReleased = true;
					focusedControl.InputReleased(localCoord, false);
					input.leftButtonReleased = br;
				}
				focusedControl = null;
			}
			// After a dialog closes, the last visible remaining modal control becomes active.
			if (modalControls.Remove(c)) modalControl = FindLastVisible(modalControls);
			drawOrder.Remove(c);
			if (OnHideControl != null) OnHideControl(c);
		}
	}
	//! Internal controls processing function.
	/*! This is the standart controls input processing function.
		If you want to rewrite controls input processing.
		Please, take a look at "static FormStyle GLUForm.CreateDefault()". */
	protected override void ProcessControlInput(GLUControl c) {
		Vector3 localCoord = c.WorldToParent(input.cursorPosition);
		if (!c.enabled) {
			if (input.wheelDelta != 0) c.WheelRotated(localCoord, input.wheelDelta, false);
			// A disabled control still ends a running drag, so dragControlMode never stays stuck
			// after a release over it.
			if (input.anyButtonReleased) if (dragControlMode) { dragControlMode = false; if (draggedControl != c) draggedControl = null; c.EndDrag(hoveredControl, false); if (hoveredControl != null) if (hoveredControl != c) hoveredControl.Drop(c, false); }
		} else {
			if (input.anyButtonPressed) { lastPressedControl = c; c.InputPressed(c.WorldToParent(input.cursorPosition), false); }
			if (input.anyButtonDown) {
				c.InputDown(localCoord, false);
				// The drag starts only on the press frame, and dragDelta is reset so
				// focus-on-release can tell a click from a drag.
				if (!dragControlMode) if (input.anyButtonPressed) { dragControlMode = true; startDragPosition = input.cursorPosition; dragDelta = 0; draggedControl = c; c.StartDrag(localCoord, false); }
			}
			if (input.inputMoved) {
				c.InputMove(localCoord, false);
				if (!dragControlMode) {
				} else { dragDelta = (input.cursorPosition - startDragPosition).magnitude; c.Drag(localCoord, false); }
			}
			if (input.wheelDelta != 0) c.WheelRotated(localCoord, input.wheelDelta, false);
			if (input.anyButtonReleased) {
				// A release counts only on the control that got the press, or on its ancestor or
				// descendant, so pressing on one widget and releasing on another never clicks or
				// focuses.
				bool allow = (lastPressedControl != null); allow = allow ? ((lastPressedControl == c) || (lastPressedControl.HasChild(c)) || (c.HasChild(lastPressedControl))) : false;
				if (allow) {
					// Focus changes only if the pointer moved less than focusDelta since the
					// press, so a drag never steals focus.
					if ((c != focusedControl) && ((c.disableContainingCheck)?true:c.Contains(localCoord)) && (dragDelta < focusDelta)) if (c.visible) c.SetFocus();
					c.InputReleased(localCoord, false);
				}
				if (dragControlMode) { dragControlMode = false; dragControlMoving = false; c.EndDrag(hoveredControl, false); if (hoveredControl != null) if (hoveredControl != c) hoveredControl.Drop(c, false); }
			}
			// A double click needs the same control for both the last click and the press,
			// otherwise the event is an ordinary click.
			if ((input.anyButtonDoubleClick) && (lastClickedControl == c) && (lastPressedControl == c)) { GLUDebug.Log("Double click detected"); c.DoubleClick(localCoord, false); }
			else if ((input.anyButtonClick) && (lastPressedControl == c)) { c.Click(localCoord, false); lastClickedControl = c; }
		}
	}
	//! Controls processing function.
	public bool ProcessControls() {
		// A focused control that became hidden loses the focus before keys are routed, so it gets
		// no keystrokes.
		if (focusedControl != null) if (!focusedControl.visible) { focusedControl = null; }
		if (input.anyButtonPressed || input.anyButtonReleased || input.inputMoved || (input.wheelDelta != 0)) {
			hoveredControl = ControlByCoord(input.cursorPosition);
			// While dragging, all input goes to the dragged control even when the pointer is off
			// it. A null draggedControl cancels drag mode.
			if (dragControlMode) if (draggedControl != null) ProcessControlInput(draggedControl); else { dragControlMode = false; draggedControl = null; }
			else if (hoveredControl != null) ProcessControlInput(hoveredControl);
			_inputOverControl = (hoveredControl != null) || dragControlMode;
			if (ioc != _inputOverControl) {
				ioc = inputOverControl;
			}
		}
		if (Input.anyKey) {
			if (Input.GetKeyDown(KeyCode.BackQuote)) if (GLU.debug) if (!GLUDebugLogForm.instance.visible) GLUDebugLogForm.instance.ShowModal(true); else GLUDebugLogForm.instance.Hide();
			if (focusedControl != null) {
				if (Input.GetKeyDown(KeyCode.Tab)) if (focusedControl != null) { focusedControl.FocusNext(); }
				InternalProcessControlKey(KeyCode.LeftArrow);    InternalProcessControlKey(KeyCode.RightArrow);
				InternalProcessControlKey(KeyCode.UpArrow);      InternalProcessControlKey(KeyCode.DownArrow);
				InternalProcessControlKey(KeyCode.Backspace);    InternalProcessControlKey(KeyCode.Return);
				InternalProcessControlKey(KeyCode.End);		InternalProcessControlKey(KeyCode.Home);
				InternalProcessControlKey(KeyCode.Delete);
				// Typed characters go after the control keys, in the order Input.inputString gives
				// them.
				if (Input.inputString != "") { foreach (char c in Input.inputString) focusedControl.ProcessChar(c); }
			}
		}
		// A screen terminal with a modal control open claims all input, so the scene under the
		// dialog gets none.
		_inputOverControl = _inputOverControl || ((targetTexture == null) && (modalControls.Count > 0));
		return _inputOverControl;
	}
	//! Updates modal background quad before rendering.
	public override void UpdateModalBackground() {
		if (!Application.isPlaying) return;
		modalBackgroundMesh = new GLUMesh(new Mesh(), new GLUMaterial(imageMaterial));
		modalBackgroundMesh.material.color = modalBackgroundColor;
		// The quad is 5 pixels bigger on every side than the terminal, so it covers the edges. For
		// 800x600 it spans -5..805 by -5..605.
		GLU.BoxMesh(modalBackgroundMesh,
					-5, -5, width+10, height+10, 0, 0, 1, 1, GLURotation.ccw0);
		modalBackgroundMesh.Generate();
	}
	//! Controls drawing function.
	/*! This function renders all terminal controls. Drawing order: 1. Simple controls, 2. Non stayOnTop modal controls and 3. Stay on top controls. */
	public void DrawControls() {
		GLUControl c;
		//Drawing simple controls. Order into drawOrder
		for (int i = 0; i < drawOrder.Count; i++) { c = drawOrder[i]; if (c != null) if ((c.visible || c.hideTransitionInProgress) && !c.stayOnTop) c.Draw(offset, Vector3.one); }
		//Drawing non stayOnTop modalControls.
		for (int i = 0; i < modalControls.Count; i++) { c = modalControls[i]; if ((c.visible || c.hideTransitionInProgress) && (c != modalControl)) c.Draw(offset, Vector3.one); }
		//Drawing stayOnTop controls. Order into drawOrder
		for (int i = 0; i < drawOrder.Count; i++) { c = drawOrder[i]; if (c != null) if ((c.visible || c.hideTransitionInProgress) && c.stayOnTop) c.Draw(offset, Vector3.one); }
		//Drawing last stayOnTop modalControl.
		if ((modalControl != null) && (modalControl.visible || modalControl.hideTransitionInProgress)) {
			if (drawModalBackground) {
				// The background is built lazily. SetResolution rebuilds it when the size changes.
				if (modalBackgroundMesh == null) UpdateModalBackground();
				if (modalBackgroundMesh != null) modalBackgroundMesh.Draw(offset, Vector3.one);
			}
			modalControl.Draw(offset, Vector3.one);
		}
	}
	//! Render all terminal content.
	/*! This function prepare terminal content to drawing. It checks if terminal
		include targetTexture and them draw it. Otherwise it draw terminal to screen. */
	public override void Render() {
		base.Render();
		RenderTexture rt = null;
		Vector3 oCP = new Vector3();
		Rect oCViewport;
		Quaternion oCR = new Quaternion();
		// The camera is moved to a fixed pose so pixel-matrix drawing is not affected by where the
		// camera stands. The old pose is kept and restored after drawing.
		if (targetTexture == null) {
			oCP = monoBehaviour.camera.transform.position;
			monoBehaviour.camera.transform.position = new Vector3(0, 0, -50);
			oCR = monoBehaviour.camera.transform.rotation;
			monoBehaviour.camera.transform.rotation = Quaternion.identity;
			GL.PushMatrix();
			if (!Application.isPlaying) GL.LoadPixelMatrix(0, Screen.width, 0, Screen.height); else GL.LoadPixelMatrix();
			oCViewport = GLU.viewport;
			GLU.viewport = Rect.MinMaxRect(0, 0, Screen.width, Screen.height);
		} else {
			oCP = Camera.current.transform.position;
			Camera.current.transform.position = new Vector3(0, 0, -50);
			oCR = Camera.current.transform.rotation;
			Camera.current.transform.rotation = Quaternion.identity;
			rt = RenderTexture.active;
			RenderTexture.active = targetTexture;
			GL.PushMatrix();
			GL.LoadPixelMatrix(0, width, 0, height);
			oCViewport = GLU.viewport;
			GLU.viewport = Rect.MinMaxRect(0, 0, width, height);
			// The texture is cleared to transparent so the terminal composites with alpha.
			GL.Clear(true, true, new Color(0, 0, 0, 0));
		}
		GLUMesh.currentMaterial = null;
		DrawControls();
		// The Y is flipped because input coordinates start at the top while the pixel matrix
		// starts at the bottom. At height 600 a cursor at y 100 draws at 500.
		Vector3 cp = new Vector3(input.cursorPosition.x, height - input.cursorPosition.y);
		bool focused = GLU.focusedTerminal == this;	drawHint = true;
		if (drawCursor) {
			if (Application.isPlaying) if (Application.platform != RuntimePlatform.Android)
				if (Application.platform != RuntimePlatform.IPhonePlayer)
				if (Application.platform != RuntimePlatform.WiiPlayer) {
					switch (cursor) {
						case GLUCursorType.normal: cursorMesh = normalCursorMesh; break;
						case GLUCursorType.copy: cursorMesh = normalCursorMesh; break;
						case GLUCursorType.drag: cursorMesh = dragCursorMesh; break;
					}
					cursorMesh.Draw(cp);
				}
		}
		if (OnDrawCursor != null) OnDrawCursor(this, cp, 1f);
		bool showHint = false;
		if (hoveredControl != null) showHint = true;
		if (showHint) {
			GLUInternalLabel hintLabel = null;
			if (hoveredControl.hintLabel != null) {
				hintLabel = hoveredControl.hintLabel;
			} else hintLabel = hoveredControl.GetParentHintLabel();
			if (hintLabel != null) if (this.drawHint) {
				// The hint sits 16 px right of and below the cursor. It flips left or above when
				// it would run past the terminal edge.
				float x = input.cursorPosition.x + 16;
				float y = this.height - input.cursorPosition.y - 16 - (int)hintLabel.height-4;
				if (GLU.terminal.input.cursorPosition.x + (int)hintLabel.width>GLU.terminal.width) x = GLU.terminal.input.cursorPosition.x - (int)hintLabel.width-2;
				if (GLU.terminal.input.cursorPosition.y + (int)hintLabel.height>GLU.terminal.height) y = this.height - input.cursorPosition.y+4;
				hintLabel.Draw(new Vector3(x, y, 0), Vector3.one);
			}
		}
		GL.PopMatrix();
		if (targetTexture == null) {
			monoBehaviour.camera.transform.position = oCP;
			monoBehaviour.camera.transform.rotation = oCR;
		} else if (Camera.current != null) {
			Camera.current.transform.position = oCP;
			Camera.current.transform.rotation = oCR;
		}
		if (targetTexture != null) {
			RenderTexture.active = rt;
		}
		GLU.viewport = oCViewport;
	}
	//! Scale the stage according to screen size.
	public override void SetResolution(int width, int height) {
		base.SetResolution(width, height);
		foreach (GLUControl c in controls) {
			c.Update();
			if (Application.isPlaying) c.ResolutionChange(this);
		}
		UpdateModalBackground();
	}
	//! Makes the control modal.
	/*! Modal control keeps accepting the input messages even if mouse pointer has no access to this control.
		Modal control located in the top surface in the drawing order and escapes any stayOnTop controls. */
	public override void SetModal(GLUControl c, bool drawModalBackground) {
		// Any drag in progress is cancelled so it cannot go on under the new dialog.
		dragControlMode = false;
		base.SetModal(c, drawModalBackground);
		drawOrder.Remove(c);
		if (!modalControls.Contains(c)) modalControls.Add(c);
		modalControl = c;
		cursor = GLUCursorType.normal;
		c.SetFocus();
	}
	//! Close control without destroying.
	/*! Removes control from focusing, stayOnTopping and modaling. */
	public override void CloseControl(GLUControl c) {
		base.CloseControl(c);
		RemoveControl(c);
	}
	//! Brings control to the top surface in the drawing order.
	/*! Also brings the control which is modal control to the top modal surface. */
	public override void BringToFront(GLUControl c) {
		if (drawOrder.Contains(c)) {
			drawOrder.Remove(c);
			drawOrder.Add(c);
		} else if (modalControls.Contains(c)) {
			modalControls.Remove(c);
			modalControls.Add(c);
		}
	}
	//! Set control focus.
	public override void FocusControl(GLUControl c) {
		// UnFocus is skipped when the new target is inside the focused control, so a container
		// keeps its focused state while focus moves to one of its children.
		if (focusedControl != null) if (!focusedControl.HasChild(c)) focusedControl.UnFocus(focusedControl, c, false);
		GLUControl of = focusedControl;
		_focusedControl = c;
		if (c != null) c.Focus(of, false);
	}
	//! Set the specified control as focused and bring it to modal surface.
	public override void SetControlFocus(GLUControl c) {
		base.SetControlFocus(c);
		FocusControl(c);
	}
	//! Remove control from terminal.
	public override bool RemoveControl(GLUControl c) {
		controls.Remove(c);
		drawOrder.Remove(c);
		modalControls.Remove(c);
		// Removing the active modal control hands modal state to the last visible remaining one,
		// or null.
		if (modalControl == c) modalControl = FindLastVisible(modalControls);
		return true;
	}
	//! Focus checking function.
	/*! Returns false if object focused to another object. */
	public override bool CheckFocus() {
		bool sA = false, mI = true;
		monoBehaviour.GetInputCoordinates(out sA, out mI);
		return (mI && (!sA));
	}
	//! Distance checking function.
	/*! Returns false if object focused to another object. */
	public override bool CheckDistance() {
		bool sA = false, mI = true;
		monoBehaviour.GetInputCoordinates(out sA, out mI);
		return (!sA);
	}
	//! Update function.
	public override bool Update(bool inputIntercepted) {
		bool sA = false, mI = true;
		// Screen terminals follow the current window size each frame.
		if (targetTexture == null) { width = Screen.width; height = Screen.height; }
		Vector3 p = monoBehaviour.GetInputCoordinates(out sA, out mI);
		// A disabled terminal passes the input on as intercepted, so its controls see none.
		base.Update(inputIntercepted || (!enabled), p);
		if (Application.platform != RuntimePlatform.Android)
			if (Application.platform != RuntimePlatform.IPhonePlayer)
			if (Application.platform != RuntimePlatform.WiiPlayer) {
				float t = GLUTime.time;
				// This toggles the caret visibility every textCursorInterval seconds. st is
				// static, so all terminals share one blink phase.
				if (t - st > textCursorInterval) {
					GLU.cursorVisible = !GLU.cursorVisible;
					if (focusedControl != null) if (focusedControl is IGLUEditableText) focusedControl.NeedRepaint();
					st = t;
				}
			}
		bool intercepted = false;
		if (mI || (dragControlMode)) intercepted = ProcessControls();
		else hoveredControl = null;
		if (Application.platform == RuntimePlatform.Android ||
			Application.platform == RuntimePlatform.IPhonePlayer ||
			Application.platform == RuntimePlatform.WiiPlayer) {
			// On touch platforms the on-screen keyboard opens when focus moves to editable text
			// and closes when it leaves. The text is copied back only when the keyboard reports
			// done.
			if (focusedControl != oFC) {
				if (focusedControl is IGLUEditableText) tSK = GLUKeyboard.OpenTouchScreenKeyboard((focusedControl as IGLUEditableText).text);
				else { if (tSK != null) GLUKeyboard.SetTouchScreenKeyboardActive(tSK, false); }
				oFC = focusedControl;
			}
			if (tSK != null) if (focusedControl is IGLUEditableText) if (GLUKeyboard.IsTouchScreenKeyboardDone(tSK)) (focusedControl as IGLUEditableText).text = GLUKeyboard.GetTouchScreenKeyboardText(tSK);
		}
		if (OnUpdate != null) OnUpdate(this);
		if (OnInputPress != null) if (input.anyButtonPressed) OnInputPress(this);
		if (OnInputRelease != null) if (input.anyButtonReleased) OnInputRelease(this);
		if (OnInputMove != null) if (input.inputMoved) OnInputMove(this);
		return intercepted;
	}
	public override bool AddControl(GLUControl c) {
		// Once more than 5 controls are counted, further controls are refused unless they are one
		// of the built-in dialog types. controlsCount is static, so the limit counts across all
		// terminals and is never decreased.
		if (controlsCount > 5) if (!((c is GLUMessageDialog)||(c is GLUFileBrowserDialog)||(c is GLUDebugLogForm)||(c is GLUQueryDialog)))
		  { Debug.LogError("Maximum controls per terminal count reached. Please, use GLUe Pro"); return false; }
		if (!controls.Contains(c)) {
			// The terminal is set before SetVisible, so the control is registered into drawOrder
			// with a valid owner.
			c.terminal = this;
			controls.Add(c);
			SetVisible(c, c.visible);
			controlsCount++;
			return true;
		}
		return false;
	}
	//! Initializes the terminal.
	public override void Awake() {
		base.Awake();
	}
	
	#region Static section.
	static GLUControl lastPressedControl = null;
	static int controlsCount = 0;
	static int terminalsCount = 0;
	//! Creates new terminal.
	/*! This function keeps track of terminal count. */
	public static GLUTerminal Create(string name, int width, int height, GLUInteractiveTerminal monoBehaviour, RenderTexture targetTexture) {
		// At most three terminals are created per run. The counter is never decreased, even on
		// Destroy.
		if (terminalsCount > 2) { Debug.LogError("Maximum terminals count reached. Please, use GLUe Pro"); return null; }
		terminalsCount++;
		return new GLUTerminal(name, width, height, monoBehaviour, targetTexture);
	}
	#endregion Static section.
}
#endregion Terminal class implementation.

[GLUCustomSerializer(typeof(GLULocalRotationSequence))]
public class GLUGLULocalRotationSequenceSerializer : IGLUCustomSerializer {
	public object Deserialize(string text) {
		// Only XML node form is supported. The string overload always throws.
		throw new Exception("GLULocalRotationSequence cannot be serialized from string");
	}
	public object Deserialize(XmlNode n) {
		return GLULocalRotationSequence.Deserialize(n);
	}
	public string Serialize(object obj) {
		return (obj as GLULocalRotationSequence).SerializeToString();
	}
	public XmlNode SerializeToNode(object obj, XmlDocument doc) {
		return (obj as GLULocalRotationSequence).SerializeToNode(doc, "");
	}
	public static IGLUCustomSerializer GetInstance() { return new GLUGLULocalRotationSequenceSerializer(); }
}
