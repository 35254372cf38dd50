/*
 * Styles a GLUCheckBox as a button whose box images sit top-left at a given size, with the text
 * layer placed beside them. The constructor lets the button base build its layers with zero-valued
 * overall width and height. It then looks up each layer by object name and resizes or realigns it.
 * CreateDefault sets toggle, which the inherited CheckObject compares with the object's toggle
 * flag.
 */
using System.Xml.Serialization;
using UnityEngine;

[GLUStyle(typeof(GLUCheckBox))]
public class GLUCheckBoxStyle : GLUButtonStyle
{
    public GLUCheckBoxStyle() { }
    public GLUCheckBoxStyle(GLUStyleSheet sheet, string name, GLUNumber width, GLUNumber height, string normal, string hover, string pressed, GLUBorders borders, GLUPadding padding,
        GLURotation rotation = GLURotation.reserved, GLUTextStyle textStyle = null, GLUHorizontalAlignment textAlign = GLUHorizontalAlignment.center, float fadeSpeed = 3f) : base(sheet, name,
        new GLUNumber(0, false, 1), new GLUNumber(0, false, 1), normal, hover, pressed, borders, padding, rotation, textStyle, GLUHorizontalAlignment.right, fadeSpeed, 3f)
    {
        // The normal, hovered and pressed image layers each take the caller's width and height and
        // are pinned left and top. A layer that is missing is skipped, so a style built with fewer
        // images still constructs.
        GLUInternalGraphicStyle style = GetLayerStyle("normal");
        if (style != null)
        {
            style.width = width;
            style.height = height;
            style.alignment = GLUHorizontalAlignment.left;
            style.verticalAlignment = GLUVerticalAlignment.top;
        }
        style = GetLayerStyle("hovered");
        if (style != null)
        {
            style.width = width;
            style.height = height;
            style.alignment = GLUHorizontalAlignment.left;
            style.verticalAlignment = GLUVerticalAlignment.top;
        }
        style = GetLayerStyle("pressed");
        if (style != null)
        {
            style.width = width;
            style.height = height;
            style.alignment = GLUHorizontalAlignment.left;
            style.verticalAlignment = GLUVerticalAlignment.top;
        }
        // The text layer's x equals the box width, so it starts just past the box. With
        // CreateDefault's 16-wide box, the text begins at 16. Client alignment on both axes lets
        // it take the remaining area.
        style = GetLayerStyle("text");
        if (style != null)
        {
            style.x = width;
            style.y = new GLUNumber(3, false, 1);
            style.alignment = GLUHorizontalAlignment.client;
            style.verticalAlignment = GLUVerticalAlignment.client;
        }
    }
    public static GLUCheckBoxStyle CreateDefault()
    {
        GLUCheckBoxStyle style = new GLUCheckBoxStyle(GLUStyleSheet.defaultSheet, "checkBox", new GLUNumber(16, false, 1), new GLUNumber(16, false, 1),
            "GLU/Controls/Textures/CheckBox/checkbox_normal",
            "GLU/Controls/Textures/CheckBox/checkbox_hover",
            "GLU/Controls/Textures/CheckBox/checkbox_pressed",
            new GLUBorders(0), new GLUPadding(0),
            GLURotation.ccw0,
            new GLUTextStyle("arial", 12, FontStyle.Normal, new GLUColor(1, 1), false),
            GLUHorizontalAlignment.left, 3f);
        // Toggle is set before the layers are registered, so a GLUCheckBox matches this style only
        // when its own toggle is set.
        style.toggle = true;
        style.AddLayerStylesToSheet(GLUStyleSheet.defaultSheet);
        return style;
    }
}
