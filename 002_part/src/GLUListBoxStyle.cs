/*
 * Styles a GLUListBox as a scroll view plus a link to the button style used for each item.
 * CreateDefault first builds and registers a "listItem" button style with a glyph image layer
 * appended. It then builds the "listBox" style that links to it. CheckObject relies on the
 * scroll-view check and adds no list-box-specific test.
 */
using UnityEngine;
using System.Xml.Serialization;


[GLUStyle(typeof(GLUListBox))]
public class GLUListBoxStyle : GLUScrollViewStyle
{
    /// <summary>
    /// An inspectable link limited to GLUButton styles. The constructor assigns a GLUButtonStyle to
    /// it directly, which needs a conversion from style to link.
    /// </summary>
    [GLUInspectableMember(GLUMemberGroup.Behaviour)]
    [GLUStyle(typeof(GLUButton))]
    public GLUStyleLink itemsControlStyle;
    /// <summary>
    /// Returns false when no style sheet is set, before any other test. With callInherited, the
    /// scroll-view check decides. A GLUListBox that passes it is accepted outright, while any other
    /// object is judged on whether it implements IGLUControlsList.
    /// </summary>
    public override bool CheckObject(object obj, bool callInherited)
    {
        if (stylesSheet == null)
        {
            return false;
        }
        bool r;
        if (callInherited)
            r = base.CheckObject(obj, callInherited);
        else
            r = true;
        if (r)
            if (obj is GLUListBox)
            {
                GLUListBox obj2 = obj as GLUListBox;
                r = true;
                return r;
            }
            else
                return C(obj is IGLUControlsList);
        else return false;
    }
    public GLUListBoxStyle() { }
    /// <summary>
    /// Every argument except itemsControlStyle goes to the scroll-view base unchanged.
    /// </summary>
    public GLUListBoxStyle(GLUStyleSheet sheet, string name, GLUNumber width, GLUNumber height, string normal, string hover, string active, GLUBorders borders, GLUPadding padding,
        GLUButtonStyle itemsControlStyle,
        bool showHorScrollBar = true, bool showVertScrollBar = true, bool useSharedRenderTexture = false, string horScrollBarStyle = "horScrollBar", string vertScrollBarStyle = "vertScrollBar",
        GLURotation rotation = GLURotation.reserved, int hScrollBarOffset = 2, int vScrollBarOffset = 2)
        : base(sheet, name, width, height, normal, hover, active, borders, padding,
        showHorScrollBar, showVertScrollBar, useSharedRenderTexture, horScrollBarStyle, vertScrollBarStyle,
        rotation, hScrollBarOffset, vScrollBarOffset)
    {
        this.itemsControlStyle = itemsControlStyle;
    }
    public static GLUListBoxStyle CreateDefault()
    {
        // The item style passes an empty normal image path, so only the hover and selected
        // textures are named.
        GLUButtonStyle itemsControlStyle = new GLUButtonStyle(GLUStyleSheet.defaultSheet, "listItem", new GLUNumber(0, false, 1), new GLUNumber(0, false, 1),
            "",
            "GLU/Controls/Textures/ListBox/listviewitem_hover",
            "GLU/Controls/Textures/ListBox/listviewitem_selected",
            new GLUBorders(6), new GLUPadding(0),
            GLURotation.ccw0,
            new GLUTextStyle("arial", 12, FontStyle.Normal, new GLUColor(0, 0, 0, 1), false),
            GLUHorizontalAlignment.left, 7f, 3f);
        // The 16 by 16 glyph layer is anchored left and centred vertically. It is appended before
        // AddLayerStylesToSheet so that it is registered along with the other item layers.
        itemsControlStyle.layerStyles.Add(new GLUInternalImageStyle(GLUStyleSheet.defaultSheet, "listItem_glyph", new GLUNumber(0, false, 1), new GLUNumber(0, false, 1),
            new GLUNumber(16, false, 1), new GLUNumber(16, false, 1),
            "", new GLUBorders(0), new GLUPadding(0), "glyph", false, new GLUAnchors(true, false, true, false), GLUHorizontalAlignment.left, GLUVerticalAlignment.middle, null));
        // The item style is registered on the sheet under "listItem" before the list box style
        // that links to it is built.
        GLUStyleSheet.defaultSheet.AddStyle(itemsControlStyle);
        itemsControlStyle.AddLayerStylesToSheet(GLUStyleSheet.defaultSheet);
        // The horizontal scroll bar is hidden and the vertical one is shown.
        GLUListBoxStyle style = new GLUListBoxStyle(GLUStyleSheet.defaultSheet, "listBox", new GLUNumber(0, false, 1), new GLUNumber(0, false, 1),
            "GLU/Controls/Textures/ScrollView/normalBg", "GLU/Controls/Textures/ScrollView/hoveredBg", "GLU/Controls/Textures/ScrollView/focusedBg",
            new GLUBorders(6), new GLUPadding(4), itemsControlStyle,
            false, true, false, "horScrollBar", "vertScrollBar", GLURotation.reserved, 2, 2);
        style.AddLayerStylesToSheet(GLUStyleSheet.defaultSheet);
        return style;
    }
}
