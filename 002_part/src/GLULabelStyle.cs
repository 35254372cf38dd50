/*
 * Label style made of a single text layer, carrying the label's padding, font and text alignment;
 * CreateDefault builds the stock label style and registers its layer on the default sheet.
 */
using System.Xml.Serialization;
using UnityEngine;

[GLUStyle(typeof(GLULabel))]
public class GLULabelStyle : GLULayeredControlStyle
{
    public GLULabelStyle() { }

    public GLULabelStyle(GLUStyleSheet sheet, string name, GLUPadding padding, GLUTextStyle textStyle,
        GLUHorizontalAlignment textAlignment = GLUHorizontalAlignment.left, GLUVerticalAlignment textVerticalAlignment = GLUVerticalAlignment.middle) : base(sheet, name)
    {
        this.name = name;
        this.padding = padding;
        // The text layer is named after the style plus "_text" and targets the child object
        // "text"; it uses client alignment on both axes, while textAlignment and
        // textVerticalAlignment place the text inside it.
        this.layerStyles.Add(new GLUInternalTextStyle(GLUStyleSheet.defaultSheet, name + "_text")
        {
            objectName = "text",
            textStyle = textStyle,
            alignment = GLUHorizontalAlignment.client,
            verticalAlignment = GLUVerticalAlignment.client,
            textAlignment = textAlignment,
            textVerticalAlignment = textVerticalAlignment,
            material = new GLUMaterial("GLU/GLU Text Shader", null, new GLUColor(0, 1)),
            animationSet = null,
        });
    }

    public static GLULabelStyle CreateDefault()
    {
        GLULabelStyle sheet = new GLULabelStyle(GLUStyleSheet.defaultSheet, "label", new GLUPadding(4), new GLUTextStyle("arial", 12, FontStyle.Bold, new GLUColor(0, 1), false));

        // Only the text layer is added to the sheet here; the label style itself goes back to the
        // caller.
        sheet.AddLayerStylesToSheet(GLUStyleSheet.defaultSheet);

        return sheet;
    }
}
