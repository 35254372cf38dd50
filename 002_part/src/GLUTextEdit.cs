/*
 * Implements a text edit control on top of a scroll view, plus the style, character and serializer
 * types it relies on. The control keeps its own text, multiline and read-only values and mirrors
 * them onto one inner editable-text child, which it creates lazily through internalText. Setting
 * text pushes the value into the child and raises OnChange. When the child changes or the cursor
 * moves, InternalTextChanged copies the text back, recomputes the scroll area and scrolls so the
 * cursor stays visible. Styles and XML serialization follow the same split between this control
 * and its child, and the serializers convert Vector2 and GLUInternalImage values.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System;
using System.Globalization;

[System.Serializable]
[GLUVisualControl("Editors")]
public class GLUTextEdit : GLUScrollView, IGLUTextControl
{
	/// <summary>
	/// These values are this control's own copies; the setters forward real changes to the child,
	/// and RefreshScrollView reapplies them.
	/// </summary>
	protected bool _multiLine = false; 	//Single line or multiline
	protected bool _readOnly = false;	//Isn't allowed to change;

	/// <summary>
	/// The text setter never stores null here, because it replaces null with "" and logs a warning.
	/// </summary>
	protected string _text = "";

	[GLUInspectableMember(GLUMemberGroup.Behaviour)]
	public override bool enabled
	{
		get
		{
			return base.enabled;
		}
		set
		{
			// The chained assignment keeps the child's enabled state in step with this control,
			// while the getter reads only the base value.
			internalText.enabled = base.enabled = value;
		}
	}

	[GLUInspectableMember(GLUMemberGroup.Behaviour)]
	[XmlAttribute("multiLine")]
	public bool multiLine
	{
		get { return _multiLine; }
		set
		{
			// Only a real change touches internalText, and that first access can create the child.
			if (_multiLine != value)
			{
				_multiLine = value;
				internalText.multiLine = value;
			}
		}
	}

	[GLUInspectableMember(GLUMemberGroup.Behaviour)]
	[XmlAttribute("allowDragSelection")]
	public bool allowDragSelection
	{
		// There is no backing field for this or allowSelection; both live on the child, so reading
		// or writing either one creates the child if it does not exist yet.
		get { return internalText.allowDragSelection; }
		set { internalText.allowDragSelection = value; }
	}
	[XmlAttribute("allowSelection")]
	[GLUInspectableMember(GLUMemberGroup.Behaviour)]
	public bool allowSelection
	{
		get { return internalText.allowSelection; }
		set { internalText.allowSelection = value; }
	}


	[GLUInspectableMember(GLUMemberGroup.Appearance)]
	[XmlAttribute("textStyle")]
	public virtual GLUTextStyle textStyle
	{
		get
		{
			return internalText.textStyle;
		}
		set
		{
			internalText.textStyle = value;
		}
	}


	[GLUInspectableMember(GLUMemberGroup.Behaviour)]
	[XmlAttribute("readOnly")]
	public bool readOnly
	{
		get { return _readOnly; }
		set
		{
			if (_readOnly != value)
			{
				_readOnly = value;
				internalText.readOnly = value;
			}
		}
	}


	[XmlAttribute("text")]
	[GLUInspectableMember(GLUMemberGroup.Appearance)]
	public string text
	{
		get
		{
			return _text;
		}
		set
		{
			// InternalTextChanged writes the child's text back through this setter, so this
			// inequality check stops an unchanged value from reassigning the child and raising
			// OnChange again. While visual updates are disabled, the child is updated through
			// SetText instead of its text property.
			if (_text != value)
			{
				if (value == null)
				{
					Debug.LogWarning("Text property of " + this + " is null");
					_text = "";
				}
				else _text = value;
				if (!disableVisualUpdates)
					internalText.text = _text;
				else
					internalText.SetText(_text);

				if (OnChange != null) OnChange(this);
			}
		}
	}

	[GLUInspectableMember(GLUMemberGroup.Appearance)]
	[XmlAttribute("textAlignment")]
	public GLUHorizontalAlignment textAlignment
	{
		get
		{
			return	internalText.textAlignment;
		}
		set
		{
			// Alignment is stored only on the child; its Refresh is skipped while visual updates
			// are disabled.
			internalText.textAlignment = value;
			if (!disableVisualUpdates)
				internalText.Refresh();
		}
	}

	[XmlIgnore]
	public int cursorPosition
	{
		get
		{
			return internalText.cursorPosition;
		}
		set
		{
			// After the child moves its cursor and recomputes the cursor coordinates,
			// InternalTextChanged scrolls the view so the new cursor position is visible.
			internalText.cursorPosition = value;
			internalText.UpdateCursorPosition();
			InternalTextChanged(this);
		}
	}


	/// <summary>
	/// Stays null until internalText is first read and is set back to null by Destroy.
	/// </summary>
	[XmlIgnore]
	protected GLUEditableText _internalText = null;
	[GLUInspectableMember(GLUMemberGroup.Debug)]
	public GLUEditableText internalText
	{
		get
		{
			if (_internalText == null)
				CreateInternalText();
			return _internalText;
		}
	}


	#region Ctors

	public GLUTextEdit()
	{
		// Deserialize uses this constructor; _text stays "" until Parse fills it in.
		acceptsChildren = false;
	}

	/// <summary>
	/// A null style falls back to the style named "textEdit", which is given by name.
	/// </summary>
	public GLUTextEdit(GLUObject parent,
                       string name,
					   GLUNumber x,
					   GLUNumber y,
					   GLUNumber width,
					   GLUNumber height,
					   bool visible,
					   string text,
					   bool multiline = false,
					   bool readOnly = false,
					   GLUStyle style = null)
		: base(parent, name, x, y, width, height, visible, style == null ? "textEdit" : style)
	{
			// Any of these setters that sees a changed value reaches internalText, which creates
			// the child from the current style. The text setter then pushes the initial text and
			// raises OnChange.
			this.readOnly = readOnly;
			multiLine = multiline;
			acceptsChildren = false;
			this.text = text;
	}

	#endregion

	#region Styles methods

    public override void ApplyStyle()
    {
        // Only a GLUTextEditStyle changes the child. The child gets its nested style, a
        // single-line edit hides both scrollbars, and _text is reassigned so the child lays it out
        // again under the new style.
        base.ApplyStyle();

        if (style is GLUTextEditStyle)
		{
			GLUTextEditStyle st = style as GLUTextEditStyle;
			internalText.style = st.internalTextStyle;

			if (!multiLine)
			{
				//no scrollbars
				horScrollBar.visible = false;
				vertScrollBar.visible = false;
			}
			internalText.UpdateCursorPosition();

			internalText.text = _text;
		}
    }

	public override void FillStyleContent(GLUStyle style, GLUStyleSheet sheet)
	{
		base.FillStyleContent(style, sheet);

		if (style is GLUTextEditStyle)
		{
			GLUTextEditStyle st = style as GLUTextEditStyle;
			// The nested style name is this style's name with "_internalText" added, for example
			// "textEdit" becomes "textEdit_internalText", resolved by the child against the same
			// sheet.
			GLUEditableTextStyle internalTextStyle = internalText.GetStyle(sheet, style.name+"_internalText") as GLUEditableTextStyle;
			
			st.internalTextStyle = internalTextStyle;
		}
	}

	public override GLUStyle GetStyle(GLUStyleSheet sheet, string name)
	{
		// The current style is reused when CheckObject accepts this control. Otherwise a new style
		// is filled from this control and its child and added to the sheet, so each call that
		// misses adds one more style.
		if (style is GLUTextEditStyle)
			if ((style as GLUTextEditStyle).CheckObject(this))
				return style;

		GLUTextEditStyle st = new GLUTextEditStyle();
		st.name = name;
		FillStyleContent(st, sheet);
		sheet.AddStyle(st);
		return st;
	}
	#endregion

	#region Internal text methods

	private void InternalTextChanged(GLUControl c)
    {
        // This is the child's OnChange handler, and it also runs after cursor moves and refreshes.
        // It copies the text back, re-lays out the scroll area, then scrolls to the cursor.
        text = internalText.text;
        // viewportOffset holds the negated scroll, so hor and ver start at the current scroll, and
        // the final SetScroll leaves the view in place unless the cursor is out of view.
        float hor = -viewportOffset.x;
        float ver = -viewportOffset.y;

        bool hasHor = scrollAreaBounds.width > _viewport.width;
        bool hasVer = scrollAreaBounds.height > _viewport.height;


        RecalculateScrollArea();
        // If overflow on either axis switched on or off, the scrollbars change, and
        // UpdateInternalControls can resize the viewport. A resized viewport changes the wrapping
        // area, so the text is refreshed and the layout is computed a second time.
        if (scrollAreaBounds.width > _viewport.width != hasHor
         || scrollAreaBounds.height > _viewport.height != hasVer)
        {
        	var v = _viewport;
            UpdateInternalControls();
            if (v.width != _viewport.width || v.height != _viewport.height)
            {
                internalText.Refresh();
                RecalculateScrollArea();
                UpdateInternalControls();
            }
		}
		
		// An axis whose content fits inside the viewport is scrolled back to zero.
		if (scrollAreaBounds.width < _viewport.width)
		{
			this.SetHorScroll(0);
		}
		if (scrollAreaBounds.height < _viewport.height)
		{
			this.SetVertScroll(0);
		}


		// The cursor's on-screen x is its x plus the offset. For example, with a viewport width of
		// 100, a cursorWidth of 2, a cursor x of 150 and an offset of 0, 152 is at least 100, so
		// hor becomes 150 - 100 + 2 = 52 and the cursor then draws at 98.
		if (internalText.cursorCoords.x + viewportOffset.x <= 0)
		{
			hor = internalText.cursorCoords.x;
		}
		else if (internalText.cursorCoords.x + viewportOffset.x + GLU.cursorWidth >= _viewport.width)
		{
			hor = internalText.cursorCoords.x - _viewport.width + GLU.cursorWidth;
        }

		// Only multiline edits scroll vertically, using charHeight as the line height. For
		// example, with a height of 60, a charHeight of 15 and a cursor y of 70, ver becomes 70 -
		// 60 + 15 = 25.
		if (multiLine)
		{
			if (internalText.cursorCoords.y + viewportOffset.y <= 0)
			{
				ver = internalText.cursorCoords.y + 1;
			}
			else if (internalText.cursorCoords.y + viewportOffset.y + internalText.textStyle.charHeight >= _viewport.height)
			{
				ver = internalText.cursorCoords.y - _viewport.height + internalText.textStyle.charHeight;
			}
		}

		SetScroll(hor, ver);
	}

	public override void StartDrag(Vector3 mp, bool internalCall)
	{
		// When either scrollbar is visible, only presses inside the viewport start a text drag, so
		// a drag on a scrollbar is not handed to the child. The child then becomes the terminal's
		// dragged control.
		if (!internalCall && (allowSelection || GetControlStateFlag(GLUControlState.focused)))
		{
			Vector3 worldMouseOffsetInTextControl = WorldToParent(GLU.terminal.input.cursorPosition);

			if(vertScrollBar.visible || horScrollBar.visible )
			{
				if (viewportBounds.Contains(worldMouseOffsetInTextControl))
					{
						internalText.StartDrag(internalText.WorldToParent(GLU.terminal.input.cursorPosition), true);
						GLU.terminal.draggedControl = internalText;
					}
			}
			else
			{
				internalText.StartDrag(internalText.WorldToParent(GLU.terminal.input.cursorPosition), true);
				GLU.terminal.draggedControl = internalText;
			}
		}
		else
		{
			// A drag this control does not take is passed up to a parent control as an internal
			// call. OnStartDrag still fires in both branches when events are enabled.
			if (parent is GLUControl)
				(parent as GLUControl).StartDrag(mp, true);
		}

		if(OnStartDrag != null  && GLU.terminal.enableEvents)
		{
			OnStartDrag(this, mp);
		}
	}

	public override void ProcessControlKey(KeyCode key)
	{
		// Control keys only raise the event, and no editing happens here.
		if (OnControlKeyPressed != null) OnControlKeyPressed(this, key);
	}


	public override void ProcessChar(char character)
	{
		// Neither event is tied to a change of _text, so OnChange here fires for every character
		// even when the text stays the same.
		if (OnChar != null) OnChar(this, character);
		if (OnChange != null) OnChange(this);
	}

	public override void SetFocus()
	{
		// The mouse position is taken relative to the client area. If scrollbars are visible and
		// the mouse is outside the viewport, nothing receives focus.
		var worldMouseOffsetInTextControl = WorldToParent(GLU.terminal.input.cursorPosition) - clientOffset;

		if (vertScrollBar.visible || horScrollBar.visible)
		{
			if (viewportBounds.Contains(worldMouseOffsetInTextControl))
			{
				internalText.SetFocus();
			}
		}
		else
		{
			internalText.SetFocus();
		}

    }

	public override void InputPressed(Vector3 mp, bool internalCall)
	{
		if (!internalCall)
		{
			if (allowSelection)
			{
				// The press is passed to the child at client-relative coordinates. The base
				// handler runs afterwards in every case, including internal calls.
				var worldMouseOffsetInTextControl = mp - clientOffset;

				if(vertScrollBar.visible || horScrollBar.visible )
				{
					if (viewportBounds.Contains(worldMouseOffsetInTextControl))
					{
						internalText.SetFocus();
						internalText.InputPressed(worldMouseOffsetInTextControl, true);
					}
				}
				else
				{
					internalText.SetFocus();
					internalText.InputPressed(worldMouseOffsetInTextControl, true);
				}
			}
		}
        base.InputPressed(mp, internalCall);
	}

	public override void DoubleClick(Vector3 mp, bool internalCall)
	{
		base.DoubleClick(mp, internalCall);

		// Selects everything, from the character at position 0 to the one at the text length.
		if (allowSelection)
			internalText.SetSelection(internalText.GetCharacterByTextPosition(0), internalText.GetCharacterByTextPosition(internalText.text.Length));
	}

	#endregion

	#region Private/Protected methods


	protected virtual void CreateInternalText()
    {
        GLUEditableTextStyle textStyle;

        // The child's style comes from the nested link of a GLUTextEditStyle; otherwise the style
        // named "editableText" is used.
        if (style is GLUTextEditStyle)
        {
            GLUTextEditStyle st = style as GLUTextEditStyle;
            textStyle = st.internalTextStyle.style as GLUEditableTextStyle;
        }
        else
        {
            textStyle = (GLUEditableTextStyle)(GLUStyle)"editableText";
        }

		string internalTextName = "internalText";
		// _internalText is assigned before the next line reads internalText, so the getter finds
		// the child and does not create a second one.
		_internalText = new GLUEditableText(this,
											internalTextName,
											0, 0,
											true,
											_text,
											_multiLine,
											_readOnly,
											textStyle);
		// The subscription routes every change in the child through InternalTextChanged, and
		// AddScrollChild places the child inside the scrolled area.
		internalText.OnChange += InternalTextChanged;
		AddScrollChild(_internalText, true);
	}

	protected override void RefreshScrollView()
	{
		base.RefreshScrollView();

		// The three values are reapplied with visual updates off, followed by a single Refresh.
		internalText.disableVisualUpdates = true;
	
		internalText.multiLine = _multiLine;
		internalText.readOnly = _readOnly;
		internalText.text = _text;
		internalText.disableVisualUpdates = false;

		internalText.Refresh();

		// Right-aligned text puts the caret after the last character.
		if (textAlignment == GLUHorizontalAlignment.right)
			internalText.cursorPosition = text.Length; //Set carret to end of _text

		internalText.UpdateCursorPosition();
		// This re-syncs the scroll area and cursor visibility after the refresh.
		InternalTextChanged(internalText);
	}

	public GLUMesh GetTextMesh()
	{
		// The returned mesh is a new GLUMesh built from the child's text mesh.
		return new GLUMesh(internalText.textMesh);
	}

	//Destructor
	protected override void Destroy()
	{
		// The child reference is dropped before base cleanup, so a later read of internalText
		// would create a new child.
		_internalText = null;
		base.Destroy();
	}

	#endregion

	#region Serialization/Deserialization methods

	public override XmlNode SerializeToNode(XmlDocument doc, string nodeName = "")
	{
		bool writeStyle = true;
		// writeStyle is true when the current style does not match this control. In that case
		// _style is cleared so the base serializes with no style, textStyle is written instead,
		// and _style is restored at the end.
		if (style is GLUTextEditStyle)
			if ((style as GLUTextEditStyle).CheckObject(this))
				writeStyle = false;
		GLUStyle savedStyle = _style;
		if (writeStyle) _style = null;
		XmlNode node = base.SerializeToNode(doc, nodeName);
		if (writeStyle)
		{
			node.Attributes.Append(doc.CreateAttribute("textStyle")).Value = textStyle.ToString();
		}
		// Text is always written; the other attributes appear only when they differ from
		// single-line, selectable, editable and left-aligned.
		node.Attributes.Append(doc.CreateAttribute("text")).Value = _text;
		if (_multiLine)
			node.Attributes.Append(doc.CreateAttribute("multiLine")).Value = "true";
		if (!allowDragSelection)
			node.Attributes.Append(doc.CreateAttribute("allowDragSelection")).Value = "false";
		if (!allowSelection)
			node.Attributes.Append(doc.CreateAttribute("allowSelection")).Value = "false";
		if (_readOnly)
			node.Attributes.Append(doc.CreateAttribute("readOnly")).Value = "true";
		if (textAlignment != GLUHorizontalAlignment.left)
			node.Attributes.Append(doc.CreateAttribute("textAlignment")).Value = textAlignment.ToString();

		_style = savedStyle;
		return node;
	}

	public override void Parse(XmlNode n)
	{
		base.Parse(n);

		//Convert XmlNode to control or style
		XmlAttribute attr;

		if ((attr = n.Attributes["textStyle"]) != null)
			textStyle = attr.Value;
		// _text and _multiLine are set on the fields, so they reach neither the child nor
		// OnChange. bool.Parse and Enum.Parse throw on values they do not recognize.
		if ((attr = n.Attributes["text"]) != null)
			_text = attr.Value;	//To prevent call event, we do not use accessor here
		if ((attr = n.Attributes["multiLine"]) != null)
			_multiLine = bool.Parse(attr.Value);
		if ((attr = n.Attributes["allowDragSelection"]) != null)
			allowDragSelection = bool.Parse(attr.Value);
		if ((attr = n.Attributes["allowSelection"]) != null)
			allowSelection = bool.Parse(attr.Value);
		if ((attr = n.Attributes["readOnly"]) != null)
			readOnly = bool.Parse(attr.Value);
		if ((attr = n.Attributes["textAlignment"]) != null)
			textAlignment = (GLUHorizontalAlignment)Enum.Parse(typeof(GLUHorizontalAlignment), attr.Value);
	}

	public static GLUTextEdit Deserialize(XmlNode n)
	{
		GLUTextEdit textEdit = new GLUTextEdit();
		// Deserialize builds the control with the parameterless constructor, then fills it from
		// the node with Parse.
		textEdit.Parse(n);
		return textEdit;
	}

	#endregion

	public static GLUTextEdit CreateDefault(GLUObject parent, string name, GLUNumber x, GLUNumber y)
	{
		// The default is 100 by 24, visible, single-line and editable, uses the "textEdit" style,
		// and shows its own name as its text.
		return new GLUTextEdit(parent, name, x, y, 100, 24, true, name);
	}
}



[Serializable]
public class GLUTextCharacter
{
	/// <summary>
	/// Holds one laid-out character: the char, its mesh rectangle, its position in the text, its
	/// row and its column within that row.
	/// </summary>
	public char character;
	public Rect meshBounds;
	public int position;


    public GLUTextRow row;
    public int column = 0;

    public GLUTextCharacter(char character, Rect meshBounds, int position, GLUTextRow row, int column)
	{
		this.character = character;
		this.meshBounds = meshBounds;
		this.position = position;
        this.row = row;
        this.column = column;
    }

	public GLUTextCharacter()
	{
	}
	
	public override string ToString ()
	{               
        return "(char='" + character + "'(" + (int)character + "), meshBounds=" + meshBounds + ", position=" + position + ", row.idx=" + row.index + ", column=" + column + ")";
	}

	public void Destroy()
    {
        // Only the row link is cleared; the static overload accepts null.
        row = null;
    }

    public static void Destroy(GLUTextCharacter c)
    {
        if (c != null)
            c.Destroy();
    }
}
[GLUStyle(typeof(GLUEditableText))]
public class GLUEditableTextStyle : GLULayeredControlStyle
{
	public GLUTextStyle textStyle;

	public GLUHorizontalAlignment textAlignment = GLUHorizontalAlignment.left;

	public GLUMaterial selectionMeshMaterial;

	public GLUEditableTextStyle() : base()
	{
	}
	
	public GLUEditableTextStyle(string name, GLUTextStyle textStyle, GLUHorizontalAlignment textAlignment)
	{
		this.name = name;
		this.textStyle = textStyle;
		this.textAlignment = textAlignment;
	}

    public override bool CheckObject(object obj, bool callInherited = true)
    {
        // The check fails without a sheet or when the inherited check fails. Editable text must
        // have the same textStyle and selection material, and other objects match only if they
        // implement IGLUControlsList. Each result goes through C.
        if (stylesSheet == null)
            return false;
        if (callInherited)
            if (!base.CheckObject(obj, callInherited))
                return false;
        if (obj is GLUEditableText)
        {
            GLUEditableText l = (GLUEditableText)obj;
            return C(textStyle == l.textStyle &&
                     selectionMeshMaterial == l.selectionMeshMaterial);
        }
        else
            return C(obj is IGLUControlsList);
    }

	public static GLUEditableTextStyle CreateDefault()
	{
		// Builds the "editableText" style: arial 12, normal, left-aligned, with a selection
		// material.
		GLUEditableTextStyle textStyle = new GLUEditableTextStyle("editableText", new GLUTextStyle("arial", 12, FontStyle.Normal, new GLUColor(0, 1), false), GLUHorizontalAlignment.left);
		
		textStyle.selectionMeshMaterial = new GLUMaterial("GLU/GLU Image Shader", "GLU/Controls/Textures/Text/selection", new GLUColor(1, 1));

		return textStyle;
	}
}
[GLUStyle(typeof(GLUComboBox))]
public class GLUComboBoxStyle : GLUComboControlStyle
{
    [GLUInspectableMember(GLUMemberGroup.Behaviour)]
	[GLUStyleAttribute(typeof(GLUListBox))]
	public GLUStyleLink listBoxStyle;

    [GLUInspectableMember(GLUMemberGroup.Behaviour)]
	public int listBoxRowCount = 4;

	public GLUComboBoxStyle(GLUStyleSheet sheet, string name)
		: base(sheet, name)
	{
	}

	public GLUComboBoxStyle()
		: base()
	{
	}

    public override bool CheckObject(object obj, bool callInherited = true)
    {
        if (stylesSheet == null)
            return false;
        if (callInherited)
            if (!base.CheckObject(obj, callInherited))
                return false;
        // A combo box matches when the linked list box style accepts the combo's own listBox.
        if (obj is GLUComboBox)
        {
            GLUComboBox cbox = (GLUComboBox)obj;
            return  C(
                      listBoxStyle.style.CheckObject(cbox.listBox));
        }
        else
            return C(obj is IGLUControlsList);
    }

	public static GLUComboBoxStyle CreateDefault()
	{
		GLUComboBoxStyle result = new GLUComboBoxStyle(GLUStyleSheet.defaultSheet, "comboBox");

		// Looks up "comboListBox" by name. If it is missing, it is built from the list box default
		// with its layers replaced by one image layer, and it and its layers are added to the
		// default sheet.
		GLUListBoxStyle listBoxStyle = (GLUListBoxStyle)(GLUStyle)"comboListBox";
		if (listBoxStyle == null)
		{
			listBoxStyle = GLUListBoxStyle.CreateDefault();
			listBoxStyle.name = "comboListBox";
			listBoxStyle.layerStyles.Clear();
			listBoxStyle.layerStyles.Add(new GLUInternalImageStyle(GLUStyleSheet.defaultSheet,
			                                                      "comboListBox_normal", 0, 0, 0, 0,
			                                                      "GLU/Controls/Textures/ComboBox/listBox_normal", new GLUBorders(4), new GLUPadding(0), "normal",
			                                                      true, new GLUAnchors(true, false, true, false),
			                                                      GLUHorizontalAlignment.client, GLUVerticalAlignment.client, null));

			listBoxStyle.AddLayerStylesToSheet(GLUStyleSheet.defaultSheet);
			GLUStyleSheet.defaultSheet.AddStyle(listBoxStyle);
		}
			
		result.listBoxStyle = listBoxStyle;
		result.comboButtonStyle = "comboButton";
		result.textEditStyle = "textEdit";

		// If "comboButton" gives no style, GLUComboControlStyle.CreateDefault is called and the
		// link is reassigned after it.
		if (result.comboButtonStyle.style == null)
		{
			GLUComboControlStyle.CreateDefault();
			result.comboButtonStyle = "comboButton";
		}

		return result;
	}
}
[GLUCustomSerializer(typeof(Vector2))]
public class GLUVector2Serializer : IGLUCustomSerializer
{
	/// <summary>
	/// Only the string form is supported; both node methods throw.
	/// </summary>
	public object Deserialize(string text)
	{
		return StringToVector2(text);
	}
	
	public object Deserialize(XmlNode n)
	{
		throw new Exception("Vector2 cannot be parsed from XmlNode");
	}
	
	public XmlNode SerializeToNode(object obj, XmlDocument doc)
	{
		throw new Exception("Vector2 cannot be serialized to node");
	}
	
	public string Serialize(object obj)
	{
		return Vector2ToString((Vector2)obj);
	}
	
	public static IGLUCustomSerializer GetInstance()
	{
		return new GLUVector2Serializer();
	}

    /// <summary>
    /// i is a shared read cursor, reset at the start of each parse, that GetWord advances from x to
    /// y. TryParse gives 0 for a part that does not parse, so malformed text returns zeros instead
    /// of throwing.
    /// </summary>
    static int i = 0;
    public static Vector2 StringToVector2(string text)
    {
        i = 0;
        float x = 0f;
        float y = 0f;
        float.TryParse(GLUString.GetWord(ref i, text, "( ", " ,", ")"), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out x);
        float.TryParse(GLUString.GetWord(ref i, text, ", ", " )", ")"), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out y);
        return new Vector2(x, y);
    }
	
	public static string Vector2ToString(Vector2 v)
	{
		// This writes the "(x, y)" form that StringToVector2 reads back. The numbers are formatted
		// with the invariant culture.
		return string.Format(CultureInfo.InvariantCulture, "({0}, {1})", v.x, v.y);
	}
}
[GLUCustomSerializer(typeof(GLUInternalImage))]
public class GLUGLUInternalImageSerializer : IGLUCustomSerializer
{
	public object Deserialize(string text)
	{
		throw new Exception("GLUInternalImage cannot be serialized from string");
	}
	
	public object Deserialize(XmlNode n)
	{
		// The node is parsed between PrepareDeserialization and CompleteDeserialization, in that
		// order. Deserializing from a string throws, although Serialize returns a string.
		GLUInternalImage image = new GLUInternalImage();
		image.PrepareDeserialization();
		image.Parse(n);
		image.CompleteDeserialization();
		return image;
	}
	
	public XmlNode SerializeToNode(object obj, XmlDocument doc)
    {
        return (obj as GLUInternalImage).SerializeToNode(doc);
    }
	
	public string Serialize(object obj)
	{
		return (obj as GLUInternalImage).SerializeToString();
	}
	
	public static IGLUCustomSerializer GetInstance()
	{
		return new GLUGLUInternalImageSerializer();
	}
}
