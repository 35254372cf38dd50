using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Style of a layered control: the styles of its layers, in drawing order, and the rotation of its
/// image layers. Also builds the usual state layers of a button-like control and the shared
/// animations they use (show/hide, pressed, hovered fade, colour transitions).
/// </summary>
public class GLULayeredControlStyle : GLUControlStyle
{
	[XmlAttribute("rotation")]
	[GLUInspectableMember(GLUMemberGroup.Appearance)]
	public GLURotation rotation = GLURotation.reserved;

	[GLUInspectableMember(GLUMemberGroup.Appearance)]
	public List<GLUStyleLink> layerStyles = new List<GLUStyleLink>();

	public GLULayeredControlStyle()
	{
	}

	public GLULayeredControlStyle(GLUStyleSheet sheet, string name) : base(sheet, name)
	{
	}

	/// <summary>
	/// Builds the image layers "normal", "hovered" and "pressed" from three textures (an empty
	/// path leaves that layer out) and a "text" layer when a text style is given. The hovered
	/// layer fades in and out at fadeInSpeed and fadeOutSpeed; the pressed layer shows while the
	/// left button is down (pressedAnimations).
	/// </summary>
	public GLULayeredControlStyle(GLUStyleSheet sheet, string name, GLUNumber width, GLUNumber height,
		string normal, string hover, string pressed, GLUBorders borders, GLUPadding padding, GLUAnchors anchors,
		GLUAnimationSet pressedAnimations, GLURotation rotation, GLUTextStyle textStyle, GLUHorizontalAlignment textAlign,
		float fadeInSpeed, float fadeOutSpeed)
		: base(sheet, name)
	{
		this.width = width;
		this.height = height;
		this.padding = padding;
		this.anchors = anchors;
		this.rotation = rotation;
		if (!string.IsNullOrEmpty(normal))
			layerStyles.Add(ImageLayer(sheet, name, "normal", normal, borders, rotation, true, null));
		if (!string.IsNullOrEmpty(hover))
			layerStyles.Add(ImageLayer(sheet, name, "hovered", hover, borders, rotation, false, GetHoveredSet(fadeInSpeed, fadeOutSpeed, new GLUColor(1f, 1f))));
		if (!string.IsNullOrEmpty(pressed))
			layerStyles.Add(ImageLayer(sheet, name, "pressed", pressed, borders, rotation, false, pressedAnimations));
		if (textStyle != null)
		{
			GLUInternalTextStyle text = new GLUInternalTextStyle(sheet, name + "_text");
			text.objectName = "text";
			text.textStyle = textStyle;
			text.alignment = GLUHorizontalAlignment.client;
			text.verticalAlignment = GLUVerticalAlignment.client;
			text.textAlignment = textAlign;
			text.textVerticalAlignment = GLUVerticalAlignment.middle;
			text.material = new GLUMaterial("GLU/GLU Text Shader", null, textStyle.textColor);
			text.animationSet = null;
			layerStyles.Add(text);
		}
	}

	private static GLUInternalImageStyle ImageLayer(GLUStyleSheet sheet, string name, string objectName, string texture, GLUBorders borders,
		GLURotation rotation, bool visible, GLUAnimationSet animationSet)
	{
		GLUInternalImageStyle image = new GLUInternalImageStyle(sheet, name + "_" + objectName);
		image.objectName = objectName;
		image.alignment = GLUHorizontalAlignment.client;
		image.verticalAlignment = GLUVerticalAlignment.client;
		image.rotation = rotation;
		image.borders = borders;
		image.visible = visible;
		image.material = new GLUMaterial("GLU/GLU Image Shader", texture, new GLUColor(1f, 1f));
		image.animationSet = animationSet;
		return image;
	}

	/// <summary>
	/// Registers the layer styles in a sheet, so they can be found by name.
	/// </summary>
	public void AddLayerStylesToSheet(GLUStyleSheet sheet)
	{
		foreach (GLUStyleLink l in layerStyles)
			if (l != null && l.style != null) sheet.AddStyle(l.style);
	}

	/// <summary>
	/// A layered control matches when each of its layers matches the layer style in the same
	/// place.
	/// </summary>
	public override bool CheckObject(object obj, bool callInherited)
	{
		bool r = true;
		if (callInherited) r = base.CheckObject(obj, callInherited);
		if (!r) return false;
		if (obj is GLULayeredControl)
		{
			GLULayeredControl c = obj as GLULayeredControl;
			List<GLUStyle> styles = new List<GLUStyle>();
			foreach (GLUStyleLink l in layerStyles)
				if (l != null && l.style is GLUInternalGraphicStyle) styles.Add(l.style);
			if (!C(styles.Count == c.layers.Count)) return false;
			for (int i = 0; i < styles.Count; i++)
				if (!C(styles[i].CheckObject(c.layers[i], true))) return false;
		}
		return true;
	}

	#region Shared animations

	private static GLUKeySequence Visibility(bool value, float time)
	{
		return new GLUVisibilitySequence(WrapMode.ClampForever, WrapMode.ClampForever, 0, new GLUKey<bool>(time, value));
	}

	private static GLUKeySequence _visHide = null;
	/// <summary>
	/// Hides the object at once.
	/// </summary>
	public static GLUKeySequence visHide
	{
		get
		{
			if (_visHide == null) _visHide = Visibility(false, 0);
			return _visHide;
		}
	}

	private static GLUKeySequence _visShow = null;
	/// <summary>
	/// Shows the object at once.
	/// </summary>
	public static GLUKeySequence visShow
	{
		get
		{
			if (_visShow == null) _visShow = Visibility(true, 0);
			return _visShow;
		}
	}

	private static GLUAnimationSet _pressedSet = null;
	/// <summary>
	/// For the "pressed" layer: shown while the left input button is down, hidden otherwise.
	/// </summary>
	public static GLUAnimationSet pressedSet
	{
		get
		{
			if (_pressedSet == null)
				_pressedSet = new GLUAnimationSet(
					new GLUAnimation(GLUAnimationSet.CreateIndex(GLUControlState.leftInputButtonPressed, GLUControlState.start | GLUControlState.leftInputButtonPressed), visShow),
					new GLUAnimation(GLUAnimationSet.CreateIndex(GLUControlState.leftInputButtonPressed, GLUControlState.start), visHide),
					new GLUAnimation(0, visHide));
			return _pressedSet;
		}
	}

	/// <summary>
	/// Moves the material colour of the object to color, at speed (colour units a second; 0 is
	/// at once).
	/// </summary>
	public static GLUKeySequence GetColorTransition(GLUColor color, float speed)
	{
		return new GLUColorSequence(WrapMode.ClampForever, WrapMode.ClampForever, speed, new GLUKey<Vector4>(0, new Vector4(color.r, color.g, color.b, color.a)));
	}

	/// <summary>
	/// For a "hovered" layer: while the control is hovered the layer shows and fades in to color
	/// at fadeInSpeed; when the hover ends it fades out at fadeOutSpeed and then hides. It starts
	/// hidden and transparent.
	/// </summary>
	public static GLUAnimationSet GetHoveredSet(float fadeInSpeed, float fadeOutSpeed, GLUColor color)
	{
		GLUColor clear = new GLUColor(color.r, color.g, color.b, 0f);
		float fadeOut = fadeOutSpeed > 0 ? 1f / fadeOutSpeed : 0f;
		GLUVisibilitySequence hideAfterFade = new GLUVisibilitySequence(WrapMode.ClampForever, WrapMode.ClampForever, 0,
			new GLUKey<bool>(0, true), new GLUKey<bool>(fadeOut, true), new GLUKey<bool>(fadeOut + 0.001f, false));
		return new GLUAnimationSet(
			new GLUAnimation(GLUAnimationSet.CreateIndex(GLUControlState.hovered, GLUControlState.start | GLUControlState.hovered),
				visShow, GetColorTransition(color, fadeInSpeed)),
			new GLUAnimation(GLUAnimationSet.CreateIndex(GLUControlState.hovered, GLUControlState.start),
				GetColorTransition(clear, fadeOutSpeed), hideAfterFade),
			new GLUAnimation(0, visHide, GetColorTransition(clear, 0)));
	}

	#endregion
}
