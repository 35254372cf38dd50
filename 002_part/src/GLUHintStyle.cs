/*
 * Builds the default look for hints: a background image layer and a black 14-point text layer,
 * each a named style on the default sheet. CreateDefault fills both layer links and registers only
 * the two layer styles, returning the hint style to the caller.
 */
using System;
using UnityEngine;

[GLUStyle(new Type[]
	{
		typeof(GLUHint)
	})]
public class GLUHintStyle : GLUStyle
{
	// Both links are set by CreateDefault to the layer styles it creates.
	public GLUStyleLink backgroundLayer;
	public GLUStyleLink textLayer;
	public GLUHintStyle()
	{
	}
	public GLUHintStyle(GLUStyleSheet sheet, string name)
		: base(sheet, name)
	{
	}
	public static GLUHintStyle CreateDefault()
	{
		GLUHintStyle hintStyle = new GLUHintStyle(GLUStyleSheet.defaultSheet, "hint");
		GLUInternalImageStyle backgroundStyle = new GLUInternalImageStyle(GLUStyleSheet.defaultSheet, "hint_background");
		hintStyle.backgroundLayer = backgroundStyle;
		backgroundStyle.objectName = "background";
		backgroundStyle.borders = new GLUBorders(4);
		// Client alignment on both axes is set the same way for the text layer below.
		backgroundStyle.alignment = GLUHorizontalAlignment.client;
		backgroundStyle.verticalAlignment = GLUVerticalAlignment.client;
		backgroundStyle.material = new GLUMaterial("GLU/GLU Image Shader", ("GLU/Controls/Textures/HintBg"), new GLUColor(1f, 1f));
		backgroundStyle.animationSet = null;
		// The layer is configured before it is added to the sheet.
		GLUStyleSheet.defaultSheet.AddStyle(backgroundStyle);
		GLUInternalTextStyle textLayerStyle = new GLUInternalTextStyle(GLUStyleSheet.defaultSheet, "hint_text");
		hintStyle.textLayer = textLayerStyle;
		textLayerStyle.objectName = "text";
		textLayerStyle.textStyle = new GLUTextStyle(("arial"), 14, FontStyle.Normal, new GLUColor(0f, 0f, 0f, 1f), false);
		textLayerStyle.alignment = GLUHorizontalAlignment.client;
		textLayerStyle.verticalAlignment = GLUVerticalAlignment.client;
		// The null cast selects the texture-taking constructor, so the text layer has no texture.
		textLayerStyle.material = new GLUMaterial("GLU/GLU Text Shader", (GLUTexture)null, new GLUColor(0f, 1f));
		textLayerStyle.animationSet = null;
		GLUStyleSheet.defaultSheet.AddStyle(textLayerStyle);
		return hintStyle;
	}
}
