/*
 * Renders a month calendar control: a header with previous and next buttons around a month label,
 * a row of weekday names, then a grid of day numbers for one or more consecutive months centred on
 * the shown month. RefreshControl derives the cell size from the text style, sets the width, and
 * calls GenerateDayTable. That method batches every piece of text into per-material meshes and
 * records one GLUCalendarMonth per page for hit-testing. Pointer input maps the cursor to a day
 * through those records, moving hover overlays or setting date when the day lies inside
 * startDate/endDate. The style and XML methods copy settings between the control, a
 * GLUCalendarStyle and an XML node; child buttons, the label and the overlay images are created
 * lazily from the style on first read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

[Serializable()]
[GLUVisualControl("Calendars")]
public class GLUCalendar : GLULayeredControl
{
	public GLUStyle dayButtonStyle;
	public GLUStyle currentDayButtonStyle;

	private GLUInternalImage _selectedDayImage = null;
	/// <summary>
	/// The getter builds the image from the current calendar style on first read. The setter only
	/// stores the reference; it neither positions nor shows it.
	/// </summary>
	[GLUInspectableMember(GLUMemberGroup.Behaviour)]
	public GLUInternalImage selectedDayImage
	{
		get
		{
			if (_selectedDayImage == null) CreateSelectedDayImage(style as GLUCalendarStyle);
			return _selectedDayImage;
		}
		set
		{
			if (_selectedDayImage != value) _selectedDayImage = value;
		}
	}

	/// <summary>
	/// Sizes the overlay to one day cell at the origin; GenerateDayTable or SetDate positions it
	/// later. It assigns through the property, so the backing field is set and the getter's lazy
	/// path ends. textStyle must already be set, because GetDayButtonSize measures text with it.
	/// </summary>
	protected virtual void CreateSelectedDayImage(GLUCalendarStyle style)
	{
		Vector2 bs = GetDayButtonSize(textStyle);
		int dayButtonWidth = (int)bs.x;
		int dayButtonHeight = (int)bs.y;

		selectedDayImage = new GLUInternalImage(0f, 0f, dayButtonWidth, dayButtonHeight, style.selectedDayImageStyle.style as GLUInternalImageStyle);
	}

	private GLUInternalImage _hoveredDayImage = null;
	[GLUInspectableMember(GLUMemberGroup.Behaviour)]
	public GLUInternalImage hoveredDayImage
	{
		get
		{
			if (_hoveredDayImage == null) CreateHoveredDayImage(style as GLUCalendarStyle);
			return _hoveredDayImage;
		}
		set
		{
			if (_hoveredDayImage != value) _hoveredDayImage = value;
		}
	}

	private GLUInternalImage _disabledDayImage = null;
	[GLUInspectableMember(GLUMemberGroup.Behaviour)]
	public GLUInternalImage disabledDayImage
	{
		get
		{
			if (_disabledDayImage == null) CreateDisabledDayImage(style as GLUCalendarStyle);
			return _disabledDayImage;
		}
		set
		{
			if (_disabledDayImage != value) _disabledDayImage = value;
		}
	}

	/// <summary>
	/// Unlike the selected and hovered overlays, this one falls back to the named style
	/// "calendar_disabledDay" when there is no calendar style or its disabled-day image style is
	/// empty.
	/// </summary>
	protected virtual void CreateDisabledDayImage(GLUCalendarStyle style)
	{
		Vector2 bs = GetDayButtonSize(textStyle);
		int dayButtonWidth = (int)bs.x;
		int dayButtonHeight = (int)bs.y;

		if (style != null && style.disabledDayImageStyle.style != null)
		{
			disabledDayImage = new GLUInternalImage(0f, 0f, dayButtonWidth, dayButtonHeight, style.disabledDayImageStyle.style as GLUInternalImageStyle);
		}
		else disabledDayImage = new GLUInternalImage(0f, 0f, dayButtonWidth, dayButtonHeight, "calendar_disabledDay");
	}

	protected virtual void CreateHoveredDayImage(GLUCalendarStyle style)
	{
		Vector2 bs = GetDayButtonSize(textStyle);
		int dayButtonWidth = (int)bs.x;
		int dayButtonHeight = (int)bs.y;

		hoveredDayImage = new GLUInternalImage(0f, 0f, dayButtonWidth, dayButtonHeight, style.hoveredDayImageSyle.style as GLUInternalImageStyle);
	}

	private GLUButton _prevButton = null;
	/// <summary>
	/// Replacing the button removes the old one from the children, hooks PrevButtonPress on the new
	/// one and adds it as a child. This applies to a lazily created button, an assigned button and
	/// a deserialized one alike.
	/// </summary>
	[GLUInspectableMember(GLUMemberGroup.Behaviour)]
	[GLUEditWith("GLUControlEditor")]
	public GLUButton prevButton
	{
		get
		{
			if (_prevButton == null) CreatePrevButton(style as GLUCalendarStyle);
			return _prevButton;
		}
		set
		{
			if (_prevButton != value)
			{
				if (_prevButton != null)
				{
					RemoveChild(_prevButton);
				}
				_prevButton = value;
				if (_prevButton != null)
				{
					_prevButton.OnPress += PrevButtonPress;
					AddChild(_prevButton, true);
				}
			}
		}
	}

	/// <summary>
	/// Places a one-cell "&lt;" button at the top-left corner of the client area.
	/// </summary>
	protected virtual void CreatePrevButton(GLUCalendarStyle style)
	{
		Vector2 bs = GetDayButtonSize(textStyle);
		int dayButtonWidth = (int)bs.x;
		int dayButtonHeight = (int)bs.y;

		prevButton = new GLUButton(this, "prevButton", 0, 0, dayButtonWidth, dayButtonHeight, true, "<", style.prevButtonStyle);
	}

	private GLUButton _nextButton = null;
	[GLUInspectableMember(GLUMemberGroup.Behaviour)]
	[GLUEditWith("GLUControlEditor")]
	public GLUButton nextButton
	{
		get
		{
			if (_nextButton == null) CreateNextButton(style as GLUCalendarStyle);
			return _nextButton;
		}
		set
		{
			if (_nextButton != value)
			{
				if (_nextButton != null)
				{
					RemoveChild(_nextButton);
				}
				_nextButton = value;
				if (_nextButton != null)
				{
					_nextButton.OnPress += NextButtonPress;
					AddChild(_nextButton, true);
				}
			}
		}
	}

	/// <summary>
	/// The x position puts the button flush with the right edge: with 7 columns of 28 pixels,
	/// clientWidth is 196 and x is 168.
	/// </summary>
	protected virtual void CreateNextButton(GLUCalendarStyle style)
	{
		Vector2 bs = GetDayButtonSize(textStyle);
		int dayButtonWidth = (int)bs.x;
		int dayButtonHeight = (int)bs.y;

		nextButton = new GLUButton(this, "nextButton", clientWidth - dayButtonWidth, 0, dayButtonWidth, dayButtonHeight, true, ">", style.nextButtonStyle);
	}

	private GLULabel _monthLabel = null;
	[GLUInspectableMember(GLUMemberGroup.Behaviour)]
	[GLUEditWith("GLUControlEditor")]
	public GLULabel monthLabel
	{
		get
		{
			if (_monthLabel == null) CreateMonthLabel(style as GLUCalendarStyle);
			return _monthLabel;
		}
		set
		{
			if (_monthLabel != value)
			{
				if (_monthLabel != null)
				{
					RemoveChild(_monthLabel);
				}
				_monthLabel = value;
				if (_monthLabel != null) AddChild(_monthLabel, true);
			}
		}
	}

	/// <summary>
	/// Spans the gap between the two buttons and matches their height. Reading prevButton and
	/// nextButton here creates them first if needed. MonthNames is zero-based, so month 3 uses
	/// index 2.
	/// </summary>
	protected virtual void CreateMonthLabel(GLUCalendarStyle style)
	{
		DateTime dt = DateTime.Now;
		if (date != null) dt = (DateTime)date;

		monthLabel = new GLULabel(this, "monthLabel", prevButton.x + prevButton.width, 0, nextButton.x - (int)prevButton.x - (int)prevButton.width, (int)prevButton.height, true,
			culture.DateTimeFormat.MonthNames[dt.Month - 1] + " " + dt.Year, style.monthLabelStyle);
	}

	/// <summary>
	/// Number of month blocks stacked vertically. GenerateDayTable starts count/2 months before the
	/// shown month, so the default of 3 draws the previous, shown and next months.
	/// </summary>
	private int _monthsPagesCount = 3;
	[GLUInspectableMember(GLUMemberGroup.Behaviour)]
	[XmlAttributeAttribute("monthsPagesCount")]
	public int monthsPagesCount
	{
		get
		{
			return _monthsPagesCount;
		}
		set
		{
			if (_monthsPagesCount != value)
			{
				_monthsPagesCount = value;
				if (!disableVisualUpdates) Refresh();
			}
		}
	}

	/// <summary>
	/// Number of day columns. RefreshControl uses it to set the width, and row wrapping follows
	/// from that width.
	/// </summary>
	private int _cols = 7;
	[GLUInspectableMember(GLUMemberGroup.Behaviour)]
	[XmlAttributeAttribute("cols")]
	public int cols
	{
		get
		{
			return _cols;
		}
		set
		{
			if (_cols != value)
			{
				_cols = value;
				if (!disableVisualUpdates) Refresh();
			}
		}
	}

	/// <summary>
	/// Extra space around the measured text of a day cell: added twice to the width and once to the
	/// height.
	/// </summary>
	public int buttonPadding = 2;

	private GLUTextStyle _textStyle = null;
	[XmlAttributeAttribute("textStyle")]
	public GLUTextStyle textStyle
	{
		get
		{
			return _textStyle;
		}
		set
		{
			_textStyle = value;
		}
	}


	/// <summary>
	/// Selected day. When it is null, no day is selected and the grid opens on the current month.
	/// </summary>
	private DateTime? _date = null;
	[XmlAttributeAttribute("date")]
	[GLUInspectableMember(GLUMemberGroup.Data)]
	public DateTime? date
	{
		get
		{
			return _date;
		}
		set
		{
			// The setter raises OnChange only when the value differs; SetDate raises no event, so
			// callers can use it to change the date silently.
			if (_date != value)
			{
				SetDate(value);
				if (OnChange != null) OnChange(this);
			}
		}
	}

	/// <summary>
	/// Stores the date, moves currentMonth to the first of that month and refreshes. It then looks
	/// up the page record for that month and moves the selection overlay to the day's cell. A null
	/// date only refreshes.
	/// </summary>
	public void SetDate(DateTime? value)
	{
		_date = value;
		if (date != null)
		{
			currentMonth = new DateTime(((DateTime)_date).Year, ((DateTime)_date).Month, 1);
			if (!disableVisualUpdates) Refresh();
			if (currentMonth.Year != ((DateTime)_date).Year || currentMonth.Month != ((DateTime)_date).Month)
			{
				currentMonth = new DateTime(((DateTime)_date).Year, ((DateTime)_date).Month, 1);
				if (!disableVisualUpdates) Refresh();
			}
			else
			{
				// Find returns null when no page for that month has been generated yet, for
				// example when visual updates are disabled. In that case the overlay is left where
				// it was.
				GLUCalendarMonth m = months.Find(delegate(GLUCalendarMonth cm) { return cm.month.Month == currentMonth.Month && cm.month.Year == currentMonth.Year; });
				int xp = 0, yp = 0;
				if (m != null && m.GetDay((DateTime)_date, ref xp, ref yp))
				{
					// Keeps the overlay's size and padding and moves only its position to the cell
					// found by GLUCalendarMonth.GetDay.
					selectedDayImage.SetValues(null, xp, yp, selectedDayImage.width, selectedDayImage.height, selectedDayImage.padding);
					selectedDayImage.visible = true;
				}
			}
		}
		else if (!disableVisualUpdates) Refresh();
	}


	private DateTime? _startDate = null;
	[GLUInspectableMember(GLUMemberGroup.Data)]
	[XmlAttributeAttribute("startDate")]
	public DateTime? startDate
	{
		get
		{
			return _startDate;
		}
		set
		{
			if (_startDate != value)
			{
				SetStartDate(value);
				if (OnChange != null) OnChange(this);
			}
		}
	}

	/// <summary>
	/// Stores the inclusive lower bound without refreshing or raising an event. It is read again on
	/// the next GenerateDayTable and on hover or press.
	/// </summary>
	public void SetStartDate(DateTime? value)
	{
		_startDate = value;
	}

	private DateTime? _endDate = null;
	[XmlAttributeAttribute("endDate")]
	[GLUInspectableMember(GLUMemberGroup.Data)]
	public DateTime? endDate
	{
		get
		{
			return _endDate;
		}
		set
		{
			if (_endDate != value)
			{
				SetEndDate(value);
				if (OnChange != null) OnChange(this);
			}
		}
	}

	/// <summary>
	/// Stores the inclusive upper bound. Like SetStartDate, it neither refreshes nor raises an
	/// event.
	/// </summary>
	public void SetEndDate(DateTime? value)
	{
		_endDate = value;
	}

	/// <summary>
	/// Raised by the date, startDate and endDate setters when their value changes.
	/// </summary>
	[XmlIgnoreAttribute]
	public GLUControlEvent OnChange;
	[XmlIgnoreAttribute]
	public GLUControlEvent OnChangeValue;

	/// <summary>
	/// Day last found under the cursor; InputPressed copies it into date. GenerateDayTable resets
	/// it to the selected date.
	/// </summary>
	private DateTime hoveredDate = DateTime.Now;

	[XmlIgnoreAttribute]
	private CultureInfo _culture = CultureInfo.CurrentCulture;

	[GLUInspectableMember(GLUMemberGroup.Appearance)]
	[XmlIgnoreAttribute]
	public CultureInfo culture { get { return _culture; } set { _culture = value; if (!disableVisualUpdates) Refresh(); } }
	[XmlAttributeAttribute("cultureName")]
	public string cultureName { get { return culture.Name; } set { culture = CultureInfo.GetCultureInfo(value); } }

	/// <summary>
	/// One record per drawn month page, rebuilt by GenerateDayTable and searched by GetDay and
	/// SetDate.
	/// </summary>
	List<GLUCalendarMonth> months = new List<GLUCalendarMonth>();

	/// <summary>
	/// The month the grid is built around. After construction or SetDate it holds the first day of
	/// that month; the navigation buttons shift it by one month.
	/// </summary>
	DateTime currentMonth = DateTime.Now;

	/// <summary>
	/// Groups text meshes by material so that all glyphs sharing a material are drawn as one mesh.
	/// </summary>
	GLUMeshList ml = new GLUMeshList();

	public GLUCalendar() : base() { }

	/// <summary>
	/// Falls back to the "calendar" style. It sets currentMonth to the first day of the given
	/// date's month, or of today's month when date is null, before the first Refresh.
	/// </summary>
	public GLUCalendar(GLUObject parent, string name, GLUNumber x, GLUNumber y, bool visible, DateTime? date, CultureInfo culture = null, GLUStyle style = null)
		: base(parent, name, x, y, 0f, 0f, visible, style == null ? "calendar" : style)
	{
		_date = date;
		DateTime dt = DateTime.Now;
		if (_date != null) dt = (DateTime)_date;
		currentMonth = new DateTime(dt.Year, dt.Month, 1);
		if (culture != null) _culture = culture;

		Refresh();
	}

	#region Style

	/// <summary>
	/// Writes _cols, _monthsPagesCount and _culture straight to their backing fields, so applying a
	/// style does not refresh once per setting. Missing button styles default to "button". Reading
	/// the overlay, button and label properties here creates them if they do not exist yet.
	/// </summary>
	public override void ApplyStyle()
	{
		if (style is GLUCalendarStyle)
		{
			GLUCalendarStyle _style = style as GLUCalendarStyle;
			buttonPadding = _style.dayPadding;

			if (_style.prevButtonStyle == null) _style.prevButtonStyle = "button";
			if (_style.nextButtonStyle == null) _style.nextButtonStyle = "button";

			_cols = _style.cols;

			textStyle = _style.textStyle;
			_monthsPagesCount = _style.monthsPagesCount;

			// When the culture lookup fails, the current culture is used instead.
			CultureInfo tc = null;
			try { tc = CultureInfo.GetCultureInfo(_style.cultureName); }
			catch (ArgumentException) { }
			_culture = tc == null ? CultureInfo.CurrentCulture : tc;

			Vector2 bs = GetDayButtonSize(textStyle);
			int dayButtonWidth = (int)bs.x;
			int dayButtonHeight = (int)bs.y;

			// Each overlay's style is reassigned only when it differs from the one in the calendar
			// style.
			if (selectedDayImage.style != _style.selectedDayImageStyle.style)
				selectedDayImage.style = _style.selectedDayImageStyle;

			if (hoveredDayImage.style != _style.hoveredDayImageSyle.style)
				hoveredDayImage.style = _style.hoveredDayImageSyle;

			if (disabledDayImage.style != _style.disabledDayImageStyle.style)
				disabledDayImage.style = _style.disabledDayImageStyle;

			prevButton.style = _style.prevButtonStyle;
			nextButton.style = _style.nextButtonStyle;

			monthLabel.style = _style.monthLabelStyle;
		}
		base.ApplyStyle();
		UpdateLayout();
	}

	/// <summary>
	/// The reverse of ApplyStyle. Child styles are obtained from the sheet under the style name
	/// plus a suffix such as "_prevButton", and the scalar settings are copied into the style.
	/// </summary>
	public override void FillStyleContent(GLUStyle style, GLUStyleSheet sheet)
	{
		base.FillStyleContent(style, sheet);
		if (style is GLUCalendarStyle)
		{
			GLUCalendarStyle _style = style as GLUCalendarStyle;
			_style.textStyle = textStyle;

			_style.selectedDayImageStyle = selectedDayImage.GetStyle(sheet, style.name + "_selectedDay");
			_style.hoveredDayImageSyle = hoveredDayImage.GetStyle(sheet, style.name + "_hoveredDay");

			_style.prevButtonStyle = prevButton.GetStyle(sheet, style.name + "_prevButton");
			_style.nextButtonStyle = nextButton.GetStyle(sheet, style.name + "_nextButton");
			_style.monthLabelStyle = monthLabel.GetStyle(sheet, style.name + "_monthLabel");

			_style.monthsPagesCount = monthsPagesCount;
			_style.cols = cols;
			_style.dayPadding = buttonPadding;
			_style.cultureName = cultureName;
		}
	}

	public override GLUStyle GetStyle(GLUStyleSheet sheet, string name)
	{
		// Reuses the current style when CheckObject confirms it matches this control. Otherwise it
		// builds, fills and registers a new style with the given name.
		if (style is GLUCalendarStyle) if ((style as GLUCalendarStyle).CheckObject(this, true)) return style;
		GLUCalendarStyle st = new GLUCalendarStyle();
		st.name = name;
		FillStyleContent(st, sheet);
		sheet.AddStyle(st);
		return st;
	}
	#endregion

	/// <summary>
	/// Measures "000", one digit wider than any day number, so every day fits. For example, if
	/// "000" measures 24 by 14 and buttonPadding is 2, a cell is 28 by 16; callers truncate the
	/// result to ints.
	/// </summary>
	private Vector2 GetDayButtonSize(GLUTextStyle textStyle)
	{
		return textStyle.CalculateTextSize("000") + new Vector2(buttonPadding * 2, buttonPadding);
	}

	/// <summary>
	/// Rebuilds all grid text from scratch. It draws the weekday header, then each month page,
	/// positions the overlays on the selected day, records each page's layout and sets the control
	/// height.
	/// </summary>
	private void GenerateDayTable()
	{
		Vector2 bs = GetDayButtonSize(textStyle);
		int dayButtonWidth = (int)bs.x;
		int dayButtonHeight = (int)bs.y;

		ml.ClearMeshes();

		// Weekday names use their own bold, black, size-10 style, independent of textStyle.
		GLUTextStyle outlineTextStyle = new GLUTextStyle(textStyle.font, 10, FontStyle.Bold, new GLUColor(0, 0, 0, 1), false);
		GLUMaterial outlineTextMaterial = new GLUMaterial(outlineTextStyle.GetMaterial());

		GLUMaterial textMaterial = new GLUMaterial(textStyle.GetMaterial());
		// Grey material for days of pages other than currentMonth.
		GLUMaterial disabledTextMaterial = new GLUMaterial(textStyle.GetMaterial());
		disabledTextMaterial.color = new GLUColor(0.5f, 0.5f, 0.5f, 1f);

		GLUMaterial mat = textMaterial;

		DateTime firstDayOfGrid = new DateTime(currentMonth.Year, currentMonth.Month, 1);

		// With a Monday-first culture every weekday shifts one column left. Sunday (DayOfWeek 0)
		// becomes -1 and wraps to the last column; any other first day is laid out as
		// Sunday-first.
		int deltaFd = 0;
		if (culture.DateTimeFormat.FirstDayOfWeek == DayOfWeek.Monday) deltaFd = -1;

		Vector2 sz;
		int ix = 0;

		// Each name is centred in its column at 1.2 cell heights. With Monday first and 7 columns,
		// i = 0 goes to column 6.
		for (int i = 0; i < cols; i++)
		{
			string dayName = culture.DateTimeFormat.AbbreviatedDayNames[i % cols];
			ix = deltaFd + i;
			if (ix < 0) ix += cols;
			sz = GLU.CalculateTextSize(outlineTextStyle.fontSize, outlineTextStyle.font, outlineTextStyle.fontStyle, outlineTextStyle.underline, dayName);
			GLU.TextMesh(ml.GetMesh(outlineTextMaterial), (int)(ix * dayButtonWidth + (dayButtonWidth - sz.x) / 2), (int)(dayButtonHeight * 1.2f),
				(int)sz.x, outlineTextStyle.fontSize, outlineTextStyle.font, outlineTextStyle.fontStyle, outlineTextStyle.underline,
				dayName, 0, 0);
		}

		// Day rows begin two cell heights down, below the navigation row and the weekday row.
		// Integer division gives a starting offset of -1 for 3 pages, -2 for 4 and 0 for 1.
		int yp = dayButtonHeight * 2, monthOffsetY = -_monthsPagesCount / 2;

		int xp = 0, first_wn = 0, first_xp = 0, ics;
		DateTime ifd = firstDayOfGrid.AddMonths(monthOffsetY);

		// All three overlays start hidden and are shown again only if the selected date falls on
		// one of the drawn pages.
		bool hidden = false;
		hoveredDayImage.visible = hidden;
		disabledDayImage.visible = hidden;
		selectedDayImage.visible = hidden;

		if (date != null) hoveredDate = (DateTime)_date;

		months.Clear();

		for (int im = 0; im < _monthsPagesCount; im++)
		{
			if (ifd.Month != currentMonth.Month) mat = disabledTextMaterial; else mat = textMaterial;

			// A month-name heading is drawn only when several pages are stacked; yp then advances
			// by the text height minus 6.
			if (_monthsPagesCount > 1)
			{
				string mn = culture.DateTimeFormat.MonthNames[ifd.Month - 1];
				sz = textStyle.CalculateTextSize(mn);
				GLU.TextMesh(ml.GetMesh(mat), (int)((clientWidth - sz.x) / 2), yp, (int)sz.x, textStyle.fontSize, textStyle.font, textStyle.fontStyle, textStyle.underline,
					mn, 0, 0);
				yp += (int)sz.y - 6;
			}

			int sp = yp;
			DateTime df = ifd;

			// Column of day 1 after the same shift as the header. For example, Monday-first with
			// day 1 on a Wednesday (DayOfWeek 3) gives column 2, so first_xp is 2 cell widths.
			first_wn = deltaFd + (int)ifd.DayOfWeek;
			if (first_wn < 0) first_wn += cols;
			xp = first_xp = first_wn * dayButtonWidth;

			ics = DateTime.DaysInMonth(df.Year, df.Month);
			// Each day number is centred in its cell, nudged 1 pixel left and placed buttonPadding
			// + 1 pixels below the row top.
			for (int d = 1; d <= ics; d++)
			{
				sz = GLU.CalculateTextSize(textStyle.fontSize, textStyle.font, textStyle.fontStyle, textStyle.underline, ifd.Day.ToString());
				GLU.TextMesh(ml.GetMesh(mat), (int)(xp + (dayButtonWidth - sz.x) / 2 - 1), buttonPadding + 1 + yp, dayButtonWidth, textStyle.fontSize, textStyle.font, textStyle.fontStyle, textStyle.underline,
					ifd.Day.ToString(), 0, 0);

				if (date != null)
				{
					// On the selected day all three overlays move to its cell. The selection is
					// shown, plus either the hover or the disabled overlay, depending on whether
					// the day lies inside the inclusive startDate/endDate range.
					if (ifd.Day == ((DateTime)date).Day && ifd.Month == ((DateTime)date).Month && ifd.Year == ((DateTime)date).Year)
					{
						selectedDayImage.SetValues(null, xp, yp, dayButtonWidth, dayButtonHeight, selectedDayImage.padding);
						hoveredDayImage.SetValues(null, xp, yp, dayButtonWidth, dayButtonHeight, hoveredDayImage.padding);
						disabledDayImage.SetValues(null, xp, yp, dayButtonWidth, dayButtonHeight, disabledDayImage.padding);
						selectedDayImage.visible = true;
						if ((startDate == null || startDate <= ifd) && (endDate == null || endDate >= ifd)) _hoveredDayImage.visible = true; else disabledDayImage.visible = true;
					}
				}
				ifd = ifd.AddDays(1);

				xp += dayButtonWidth;
				// Wraps to a new row when the next cell would start at clientWidth, but not after
				// the last day, so yp stays on the page's last row. clientWidth therefore has to
				// be cols cell widths wide before this runs.
				if (xp >= clientWidth && d != ics)
				{
					yp += dayButtonHeight;
					xp = 0;
				}
			}

			// Records the page's first day, cell size and the x of day 1 along with bounds
			// starting at the page's first row sp. Both GLUCalendarMonth.GetDay overloads rely on
			// these values.
			months.Add(new GLUCalendarMonth(df, dayButtonWidth, dayButtonHeight, first_xp, -1, new GLURect(0, sp, dayButtonWidth * cols, yp + dayButtonHeight)));
			yp += dayButtonHeight;
		}
		// Height comes from the laid-out content plus vertical padding; RefreshControl sets the
		// width.
		_height = yp + (int)padding.top + (int)padding.bottom;
		// Meshes are generated once, after all text has been added.
		foreach (KeyValuePair<GLUMaterial, GLUMesh> km in ml.meshes) km.Value.Generate();
	}

	/// <summary>
	/// Previous hover cell. It starts at int.MinValue, so any real cell compares as different.
	/// </summary>
	private int oDLeft = int.MinValue, oDTop = int.MinValue;
	private bool disabledDate = false;

	/// <summary>
	/// Converts the cursor into client coordinates and asks each page record in turn; the first hit
	/// wins. dLeft, dTop and day change only on a hit, and disabled is set when the day lies
	/// outside the inclusive range.
	/// </summary>
	private bool GetDay(ref int dLeft, ref int dTop, ref DateTime day, out bool disabled)
	{
		disabled = false;
		foreach (GLUCalendarMonth m in months)
		{
			Vector3 Temp = WorldToParent(GLU.terminal.input.cursorPosition) - clientOffset;
			if (m.GetDay((int)Temp.x, (int)Temp.y, ref dLeft, ref dTop, ref day))
			{
				if (!((startDate == null || startDate <= day) && (endDate == null || endDate >= day)))
				{
					disabled = true;
				}
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// When the cursor is over a day, the hover overlay moves to it. If the day is outside the
	/// range, the disabled overlay is shown there instead, and a repaint is requested. The base
	/// handler always runs afterwards.
	/// </summary>
	public override void InputMove(Vector3 mp, bool internalCall)
	{
		int oNewLeft = 0, oNewTop = 0;
		if (GetDay(ref oNewLeft, ref oNewTop, ref hoveredDate, out disabledDate))
			if (oDLeft != oNewLeft || oDTop != oNewTop)
			{
				hoveredDayImage.SetValues(null, oNewLeft, oNewTop, (int)hoveredDayImage.width, (int)hoveredDayImage.height, hoveredDayImage.padding);
				if (disabledDate)
				{
					disabledDayImage.SetValues(null, oNewLeft, oNewTop, (int)disabledDayImage.width, (int)disabledDayImage.height, disabledDayImage.padding);
					hoveredDayImage.visible = false;
					disabledDayImage.visible = true;
				}
				else
				{
					hoveredDayImage.visible = true;
					disabledDayImage.visible = false;
				}

				NeedRepaint();
			}
		base.InputMove(mp, internalCall);
	}

	/// <summary>
	/// The base handler runs first. Pressing an enabled day assigns it through the date setter,
	/// which refreshes and raises OnChange. A disabled day only logs a warning and leaves date
	/// unchanged.
	/// </summary>
	public override void InputPressed(Vector3 mp, bool internalCall)
	{
		int oNewLeft = 0, oNewTop = 0;
		base.InputPressed(mp, internalCall);
		if (GetDay(ref oNewLeft, ref oNewTop, ref hoveredDate, out disabledDate))
			if (!disabledDate) date = hoveredDate; else Debug.LogWarning(this + " hoveredDate = " + hoveredDate + ", disabled = " + disabledDate + ", startDate = " + startDate);
	}

	public override void SetFocus()
	{
		GLU.terminal.SetControlFocus(this);
	}

	/// <summary>
	/// Raises OnStartDrag and then forwards the drag to the parent control unless this calendar or
	/// one of its children holds focus, so dragging the calendar can move its container.
	/// </summary>
	public override void StartDrag(Vector3 mp, bool internalCall)
	{
		if (OnStartDrag != null && GLU.terminal.enableEvents)
		{
			OnStartDrag(this, mp);
		}
		if (parent is GLUControl && this != GLU.terminal.focusedControl && !HasChild(GLU.terminal.focusedControl))
		{
			GLUControl p = (parent as GLUControl);
			p.StartDrag(mp, true);
		}
	}

	/// <summary>
	/// Only the shown month changes; the selected date stays as it is.
	/// </summary>
	private void PrevButtonPress(GLUControl c)
	{
		currentMonth = currentMonth.AddMonths(-1);
		if (!disableVisualUpdates) Refresh();
	}

	private void NextButtonPress(GLUControl c)
	{
		currentMonth = currentMonth.AddMonths(1);
		if (!disableVisualUpdates) Refresh();
	}

	/// <summary>
	/// If textStyle is unset, it is taken from the calendar style. The width is set before
	/// GenerateDayTable because row wrapping reads clientWidth: 7 columns of 28 plus padding 4 and
	/// 4 give 204. The header children are then laid out across the top row.
	/// </summary>
	protected override void RefreshControl()
	{
		if(textStyle == null)
			if (style is GLUCalendarStyle) textStyle = (style as GLUCalendarStyle).textStyle;

		Vector2 bs = GetDayButtonSize(textStyle);
		int dayButtonWidth = (int)bs.x;
		int dayButtonHeight = (int)bs.y;

		_width = new GLUNumber(dayButtonWidth * _cols + (int)padding.left + (int)padding.right);

		GenerateDayTable();
		Refresh();

		prevButton.SetValues(this, 0, 0, dayButtonWidth, dayButtonHeight, prevButton.padding);
		nextButton.SetValues(this, clientWidth - dayButtonWidth, 0, dayButtonWidth, dayButtonHeight, nextButton.padding);
		monthLabel.SetValues(this, prevButton.x + prevButton.width, 0, nextButton.x - (int)prevButton.x - (int)prevButton.width, (int)prevButton.height, monthLabel.padding,
			culture.DateTimeFormat.MonthNames[currentMonth.Month - 1] + " " + currentMonth.Year);

		UpdateLayout();
	}

	/// <summary>
	/// Draws the base control, then the text meshes and overlays shifted by the client offset. The
	/// selection overlay is drawn last, so it sits on top of the hover and disabled overlays.
	/// </summary>
	public override void DefaultDraw(Vector3 offset, Vector3 scale)
	{
		base.DefaultDraw(offset, scale);
		Vector3 ofs = new Vector3(offset.x + clientOffset.x, offset.y - clientOffset.y);
		foreach (KeyValuePair<GLUMaterial, GLUMesh> km in ml.meshes) km.Value.Draw(ofs, scale);
		if (hoveredDayImage.visible) hoveredDayImage.Draw(ofs, Quaternion.identity, scale, pivot);
		if (disabledDayImage.visible) disabledDayImage.Draw(ofs, Quaternion.identity, scale, pivot);
		if (selectedDayImage.visible) selectedDayImage.Draw(ofs, Quaternion.identity, scale, pivot);
	}

	/// <summary>
	/// Same sequence as the unclipped overload, after the base class's clipped draw.
	/// </summary>
	public override void DefaultDraw(Vector3 offset, Vector3 scale, int minX, int minY, int maxX, int maxY)
	{
		base.DefaultDraw(offset, scale, minX, minY, maxX, maxY);
		Vector3 ofs = new Vector3(offset.x + clientOffset.x, offset.y - clientOffset.y);
		foreach (KeyValuePair<GLUMaterial, GLUMesh> km in ml.meshes) km.Value.Draw(ofs, scale);
		if (hoveredDayImage.visible) hoveredDayImage.Draw(ofs, Quaternion.identity, scale, pivot);
		if (disabledDayImage.visible) disabledDayImage.Draw(ofs, Quaternion.identity, scale, pivot);
		if (selectedDayImage.visible) selectedDayImage.Draw(ofs, Quaternion.identity, scale, pivot);
	}

	/// <summary>
	/// After the base teardown, releases the mesh list. Clearing the label and buttons through
	/// their setters removes them from the children.
	/// </summary>
	protected override void Destroy()
	{
		base.Destroy();

		_culture = null;
		_style = null;

		ml.Destroy();
		ml = null;
		monthLabel = null;
		nextButton = null;
		prevButton = null;
	}

	/// <summary>
	/// When the current style does not describe this control, _style is cleared during the base
	/// call and every setting is written inline instead; _style is restored before returning. When
	/// the style matches, only the base output and date are written.
	/// </summary>
	public override XmlNode SerializeToNode(XmlDocument doc, string nodeName = "")
	{
		bool em = true;

		if (style is GLUCalendarStyle) if ((style as GLUCalendarStyle).CheckObject(this, true)) em = false;
		GLUStyle savedStyle = _style;
		if (em) _style = null;
		XmlNode result = base.SerializeToNode(doc, nodeName);

		if (em)
		{
			if (textStyle != null) result.Attributes.Append(doc.CreateAttribute("textStyle")).Value = textStyle.ToString();
			if (selectedDayImage != null) result.AppendChild(selectedDayImage.SerializeToNode(doc, "selectedDayImage"));
			if (hoveredDayImage != null) result.AppendChild(hoveredDayImage.SerializeToNode(doc, "hoveredDayImage"));
			if (prevButton != null) result.AppendChild(prevButton.SerializeToNode(doc, "prevButton"));
			if (nextButton != null) result.AppendChild(nextButton.SerializeToNode(doc, "nextButton"));
			if (monthLabel != null) result.AppendChild(monthLabel.SerializeToNode(doc, "monthLabel"));

			result.Attributes.Append(doc.CreateAttribute("monthsPagesCount")).Value = monthsPagesCount.ToString();
			result.Attributes.Append(doc.CreateAttribute("cols")).Value = cols.ToString();
			result.Attributes.Append(doc.CreateAttribute("buttonPadding")).Value = buttonPadding.ToString();

			result.Attributes.Append(doc.CreateAttribute("culture")).Value = cultureName;
		}
		// date is written whether or not the style is inlined, in the invariant culture so that it
		// reads back the same on any machine. A null date gives an empty string.
		result.Attributes.Append(doc.CreateAttribute("date")).Value = date.HasValue ? date.Value.ToString(CultureInfo.InvariantCulture) : "";

		_style = savedStyle;
		return result;
	}

	/// <summary>
	/// Child nodes are assigned through their setters, so deserialized buttons get their press
	/// handlers and are added as children. int.Parse throws on malformed numbers. The date goes
	/// straight into _date, so it neither moves currentMonth nor raises OnChange.
	/// </summary>
	public override void Parse(XmlNode n)
	{
		base.Parse(n);

		XmlNode gn = n["selectedDayImage"];
		if (gn != null) selectedDayImage = GLUInternalImage.Deserialize(gn);
		gn = n["hoveredDayImage"];
		if (gn != null) hoveredDayImage = GLUInternalImage.Deserialize(gn);

		gn = n["prevButton"];
		if (gn != null) 
		{
			prevButton = GLUButton.Deserialize(gn);
			// The prevButton setter attaches the press handler and adds the child.
		}
		gn = n["nextButton"];
		if (gn != null)
		{
			nextButton = GLUButton.Deserialize(gn);
		}
		gn = n["monthLabel"];
		if (gn != null)
		{
 			monthLabel = GLULabel.Deserialize(gn);
			AddChild(monthLabel, true);
		}
		XmlAttribute a = n.Attributes["textStyle"];
		if (a != null) textStyle = (GLUTextStyle)a.Value;

		a = n.Attributes["monthsPagesCount"];
		if (a != null) monthsPagesCount = int.Parse(a.Value);
		a = n.Attributes["culture"];
		if (a != null) _culture = CultureInfo.GetCultureInfo(a.Value);
		a = n.Attributes["cols"];
		if (a != null) cols = int.Parse(a.Value);
		a = n.Attributes["buttonPadding"];
		if (a != null) buttonPadding = int.Parse(a.Value);
		a = n.Attributes["culture"];
		if (a != null) cultureName = a.Value;
		a = n.Attributes["date"];
		if (a != null && a.Value != "") _date = DateTime.Parse(a.Value, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// This class's parameterless constructor adds no Refresh call, so the result is built only
	/// from the parsed values.
	/// </summary>
	public static GLUCalendar Deserialize(XmlNode n)
	{
		GLUCalendar result = new GLUCalendar();
		result.Parse(n);
		return result;
	}

	/// <summary>
	/// Builds a visible calendar selecting the current date, using the current culture and the
	/// "calendar" style.
	/// </summary>
	public static GLUCalendar CreateDefault(GLUObject parent, string name, GLUNumber x, GLUNumber y)
	{
		return new GLUCalendar(parent, name, x, y, true, DateTime.Now, null, "calendar");
	}

	/// <summary>
	/// Layout record of one drawn month page. It converts between pixel positions and days; its
	/// column count stays at 7 whatever the calendar's cols is.
	/// </summary>
	class GLUCalendarMonth
	{
		public GLURect bounds;

		public DateTime month;
		public int startX = 0;
		public int endX = 0;

		public int dayCellWidth = 0;
		public int dayCellHeight = 0;

		public int cols = 7;

		public GLUCalendarMonth(DateTime month, int dayCellWidth, int dayCellHeight, int startX, int endX, GLURect bounds)
		{
			this.month = month;
			this.dayCellWidth = dayCellWidth;
			this.dayCellHeight = dayCellHeight;
			this.startX = startX;
			this.endX = endX;
			this.bounds = bounds;
		}

		/// <summary>
		/// Finds row and column by integer division, then offsets by the column of day 1. With
		/// cells 28 wide and startX 56 (column 2), column 4 of row 1 gives 4 + 7 - 2 + 1 = 10,
		/// which is day 10. Cells before day 1 or after the month's end give out-of-range indexes
		/// and return false with -1 positions.
		/// </summary>
		public bool GetDay(int x, int y, ref int dLeft, ref int dTop, ref DateTime day)
		{
			if (!bounds.Contains(new Vector3(x, y))) return false;
			int row = (y - bounds.y) / dayCellHeight;
			int col = (x - bounds.x) / dayCellWidth;
			if (col >= cols) return false;
			int index = col + (row * cols) - (startX / dayCellWidth) + 1;
			if (index > 0 && index <= DateTime.DaysInMonth(month.Year, month.Month))
			{
				dTop = row * dayCellHeight + bounds.y;
				dLeft = col * dayCellWidth + bounds.x;
				day = new DateTime(month.Year, month.Month, index);
				return true;
			}
			else
			{
				dTop = -1;
				dLeft = -1;
			}
			return false;
		}

		/// <summary>
		/// Inverse of the pixel lookup: it lays the days out as one long line from startX and wraps
		/// every cols cells. Day 10 with startX 56 and cells 28 wide gives dd = 308; 308 / 196 is
		/// row 1 and 308 % 196 = 112 is column 4. Only the day number is checked, so the caller
		/// must pick the record for the right month.
		/// </summary>
		public bool GetDay(DateTime day, ref int dLeft, ref int dTop)
		{
			if (day.Day > 0 && day.Day <= DateTime.DaysInMonth(month.Year, month.Month))
			{
				int ts = dayCellWidth * cols;
				int dd = (day.Day - 1) * dayCellWidth + startX; //Text position first of two coordinate (horizontal)

				int yo = (dd / ts) * dayCellHeight;
				int xo = (dd % ts);
				dTop = yo + bounds.y;
				dLeft = xo + bounds.x;
				return true;
			}
			else
			{
				dTop = -1;
				dLeft = -1;
			}
			return false;
		}
	}
}
