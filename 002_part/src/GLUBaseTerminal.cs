using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Base of the terminals: a surface of a size that shows controls and takes input. It keeps the
/// input of the frame, the focused, hovered, dragged and modal controls, the cursor and the
/// materials controls are drawn with. GLU runs every terminal each frame (Update, then Render),
/// in the order of their order field.
/// </summary>
public abstract class GLUBaseTerminal
{
	public string name = "";
	public int width = 0;
	public int height = 0;
	public int order = 0;

	public bool enabled = true;
	/// <summary>
	/// Controls raise their events only while this is on.
	/// </summary>
	public bool enableEvents = true;
	public bool needRepaint = true;
	public bool dragControlMode = false;
	public bool dragControlMoving = false;
	public bool dragSelectionMode = false;
	public bool freezeIfInactive = false;
	public bool drawCursor = false;
	public bool drawHint = true;
	public bool drawModalBackground = true;

	protected bool _inputOverControl = false;
	/// <summary>
	/// Whether the input of this frame was over a control (or a control was dragged).
	/// </summary>
	public bool inputOverControl
	{
		get { return _inputOverControl; }
	}

	public float dragDelta = 0f;
	/// <summary>
	/// A press and release further apart than this (in pixels) is a drag, and does not move the
	/// focus.
	/// </summary>
	public float focusDelta = 5f;
	public float keyTime = 0f;
	public float keyRepeatTime = 0f;
	public float keyRepeatStartInterval = 0.5f;
	public float keyRepeatInterval = 0.05f;
	public KeyCode lastKeyPressed = KeyCode.None;

	public Vector3 offset = Vector3.zero;
	public GLUCursorType cursor = GLUCursorType.normal;
	public GLUCursorMesh cursorMesh = null;
	public GLUCursorMesh normalCursorMesh = null;
	public GLUCursorMesh dragCursorMesh = null;
	public GLUColor modalBackgroundColor = new GLUColor(0f, 0.5f);

	public Material imageMaterial = null;
	public Material fontMaterial = null;
	public Material outlineMaterial = null;
	public Material viewportMeshMaterial = null;

	/// <summary>
	/// The style sheet the terminal's controls look their named animation sets up in.
	/// </summary>
	[XmlIgnore]
	public GLUStyleSheet styles = null;

	public GLUTerminalInput input = new GLUTerminalInput();

	public GLUControlEvent OnShowControl;
	public GLUControlEvent OnHideControl;
	public GLUTerminalEvent OnUpdate;
	public GLUTerminalEvent OnInputPress;
	public GLUTerminalEvent OnInputRelease;
	public GLUTerminalEvent OnInputMove;
	public GLUTerminalDrawEvent OnDrawCursor;

	protected GLUControl _focusedControl = null;
	public virtual GLUControl focusedControl
	{
		get { return _focusedControl; }
		set { _focusedControl = value; }
	}

	/// <summary>
	/// The root control that holds the focused control.
	/// </summary>
	public GLUControl focusedParentControl = null;

	private GLUControl _modalControl = null;
	public GLUControl modalControl
	{
		get { return _modalControl; }
		set { _modalControl = value; }
	}

	private GLUControl _hoveredControl = null;
	/// <summary>
	/// The control under the cursor. Changing it tells the old control that the cursor left it
	/// and the new one that the cursor entered.
	/// </summary>
	public GLUControl hoveredControl
	{
		get { return _hoveredControl; }
		set
		{
			if (_hoveredControl != value)
			{
				GLUControl old = _hoveredControl;
				_hoveredControl = value;
				if (old != null && !old.destroyed) old.Leave(value, old.WorldToParent(input.cursorPosition), false);
				if (value != null) value.Enter(value.WorldToParent(input.cursorPosition), false);
			}
		}
	}

	public GLUControl draggedControl = null;

	protected GLUBaseTerminal(string name, int width, int height)
	{
		this.name = name;
		this.width = width;
		this.height = height;
		GLU.AddTerminal(this);
	}

	/// <summary>
	/// Makes the terminal the current one, that new controls go to.
	/// </summary>
	public virtual void Activate()
	{
		GLU.terminal = this;
		GLU.focusedTerminal = this;
	}

	/// <summary>
	/// Called once the terminal has its materials: makes the cursors, takes the default style
	/// sheet and becomes the current terminal when there is none.
	/// </summary>
	public virtual void Awake()
	{
		if (styles == null) styles = GLUStyleSheet.defaultSheet;
		normalCursorMesh = new GLUCursorMesh("GLU/Controls/Textures/Cursors/normal", 32, 32, Vector2.zero, imageMaterial);
		dragCursorMesh = new GLUCursorMesh("GLU/Controls/Textures/Cursors/drag", 32, 32, new Vector2(16, 16), imageMaterial);
		cursorMesh = normalCursorMesh;
		if (GLU.terminal == null) GLU.terminal = this;
		GLU.EnsureFrameDriver();
	}

	/// <summary>
	/// Reads the input of the frame at inputPos (terminal pixels, y up). intercepted input (a
	/// terminal above took it) keeps the buttons idle. Returns whether the input is over a
	/// control.
	/// </summary>
	public virtual bool Update(bool intercepted, Vector3 inputPos)
	{
		input.Update(inputPos, height, intercepted);
		return _inputOverControl;
	}

	public virtual bool Update(bool intercepted)
	{
		return Update(intercepted, Input.mousePosition);
	}

	/// <summary>
	/// Draws the terminal's content; the base only notes that it is drawn.
	/// </summary>
	public virtual void Render()
	{
		needRepaint = false;
	}

	public virtual void Destroy()
	{
		GLU.RemoveTerminal(this);
	}

	public virtual void SetResolution(int width, int height)
	{
		this.width = width;
		this.height = height;
		needRepaint = true;
	}

	protected virtual void InternalProcessControlKey(KeyCode key)
	{
		if (focusedControl != null && Input.GetKeyDown(key)) focusedControl.ProcessControlKey(key);
	}

	protected virtual void ProcessControlInput(GLUControl c)
	{
	}

	public virtual void UpdateModalBackground()
	{
	}

	public virtual void SetStayOnTop(GLUControl c, bool value)
	{
		if (c.stayOnTop != value) c.stayOnTop = value;
	}

	public virtual void SetVisible(GLUControl c, bool visible)
	{
		needRepaint = true;
	}

	public virtual void SetModal(GLUControl c, bool drawModalBackground)
	{
		this.drawModalBackground = drawModalBackground;
	}

	/// <summary>
	/// Takes a control out of focus, hover, drag and modal use.
	/// </summary>
	public virtual void CloseControl(GLUControl c)
	{
		if (_focusedControl != null && (_focusedControl == c || c.HasChild(_focusedControl))) _focusedControl = null;
		if (focusedParentControl == c) focusedParentControl = null;
		if (_hoveredControl != null && (_hoveredControl == c || c.HasChild(_hoveredControl))) _hoveredControl = null;
		if (draggedControl == c) draggedControl = null;
		if (_modalControl == c) _modalControl = null;
	}

	public virtual void BringToFront(GLUControl c)
	{
	}

	public virtual void FocusControl(GLUControl c)
	{
		_focusedControl = c;
	}

	/// <summary>
	/// Notes the root control of c as the focused parent and brings it to the front.
	/// </summary>
	public virtual void SetControlFocus(GLUControl c)
	{
		GLUControl root = c == null ? null : c.GetTopmostParent() as GLUControl;
		if (root != focusedParentControl)
		{
			focusedParentControl = root;
			if (root != null) BringToFront(root);
		}
	}

	public virtual bool RemoveControl(GLUControl c)
	{
		return true;
	}

	public virtual bool AddControl(GLUControl c)
	{
		c.terminal = this;
		return true;
	}

	public virtual bool CheckFocus()
	{
		return true;
	}

	public virtual bool CheckDistance()
	{
		return true;
	}

	/// <summary>
	/// The last visible control of a list, or null.
	/// </summary>
	public GLUControl FindLastVisible(List<GLUControl> list)
	{
		for (int i = list.Count - 1; i >= 0; i--)
			if (list[i] != null && list[i].visible) return list[i];
		return null;
	}

	public virtual void ChildChanged(GLUObject child)
	{
		needRepaint = true;
	}

	public override string ToString()
	{
		return name;
	}
}
