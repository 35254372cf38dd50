/*
 * Describes the default look of a form and checks whether a given form instance still matches it.
 * CreateDefault registers a "form_null" style and a "form" style on the default sheet, stacks
 * three layers (background image, title image, title text), and then creates and registers a 16x16
 * close button style. Both title layers get their height from titleHeight. The title image shares
 * the cached animation set from titleSet. CheckObject compares the title height, the close button
 * offsets and the close button style against a GLUForm.
 */
using UnityEngine;

[GLUStyle(typeof(GLUForm))]
public class GLUFormStyle : GLULayeredControlStyle {
	
	#region Variables section.
	/// <summary>
	/// CheckObject reads closeButtonStyle.style without a null test, so this link must be assigned,
	/// as CreateDefault does, before any form is checked.
	/// </summary>
	public GLUStyleLink closeButtonStyle;
	/// <summary>
	/// CreateDefault copies this value into new GLUNumber objects for the title layers, so changing
	/// it later does not resize layers that were already built.
	/// </summary>
	public int titleHeight = 24;
	public bool showCloseButton = true;
	public bool hasTitleBar = true;
	public int closeButtonXOffset = 20;
	public int closeButtonYOffset = 4;
	#endregion Variables section.
	#region Constructor section.
	public GLUFormStyle() : base() { }
	#endregion Constructor section.
	
	#region Methods section.
	public override bool CheckObject (object obj, bool callInherited) {
		bool r = true;
		// When callInherited is false the base check is skipped and r starts as true.
		if (callInherited) r = base.CheckObject (obj, callInherited);
		// A non-form object fails here even if the base check passed, and it falls through to the
		// final return false.
		if (r) if (obj is GLUForm) {
			GLUForm f = obj as GLUForm;
			r = (this.titleHeight == f.titleHeight);
			// This also validates the form's internal close button against the linked button
			// style, including that style's inherited checks.
			if (!r) { GLUDebug.Log("r = false"); } r = r && this.closeButtonStyle.style.CheckObject(f.internalCloseButton, true);
			if (!r) { GLUDebug.Log("r = false"); return false; } r = r && (this.closeButtonXOffset == f.closeButtonXOffset);
			if (!r) { GLUDebug.Log("r = false"); return false; } r = r && (this.closeButtonYOffset == f.closeButtonYOffset);
			if (!r) { GLUDebug.Log("r = false"); return false; }
			// This recomputes every comparison, so the result is the conjunction of all four
			// checks.
			return (this.titleHeight == f.titleHeight) &&
				   this.closeButtonStyle.style.CheckObject(f.internalCloseButton, true) &&
				   (this.closeButtonXOffset == f.closeButtonXOffset) &&
				   (this.closeButtonYOffset == f.closeButtonYOffset);
		}
		return false;
	}
	#endregion Methods section.
	
	#region Static section.
	public static GLUFormStyle CreateDefault() {
		// The "form_null" style is registered first, with default field values and no layers.
		GLUFormStyle style0 = new GLUFormStyle(); style0.name = "form_null";
		GLUStyleSheet.defaultSheet.AddStyle(style0);
		GLUFormStyle style = new GLUFormStyle(); style.name = "form";
		style.padding = new GLUPadding(6, 6, 6, 6);
		style.titleHeight = 24;

			GLUInternalImageStyle image = new GLUInternalImageStyle(GLUStyleSheet.defaultSheet, style.name + "_background");
			image.padding = GLUPadding.zero; image.objectName = "background"; image.rotation = GLURotation.ccw0;
			image.alignment = GLUHorizontalAlignment.client; image.verticalAlignment = GLUVerticalAlignment.client;
			image.material = new GLUMaterial("GLU/GLU Image Shader", @"GLU/Controls/Textures/Forms/background", new GLUColor(1));
			image.borders = new GLUBorders(8, 8, 32, 8);
		// Layers are added in order background, active title, text, which is the order they stack
		// in layerStyles.
		style.layerStyles.Add(image as GLUStyle);

			image = new GLUInternalImageStyle(GLUStyleSheet.defaultSheet, style.name + "_activeTitle");
			image.objectName = "activeTitle"; image.rotation = GLURotation.ccw0;
			image.alignment = GLUHorizontalAlignment.client; image.verticalAlignment = GLUVerticalAlignment.top;
			// For titleHeight 24 this gives a 24-unit strip aligned to the top and stretched
			// across the form's width.
			image.height = new GLUNumber(style.titleHeight);
			image.material = new GLUMaterial("GLU/GLU Image Shader", @"GLU/Controls/Textures/Forms/title_active", new GLUColor(1));
			image.borders = new GLUBorders(8, 8, 0, 0);
			image.animationSet = titleSet;
		style.layerStyles.Add(image as GLUStyle);
		
			GLUInternalTextStyle text = new GLUInternalTextStyle(GLUStyleSheet.defaultSheet, style.name + "_text");
			text.objectName = "text"; text.textStyle = new GLUTextStyle("arial", 14, FontStyle.Bold, new GLUColor(1), false);
			text.alignment = GLUHorizontalAlignment.client; text.verticalAlignment = GLUVerticalAlignment.top;
			text.textAlignment = GLUHorizontalAlignment.left; text.textVerticalAlignment = GLUVerticalAlignment.middle;
			text.height = new GLUNumber(style.titleHeight); text.padding = new GLUPadding(8, 8, 2, 2);
			text.material = new GLUMaterial("GLU/GLU Text Shader", null, new GLUColor(1));
		style.layerStyles.Add(text as GLUStyle);

		// This runs only after all three layers are in layerStyles.
		style.AddLayerStylesToSheet(GLUStyleSheet.defaultSheet);

			GLUButtonStyle styleCloseButton = new GLUButtonStyle(GLUStyleSheet.defaultSheet, "form_closeButton",
																 new GLUNumber(16), new GLUNumber(16),
																 "GLU/Controls/Textures/Forms/closebutton_normal",
																 "GLU/Controls/Textures/Forms/closebutton_hover",
																 "GLU/Controls/Textures/Forms/closebutton_pressed", new GLUBorders(0), new GLUPadding(0));
			// The same button style object is both linked here and registered on the sheet.
			style.closeButtonStyle = styleCloseButton;
			GLUStyleSheet.defaultSheet.AddStyle(styleCloseButton);
		styleCloseButton.AddLayerStylesToSheet(GLUStyleSheet.defaultSheet);
		return style;
	}
	/// <summary>
	/// The cache is null until titleSet is first read, and that instance is then shared by every
	/// style that uses it.
	/// </summary>
	private static GLUAnimationSet _titleSet = null;
	//! Create an animation set by default.
	public static GLUAnimationSet titleSet { get {
	// Moving from focused to start|focused plays visShow, moving from focused to start plays
	// visHide, and index 0 also maps to visHide.
	if (_titleSet == null) { _titleSet = new GLUAnimationSet(new GLUAnimation[] { 
		new GLUAnimation(GLUAnimationSet.CreateIndex(GLUControlState.focused, GLUControlState.start | GLUControlState.focused), visShow),
		new GLUAnimation(GLUAnimationSet.CreateIndex(GLUControlState.focused, GLUControlState.start), visHide),
		new GLUAnimation(0, visHide),
		}); }
		return _titleSet;
	} }
	#endregion Static section.
}
