using UnityEngine;

/// <summary>
/// A small label drawn on its own, outside any control's layers: a bordered background image
/// and a text over it. The terminal uses it for tooltips (control hints).
/// </summary>
public class GLUInternalLabel : GLUGraphicObject
{
	public GLUInternalImage background = null;
	public GLUInternalText label = null;

	public GLUInternalLabel(GLUNumber x, GLUNumber y, GLUNumber width, GLUNumber height, GLUPadding padding, string text, GLUTextStyle textStyle,
		GLUTexture background, GLUBorders borders, GLURotation rotation, GLUHorizontalAlignment textAlignment, GLUVerticalAlignment textVerticalAlignment)
		: base(null, x, y, width, height, padding, (GLUStyle)null)
	{
		disableVisualUpdates = true;
		if (background != null)
		{
			this.background = new GLUInternalImage("background", new GLUNumber(0), new GLUNumber(0), width, height, background, borders,
				GLUHorizontalAlignment.client, GLUVerticalAlignment.client, null);
			if (rotation != GLURotation.reserved) this.background.rotation = rotation;
			this.background.SetParent(this);
		}
		if (textStyle != null)
		{
			label = new GLUInternalText("text", new GLUNumber(0), new GLUNumber(0), width, height, text, textStyle,
				GLUHorizontalAlignment.client, GLUVerticalAlignment.client, null, null, textAlignment, textVerticalAlignment);
			label.padding = padding;
			label.SetParent(this);
		}
		disableVisualUpdates = false;
		UpdateInternals();
	}

	public GLUInternalLabel(GLUNumber x, GLUNumber y, GLUNumber width, GLUNumber height, GLUPadding padding, string text, GLUTextStyle textStyle, GLUTexture background)
		: this(x, y, width, height, padding, text, textStyle, background, new GLUBorders(2), GLURotation.ccw0, GLUHorizontalAlignment.center, GLUVerticalAlignment.middle)
	{
	}

	public string text
	{
		get { return label != null ? label.text : ""; }
		set { if (label != null) label.text = value; }
	}

	/// <summary>
	/// Draws the background and the text with their top left corner at offset (drawing space,
	/// y up).
	/// </summary>
	public void Draw(Vector3 offset, Vector3 scale)
	{
		if (!visible) return;
		if (background != null) background.Draw(offset, Quaternion.identity, scale, Vector3.zero);
		if (label != null) label.Draw(offset, Quaternion.identity, scale, Vector3.zero);
	}

	protected override void Destroy()
	{
		GLUObject.Destroy(background);
		GLUObject.Destroy(label);
		background = null;
		label = null;
		base.Destroy();
	}
}
