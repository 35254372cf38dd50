/*
 * Keeps an editable, selectable block of text and draws it. RefreshLayeredTextControl splits _text
 * into rows of positioned characters with GetRow and builds the text mesh and the cursor box. Key
 * handlers and mouse-drag handlers then edit _text, move cursorPosition, or set the selection ends
 * startChar/endChar, which SetSelection turns into selectedRows, selectionText and the static
 * selectionMesh. After each edit, Refresh runs before UpdateCursorPosition, because the cursor's
 * coordinates are read from characters in the rows. SerializeToNode and Parse move the editor
 * settings and the text to and from XML attributes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

[GLUVisualControl("Editors")]
public class GLUEditableText : GLULayeredTextControl, IGLUEditableText, IGLUTextControl
{
    /// <summary>
    /// Backing field for selectionMeshMaterial; it stays null until the getter builds a default or
    /// a style or Parse assigns one.
    /// </summary>
    GLUMaterial _selectionMeshMaterial = null;
    /// <summary>
    /// The setter refreshes only when the value actually changes and visual updates are enabled.
    /// Parse writes _textAlignment directly and skips this refresh.
    /// </summary>
    [GLUInspectableMember(GLUMemberGroup.Appearance)]
    [XmlAttribute("textAlignment")]
    public override GLUHorizontalAlignment textAlignment
    {
        get
        {
            return _textAlignment;
        }
        set
        {
            if (_textAlignment != value)
            {
                _textAlignment = value;
                if (!disableVisualUpdates)
                    Refresh();
            }
        }
    }

    /// <summary>
    /// Like textAlignment, the setter refreshes only on a real change while visual updates are
    /// enabled.
    /// </summary>
    [GLUInspectableMember(GLUMemberGroup.Appearance)]
    [XmlAttribute("textVerticalAlignment")]
    public override GLUVerticalAlignment textVerticalAlignment
    {
        get
        {
            return _textVerticalAlignment;
        }
        set
        {
            if (_textVerticalAlignment != value)
            {
                _textVerticalAlignment = value;
                if (!disableVisualUpdates)
                    Refresh();
            }
        }
    }

    /// <summary>
    /// When no material has been set, the getter lazily builds one from the shader of the
    /// terminal's image material, the selection texture path and the given colour, and then caches
    /// it.
    /// </summary>
    public GLUMaterial selectionMeshMaterial
    {
        get
        {
            if (_selectionMeshMaterial == null)
                _selectionMeshMaterial = new GLUMaterial(GLU.terminal.imageMaterial.shader.name, "GLU/Controls/Textures/Text/selection", new GLUColor(1.0f, 1.0f));
            return _selectionMeshMaterial;
        }
        set
        {
            _selectionMeshMaterial = value;
        }
    }

    /// <summary>
    /// Gates shift+arrow, shift+Home/End and mouse-drag selection. When it is false, those actions
    /// only move the cursor.
    /// </summary>
    public bool allowSelection = true;
    /// <summary>
    /// When false, pressing inside an existing selection neither enters drag-selection mode nor
    /// clears the selection. StartDrag then just re-anchors at the pressed character.
    /// </summary>
    public bool allowDragSelection = true;
    /// <summary>
    /// Fraction of the character height added to each row's height. With charHeight 20, rowInterval
    /// becomes 20 + round(20 * -0.15) = 17.
    /// </summary>
    public float rowIntervalDelta = -0.15f;
    [XmlAttribute("wordWrap")]
    public bool wordWrap = true;

    #region Runtime
    
    /// <summary>
    /// When false, return and newline characters are not row breaks. GetRow then measures them like
    /// other letters, and ProcessChar refuses to insert them.
    /// </summary>
    [XmlIgnore]
    bool _multiLine = true;

    /// <summary>
    /// Unlike the alignment setters, this one refreshes even when the value is unchanged, as long
    /// as visual updates are enabled.
    /// </summary>
    [GLUInspectableMember(GLUMemberGroup.Behaviour)]
    [XmlAttribute("multiLine")]
    public bool multiLine
    {
        get
        {
            return _multiLine;
        }
        set
        {
            _multiLine = value;
            if (!disableVisualUpdates)
                Refresh();
        }
    }

    /// <summary>
    /// While true, ProcessChar and ProcessControlKey edit nothing, so arrow-key movement is blocked
    /// too, and DefaultDraw hides the cursor. Setting it does not refresh.
    /// </summary>
    public override bool readOnly
    {
        get
        {
            return _readOnly;
        }
        set
        {
            _readOnly = value;
        }
    }

    /// <summary>
    /// Resets the cursor to the start of the text and repaints only while visual updates are
    /// enabled. OnChange is raised in either case.
    /// </summary>
    public override void SetText(string value)
    {
        if (!disableVisualUpdates)
        {
            Refresh();
            cursorPosition = 0;
            UpdateCursorPosition();
            NeedRepaint();
        }

        if (OnChange != null)
            OnChange(this);
    }


    /// <summary>
    /// Rebuilt on each refresh, in text order, with row i's y at i * rowInterval. The characters of
    /// a row carry consecutive text positions starting at its startPos, and
    /// GetCharacterByTextPosition depends on that.
    /// </summary>
    [XmlIgnore]
    public List<GLUTextRow> rows = new List<GLUTextRow>();
    /// <summary>
    /// Index in _text where the next input goes. The valid range is 0 to _text.Length, and
    /// ProcessChar clamps it to that range before inserting.
    /// </summary>
    [XmlIgnore]
    public int cursorPosition = 0;
    /// <summary>
    /// Cursor offset inside the control, taken from the character at cursorPosition. DefaultDraw
    /// adds x to the draw offset and subtracts y from it.
    /// </summary>
    [XmlIgnore]
    public Vector3 cursorCoords = Vector3.zero;
    /// <summary>
    /// Anchor of the selection. startChar and endChar may come in either order, and edits use the
    /// lower of their positions.
    /// </summary>
    [XmlIgnore]
    public GLUTextCharacter startChar = null;
    [XmlIgnore]
    public GLUTextCharacter endChar = null;
    /// <summary>
    /// Text between the two selection ends, rebuilt by SetSelection. ClearSelection leaves it as
    /// is, but copying checks selectedRows first.
    /// </summary>
    [XmlIgnore]
    public string selectionText = "";
    [XmlIgnore]
    public GLUTextCharacter cursorChar = null;
    /// <summary>
    /// A non-empty list means a selection is active. Every editing path checks this count before
    /// deleting a range.
    /// </summary>
    [XmlIgnore]
    public List<GLUTextRow> selectedRows = new List<GLUTextRow>();

    [XmlIgnore]
    GLUMesh cursorMesh;
    /// <summary>
    /// Static, so one selection mesh is shared by all editable texts. Only the focused control
    /// draws it, and ClearSelection only clears it from that control.
    /// </summary>
    [XmlIgnore]
    public static GLUMesh selectionMesh;
    [XmlIgnore]
    public GLUMesh textMesh;
    [XmlIgnore]
    GLUMesh charBoundsMesh;

    #endregion

    #region Events

    /// <summary>
    /// Raised after inserts, deletions, handled control keys and drag moves that change the cursor
    /// position.
    /// </summary>
    [XmlIgnore]
    public GLUControlEvent OnChange;

    #endregion

    #region Code

    #region General constructors and methods

    /// <summary>
    /// Passes fixed width and height numbers to the base, and uses "editableText" when no style is
    /// given. It forces left alignment and refreshes at once, so rows and the cursor mesh exist
    /// before any input arrives.
    /// </summary>
    public GLUEditableText(GLUObject parent, string name, GLUNumber x, GLUNumber y, bool visible, string text, bool multiline = false, bool readOnly = false, GLUStyle style = null) :
        base(parent, name, x, y, new GLUNumber(0, false, 1.0f), new GLUNumber(-1, false, 1.0f), visible, text, style == null ? "editableText" : style,
            GLURotation.reserved)
    {
        _textAlignment = GLUHorizontalAlignment.left;
        _multiLine = multiline;
        this.readOnly = readOnly;
        Refresh();
    }

    /// <summary>
    /// Sets left alignment only and builds no rows or meshes. Rows, textMesh and cursorMesh stay
    /// empty or null until the first refresh.
    /// </summary>
    public GLUEditableText()
    {
        _textAlignment = GLUHorizontalAlignment.left;
    }

    /// <summary>
    /// When the style is a GLUEditableTextStyle, builds a new GLUTextStyle from the style's text
    /// style and takes its selection material.
    /// </summary>
    public override void ApplyStyle()
    {
        base.ApplyStyle();
        if (style is GLUEditableTextStyle)
        {
            GLUEditableTextStyle s = style as GLUEditableTextStyle;
            textStyle = new GLUTextStyle(s.textStyle);
            selectionMeshMaterial = s.selectionMeshMaterial;
        }
    }

    /// <summary>
    /// Writes the selection material, alignment and text style into an editable-text style, after
    /// the base has filled in its own part.
    /// </summary>
    public override void FillStyleContent(GLUStyle style, GLUStyleSheet sheet)
    {
        base.FillStyleContent(style, sheet);

        if (style is GLUEditableTextStyle)
        {
            GLUEditableTextStyle s = style as GLUEditableTextStyle;
            s.selectionMeshMaterial = selectionMeshMaterial;
            s.textAlignment = textAlignment;
            s.textStyle = textStyle;
        }
    }

    /// <summary>
    /// Reuses the current style when its CheckObject accepts this control. Otherwise it creates a
    /// style with the given name, fills it from this control and adds it to the sheet.
    /// </summary>
    public override GLUStyle GetStyle(GLUStyleSheet sheet, string name)
    {
        if (style is GLUEditableTextStyle)
            if ((style as GLUEditableTextStyle).CheckObject(this, true))
                return style;
        GLUEditableTextStyle s = new GLUEditableTextStyle();
        s.name = name;
        FillStyleContent(s, sheet);
        sheet.AddStyle(s);
        return s;
    }

    /// <summary>
    /// ClearSelection acts only when this control already holds focus. On a fresh focus, only the
    /// anchor and end are reset here.
    /// </summary>
    public override void Focus(GLUControl sender, bool internalCall)
    {
        ClearSelection();
        startChar = null;
        endChar = null;

        base.Focus(sender, internalCall);
    }

    public override void SetTextStyle(GLUTextStyle value)
    {
        _textStyle = value;
        Refresh();
    }

    /// <summary>
    /// Last logged value of the selection-draw condition, so debug output appears only when that
    /// condition flips.
    /// </summary>
    bool lastSelectionCondition = false;

    /// <summary>
    /// Draws in a fixed order: the selection mesh under the text, then the text, then the cursor.
    /// Only the base receives the clip bounds. The cursor is hidden on Android, iPhone and Wii,
    /// when the control is read-only or unfocused, and while a selection is visible.
    /// </summary>
    public override void DefaultDraw(Vector3 offset, Vector3 scale, int minX, int minY, int maxX, int maxY)
    {
        base.DefaultDraw(offset, scale, minX, minY, maxX, maxY);

        if (debug)
        {
            bool condition = this == GLU.terminal.focusedControl && selectionMesh != null && !selectionMesh.empty;
            if (lastSelectionCondition != condition)
            {
                GLUDebug.Log("Condition has changed: " + condition + " this == GLU.terminal.focusedControl =>" + (this == GLU.terminal.focusedControl) + ", selectionMesh != null => " + (selectionMesh != null) + ", !selectionMesh.empty => " + !selectionMesh.empty);
                lastSelectionCondition = condition;
            }
        }

        Vector3 mfos = drawOffset + offset;
        if (this == GLU.terminal.focusedControl)
            if (selectionMesh != null)
                if (!selectionMesh.empty)
                    selectionMesh.Draw(mfos, scale);
        // A null textMesh or textStyle, as after the parameterless constructor with no refresh,
        // throws here. The error is caught and logged so drawing goes on.
        try
        {
            // The material is filled in lazily in case the mesh lost it since the last refresh.
            if (textMesh.material == null)
                textMesh.material = textStyle.GetMaterial();
            textMesh.Draw(mfos, scale);
        }
        catch
        {
            GLUDebug.LogError("textMesh draw failed: parent = " + parent.GetType().Name);
        }

        if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer &&
            Application.platform != RuntimePlatform.WiiPlayer)
            if (this == GLU.terminal.focusedControl && GLU.cursorVisible && !readOnly)
                if (selectionMesh == null || selectionMesh.empty)
                {
                    // The row y is subtracted: a cursor in row 2 with rowInterval 17 has y 34 and
                    // is drawn 34 units below the control's offset.
                    mfos.x += cursorCoords.x;
                    mfos.y -= cursorCoords.y;
                    if (cursorMesh != null)
                        cursorMesh.Draw(mfos, scale);
                }
    }

    /// <summary>
    /// Same draw order and cursor rules as the clipped overload, without the clip bounds.
    /// </summary>
    public override void DefaultDraw(UnityEngine.Vector3 offset, UnityEngine.Vector3 scale)
    {
        base.DefaultDraw(offset, scale);

        if (debug)
        {
            bool condition = this == GLU.terminal.focusedControl && selectionMesh != null && !selectionMesh.empty;
            if (lastSelectionCondition != condition)
            {
                GLUDebug.Log("Condition has changed: " + condition + " this == GLU.terminal.focusedControl =>" + (this == GLU.terminal.focusedControl) + ", selectionMesh != null => " + (selectionMesh != null) + ", !selectionMesh.empty => " + !selectionMesh.empty);
                lastSelectionCondition = condition;
            }
        }

        Vector3 mfos = drawOffset + offset;
        if (this == GLU.terminal.focusedControl)
            if (selectionMesh != null)
                if (!selectionMesh.empty)
                    selectionMesh.Draw(mfos, scale);
        try
        {
            if (textMesh.material == null)
                textMesh.material = textStyle.GetMaterial();
            textMesh.Draw(mfos, scale);
        }
        catch
        {
            GLUDebug.LogError("textMesh draw failed: parent = " + parent.GetType().Name);
        }

        if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer &&
            Application.platform != RuntimePlatform.WiiPlayer)
            if (this == GLU.terminal.focusedControl && GLU.cursorVisible && !readOnly)
                if (selectionMesh == null || selectionMesh.empty)
                {
                    mfos.x += cursorCoords.x;
                    mfos.y -= cursorCoords.y;
                    if (cursorMesh != null)
                        cursorMesh.Draw(mfos, scale);
                }
    }

    #endregion

    #region Row generation

    /// <summary>
    /// Height of one row in pixels, recomputed from the character height on each refresh and used
    /// for row y values, the cursor box and vertical arrow movement.
    /// </summary>
    int rowInterval = 0;

    /// <summary>
    /// Builds one row starting at text index i and advances i past it. Each character gets its font
    /// width and its index inside the row (q). With multiLine, a return or newline is kept as a
    /// zero-width character and ends the row. For "ab\ncd" starting at 0, the row holds a, b and
    /// the break (positions 0 to 2), and i comes back as 3.
    /// </summary>
    GLUTextRow GetRow(ref int i, int y)
    {
        GLUTextRow row = new GLUTextRow(rows.Count, i);
        GLULetterInfo li;
        int wI = rowInterval;
        char c;
        int x = 0;
        int w = 0;
        int q = 0;
        GLUFontUVRect uvR = GLUFontUVRect.zero;

        while (i < _text.Length)
        {
            c = _text[i];

            if ((c == GLU.returnChar || c == GLU.newLineChar) && multiLine)
            {
                // The break character stays in the row, so End stops on it and positions stay
                // consecutive across rows.
                row.characters.Add(new GLUTextCharacter(c, new Rect(x, 0, 0, wI), i, row, q));
                break;
            }

            // LetterByName or GetUVRect can throw for a character the font lacks, which leads to
            // the zero-width fallback below.
            try
            {
                li = textStyle.LetterByName(c);
                uvR = li.GetUVRect(textStyle.fontStyle, textStyle.underline);
                w = Mathf.RoundToInt(uvR.rWidth);

                row.characters.Add(new GLUTextCharacter(c, new Rect(x, 0, w, wI), i, row, q));
                x += w;
            }
            catch
            {
                // A letter the font lacks stays in the row with no width, so each character's
                // place in the row still follows its text position.
                row.characters.Add(new GLUTextCharacter(c, new Rect(x, 0, 0, wI), i, row, q));
            }

            q++;
            i++;
        }
        // Skips the break character so the next row starts after it. When the text ran out
        // instead, i goes one past the length, which still ends the caller's loop.
        i++;

        // Row height is rowInterval. Width is the sum of letter widths, since letters are placed
        // left to right from 0.
        row.bounds = GLURect.Rect(0, y, x, wI);
        return row;
    }

    /// <summary>
    /// Destroys every row before emptying the list, so no old row survives a rebuild.
    /// </summary>
    void ClearRows()
    {
        for (int i = 0; i < rows.Count; i++)
        {
            GLUTextRow.Destroy(rows[i]);
            rows[i] = null;
        }
        rows.Clear();
    }
    #endregion

    #region Refreshing

    /// <summary>
    /// Rebuilds all rows, the text mesh, the control size and the cursor mesh from _text. The
    /// alignment width is the scroll view's viewport width when the parent is one, and 0 otherwise.
    /// With 0, center and right alignment line up within the widest row.
    /// </summary>
    protected override void RefreshLayeredTextControl()
    {
        int layoutWidth = 0;
        if (parent is IGLUScrollView)
            layoutWidth =(parent as GLUScrollView).viewport.width;
        // Any drawn selection refers to rows about to be destroyed, so it is cleared first.
        ClearSelection();
        // Without a text style nothing is rebuilt, and the rows from the previous pass remain.
        if (textStyle == null)
            return;
        int wordInterval = textStyle.charHeight;
        // For charHeight 20 and the default delta of -0.15: 20 + round(-3) = 17.
        rowInterval = wordInterval + Mathf.RoundToInt(wordInterval * rowIntervalDelta);
        int maxWidth = int.MinValue;
        int x = 0;
        int i = 0;
        GLUTextRow row = null;

        // The mesh is reused between refreshes, and only its geometry and material are reset.
        if (textMesh == null)
            textMesh = new GLUMesh(new Mesh(), textStyle.GetMaterial());
        else
        {
            textMesh.Clear();
            textMesh.material = textStyle.GetMaterial();
        }

        ClearRows();
        while (i < _text.Length)
        {
            // Each new row's y is its index times rowInterval: 0, 17, 34 and so on.
            row = GetRow(ref i, Mathf.RoundToInt(rows.Count * rowInterval));
            rows.Add(row);
            if (maxWidth < row.bounds.width)
                maxWidth = row.bounds.width;
        }

        // Empty text still gets one empty row, so the cursor and the end character have a row to
        // sit in.
        if (row == null)
        {
            row = new GLUTextRow(0, 0);
            rows.Add(row);
        }
        else if ((_text[_text.Length - 1] == GLU.returnChar || _text[_text.Length - 1] == GLU.newLineChar) && multiLine)
        {
            GLUTextRow r2 = row;
            row = new GLUTextRow(rows.Count, _text.Length);
            row.bounds = GLURect.Rect(0, r2.bounds.yMax, 0, r2.bounds.height);
            rows.Add(row);
        }

        // The last row always gets a zero-width end character at position text.Length, after its
        // last character. For "abc" the row holds positions 0 to 3, so the cursor after the final
        // letter maps to a character, and selections can reach the end.
        Rect lastLetterMeshBounds;
        if (row.characters.Count > 0)
            lastLetterMeshBounds = row.characters[row.characters.Count - 1].meshBounds;
        else
            lastLetterMeshBounds = new Rect(0, 0, 0, rowInterval);
        row.characters.Add(new GLUTextCharacter('\x00FF', new Rect(lastLetterMeshBounds.xMax, lastLetterMeshBounds.yMin, 0, lastLetterMeshBounds.height),
                text.Length, row, row.characters.Count));

        // Right alignment: x = max(maxWidth, layoutWidth) - cursorWidth, and each row gets x - its
        // width. With maxWidth 100, layoutWidth 0 and cursorWidth 2, a 60-wide row gets 38.
        // Center: x is half the larger width, so the same row gets 50 - 30 = 20.
        if (_textAlignment == GLUHorizontalAlignment.center || _textAlignment == GLUHorizontalAlignment.right)
        {
            if (_textAlignment == GLUHorizontalAlignment.right)
            {
                x = maxWidth > layoutWidth ? maxWidth : layoutWidth;
                x -= GLU.cursorWidth;
                // Only right alignment widens the control to the layout width. Center alignment
                // keeps maxWidth as the widest row.
                maxWidth = maxWidth > layoutWidth ? maxWidth : layoutWidth;
                foreach (GLUTextRow r0 in rows)
                {
                    row = r0;
                    row.Generate(textMesh, textStyle, x - row.bounds.width);
                }
            }
            else
            {
                x = maxWidth > layoutWidth ? maxWidth / 2 : layoutWidth / 2;
                foreach (GLUTextRow r1 in rows)
                {
                    row = r1;
                    row.Generate(textMesh, textStyle, x - row.bounds.width / 2);
                }
            }
        }
        else
        {
            foreach (GLUTextRow r in rows)
            {
                row = r;
                row.Generate(textMesh, textStyle, 0);
            }
        }

        // Runs after every row has added its letters, so the mesh is built once for the whole
        // text.
        textMesh.Generate();

        // Compared before _width and _height are overwritten, so it records whether the size
        // actually changed.
        bool requireLayoutUpdate = maxWidth != (int)width || _height != rows.Count * rowInterval;

        // Width is the widest row, and height is row count times rowInterval: three rows at 17
        // give 51.
        _width = new GLUNumber(maxWidth, false, 1.0f);
        _height = new GLUNumber(rows.Count * rowInterval, false, 1.0f);

        UpdateLayout();

        // Black box cursorWidth wide and one row tall at the origin. DefaultDraw moves it to
        // cursorCoords.
        if (cursorMesh == null)
            cursorMesh = new GLUMesh(new Mesh(),
                GLU.materials.GetMaterial("", Color.black,
                GLU.terminal.outlineMaterial)
                );
        else
            cursorMesh.Clear();

        GLU.BoxMesh(cursorMesh, 0, 0, GLU.cursorWidth, rowInterval, 0, 0, 1, 1, GLURotation.ccw0);
        cursorMesh.Generate();

        // Only outside play mode, and only when the size changed, is the selected-object outline
        // regenerated.
        if (requireLayoutUpdate)
        {
            if (!Application.isPlaying)
                this.GenerateSelectedMesh(GLUObject.selectionMeshOutlineValue, new GLUColor(1, 1));
        }
    }

    #endregion

    #region Selection

    /// <summary>
    /// Returns the character at a text position from the row whose range startPos to startPos +
    /// count - 1 holds it. For "ab\ncd", row 1 starts at 3 with c, d and the end character, so
    /// position 4 returns 'd'. Negative positions, or positions past the end character, return
    /// null.
    /// </summary>
    public GLUTextCharacter GetCharacterByTextPosition(int position)
    {
        int p = position;
        foreach (GLUTextRow row in rows)
            if (row.startPos <= p && row.startPos + row.characters.Count > p)
            {
                return row.characters[p - row.startPos];
            }
        return null;
    }

    #endregion

    #region Input

    /// <summary>
    /// Copies only when a selection exists, placing selectionText on the helper's clipboard.
    /// </summary>
    private void ProcessCopyHotKey()
    {
        if (selectedRows.Count > 0)
        {
            // copy string into clipboard
            Debug.Log("CTRL+C pressed. Selected text = " + selectionText);
            GLUClipboardHelper.clipBoard = selectionText;
        }
    }

    private string ProcessPasteHotKey()
    {
        return GLUClipboardHelper.clipBoard;
    }

    /// <summary>
    /// Inserts a typed character or pasted text at the cursor, replacing the selected range first
    /// when both ends are set. Disabled or read-only controls ignore input, and single-line
    /// controls ignore line breaks. A newline is stored as the return character.
    /// </summary>
    public override void ProcessChar(char character)
    {
        if (!enabled || readOnly || (!multiLine && (character == GLU.returnChar || character == GLU.newLineChar)))
            return;
        char a = character == GLU.newLineChar ? GLU.returnChar : character;
        int i = (int)a;
        string newInput = a.ToString();

        // With Ctrl held, the listed characters copy and return, or paste. Pasting replaces the
        // inserted string with the clipboard text, and the range check below still tests the typed
        // key's code.
        if (GLU.terminal.input.keyboard.ctrlDown)
        {
            Debug.Log("GLUText: ctrl is down");
            if (character == 'c' || character == 'C' || character == 'с' || character == 1057)
            {
                ProcessCopyHotKey();
                return;
            }
            else if (character == 'v' || character == 'V' || character == 'м' || character == 1052)
            {
                newInput = ProcessPasteHotKey();
            }
        }

        // Only these code ranges and line breaks are inserted. Other characters change no text but
        // still refresh, raise OnChange and reach the base.
        if ((i >= 32 && i <= 182) || (i >= 1040 && i <= 1105) || i == GLU.returnChar || i == GLU.newLineChar)
        {
            if (selectedRows.Count > 0)
                if (startChar != null && endChar != null)
                {
                    // Positions past the end are held to the text length. The range between the
                    // ends is removed and the cursor goes to its lower end. For start 5 and end 2,
                    // three characters are removed from 2 and the cursor becomes 2.
                    int sP = startChar.position > _text.Length ? (startChar.position > 0 ? _text.Length : 0) : startChar.position;
                    int eP = endChar.position > _text.Length ? (endChar.position > 0 ? _text.Length : 0) : endChar.position;
                    if (sP <= eP)
                    {
                        _text = _text.Remove(sP, eP - sP);
                        cursorPosition = sP;
                    }
                    else
                    {
                        _text = _text.Remove(eP, sP - eP);
                        cursorPosition = eP;
                    }

                }

            // Keeps the insert index inside 0 to _text.Length.
            if (cursorPosition < 0)
                cursorPosition = 0;
            if (cursorPosition > _text.Length)
                cursorPosition = _text.Length;

            // The cursor moves past everything inserted: pasting "xyz" at 4 leaves it at 7.
            _text = _text.Insert(cursorPosition, newInput);
            cursorPosition += newInput.Length;

            startChar = null;
            endChar = null;
            ClearSelection();
        }

        // Rows must be rebuilt from the new text before UpdateCursorPosition looks up characters
        // in them.
        this.Refresh();
        UpdateCursorPosition();

        if (OnChange != null)
            OnChange(this);

        base.ProcessChar(character);
    }

    /// <summary>
    /// Sets cursorChar and cursorCoords from the character at cursorPosition. Inside the text, it
    /// uses that character's left edge. At the end, it uses the end character's right edge, which
    /// equals its left edge because it has zero width. Empty text puts the cursor at 0,0. When no
    /// character is found, the coordinates keep their old values.
    /// </summary>
    public void UpdateCursorPosition()
    {
        if (cursorPosition < _text.Length)
        {
            cursorChar = GetCharacterByTextPosition(cursorPosition);
            if (cursorChar != null)
            {
                cursorCoords.x = cursorChar.row.bounds.x + cursorChar.meshBounds.x;
                cursorCoords.y = cursorChar.row.bounds.y + cursorChar.meshBounds.y;
            }
        }
        else if (_text.Length > 0)
        {
            cursorChar = GetCharacterByTextPosition(cursorPosition);
            if (cursorChar != null)
            {
                cursorCoords.x = cursorChar.row.bounds.x + cursorChar.meshBounds.xMax;
                cursorCoords.y = cursorChar.row.bounds.y + cursorChar.meshBounds.yMin;
            }
        }
        else
        {
            cursorChar = null;
            cursorCoords.x = 0;
            cursorCoords.y = 0;
        }

    }

    /// <summary>
    /// Deletes the selected range when a selection with both ends exists, and otherwise the
    /// character before the cursor. For "abc" with cursor 2, the result is "ac" with cursor 1. It
    /// always resets the ends, refreshes and raises OnChange, even when nothing was removed.
    /// </summary>
    private void ProcessBackSpaceKey()
    {
        if (selectedRows.Count > 0)
        {
            if (startChar != null && endChar != null)
            {
                // Here a position past the text is pulled back by one, not set to the length as in
                // ProcessChar.
                int sP = startChar.position > _text.Length ? (startChar.position > 0 ? startChar.position - 1 : 0) : startChar.position;
                int eP = endChar.position > _text.Length ? (endChar.position > 0 ? endChar.position - 1 : 0) : endChar.position;
                if (sP <= eP)
                {
                    _text = _text.Remove(sP, eP - sP);
                    cursorPosition = sP;
                }
                else
                {
                    _text = _text.Remove(eP, sP - eP);
                    cursorPosition = eP;
                }
            }
            else if (cursorPosition > 0)
            {
                cursorPosition--;
                _text = _text.Remove(cursorPosition, 1);
            }
            ClearSelection();
        }
        else
        {
            if (cursorPosition > 0)
            {
                cursorPosition--;
                _text = _text.Remove(cursorPosition, 1);
            }
        }

        startChar = null;
        endChar = null;

        Refresh();
        UpdateCursorPosition();

        if (OnChange != null)
            OnChange(this);
    }

    /// <summary>
    /// Deletes the selected range, or the character after the cursor, leaving the cursor where it
    /// is. At the end of the text nothing is removed, but the refresh and OnChange still run. Only
    /// a negative cursor returns without doing either.
    /// </summary>
    private void ProcessDeleteKey()
    {
        if (cursorPosition < 0)
            return;
        if (selectedRows.Count > 0)
        {
            if (startChar != null && endChar != null)
            {
                int sP = startChar.position > _text.Length ? (startChar.position > 0 ? startChar.position - 1 : 0) : startChar.position;
                int eP = endChar.position > _text.Length ? (endChar.position > 0 ? endChar.position - 1 : 0) : endChar.position;
                if (sP <= eP)
                {
                    _text = _text.Remove(sP, eP - sP);
                    cursorPosition = sP;
                }
                else
                {
                    _text = _text.Remove(eP, sP - eP);
                    cursorPosition = eP;
                }
            }
            else
            {
                if (cursorPosition < _text.Length)
                    _text = _text.Remove(cursorPosition, 1);
            }
            ClearSelection();
        }
        else
        {
            if (cursorPosition < _text.Length)
                _text = _text.Remove(cursorPosition, 1);
        }

        startChar = null;
        endChar = null;

        Refresh();
        UpdateCursorPosition();

        if (OnChange != null)
            OnChange(this);
    }

    /// <summary>
    /// True while a shift-selection by keys is in progress, so the anchor is set only on the first
    /// shifted move.
    /// </summary>
    bool shiftDown = false;
    /// <summary>
    /// Set by Drag once a drag has extended a selection. InputReleased then keeps the selection
    /// rather than placing the cursor; StartDrag resets it.
    /// </summary>
    bool newSelectionWasMade = false;

    /// <summary>
    /// Moves the cursor one left. With Shift and selection allowed, the first shifted press anchors
    /// at the current character, and each press moves the end to the new position. From cursor 3
    /// this selects positions 2 to 3. Without Shift, the selection is cleared and the ends just
    /// record the move; they delete nothing, because selectedRows stays empty.
    /// </summary>
    private void ProcessLeftArrowKey()
    {
        if (cursorPosition > 0)
        {
            if (GLU.terminal.input.keyboard.shiftDown && allowSelection)
            {
                if (!shiftDown)
                {
                    shiftDown = true;
                    startChar = GetCharacterByTextPosition(cursorPosition);
                }
                endChar = GetCharacterByTextPosition(cursorPosition - 1);
                if (startChar == null)
                    startChar = GetCharacterByTextPosition(cursorPosition);
                cursorPosition--;
                SetSelection(startChar, endChar);
            }
            else
            {
                shiftDown = false;
                ClearSelection();
                startChar = GetCharacterByTextPosition(cursorPosition);
                cursorPosition--;

                endChar = GetCharacterByTextPosition(cursorPosition);
            }

            UpdateCursorPosition();
        }
    }

    /// <summary>
    /// Mirror of the left arrow. From cursor 1 in "abc", Shift selects "b" with the anchor at 1 and
    /// the end at 2.
    /// </summary>
    private void ProcessRightArrowKey()
    {
        if (cursorPosition < _text.Length)
        {
            if (GLU.terminal.input.keyboard.shiftDown && allowSelection)
            {
                if (!shiftDown)
                {
                    shiftDown = true;
                    startChar = GetCharacterByTextPosition(cursorPosition);
                }
                endChar = GetCharacterByTextPosition(cursorPosition + 1);
                if (startChar == null)
                    startChar = GetCharacterByTextPosition(cursorPosition);
                cursorPosition++;
                SetSelection(startChar, endChar);
            }
            else
            {
                shiftDown = false;
                ClearSelection();
                startChar = GetCharacterByTextPosition(cursorPosition);
                cursorPosition++;
                endChar = GetCharacterByTextPosition(cursorPosition);
            }

            UpdateCursorPosition();
        }
    }

    /// <summary>
    /// Moves the cursor to the last character of its row: the row's break character, or the end
    /// character on the last row. With Shift, it selects from the cursor character to there.
    /// cursorChar is reused from the last update and only looked up when null. Each press starts a
    /// fresh selection, because the selection is cleared first.
    /// </summary>
    private void ProcessEndKey()
    {
        if (cursorChar == null)
            cursorChar = GetCharacterByTextPosition(cursorPosition);

        if (cursorChar != null)
        {
            ClearSelection();
            shiftDown = false;
            GLUTextRow row = cursorChar.row;
            cursorPosition = row.characters[row.characters.Count - 1].position;
            if (GLU.terminal.input.keyboard.shiftDown && allowSelection)
            {
                shiftDown = true;
                startChar = cursorChar;
                endChar = row.characters[row.characters.Count - 1];
                SetSelection(startChar, endChar);
            }
            else
                UpdateCursorPosition();
        }
    }

    /// <summary>
    /// Moves the cursor to the first position of its row. With Shift, it selects from there to the
    /// cursor character, starting a fresh selection on every press.
    /// </summary>
    private void ProcessHomeKey()
    {
        if (cursorChar == null)
            cursorChar = GetCharacterByTextPosition(cursorPosition);

        if (cursorChar != null)
        {
            ClearSelection();
            shiftDown = false;
            GLUTextRow row = cursorChar.row;
            cursorPosition = row.characters[0].position;
            if (GLU.terminal.input.keyboard.shiftDown && allowSelection)
            {
                shiftDown = true;
                startChar = row.characters[0];
                endChar = cursorChar;
                SetSelection(startChar, endChar);
            }
            else
                UpdateCursorPosition();
        }
    }

    /// <summary>
    /// Moves to the character in the previous row nearest the cursor's x, found one rowInterval
    /// above. With Shift, the end follows that character, or falls back to the anchor when none is
    /// found. On the top row nothing happens.
    /// </summary>
    private void ProcessUpArrowKey()
    {
        GLUTextCharacter nc = null;
        cursorChar = GetCharacterByTextPosition(cursorPosition);
        if (cursorChar.row.index > 0)
        {
            GLUTextRow nr = rows[cursorChar.row.index - 1];
            nc = nr.GetCharacterByCoordinates(new Vector3(cursorCoords.x, cursorCoords.y - rowInterval));

            if (GLU.terminal.input.keyboard.shiftDown && allowSelection)
            {
                if (!shiftDown)
                {
                    shiftDown = true;
                    startChar = cursorChar;
                }
                endChar = nc;

                if (endChar == null)
                    cursorPosition = startChar.position;
                else
                    cursorPosition = endChar.position;

                SetSelection(startChar, endChar);
            }
            else
            {
                shiftDown = false;
                ClearSelection();
                // After the first UpdateCursorPosition, cursorChar already is the new character,
                // so both ends below point at it.
                cursorPosition = nc.position;
                UpdateCursorPosition();
                startChar = cursorChar;
                endChar = nc;
            }

            UpdateCursorPosition();
        }
    }

    /// <summary>
    /// Same as the up arrow but toward the next row. It returns quietly when no character is at the
    /// cursor or the cursor is on the last row.
    /// </summary>
    private void ProcessDownArrowKey()
    {
        GLUTextCharacter nc = null;
        cursorChar = GetCharacterByTextPosition(cursorPosition);
        if (cursorChar != null)
            if (cursorChar.row.index < rows.Count - 1)
            {
                GLUTextRow nr = rows[cursorChar.row.index + 1];
                nc = nr.GetCharacterByCoordinates(new Vector3(cursorCoords.x, cursorCoords.y + rowInterval));

                if (GLU.terminal.input.keyboard.shiftDown && allowSelection)
                {
                    if (!shiftDown)
                    {
                        shiftDown = true;
                        startChar = cursorChar;
                    }
                    endChar = nc;

                    if (endChar == null)
                        cursorPosition = startChar.position;
                    else
                        cursorPosition = endChar.position;

                    SetSelection(startChar, endChar);
                }
                else
                {
                    shiftDown = false;
                    ClearSelection();
                    cursorPosition = nc.position;
                    UpdateCursorPosition();
                    startChar = cursorChar;
                    endChar = nc;
                }

                UpdateCursorPosition();
            }
    }

    /// <summary>
    /// Dispatches editing and navigation keys only while enabled and editable, so read-only text
    /// also ignores arrows. Any key in that state repaints and raises OnChange, even one with no
    /// case here. The base is always called.
    /// </summary>
    public override void ProcessControlKey(KeyCode key)
    {
        if (enabled && !readOnly)
        {
            switch (key)
            {
                case KeyCode.Backspace:
                    ProcessBackSpaceKey();
                    break;
                case KeyCode.Delete:
                    ProcessDeleteKey();
                    break;
                case KeyCode.LeftArrow:
                    ProcessLeftArrowKey();
                    break;
                case KeyCode.RightArrow:
                    ProcessRightArrowKey();
                    break;
                case KeyCode.End:
                    ProcessEndKey();
                    break;
                case KeyCode.Home:
                    ProcessHomeKey();
                    break;
                case KeyCode.UpArrow:
                    ProcessUpArrowKey();
                    break;
                case KeyCode.DownArrow:
                    ProcessDownArrowKey();
                    break;
                case KeyCode.Insert:
                    break;
            }
            NeedRepaint();
            if (OnChange != null)
                OnChange(this);
        }

        base.ProcessControlKey(key);
    }

    /// <summary>
    /// On a click-like release (no drag mode, or a drag under the focus threshold) with no new drag
    /// selection, clears the selection and moves the cursor to the released-on character.
    /// </summary>
    public override void InputReleased(Vector3 mp, bool internalCall)
    {
        if ((!GLU.terminal.dragControlMode || GLU.terminal.dragDelta < GLU.terminal.focusDelta) && !newSelectionWasMade)
        {
            GLUTextCharacter nc = GetCharacterByCoordinates(mp - clientOffset);

            ClearSelection();
            startChar = null;
            endChar = null;

            if (nc != null)
            {
                cursorPosition = nc.position;
                UpdateCursorPosition();
            }
        }
        base.InputReleased(mp, internalCall);
    }

    /// <summary>
    /// Begins a drag. An unfocused control that disallows selection hands the drag to the base;
    /// touch platforms and drags without the left button do nothing. Pressing inside the current
    /// selection (ends inclusive, so with ends 2 and 5 a press at 5 counts) enters drag-selection
    /// mode when allowed, and pressing outside clears the selection. The cursor moves to the
    /// pressed character, which also becomes the new anchor unless in drag-selection mode.
    /// </summary>
    public override void StartDrag(Vector3 mp, bool internalCall)
    {
        if (!GetControlStateFlag(GLUControlState.focused) && !allowSelection)
        {
            base.StartDrag(mp, internalCall);
        }
        else
        {
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.WiiPlayer)
                return;

            if (!GLU.terminal.input.leftButtonDown)
                // no mouse button pressed but drag event was fired
                // let's skip it
                return;

            GLU.terminal.dragSelectionMode = false;
            if (!allowSelection)
                return;

            newSelectionWasMade = false;

            GLUTextCharacter nc = GetCharacterByCoordinates(mp - clientOffset);

            if (startChar != null && endChar != null)
            {
                if (nc != null)
                {
                    bool condition = false;
                    if (startChar.position < endChar.position)
                        condition = startChar.position <= nc.position && nc.position <= endChar.position;
                    else
                        condition = endChar.position <= nc.position && nc.position <= startChar.position;

                    if (allowDragSelection)
                        if (condition)
                        {
                            GLU.terminal.dragSelectionMode = true;
                        }
                        else
                        {
                            ClearSelection();
                            startChar = null;
                            endChar = null;
                        }
                }
            }

            if (nc != null)
            {
                cursorPosition = nc.position;
                UpdateCursorPosition();
            }

            if (!GLU.terminal.dragSelectionMode)
                startChar = nc;
        }
    }

    /// <summary>
    /// Extends a mouse selection. The first character found becomes the anchor if none is set, and
    /// later ones become the end and redraw the selection. Without selection allowed, a focused
    /// control just moves the cursor with both ends on one character. OnChange fires only when the
    /// cursor position changes. In drag-selection mode only the base handles the drag.
    /// </summary>
    public override void Drag(Vector3 mp, bool internalCall)
    {
        if (!GLU.terminal.input.leftButtonDown || (!allowSelection && !GetControlStateFlag(GLUControlState.focused)))
        {
            base.Drag(mp, internalCall);
        }
        else
        {
            if (!GLU.terminal.dragSelectionMode)
            {
                if (allowSelection)
                {
                    int oldCP = 0;
                    GLUTextCharacter nc = GetCharacterByCoordinates(mp - clientOffset);

                    if (nc != null)
                    {
                        if (startChar == null)
                            startChar = nc;
                        else
                        {
                            endChar = nc;
                            newSelectionWasMade = true;
                            SetSelection(startChar, endChar);
                        }

                        oldCP = cursorPosition;
                        cursorPosition = nc.position;

                        UpdateCursorPosition();
                        if (oldCP != cursorPosition)
                        {
                            if (OnChange != null)
                                OnChange(this);
                        }

                    }
                }
                else
                {
                    int oldCP = 0;
                    GLUTextCharacter nc = GetCharacterByCoordinates(mp - clientOffset);

                    oldCP = cursorPosition;
                    cursorPosition = nc.position;

                    endChar = GetCharacterByTextPosition(cursorPosition);
                    startChar = endChar;

                    UpdateCursorPosition();
                    if (oldCP != cursorPosition)
                    {
                        if (OnChange != null)
                            OnChange(this);
                    }
                }
            }
            base.Drag(mp, internalCall);
        }
    }

    /// <summary>
    /// Leaves drag-selection mode so the next StartDrag starts from a clean state.
    /// </summary>
    public override void EndDrag(GLUControl target, bool internalCall)
    {
        GLU.terminal.dragSelectionMode = false;
        base.EndDrag(target, internalCall);
    }
    #endregion

    #region Coordinates
    /// <summary>
    /// Returns the row whose bounds contain the point, or else the row whose top is nearest to it.
    /// The x part of the distance is the same for every row, so the y distance decides. A point
    /// below the last row picks the last row, and with no rows the result is null. On a tie, the
    /// earlier row wins.
    /// </summary>
    public GLUTextRow GetRowByCoordinates(Vector3 mp)
    {
        float minDist = float.MaxValue;
        float dist = 0;
        Vector3 mp2 = Vector3.zero;
        GLUTextRow res = null;
        foreach (GLUTextRow r in rows)
        {
            mp2.x = 0;
            mp2.y = r.bounds.y;
            dist = (mp - mp2).magnitude;
            if (dist < minDist)
            {
                minDist = dist;
                res = r;
            }

            if (r.bounds.Contains(mp))
                return r;
        }
        return res;
    }
    #endregion

    /// <summary>
    /// Clears the shared selection mesh and the row list only when this control has focus, so
    /// another control's selection is never wiped. The ends and selectionText are left for callers
    /// to reset.
    /// </summary>
    public void ClearSelection()
    {
        if (GLU.terminal.focusedControl != this)
            return;
        if (selectionMesh != null)
        {
            selectionMesh.Clear();
            if (debug)
                GLUDebug.Log("Selection Mesh is cleared");
        }
        for (int i = 0; i < selectedRows.Count; i++)
        {
            selectedRows[i] = null;
        }
        selectedRows.Clear();
        NeedRepaint();
    }

    /// <summary>
    /// Draws a selection between two characters in either order, so neither may be null. On one row
    /// it selects one span. Across rows, the upper end's row runs from that character to the row's
    /// end, the rows between are selected in full, and the lower end's row runs from its start to
    /// the lower character. The mesh takes this control's material, since it is shared.
    /// </summary>
    public void SetSelection(GLUTextCharacter startCharacter, GLUTextCharacter endCharacter)
    {
        GLUTextRow r;
        int a = startCharacter.row.index;
        int b = endCharacter.row.index;
        if (selectionMesh == null)
            selectionMesh = new GLUMesh(new Mesh(), selectionMeshMaterial);
        else
            selectionMesh.material = selectionMeshMaterial;

        ClearSelection();
        selectionText = "";

        if (a == b)
        {
            if (startCharacter.row.characters.Count > 0)
                startCharacter.row.SetSelection(selectionMesh, startCharacter, endCharacter, this);
            selectedRows.Add(startCharacter.row);
        }
        else if (a < b)
        {
            if (startCharacter.row.characters.Count > 0)
                startCharacter.row.SetSelection(selectionMesh, startCharacter, startCharacter.row.characters[startCharacter.row.characters.Count - 1], this);
            selectedRows.Add(startCharacter.row);

            for (int i = a + 1; i < b; i++)
            {
                r = rows[i];
                if (r.characters.Count > 0)
                {
                    r.SetSelection(selectionMesh, r.characters[0], r.characters[r.characters.Count - 1], this);
                }
                selectedRows.Add(r);
            }

            if (endCharacter.row.characters.Count > 0)
                endCharacter.row.SetSelection(selectionMesh, endCharacter.row.characters[0], endCharacter, this);
            if (!selectedRows.Contains(endCharacter.row))
                selectedRows.Add(endCharacter.row);
        }
        else if (a > b)
        {
            if (endCharacter.row.characters.Count > 0)
                endCharacter.row.SetSelection(selectionMesh, endCharacter, endCharacter.row.characters[endCharacter.row.characters.Count - 1], this);
            selectedRows.Add(endCharacter.row);

            for (int i = b + 1; i < a; i++)
            {
                r = rows[i];
                if (r.characters.Count > 0)
                {
                    r.SetSelection(selectionMesh, r.characters[0], r.characters[r.characters.Count - 1], this);
                }
                selectedRows.Add(r);
            }

            if (startCharacter.row.characters.Count > 0)
                startCharacter.row.SetSelection(selectionMesh, startCharacter.row.characters[0], startCharacter, this);
            if (!selectedRows.Contains(startCharacter.row))
                selectedRows.Add(startCharacter.row);
        }

        // Positions past the end are clamped to the text's length so Substring stays inside the
        // text. With text "abc" and an end at position 3 (the end-of-text character), a selection
        // from 0 copies "abc".
        int sp = startCharacter.position > _text.Length ? _text.Length : startCharacter.position;
        int ep = endCharacter.position > _text.Length ? _text.Length : endCharacter.position;

        // Equal positions leave selectionText empty, as it was reset before the rows were marked.
        if (sp < ep)
            selectionText = _text.Substring(sp, ep - sp);
        else if (sp > ep)
            selectionText = _text.Substring(ep, sp - ep);


        // Built once, after every selected row has added its part.
        selectionMesh.Generate();
    }

    /// <summary>
    /// Finds the row first and then the character inside it, returning null when there are no rows.
    /// </summary>
    public GLUTextCharacter GetCharacterByCoordinates(Vector3 mp)
    {
        GLUTextRow r = GetRowByCoordinates(mp);
        if (r != null)
            return r.GetCharacterByCoordinates(mp);
        else return null;
    }

    /// <summary>
    /// Destroys rows and this control's own meshes and drops the lists. The static selectionMesh is
    /// not destroyed here, since other instances share it.
    /// </summary>
    protected override void Destroy()
    {
        ClearRows();
        ClearSelection();
        selectedRows = null;
        rows = null;
        GLUMesh.Destroy(cursorMesh, true);
        GLUMesh.Destroy(textMesh, true);
        GLUMesh.Destroy(charBoundsMesh, true);
        cursorMesh = null;
        textMesh = null;
        charBoundsMesh = null;
        base.Destroy();
    }

    #region Serialization

    /// <summary>
    /// When the current style accepts this control, only the style's reference holds the shared
    /// settings. Otherwise _style is null during the base call, the text style and selection
    /// material are written inline, and _style is restored afterwards. Flags are written only when
    /// they differ from their defaults; the text is always written.
    /// </summary>
    public override XmlNode SerializeToNode(XmlDocument doc, string nodeName = "")
    {
        bool createNew = true;
        if (style is GLUEditableTextStyle)
            if ((style as GLUEditableTextStyle).CheckObject(this, true))
                createNew = false;

        GLUStyle savedStyle = _style;
        if (createNew)
            _style = null;

        XmlNode result = base.SerializeToNode(doc, nodeName);

        if (createNew)
        {
            result.Attributes.Append(doc.CreateAttribute("textStyle")).Value = textStyle.ToString();
            result.Attributes.Append(doc.CreateAttribute("selectionMeshMaterial")).Value = selectionMeshMaterial.SerializeToString();
        }

        if (!multiLine)
            result.Attributes.Append(doc.CreateAttribute("multiLine")).Value = "false";
        if (!allowDragSelection)
            result.Attributes.Append(doc.CreateAttribute("allowDragSelection")).Value = "false";
        if (!allowSelection)
            result.Attributes.Append(doc.CreateAttribute("allowSelection")).Value = "false";
        if (readOnly)
            result.Attributes.Append(doc.CreateAttribute("readOnly")).Value = "true";
        if (textAlignment != GLUHorizontalAlignment.left)
            result.Attributes.Append(doc.CreateAttribute("textAlignment")).Value = textAlignment.ToString();

        result.Attributes.Append(doc.CreateAttribute("text")).Value = _text;

        _style = savedStyle;
        return result;
    }

    /// <summary>
    /// Reads attributes after the base, writing several backing fields directly, so nothing is
    /// refreshed here. bool.Parse and Enum.Parse throw on values they cannot read.
    /// </summary>
    public override void Parse(XmlNode n)
    {
        base.Parse(n);
        XmlAttribute a = n.Attributes["textStyle"];

        if (a != null)
            textStyle = (GLUTextStyle)a.Value;

        // Both spellings of the attribute name are accepted.
        a = n.Attributes["multiLine"] ?? n.Attributes["multiline"];
        if (a != null)
            _multiLine = bool.Parse(a.Value);
        a = n.Attributes["text"];
        if (a != null)
            _text = a.Value;
        a = n.Attributes["allowDragSelection"];
        if (a != null)
            allowDragSelection = bool.Parse(a.Value);
        a = n.Attributes["allowSelection"];
        if (a != null)
            allowSelection = bool.Parse(a.Value);
        a = n.Attributes["selectionMeshMaterial"];
        if (a != null)
            selectionMeshMaterial = GLUMaterial.Deserialize(a.Value);
        a = n.Attributes["readOnly"];
        if (a != null)
            readOnly = bool.Parse(a.Value);
        a = n.Attributes["textAlignment"];
        if (a != null)
            _textAlignment = (GLUHorizontalAlignment)Enum.Parse(typeof(GLUHorizontalAlignment), a.Value);
    }

    #endregion

    /// <summary>
    /// Builds a visible, editable, single-line control whose initial text is its name.
    /// </summary>
    public static GLUEditableText CreateDefault(GLUObject parent, string name, GLUNumber x, GLUNumber y)
    {
        return new GLUEditableText(parent, name, x, y, true, name);
    }
    #endregion
}
