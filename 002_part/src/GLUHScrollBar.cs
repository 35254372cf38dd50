using UnityEngine;
using System.Xml;

/// <summary>
/// This is the class responsible for displaying a horizontal GLUscrollbar control: the x-axis
/// mirror of GLUVScrollBar, with the decrease button on the left and the increase button on the
/// right.
/// </summary>
[System.Serializable]
[GLUVisualControl("ScrollBars")]
public class GLUHScrollBar : GLUScrollBar
{
	/// <summary>
	/// Create the decrease button
	/// Used in CreateOwnedComponents method.
	/// </summary>
	protected override void CreateDecreaseButton(GLUScrollBarStyle style)
	{
		GLUButtonStyle bsty = style.decreaseButtonStyle.style as GLUButtonStyle;
		int y = (_height - (int)bsty.height) / 2;
		// When the track has no width yet, each button takes half the bar's width.
		int w = (int)track.width > 0 ? (int)bsty.width : _width / 2;
		_decreaseButton = new GLUButton(this, "decreaseButton", new GLUNumber(0), new GLUNumber(y), new GLUNumber(w), new GLUNumber((int)bsty.height), true, "", bsty, GLURotation.reserved);
		base.CreateDecreaseButton(style);
	}

	/// <summary>
	/// Create the increase button
	/// Used in CreateOwnedComponents method.
	/// </summary>
	protected override void CreateIncreaseButton(GLUScrollBarStyle style)
	{
		GLUButtonStyle bsty = style.increaseButtonStyle.style as GLUButtonStyle;
		int y = (_height - (int)bsty.height) / 2;
		int w = (int)track.width > 0 ? (int)bsty.width : _width / 2;
		_increaseButton = new GLUButton(this, "increaseButton", new GLUNumber(_width - w), new GLUNumber(y), new GLUNumber(w), new GLUNumber((int)bsty.height), true, "", bsty, GLURotation.reserved);
		base.CreateIncreaseButton(style);
	}

	/// <summary>
	/// Create the track on which the thumbnail moves
	/// Used in CreateOwnedComponents method.
	/// </summary>
	protected override void CreateTrack(GLUScrollBarStyle style)
	{
		GLUButtonStyle bsty = style.trackStyle.style as GLUButtonStyle;
		GLUButtonStyle dbsty = style.decreaseButtonStyle.style as GLUButtonStyle;
		GLUButtonStyle ibsty = style.increaseButtonStyle.style as GLUButtonStyle;
		int y = (_height - (int)bsty.height) / 2;
		// Track width is the bar width minus both buttons, floored at 0.
		int w = _width - (showButtons ? dbsty.width + ibsty.width : 0);
		w = w < 0 ? 0 : w;
		_track = new GLUButton(this, "track", new GLUNumber(showButtons ? (int)dbsty.width : 0), new GLUNumber(y), new GLUNumber(w), new GLUNumber((int)bsty.height), true, "", bsty, GLURotation.reserved);
		base.CreateTrack(style);
	}

	/// <summary>
	/// Create the thumbnail that move inside the track
	/// Used in CreateOwnedComponents method.
	/// </summary>
	protected override void CreateThumbnail(GLUScrollBarStyle style)
	{
		GLUButtonStyle bsty = style.thumbnailStyle.style as GLUButtonStyle;
		int y = (_height - (int)bsty.height) / 2;
		// The thumbnail is never wider than the track.
		int w = (int)track.width > (int)bsty.width ? (int)bsty.width : (int)track.width;
		_thumbnail = new GLUButton(this, "thumbnail", new GLUNumber(showButtons ? (int)decreaseButton.width : 0), new GLUNumber(y), new GLUNumber(w), new GLUNumber((int)bsty.height), true, "", bsty, GLURotation.reserved);
		// A zero-width thumbnail is hidden.
		_thumbnail.visible = w > 0;
		base.CreateThumbnail(style);
	}

	/// <summary>
	/// initializer for the GLUhscrollbar class, with basic settings
	/// </summary>
	public GLUHScrollBar(GLUObject parent, string name, GLUNumber x, GLUNumber y, GLUNumber width, GLUNumber height, bool visible, GLUStyle style = null)
		: base(parent, name, x, y, width, height, visible, style == null ? "horScrollBar" : style)
	{
	}

	/// <summary>
	/// Empty constructor for use by deserializer
	/// </summary>
	public GLUHScrollBar()
		: base()
	{
	}

	public override void FillStyleContent(GLUStyle style, GLUStyleSheet sheet)
	{
		base.FillStyleContent(style, sheet);
		if (style is GLUHScrollBarStyle)
		{
			GLUHScrollBarStyle ssty = style as GLUHScrollBarStyle;
			GLUButtonStyle bsty = ssty.trackStyle.style as GLUButtonStyle;
			bsty.height = track.height;
		}
	}

	/// <summary>
	/// Creates a style of the  same type of this control and with exactly the same values
	/// </summary>
	public override GLUStyle GetStyle(GLUStyleSheet sheet, string name)
	{
		if (style is GLUHScrollBarStyle)
			if ((style as GLUHScrollBarStyle).CheckObject(this))
				return style;
		GLUHScrollBarStyle s = new GLUHScrollBarStyle();
		s.name = name;
		FillStyleContent(s, sheet);
		sheet.AddStyle(s);
		return s;
	}

	/// <summary>
	/// Fits the components inside the scrollbar to the proper position
	/// </summary>
	protected override void RefreshControl()
	{
		base.RefreshControl();
		// Buttons keep their own width only when both fit with room left over; otherwise each
		// takes half the client width.
		bool useButtons = (clientWidth > ib_width + db_width);

		decreaseButton.x = new GLUNumber(0);
		decreaseButton.y = new GLUNumber(0);
		decreaseButton.width = new GLUNumber(useButtons ? db_width : clientWidth / 2);
		decreaseButton.height = new GLUNumber(clientHeight);

		increaseButton.y = new GLUNumber(0);
		increaseButton.width = new GLUNumber(useButtons ? ib_width : clientWidth / 2);
		increaseButton.x = new GLUNumber((clientWidth - (int)increaseButton.width));
		increaseButton.height = new GLUNumber(clientHeight);

		internalSize = clientWidth - (showButtons ? decreaseButton.width + increaseButton.width : 0);
		track.height = new GLUNumber(clientHeight);
		track.y = new GLUNumber(0);
		track.x = new GLUNumber(showButtons ? (int)decreaseButton.width : 0);
		track.width = new GLUNumber(internalSize);
		track.visible = ((int)track.width > 0);

		thumbnail.x = new GLUNumber(showButtons ? (int)decreaseButton.width : 0);
		thumbnail.height = new GLUNumber(clientHeight);
		thumbnail.y = new GLUNumber(0);
		thumbnail.width = new GLUNumber(Mathf.Clamp((int)internalSize, 0, th_width));
		internalSize -= (int)thumbnail.width;
		thumbnail.visible = ((int)thumbnail.width > 0);
		decreaseButton.visible = increaseButton.visible = showButtons;

		if (internalSize <= 0f)
			internalSize = 1f;
		SetPosition(scrollBarPosition);
	}

	/// <summary>
	/// Called when the track is clicked: the thumbnail centres on the click point.
	/// </summary>
	protected override void TrackInputDown(GLUControl sender, Vector3 mp)
	{
		Vector3 res = new Vector3(mp.x - (showButtons ? (int)decreaseButton.width : 0) - (int)(thumbnail.width) / 2, mp.y - (int)(thumbnail.height) / 2);
		startDragCursorPosition.x = mp.x - (int)sender.x;
		float c = Mathf.Clamp(res.x, 0, internalSize);
		scrollBarPosition = Mathf.Lerp(minValue, maxValue, c / internalSize);
		if (OnChange != null && GLU.terminal.enableEvents) OnChange(this);
	}

	/// <summary>
	/// Called when the thumbnail is dragged: it follows the cursor along x, within the track.
	/// </summary>
	protected override void ThumbnailDrag(GLUControl sender, Vector3 mp)
	{
		float c = Mathf.Clamp((mp - startDragCursorPosition).x - (showButtons ? (int)decreaseButton.width : 0), 0f, internalSize);
		scrollBarPosition = Mathf.Lerp(minValue, maxValue, c / internalSize);
		if (OnChange != null && GLU.terminal.enableEvents) OnChange(this);
	}

	/// <summary>
	/// Sets the position in which the thumbnail needs to be
	/// </summary>
	public override void SetPosition(float position)
	{
		base.SetPosition(position);
		internalSize = _width - (showButtons ? decreaseButton.width + increaseButton.width : 0) - (int)thumbnail.width;
		if (internalSize <= 0)
			internalSize = 1f;
		thumbnail.x = new GLUNumber(Mathf.Lerp(0f, internalSize, maxValue != minValue ? (scrollBarPosition - minValue) / (maxValue - minValue) : 0f) + (showButtons ? (int)decreaseButton.width : 0));
	}

	/// <summary>
	/// Creates a default horizontal scrollbar.
	/// </summary>
	public static GLUHScrollBar CreateDefault(GLUObject parent, string name, GLUNumber x, GLUNumber y)
	{
		return new GLUHScrollBar(parent, name, x, y, new GLUNumber(128), new GLUNumber(24), true, null);
	}

	/// <summary>
	/// Create an instance of this control from a XmlNode
	/// </summary>
	public new static GLUHScrollBar Deserialize(XmlNode n)
	{
		GLUHScrollBar cb = new GLUHScrollBar();
		cb.Parse(n);
		return cb;
	}
}
