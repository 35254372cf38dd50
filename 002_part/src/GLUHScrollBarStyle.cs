/*
 * Builds the default horizontal scroll bar style. CreateDefault names it, sets its 16-pixel height
 * and fills its four part styles through Part. Part makes each part a 16 by 16 button style from
 * one texture base name and registers it, with its layer styles, in the default sheet.
 * CreateObject gives a horizontal scroll bar bound to this style.
 */
using System;
using UnityEngine;

/// <summary>
/// Style of a horizontal scroll bar: the mirror of GLUVScrollBarStyle, with left and right
/// buttons, 16 pixels high.
/// </summary>
[GLUStyle(new Type[] {typeof(GLUHScrollBar)})]
public class GLUHScrollBarStyle : GLUScrollBarStyle
{
    public GLUHScrollBarStyle()
        : base()
    {
    }

    public override object CreateObject()
    {
        return new GLUHScrollBar() { style = this };
    }

    // One base name yields three texture paths by suffix: "leftButton" gives "leftButton_normal",
    // "leftButton_hover" and "leftButton_pressed" under the scroll bar texture folder.
    private static GLUStyleLink Part(string name, string texture, int borders)
    {
        GLUButtonStyle s = new GLUButtonStyle(GLUStyleSheet.defaultSheet, name, 16, 16,
            "GLU/Controls/Textures/ScrollBar/" + texture + "_normal",
            "GLU/Controls/Textures/ScrollBar/" + texture + "_hover",
            "GLU/Controls/Textures/ScrollBar/" + texture + "_pressed",
            new GLUBorders(borders),
            new GLUPadding(0),
            GLURotation.reserved,
            null,
            GLUHorizontalAlignment.center,
            9, 3);
        // Registration happens inside each Part call, so every CreateDefault call passes its four
        // part styles to the default sheet again.
        GLUStyleSheet.defaultSheet.AddStyle(s);
        s.AddLayerStylesToSheet(GLUStyleSheet.defaultSheet);
        return s;
    }

    public static GLUHScrollBarStyle CreateDefault()
    {
        GLUHScrollBarStyle c = new GLUHScrollBarStyle();
        c.name = "horScrollBar";
        c.height = 16;
        c.decreaseButtonStyle = Part("hScrollBar_decreaseButtonStyle", "leftButton", 0);
        c.increaseButtonStyle = Part("hScrollBar_increaseButtonStyle", "rightButton", 0);
        c.trackStyle = Part("hScrollBar_trackStyle", "hTrack", 5);
        c.thumbnailStyle = Part("hScrollBar_thumbnailStyle", "hThumbnail", 5);
        return c;
    }
}
