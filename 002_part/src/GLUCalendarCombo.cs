using System;
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.Linq;
using System.Globalization;

/// <summary>
/// Date entry box whose drop-down is a calendar; text typed in the box and the calendar's choice
/// are kept in step.
/// </summary>
[System.Serializable]
[GLUVisualControl("Dropdown")]
/// <summary>
/// GLUcalendarcombo is a combined GLUcalendar and GLUstringedit component
/// A GLUcalendarcombo is very similar to an html select element
/// It lets you choose a date from a dropdown list.
/// </summary>
public class GLUCalendarCombo : GLUComboControl, IGLUSerializable, IGLUStyleFactory
{
	protected GLUCalendar _calendar = null;
	/// <summary>
	/// The calendar of the GLUcalendarcombo
	/// </summary>
	[GLUInspectableMember(GLUMemberGroup.Behaviour)]
	[XmlIgnoreAttribute]
	[GLUEditWith("GLUControlEditor")]
	public GLUCalendar calendar
	{
		get
		{
			if (_calendar == null)
				CreateDropDownControl(style as GLUCalendarComboStyle);
			return _calendar;
		}
		set
		{
			if (_calendar != value)
			{
				// The calendar is also the combo's drop-down control, and its OnChange is replaced
				// rather than added to.
				dropDownControl = _calendar = value;
				if (_calendar != null)
					_calendar.OnChange = CalendarChanged;
			}
		}
	}

	/// <summary>
	/// _date is the selected date.
	/// </summary>
	protected DateTime? _date = null;
	/// <summary>
	/// The selected date
	/// </summary>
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
			if (_date != value)
			{
				_date = value;
				// Reading calendar here builds it on first use, so the date passes down to the
				// calendar.
				calendar.date = value;
			}
		}
	}
	/// <summary>
	/// The format for the textual version of the date
	/// </summary>
	private string _dateFormat = "";
	/// <summary>
	/// The culture information to use for date display and input.
	/// </summary>
	protected CultureInfo _culture = null;

	/// <summary>
	/// The culture information to use for date display and input.
	/// </summary>
	[GLUInspectableMember(GLUMemberGroup.Appearance)]
	[XmlIgnoreAttribute]
	public CultureInfo culture
	{
		get
		{
			return _culture;
		}
		set
		{
			if (_culture != value)
			{
				_culture = value;
				calendar.culture = value;
			}
		}
	}

	protected override void CreateDropDownControl(GLUComboControlStyle style)
	{
		if (style is GLUCalendarComboStyle)
		{
			GLUCalendarComboStyle dsty = style as GLUCalendarComboStyle;
			calendar = new GLUCalendar(this, "calendar", new GLUNumber(0), new GLUNumber(height + comboButtonOffset), false, _date, _culture, dsty.calendarStyle);
		}
	}

	/// <summary>
	/// This method assign the needed style properties to the GLUcalendarcombo.
	/// </summary>
	public override void ApplyStyle()
	{
		base.ApplyStyle();
		if (style is GLUCalendarComboStyle)
		{
			GLUCalendarComboStyle cbsty = style as GLUCalendarComboStyle;
			calendar.style = cbsty.calendarStyle;
			// The display format follows the calendar culture's short date pattern each time the
			// style is applied, overwriting any format set earlier.
			_dateFormat = calendar.culture.DateTimeFormat.ShortDatePattern;
		}
	}

	/// <summary>
	/// This method in turn calls methods inside style class
	/// </summary>
	/// <param name="style">The GLUstyle object that need to fill</param>
	/// <param name="sheet">The GLUstylesheet object that contains it</param>
	public override void FillStyleContent(GLUStyle style, GLUStyleSheet sheet)
	{
		base.FillStyleContent(style, sheet);
		if (style is GLUCalendarComboStyle)
		{
			GLUCalendarComboStyle cbsty = style as GLUCalendarComboStyle;
			cbsty.calendarStyle = (GLUStyleLink)calendar.GetStyle(sheet, style.name + "_calendar");
		}
	}

	/// <summary>
	/// Creates a style of the same type of this control and with exactly the same values
	/// </summary>
	public override GLUStyle GetStyle(GLUStyleSheet sheet, string name)
	{
		if (style is GLUCalendarComboStyle)
			if ((style as GLUCalendarComboStyle).CheckObject(this))
				return style;
		GLUCalendarComboStyle s = new GLUCalendarComboStyle();
		s.name = name;
		FillStyleContent(s, sheet);
		sheet.AddStyle(s);
		return s;
	}

	/// <summary>
	/// The format to use for displaying the text version of the date.
	/// </summary>
	public string dateFormat
	{
		get
		{
			return _dateFormat;
		}
		set
		{
			if (_dateFormat != value)
			{
				_dateFormat = value;
				if (date.HasValue)
					textEdit.text = date.Value.ToString(_dateFormat);
			}
		}
	}

	/// <summary>
	/// Used to avoid refreshing loop if it occurs
	/// </summary>
	private bool textEditIsChanging = false;

	/// <summary>
	/// Empty constructor for use by deserializer
	/// </summary>
	public GLUCalendarCombo()
		: base()
	{
	}

	/// <summary>
	/// Constructor that takes key parameters
	/// </summary>
	/// <param name="parent">Reference to the parent GLUobject</param>
	/// <param name="name">Studly name of object (must be unique within current screen and contain valid path characters)</param>
	/// <param name="x">Desired horizontal placement of object. Can be percentage (0-1)</param>
	/// <param name="y">Desired vertical placement of object. Can be percentage (0-1)</param>
	/// <param name="width">Desired width of object. Can be percentage (0-1)</param>
	/// <param name="height">Desired height of object. Can be percentage (0-1)</param>
	/// <param name="visible">Initial visibility state</param>
	/// <param name="date">The initial date ti use</param>
	public GLUCalendarCombo(GLUObject parent, string name, GLUNumber x, GLUNumber y, GLUNumber width, GLUNumber height, bool visible, DateTime? date, GLUStyle style = null)
		: base(parent, name, x, y, width, height, visible, "", style == null ? "calendarCombo" : style)
	{
		_date = date;
		Refresh();
	}

	/// <summary>
	/// Called when a new date is shown in calendar
	/// </summary>
	/// <param name="sender">The GLUcalendar that changed</param>
	private void CalendarChanged(GLUControl sender)
	{
		// Typing updates the calendar, which raises this handler; returning here keeps it from
		// rewriting the text while the user types.
		if (textEditIsChanging)
			return;
		if (refreshInProgress)
			return;
		// Choosing a date while the list is open closes it and hands focus back to the text box.
		if (calendar.visible)
		{
			calendar.Hide();
			if (comboButton != null)
				if (comboButton.pressed)
					comboButton.pressed = false;
			textEdit.SetFocus();
		}
		_date = calendar.date;
		if (_date.HasValue)
			textEdit.text = _date.Value.ToString(_dateFormat, culture);
		else
			textEdit.text = "";
		if (OnChange != null)
			OnChange(this);
	}

	/// <summary>
	/// Refreshes the control, making sure the calendar is displayed correctly
	/// </summary>
	protected override void RefreshControl()
	{
		base.RefreshControl();
		calendar.disableVisualUpdates = true;
		calendar.x = new GLUNumber(0);
		calendar.y = new GLUNumber(height + comboButtonOffset);
		calendar.disableVisualUpdates = false;
		calendar.Refresh();
		if (_date.HasValue)
			textEdit.text = _date.Value.ToString(_dateFormat);
		else
			textEdit.text = "";
	}

	/// <summary>
	/// Destroys the control.
	/// </summary>
	protected override void Destroy()
	{
		// The calendar is released before the base teardown.
		calendar = null;
		base.Destroy();
	}

	/// <summary>
	/// Called when the content of the text edit field changes. 
	/// Used to update the date property if the text is a valid datetime
	/// </summary>
	/// <param name="sender">The GLUstringedit that changed</param>
	protected override void TextEditChanged(GLUControl sender)
	{
		textEditIsChanging = true;
		base.TextEditChanged(sender);
		DateTime d;
		// Text that fails to parse in the culture clears the date instead of keeping the previous
		// one.
		if (DateTime.TryParse(textEdit.text, culture, DateTimeStyles.None, out d))
		{
			date = d;
		}
		else
			date = null;
		textEditIsChanging = false;
	}

	/// <summary>
	/// This method return a XmlNode representation of this control
	/// The control is serialized in the node nodeName or in it's class name if nodeName is ""
	/// </summary>
	/// <param name="doc">XmlDocument that contains the control</param>
	/// <param name="nodeName">The name of the node in which the control is stored</param>
	/// <returns>an XmlNode containing an XML representation of this control</returns>
	public override XmlNode SerializeToNode(XmlDocument doc, string nodeName = "")
	{
		XmlNode n = null;
		bool createAndIncludeStyle = true;
		if (_style is GLUCalendarComboStyle)
			if ((style as GLUCalendarComboStyle).CheckObject(this))
				createAndIncludeStyle = false;
		GLUStyle savedStyle = _style;
		if (createAndIncludeStyle)
			_style = null;
		n = base.SerializeToNode(doc, nodeName);
		if (createAndIncludeStyle)
		{
			n.AppendChild(calendar.SerializeToNode(doc, "calendar"));
		}
		n.Attributes.Append(doc.CreateAttribute("dateFormat")).Value = dateFormat;
		if (_culture != null)
			n.Attributes.Append(doc.CreateAttribute("culture")).Value = _culture.Name;
		// A null date is written as an empty string, which fails to parse on reading and leaves
		// the date as it was.
		n.Attributes.Append(doc.CreateAttribute("date")).Value = date.HasValue ? date.Value.ToString(CultureInfo.InvariantCulture) : "";
		_style = savedStyle;
		return n;
	}

	/// <summary>
	/// Reads the xml node
	/// </summary>
	/// <param name="n">The XmlNode to parse</param>
	public override void Parse(XmlNode n)
	{
		base.Parse(n);
		XmlNode node = n["calendar"];
		if (node != null)
			calendar = GLUCalendar.Deserialize(node);

		// Parsed after the calendar so setting the culture reaches the deserialized calendar.
		XmlAttribute att = n.Attributes["culture"];
		if (att != null)
			culture = CultureInfo.GetCultureInfo(att.Value);
		att = n.Attributes["dateFormat"];
		if (att != null)
			dateFormat = att.Value;
		att = n.Attributes["date"];
		DateTime d;
		// Parsed in the invariant culture, as it is written.
		if (att != null && DateTime.TryParse(att.Value, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
			date = d;
	}

	/// <summary>
	/// Creates a default calendarCombo.
	/// </summary>
	/// <returns>The new combo box.</returns>
	/// <param name="parent">Parent.</param>
	/// <param name="name">Name.</param>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	public static new GLUCalendarCombo CreateDefault(GLUObject parent, string name, GLUNumber x, GLUNumber y)
	{
		return new GLUCalendarCombo(parent, name, x, y, new GLUNumber(100), new GLUNumber(22), true, DateTime.Now);
	}
}
