/*
 * Lays out a string whose characters may each carry a text style as word-wrapped, aligned rows of
 * letter meshes, one mesh per material, and draws those meshes at the client offset.
 * RefreshLayeredControl drives the layout: GetWord measures the next word with the
 * size-calculation style, and words gather into a row until the client width overflows or a line
 * break ends it. GenerateRow then places each word by alignment, and WordMesh emits its letters.
 * The fields m, mip, mh, vSO, mVSO, rH and ch are scratch state shared by these methods, so they
 * only hold meaning inside that pass and in the order it calls them. The setters for text, style,
 * alignment and autoSize call Refresh unless disableVisualUpdates is set.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System;
using UnityEngine;
using System.Xml;


[Serializable]
[GLUVisualControl("Labels")]
public class GLUDecoratedLabel : GLULayeredControl, IGLUSerializable {
    [XmlAttribute("text")]
    [GLUInspectableMember(GLUMemberGroup.Appearance)]
    public GLUString text {
        get { return _text; }
        set {
            // Refreshes only when the new string compares unequal, so reassigning an equal value
            // skips the relayout.
            if (_text != value) {
                _text = value;

                if (!disableVisualUpdates)
                    Refresh();
            }
        }
    }

    [GLUInspectableMember(GLUMemberGroup.Appearance)]
    public GLUTextStyle defaultTextStyle {
        get {
            // Creates an Arial 12 normal style on first read and assigns it through the setter, so
            // the change handler is attached as it is for any other style.
            if (_defaultTextStyle == null) {
                defaultTextStyle = new GLUTextStyle("arial", 12, FontStyle.Normal, new GLUColor(1, 1), false);
            }

            return _defaultTextStyle;
        }
        set {
            if (_defaultTextStyle != value) {
                _defaultTextStyle = value;

                // Removing the handler before adding it keeps it attached only once when a style
                // object that was assigned earlier comes back. The value must be non-null, because
                // its event is used right after assignment.
                _defaultTextStyle.OnChange -= new GLUTextStyleEvent(TextStyleChanged);
                _defaultTextStyle.OnChange += new GLUTextStyleEvent(TextStyleChanged);
            }
        }
    }

    private void TextStyleChanged(GLUTextStyle ts) {
        if (!disableVisualUpdates)
            Refresh();
    }

    [XmlAttribute("alignment")]
    [GLUInspectableMember(GLUMemberGroup.Appearance)]
    public GLUHorizontalAlignment textAlignment {
        get { return _textAlignment; }
        set {
            // Unlike text, alignment refreshes on every assignment, even when the value is the
            // current one.
            _textAlignment = value;

            if (!disableVisualUpdates)
                Refresh();
        }
    }

    /// <summary>
    /// Holds one mesh per material. Letters go to the mesh of their style's material, and the draw
    /// methods draw every mesh.
    /// </summary>
    [XmlIgnore]
    GLUMeshList meshList = new GLUMeshList();

    [XmlIgnore]
    GLUString _text = new GLUString();

    GLUTextStyle _defaultTextStyle = null;

    [XmlIgnore]
    GLUHorizontalAlignment _textAlignment = GLUHorizontalAlignment.left;

    /// <summary>
    /// Style in effect while WordMesh emits letters. It carries over from word to word, so a style
    /// set on one character lasts until the next styled character.
    /// </summary>
    [XmlIgnore]
    GLUTextStyle currentStyle = null;

    /// <summary>
    /// Style in effect while GetWord measures. A row's words are all measured before GenerateRow
    /// emits them, so measuring runs ahead of emitting and each walk needs its own style.
    /// </summary>
    [XmlIgnore]
    GLUTextStyle currentStyleForSizeCalculation = null;

    public override bool autoSize {
        get { return _autoSize; }
        set {
            if (_autoSize != value) {
                _autoSize = value;

                if (!disableVisualUpdates)
                    Refresh();
            }
        }
    }

    public GLUDecoratedLabel(
        GLUObject parent,
        string name,
        GLUNumber x,
        GLUNumber y,
        GLUNumber width,
        GLUNumber height,
        bool visible,
        GLUString text,
        GLUStyle style = null)
        : base(parent, name, x, y, width, height, visible, style == null ? "decoratedLabel" : style) {
        // The text goes straight into the field, and a single Refresh follows instead of the
        // setter's.
        this._text = text;

        Refresh();
    }

    /// <summary>
    /// Builds a label without running layout. Nothing is laid out until a setter or Refresh runs.
    /// </summary>
    public GLUDecoratedLabel() : base() { }

    public override void DefaultDraw(Vector3 offset, Vector3 scale) {
        if (CheckPopped(offset, scale)) return;

        base.DefaultDraw(offset, scale);

        // Text meshes are built relative to the client area, so they are shifted by
        // clientDrawOffset on top of the caller's offset.
        Vector3 curOffset = offset + clientDrawOffset;

        foreach (KeyValuePair<GLUMaterial, GLUMesh> kv in meshList.meshes) {
            kv.Value.Draw(curOffset, scale);
        }
    }

    public override void DefaultDraw(
        Vector3 offset,
        Vector3 scale,
        int minX,
        int minY,
        int maxX,
        int maxY) {

        if (CheckPopped(offset, scale)) return;

        // The clip bounds reach only the base drawing. The text meshes below are drawn with the
        // same call as in the unclipped overload.
        base.DefaultDraw(offset, scale, minX, minY, maxX, maxY);

        Vector3 curOffset = offset + clientDrawOffset;

        foreach (KeyValuePair<GLUMaterial, GLUMesh> kv in meshList.meshes) {
            kv.Value.Draw(curOffset, scale);
        }
    }

    /// <summary>
    /// Scratch values for the current layout pass. m and mip are the material and font mipmap of
    /// the emitting style, and mh is the current row height. vSO is the current style's letter
    /// bottom offset, and mVSO is the largest vSO in the row. rH is the height of the letter 'A' in
    /// the current style, and ch is its char height.
    /// </summary>
    GLUMaterial m;
    GLUFontMipmap mip = null;
    int mh = 0;
    float vSO = 0;
    float mVSO = 0;
    float rH = 0;
    int ch = 0;

    /// <summary>
    /// Emits one word's letters into ml starting at (x, y), advancing x by each letter's returned
    /// advance. Letters share a row line: their y is y + maxHeight - rH - bottomPosition + vSO, so
    /// with y 20, row height 16, 'A' height 12, row bottom offset 3 and style offset 2, a letter
    /// lands at 23.
    /// </summary>
    void WordMesh(GLUMeshList ml, float x, float y, GLUString s, int pos, float maxHeight, float bottomPosition, float separatorIncrement) {
        int drawPositionX = Mathf.RoundToInt(x);
        int drawPositionY = Mathf.RoundToInt(y);

        mh = Mathf.RoundToInt(maxHeight);

        int bottomOffset = Mathf.RoundToInt(bottomPosition);

        // ch, rH and vSO are cleared for each word, then filled again by SetCurrentTextStyle.
        ch = 0;
        rH = 0;
        vSO = 0;

        // Reapplies the style current at the end of the previous word, restoring its mesh and
        // metrics. If there is none and the first character has its own style, the loop sets that
        // style at index 0. s is not empty here, since only words with text are added to a row.
        if (currentStyle == null) {
            if (s[0].style == null)
                SetCurrentTextStyle(defaultTextStyle);
        } else
            SetCurrentTextStyle(currentStyle);

        for (int i = 0; i < s.Length; i++) {
            GLUChar c = s[i];

            if (c.style != null)
                SetCurrentTextStyle(c.style);

            if (ml.currentMesh != null) {
                // A space before the last position is emitted with no extra width. A space in the
                // last position is emitted only when separatorIncrement is positive, and that
                // increment is passed on, so GenerateRow's 0 and -1 values leave such a space out.
                if (c.character == ' ') {
                    if (i < s.Length - 1) {
                        drawPositionX += GLU.LetterMesh(
                            ml.currentMesh,
                            drawPositionX,
                            Mathf.RoundToInt(drawPositionY + mh - rH - bottomOffset + vSO),
                            currentStyle.font,
                            mip,
                            c.character,
                            currentStyle.fontStyle,
                            currentStyle.underline,
                            0f);
                    } else {
                        if (separatorIncrement > 0) {
                            drawPositionX += GLU.LetterMesh(
                                ml.currentMesh,
                                drawPositionX,
                                Mathf.RoundToInt(drawPositionY + mh - rH - bottomOffset + vSO),
                                currentStyle.font,
                                mip,
                                c.character,
                                currentStyle.fontStyle,
                                currentStyle.underline,
                                separatorIncrement);
                        }
                    }
                } else {
                    drawPositionX += GLU.LetterMesh(
                        ml.currentMesh,
                        drawPositionX,
                        Mathf.RoundToInt(drawPositionY + mh - rH - bottomOffset + vSO),
                        currentStyle.font,
                        mip,
                        c.character,
                        currentStyle.fontStyle,
                        currentStyle.underline,
                        0);
                }
            } else
                Debug.LogError("WordMesh: currentMesh == null, c='" + c.character + "'");
        }
    }

    /// <summary>
    /// Switches the measuring style and raises the row maxima: mVSO to at least this style's vSO
    /// and mh to at least its 'A' height, so a taller style anywhere in the row enlarges the row.
    /// Returns false when the style's parameters cannot be read.
    /// </summary>
    private bool SetCurrentTextStyleForSizeCalculation(GLUTextStyle ts) {
        this.currentStyleForSizeCalculation = ts;

        bool res = SetCurrentTextParameters(ts);

        rH = ts.LetterByName('A').GetUVRect(ts.fontStyle, ts.underline).rHeight;

        if (vSO > mVSO) mVSO = vSO;
        if (mh < rH) mh = Mathf.RoundToInt(rH);

        return res;
    }

    /// <summary>
    /// Switches the emitting style and selects meshList's mesh for that style's material, so the
    /// following letters go to that mesh. Any exception while getting the material, mipmap or mesh
    /// returns false.
    /// </summary>
    private bool SetCurrentTextStyle(GLUTextStyle ts) {
        currentStyle = ts;

        bool res = SetCurrentTextParameters(ts);

        try {
            m = ts.GetMaterial(GLU.materials);
            mip = ts.mipmap;

            meshList.currentMesh = meshList.GetMesh(m);
        } catch { return false; }

        return res;
    }

    /// <summary>
    /// Loads the style's metrics into the scratch fields. vSO is the font's letterBottomOffset
    /// scaled by charHeight, so 0.25 with a char height of 16 gives 4. Returns false for a null
    /// font or any exception.
    /// </summary>
    private bool SetCurrentTextParameters(GLUTextStyle ts) {
        try {
            if (ts.font == null) return false;

            ch = ts.charHeight;

            vSO = ts.font.letterBottomOffset * ch;
            rH = ts.LetterByName('A').GetUVRect(ts.fontStyle, ts.underline).rHeight;

        } catch { return false; }
        return true;
    }

    /// <summary>
    /// Reads one word starting at i and leaves i after it. Leading spaces are counted in
    /// spaceCount, then characters are appended until a space, a return or newline character, or a
    /// character whose width would push the total past maxWidth. On entry newLine says whether the
    /// word starts a line, and on exit it says whether the word ended at a line break. Returns null
    /// when a style cannot be applied.
    /// </summary>
    private GLUWord GetWord(ref int i, ref bool newLine, GLUString text, float maxWidth) {
        GLULetterInfo lInfo;
        GLUChar c = new GLUChar();

        float width = 0;
        float nextWidth;

        int ii = i;

        bool optionalNewline = newLine;

        GLUString subS = new GLUString();

        GLUWord w = new GLUWord(subS, new GLURect(), i);

        w.text = new GLUString();
        w.spaceCount = 0;

        vSO = 0;
        rH = 0;
        ch = 0;

        GLUFontUVRect gr = GLUFontUVRect.zero;

        bool overFlow = false;

        newLine = false;

        // The size-calculation style persists across calls, so it is reapplied to restore the
        // metrics cleared above. When there is none yet, the default applies unless the first
        // character carries its own style.
        if (currentStyleForSizeCalculation == null) {
            if (text[i].style == null) {
                if (!SetCurrentTextStyleForSizeCalculation(defaultTextStyle)) {
                    Debug.LogError("Unable to get text style");
                    return null;
                }
            }
        } else {
            if (!SetCurrentTextStyleForSizeCalculation(currentStyleForSizeCalculation)) {
                Debug.LogError("Unable to get text style");
                return null;
            }
        }

        bool spaceDetected = true;

        GLUString s1 = new GLUString();

        // newLineStyle tracks the last style met among the leading characters. This way a style
        // change inside spaces that are skipped at a line start still reaches the word's first
        // character.
        GLUTextStyle newLineStyle = this.currentStyleForSizeCalculation;

        while (i < text.Length) {
            c = text[i];

            if (c.style != null) {
                if (!SetCurrentTextStyleForSizeCalculation(c.style)) {
                    Debug.LogError("Unable to get text style");
                    return null;
                }
            }

            try {
                lInfo = this.currentStyleForSizeCalculation.LetterByName(c.character);
                gr = lInfo.GetUVRect(this.currentStyleForSizeCalculation.fontStyle, this.currentStyleForSizeCalculation.underline);

                nextWidth = gr.rWidth;

                if (spaceDetected) {
                    spaceDetected = (c.character == ' ');

                    if (spaceDetected) {
                        w.spaceCount++;
                    }

                    if (optionalNewline) {
                        if (c.style != null) {
                            newLineStyle = c.style;
                        }
                    }
                }

                if (!spaceDetected) {
                    newLine = ((c.character == GLU.returnChar) || (c.character == GLU.newLineChar));
                    // Overflow is tested before the character is added. With maxWidth 100, width
                    // 95 and a letter 8 wide, 103 > 100 ends the word, and that letter starts the
                    // next one. The same test splits a word that is wider than the client area.
                    overFlow = ((width + nextWidth) > maxWidth);

                    if (overFlow || newLine || (c.character == ' ')) {
                        // A line-break character is consumed but not appended, so the next call
                        // starts after it.
                        if (newLine) {
                            i++;
                        }

                        // A word that ended with nothing appended becomes a single newline
                        // character, which RefreshLayeredControl treats as the end of a line.
                        if (w.text.Empty()) {
                            w.text = w.text + GLU.newLineChar;
                        }

                        break;
                    }
                }

                i++;

                // Leading spaces add width and text only when the word does not start a line, so a
                // line never begins with a space.
                if (spaceDetected) {
                    if (!optionalNewline) {
                        width += nextWidth;
                        w.text = w.text + c;
                    }
                } else {
                    width += nextWidth;
                    w.text = w.text + c;
                }
            } catch {
                // A character whose letter or UV rect lookup throws is logged and skipped.
                Debug.Log("Error c=" + c.character);
                i++;
            }
        }

        // Width is truncated to whole pixels. Height is the row maximum mh at this point, not this
        // word's own height.
        w.rect = new GLURect(0, 0, (int)width, mh);

        // A word that starts a line reports no spaces, so justification never widens the leading
        // spaces it skipped. Its first character takes newLineStyle when it has no style of its
        // own.
        if (optionalNewline) {
            w.spaceCount = 0;

            if (w.text.Length > 0) {
                c = w.text[0];

                if (c.style == null) {
                    c.style = newLineStyle;

                    w.text[0] = c;
                }
            }
        }

        return w;
    }

    /// <summary>
    /// Emits one row of measured words, shifted by alignment. For justify and client, the slack is
    /// spread over the row's spaces: client width 200, row width 170 and 3 spaces give 10 per
    /// space, and a word with one leading space moves 10 further. ignoreJustify, used for rows
    /// ended by a line break and for the last row, turns that spreading off. Center shifts every
    /// word by half the slack, and right shifts it by all of it.
    /// </summary>
    void GenerateRow(List<GLUWord> wordList, int spaceCount, int rowWidth, bool ignoreJustify = false) {
        float separatorIncrement = 0;
        GLUWord c;

        GLUHorizontalAlignment ha = textAlignment;

        switch (ha) {
            case GLUHorizontalAlignment.justify:
                separatorIncrement = spaceCount < 1 ? 0 : (float)(clientWidth - rowWidth) / (float)spaceCount;

                if (ignoreJustify) separatorIncrement = 0;

                break;

            case GLUHorizontalAlignment.client:
                separatorIncrement = spaceCount < 1 ? 0 : (float)(clientWidth - rowWidth) / (float)spaceCount;

                if (ignoreJustify) separatorIncrement = 0;
                break;

            case GLUHorizontalAlignment.center:
                separatorIncrement = (clientWidth - rowWidth) / 2;
                break;

            case GLUHorizontalAlignment.left:
                separatorIncrement = 0;
                break;

            case GLUHorizontalAlignment.right:
                separatorIncrement = clientWidth - rowWidth;
                break;

            default:
                separatorIncrement = 0;
                break;
        }

        float wPos = 0;

        // Only non-justified rows start at an offset. Justified rows instead widen the gap before
        // each word.
        if (ha != GLUHorizontalAlignment.justify && ha != GLUHorizontalAlignment.client)
            wPos = separatorIncrement;

        for (int i = 0; i < wordList.Count; i++) {
            c = wordList[i];

            // Justified words are laid out afresh from wPos, ignoring the x set during layout, and
            // WordMesh receives the per-space increment.
            if (ha == GLUHorizontalAlignment.justify || ha == GLUHorizontalAlignment.client) {
                wPos += c.spaceCount * separatorIncrement;

                c.rect.x = Mathf.RoundToInt(wPos);
                WordMesh(meshList, c.rect.x, c.rect.y, c.text, c.pos, mh, mVSO, separatorIncrement);

                wPos += c.rect.width;
            } else {
                c.rect.x += Mathf.RoundToInt(separatorIncrement);
                // Non-justified rows pass -1 for the last word and 0 for the others, so a space in
                // the last position of a word is not emitted.
                WordMesh(meshList, c.rect.x, c.rect.y, c.text, c.pos, mh, mVSO, (i == wordList.Count - 1) ? -1 : 0);
            }
        }
    }

    /// <summary>
    /// Rebuilds all meshes and the height from the text. If the default style lacks a font or
    /// mipmap, an error is logged and the method returns before the old meshes are cleared, so the
    /// previous rendering stays.
    /// </summary>
    protected override void RefreshLayeredControl() {
        if (defaultTextStyle.font == null) {
            Debug.LogError("Unable to get font: " + defaultTextStyle.fontName);
            return;
        }

        if (defaultTextStyle.mipmap == null) {
            Debug.LogError("Unable to get font mimpap for size: " + defaultTextStyle.fontSize);
            return;
        }

        base.RefreshLayeredControl();

        meshList.Clear();

        // Empty text leaves no meshes and a height of 0.
        if (_text.Empty()) {
            _height = 0;
            return;
        }

        GLUString errorString = new GLUString();

        GLUString t = new GLUString();
        // Starts true so the first word is treated as the start of a line.
        bool newLine = true;

        GLUHorizontalAlignment ha = textAlignment;

        List<GLUWord> wordList = new List<GLUWord>();

        // Both style walks restart at the first character on every refresh.
        currentStyle = null;
        currentStyleForSizeCalculation = null;

        int localPos = 0;
        int lineWidth = 0;

        int globalPosX = 0;
        int globalPosY = 0;

        float lineWidthWithoutSpaces = 0;
        int spaceCount = 0;

        bool firstWord = true;

        while (localPos < text.Length) {
            GLUTextStyle ts = currentStyleForSizeCalculation;

            GLUWord w = GetWord(ref localPos, ref newLine, text, clientWidth);

            // The first word of each line sets the starting row height mh and is passed to LTrim
            // with the style in effect before it was read.
            if (firstWord && w != null) {
                lineWidthWithoutSpaces = w.rect.width;
                w.LTrim(ts);
                mh = w.rect.height;
                firstWord = false;
            }

            // A word that is just a newline character marks the next word as the first of a line.
            if (w != null)
                if (w.text.Length == 1)
                    if (w.text[0].character == GLU.newLineChar)
                        firstWord = true;

            if (w == null) {
                Debug.LogWarning("GLUDecoratedLabel.GenerateMeshes: error getting word: text = " + text + ", width = " + width + ", height = " + height);
                return;
            }

            if (!w.text.Empty()) {
                bool overFlow = (lineWidth + w.rect.width) > clientWidth;

                // A word that does not fit ends the current row. The row so far is emitted with
                // justification, y moves down by that row's height, and the new row starts with
                // this word's height.
                if (overFlow) {
                    w.LTrim(ts);

                    if (wordList.Count > 0) {
                        GenerateRow(wordList, spaceCount, lineWidth);
                        wordList.Clear();
                    }
                    mVSO = 0;
                    lineWidth = 0;
                    globalPosY += mh;
                    mh = w.rect.height;
                    spaceCount = 0;
                }

                w.rect.x = globalPosX + lineWidth;
                w.rect.y = globalPosY;

                wordList.Add(w);

                spaceCount += w.spaceCount;

                lineWidth += w.rect.width;

                // A line break emits the row without justification and resets the row height to 0,
                // so measuring the next word sets it again.
                if (newLine) {
                    if (wordList.Count > 0) {
                        GenerateRow(wordList, spaceCount, lineWidth, true);
                        wordList.Clear();
                    }

                    mVSO = 0;
                    lineWidth = 0;
                    globalPosY += mh;
                    mh = 0;
                    spaceCount = 0;
                }
            } else {
                // An empty word with text left and no line break means not even one character fits
                // the client width, so layout stops with an error.
                if ((localPos < text.Length && !newLine)) {
                    Debug.LogError(name + ": Width (" + width + ") is too small - no symbol can fit, i =  "
                        + localPos + ", s = " + errorString);
                    return;
                }
            }
        }

        // The last row is emitted without justification, like a row ended by a line break.
        if (wordList.Count > 0) {
            GenerateRow(wordList, spaceCount, lineWidth, true);
            wordList.Clear();
        }

        globalPosY += mh;

        // When every row had zero height, one char height of the last emitting style is used
        // instead.
        if (globalPosY == 0) globalPosY = currentStyle.charHeight;

        // The control height is the text height plus top and bottom padding. For example, three
        // rows of 16 with padding 4 on each side give 56.
        _height = globalPosY + (int)padding.bottom + (int)padding.top;
        bounds.height = (int)_height;

        NeedRepaint();

        // Outside play mode, the selection outline mesh is regenerated to match the new size.
        if (!Application.isPlaying)
            GenerateSelectedMesh(selectionMeshOutlineValue, new GLUColor(1, 1));
    }

    public override string ToString() {
        return text.ToString();
    }

    /// <summary>
    /// Releases the text and meshes and drops the style references before the base cleanup runs.
    /// </summary>
    protected override void Destroy() {
        GLUString.Destroy(_text);
        _text = null;

        meshList.Destroy();
        meshList = null;

        currentStyle = null;
        currentStyleForSizeCalculation = null;

        base.Destroy();
    }

    /// <summary>
    /// Writes the text as a child element and always writes the default style, which reading
    /// defaultTextStyle creates if none is set. Alignment is written only when it is not left, the
    /// field's initial value.
    /// </summary>
    public override XmlNode SerializeToNode(XmlDocument doc, string nodeName = "") {
        XmlNode node = base.SerializeToNode(doc, nodeName);

        node.AppendChild(doc.CreateNode(XmlNodeType.Element, "text", "")).InnerText = text.ToString();

        if (textAlignment != GLUHorizontalAlignment.left)
            node.Attributes.Append(doc.CreateAttribute("textAlignment")).Value = textAlignment.ToString();

        node.Attributes.Append(doc.CreateAttribute("defaultTextStyle")).Value = defaultTextStyle.ToString();

        return node;
    }

    /// <summary>
    /// The text element goes straight into the field without a refresh, while style and alignment
    /// go through their setters and may refresh. Enum.Parse throws ArgumentException on an unknown
    /// alignment name.
    /// </summary>
    public override void Parse(XmlNode n) {
        base.Parse(n);

        XmlNode node = n["text"];

        if (node != null) _text = (GLUString)node.InnerText;

        XmlAttribute attr;

        attr = n.Attributes["defaultTextStyle"];
        if (attr != null) defaultTextStyle = (GLUTextStyle)attr.Value;

        attr = n.Attributes["textAlignment"];
        if (attr != null) textAlignment = (GLUHorizontalAlignment)Enum.Parse(typeof(GLUHorizontalAlignment), attr.Value);
    }

    public static GLUDecoratedLabel CreateDefault(GLUObject parent, string name, GLUNumber x, GLUNumber y) {
        // The default label is 100 by 24, visible, and shows its own name as its text.
        return new GLUDecoratedLabel(parent, name, x, y, new GLUNumber(100), new GLUNumber(24), true, name, "decoratedLabel");
    }
}
