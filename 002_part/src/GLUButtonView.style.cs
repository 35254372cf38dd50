/*
 * Defines the style that GLUButton controls use, with constructors that pass everything to the
 * base button style. CreateDefault builds a "buttonView" style on the default sheet from three
 * stacked layers: a glyph image, a hover overlay and a text label. Each layer fills the control's
 * client area. It adds them in order and then registers them with the sheet.
 */
using UnityEngine;

[GLUStyle(typeof(GLUButton))]
public class GLUButtonViewStyle : GLUButtonStyle
{
    #region Initialization

    public GLUButtonViewStyle() { }

    public GLUButtonViewStyle(GLUStyleSheet sheet, string name)
        : base(sheet, name) { }

    public GLUButtonViewStyle(GLUStyleSheet sheet, string name,
        GLUNumber width, GLUNumber height,
        string normal, string hover, string pressed,
        GLUBorders borders, GLUPadding padding, GLURotation rotation = GLURotation.reserved,
        GLUTextStyle textStyle = null, GLUHorizontalAlignment textAlign = GLUHorizontalAlignment.center,
        float fadeInSpeed = 9f, float fadeOutSpeed = 3f)
        : base(sheet, name, width, height, normal, hover, pressed, borders, padding, rotation, textStyle, textAlign,
            fadeInSpeed, fadeOutSpeed)
    {
    }

    public static new GLUButtonViewStyle CreateDefault()
    {
        GLUButtonViewStyle result = new GLUButtonViewStyle(GLUStyleSheet.defaultSheet, "buttonView");

        var imageStyle = new GLUInternalImageStyle(GLUStyleSheet.defaultSheet, "listItem_glyph");
        imageStyle.objectName = "glyph";
        imageStyle.alignment = GLUHorizontalAlignment.client;
        imageStyle.verticalAlignment = GLUVerticalAlignment.client;
        // If the shader material cannot be built, the error is logged with the terminal value and
        // the glyph layer keeps whatever material it already had, so the default style is still
        // returned.
        try
        {
            imageStyle.material = new GLUMaterial("GLU/GLU Image Shader", null, new GLUColor(1f, 1f));
        }
        catch
        {
            GLUDebug.LogError("GLU.terminal = " + GLU.terminal);
        }
        imageStyle.borders = GLUBorders.zero;
        // Both animations are keyed on the left-button-pressed state. The first shifts the glyph
        // colour to 0.75 at speed 100, an almost instant press, and the second returns it to 1 at
        // speed 10, a slower release.
        imageStyle.animationSet = new GLUAnimationSet(new GLUAnimation[] {
			new GLUAnimation(
				GLUAnimationSet.CreateIndex(GLUControlState.leftInputButtonPressed, GLUControlState.start | GLUControlState.leftInputButtonPressed),
				new[] { GLULayeredControlStyle.GetColorTransition(new GLUColor(0.75f, 1f), 100f) }
			),
			new GLUAnimation(
				GLUAnimationSet.CreateIndex(GLUControlState.leftInputButtonPressed, GLUControlState.start),
				new[] { GLULayeredControlStyle.GetColorTransition(new GLUColor(1f, 1f), 10f) }
			)
		});
        result.layerStyles.Add(imageStyle);

        imageStyle = new GLUInternalImageStyle(GLUStyleSheet.defaultSheet, "buttonView_hovered");
        imageStyle.objectName = "hovered";
        imageStyle.borders = new GLUBorders(6);
        imageStyle.alignment = GLUHorizontalAlignment.client;
        imageStyle.verticalAlignment = GLUVerticalAlignment.client;
        // The overlay tints at a quarter alpha and uses fade speeds 9 and 3, matching the
        // constructor's default fade-in and fade-out speeds.
        imageStyle.material = new GLUMaterial("GLU/GLU Image Shader", null, new GLUColor(1f, 0.25f));
        imageStyle.animationSet = GLULayeredControlStyle.GetHoveredSet(9f, 3f, new GLUColor(1f, 0.25f));
        // Starts hidden; only its hover animation set brings the overlay into view.
        imageStyle.visible = false;
        result.layerStyles.Add(imageStyle);

        var text = new GLUInternalTextStyle(GLUStyleSheet.defaultSheet, "buttonView_text");
        text.objectName = "text";
        text.textStyle = new GLUTextStyle((GLUFont)"arial", 12, FontStyle.Bold, new GLUColor(1f, 1f), false);
        text.alignment = GLUHorizontalAlignment.client;
        text.verticalAlignment = GLUVerticalAlignment.client;
        text.textAlignment = GLUHorizontalAlignment.center;
        text.textVerticalAlignment = GLUVerticalAlignment.bottom;
        text.material = new GLUMaterial("GLU/GLU Text Shader", null, new GLUColor(0.33f, 1f));
        text.animationSet = null;
        result.layerStyles.Add(text);

        // Must run after every layer is added, so that all three layer styles reach the default
        // sheet.
        result.AddLayerStylesToSheet(GLUStyleSheet.defaultSheet);

        return result;
    }

    #endregion
}
