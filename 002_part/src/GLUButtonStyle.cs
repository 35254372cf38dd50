/*
 * Describes how a GLUButton looks and behaves as a layered control style. Its layers are read back
 * by scanning layerStyles, casting each link through GLUStyle to GLUInternalGraphicStyle.
 * CreateObject builds a button bound to this style. CheckObject accepts a button only when its
 * toggle flag equals the style's. CreateDefault builds the "button" style on the default sheet and
 * then registers its layer styles there.
 */
using System.Xml.Serialization;
using UnityEngine;

[GLUStyle(typeof(GLUButton))]
public class GLUButtonStyle : GLULayeredControlStyle
{
    /// <summary>
    /// Serialized as the XML attribute "toggle". CheckObject requires a GLUButton's toggle to equal
    /// this value.
    /// </summary>
    [XmlAttribute("toggle")]
    public bool toggle = false;
    [XmlAttribute("pressed")]
    public bool pressed = false;
    /// <summary>
    /// Not serialized because it is derived from the layers. It returns the text style of the first
    /// layer that is a GLUInternalTextStyle, or null when no such layer exists.
    /// </summary>
    [XmlIgnore]
    public GLUTextStyle textStyle
    {
        get
        {
            GLUInternalGraphicStyle t;
            foreach (GLUStyleLink l in layerStyles)
            {
                // If a layer resolves to a type other than GLUInternalGraphicStyle, this cast
                // throws.
                t = (GLUInternalGraphicStyle)(GLUStyle)l;
                if (t is GLUInternalTextStyle)
                    return (t as GLUInternalTextStyle).textStyle;
            }
            return null;
        }
    }
    public override object CreateObject()
    {
        // The object initializer binds this style to the new button after its constructor runs.
        return new GLUButton() { style = this };
    }
    public GLUButtonStyle() { }
    public GLUButtonStyle(GLUStyleSheet sheet, string name) : base(sheet, name) { }
    /// <summary>
    /// The anchors are fixed to GLUAnchors(true, false, true, false) rather than taken from a
    /// parameter. Every other argument passes straight to the layered base.
    /// </summary>
    public GLUButtonStyle(GLUStyleSheet sheet, string name, GLUNumber width, GLUNumber height, string normal, string hover, string pressed, GLUBorders borders, GLUPadding padding,
        GLURotation rotation = GLURotation.reserved, GLUTextStyle textStyle = null, GLUHorizontalAlignment textAlign = GLUHorizontalAlignment.center,
        float fadeInSpeed = 9f, float fadeOutSpeed = 3f) : base(sheet, name, width, height, normal, hover, pressed, borders, padding, new GLUAnchors(true, false, true, false), pressedSet,
        rotation, textStyle, textAlign, fadeInSpeed, fadeOutSpeed) { }
    /// <summary>
    /// A linear search that returns the first layer whose objectName matches, or null.
    /// GLUCheckBoxStyle uses it to adjust layers the base constructor created.
    /// </summary>
    public GLUInternalGraphicStyle GetLayerStyle(string objectName)
    {
        GLUInternalGraphicStyle t;
        foreach (GLUStyleLink l in layerStyles)
        {
            t = (GLUInternalGraphicStyle)(GLUStyle)l;
            if (t.objectName == objectName)
                return t;
        }
        return null;
    }
    /// <summary>
    /// When callInherited is set, the base check runs first, and a failure there returns false.
    /// After that, a GLUButton passes only on a matching toggle, and any other object passes only
    /// if it implements IGLUControlsList.
    /// </summary>
    public override bool CheckObject(object obj, bool callInherited)
    {
        bool r = true;
        if (callInherited)
            r = base.CheckObject(obj, callInherited);
        if (r)
            if (obj is GLUButton)
            {
                GLUButton obj2 = obj as GLUButton;
                r = toggle == obj2.toggle;
                // The mismatch is logged only when GLU.debug is set. The result returned is the
                // same comparison either way.
                if (!r)
                    if (GLU.debug)
                        GLUDebug.Log("r == false");
                return toggle == obj2.toggle;
            }
            else
                return obj is IGLUControlsList;
        else return false;
    }

    public static GLUButtonStyle CreateDefault()
    {
        GLUButtonStyle style = new GLUButtonStyle(GLUStyleSheet.defaultSheet, "button", new GLUNumber(0, false, 1), new GLUNumber(0, false, 1),
            "GLU/Controls/Textures/Buttons/button_normal",
            "GLU/Controls/Textures/Buttons/button_hover",
            "GLU/Controls/Textures/Buttons/button_pressed",
            new GLUBorders(5), new GLUPadding(5),
            GLURotation.ccw0,
            new GLUTextStyle("arial", 12, FontStyle.Bold, new GLUColor(1, 1, 1, 1), false),
            GLUHorizontalAlignment.center, 9f, 3f);
        // Registration follows construction because the layers exist only once the constructor has
        // run.
        style.AddLayerStylesToSheet(GLUStyleSheet.defaultSheet);
        return style;
    }
}
