/*
 * Describes how a GLUCalendar looks: layout numbers (columns, months per page, day padding), the
 * culture name, a text style, and links to the styles for the day highlight images, the
 * previous/next buttons and the month label. CreateObject makes a calendar bound to this style,
 * and CheckObject tests whether an object matches it. CreateDefault builds a style named
 * "calendar" and registers it and each of its sub-styles in GLUStyleSheet.defaultSheet. The
 * sub-styles are linked to this style by name through GLUStyleLink.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// GLU Calendar Style object
/// </summary>
[GLUStyle (typeof (GLUCalendar))]
public class GLUCalendarStyle : GLULayeredControlStyle
{
	/// <summary>
	/// Total count of month in each desplating cycle
	/// </summary>
	[GLUInspectableMember (GLUMemberGroup.Appearance)]
	public int monthsPagesCount = 3;

	/// <summary>
	/// Count of day per row
	/// </summary>
	[GLUInspectableMember (GLUMemberGroup.Appearance)]
	public int cols = 7;

	/// <summary>
	/// The day padding rectangle
	/// </summary>
	[GLUInspectableMember (GLUMemberGroup.Appearance)]
	public int dayPadding = 2;

	/// <summary>
	/// The language of control
	/// </summary>
	[GLUInspectableMember (GLUMemberGroup.Appearance)]
	public string cultureName = "";

	/// <summary>
	/// The text style.
	/// </summary>
	[XmlAttribute ("textStyle")]
	public GLUTextStyle textStyle;

	/// <summary>
	/// Style of image to be drawn in selected day area
	/// </summary>
	[GLUInspectableMember (GLUMemberGroup.Appearance)]
	[XmlAttribute ("selectedDayImageStyle")]
	[GLUEditWith ("GLUStyleEditor")]
	public GLUStyleLink selectedDayImageStyle;

	/// <summary>
	/// Style of image to be drawn in disabled day area
	/// </summary>
	[GLUInspectableMember (GLUMemberGroup.Appearance)]
	[GLUEditWith ("GLUStyleEditor")]
	[XmlAttribute ("disabledDayImageStyle")]
	public GLUStyleLink disabledDayImageStyle;

    /// <summary>
    /// The hovered day image syle.
    /// </summary>
	[GLUInspectableMember (GLUMemberGroup.Appearance)]
	[GLUEditWith ("GLUStyleEditor")]
	[XmlAttribute ("hoveredDayImageSyle")]
	public GLUStyleLink hoveredDayImageSyle;

    /// <summary>
    /// Style of previous month button
    /// </summary>
    [GLUInspectableMember (GLUMemberGroup.Appearance)]
	[GLUEditWith ("GLUStyleEditor")]
	[XmlAttribute ("prevButtonStyle")]
	public GLUStyleLink prevButtonStyle;

	/// <summary>
	/// Style of next month button
	/// </summary>
	[GLUInspectableMember (GLUMemberGroup.Appearance)]
	[GLUEditWith ("GLUStyleEditor")]
	[XmlAttribute ("nextButtonStyle")]
	public GLUStyleLink nextButtonStyle;

	/// <summary>
	/// Style of month label
	/// </summary>
	[GLUInspectableMember (GLUMemberGroup.Appearance)]
	[GLUEditWith ("GLUStyleEditor")]
	[XmlAttribute ("monthLabelStyle")]
	public GLUStyleLink monthLabelStyle;

	/// <summary>
	/// XmlSerializer, which the XmlAttribute fields target, needs a parameterless constructor to
	/// create instances when reading.
	/// </summary>
	public GLUCalendarStyle (){}

	/// <summary>
	/// The base class receives the owning sheet and the style name.
	/// </summary>
	public GLUCalendarStyle (GLUStyleSheet sheet, string name) : base (sheet, name){}
	
	/// <summary>
	/// Only the style reference is set here; every other calendar member keeps the value
	/// GLUCalendar itself gives it.
	/// </summary>
	public override object CreateObject ()
	{
		return new GLUCalendar () { style = this };
	}

    /// <param name="obj">Object</param>
	/// <param name="callInherited">True to check inherited class properties also</param>
	public override bool CheckObject (object obj, bool callInherited)
	{
		// The base comparison runs first when callInherited is true, and a false result from it
		// skips the calendar checks and reaches the final return false.
		var ok = true;
		if (callInherited)
			ok = base.CheckObject (obj, callInherited);
        
        if (ok)
            if (obj is GLUCalendar) {

                // From here on, the cast object is treated as a GLUCalendar.
                var scrollbar = obj as GLUCalendar;

                // Each scalar field is compared with the calendar's member of the same role, with
                // dayPadding compared against buttonPadding. Each linked style then checks its
                // sub-object recursively, inherited checks included. The && chain stops at the
                // first mismatch.
                ok = (
                    cols == scrollbar.cols 
                    && monthsPagesCount == scrollbar.monthsPagesCount
                    && dayPadding == scrollbar.buttonPadding 
                    && cultureName == scrollbar.cultureName
                    && textStyle == scrollbar.textStyle 
                    && prevButtonStyle.style.CheckObject(scrollbar.prevButton, true)
                    && nextButtonStyle.style.CheckObject(scrollbar.nextButton, true)
                    && selectedDayImageStyle.style.CheckObject(scrollbar.selectedDayImage, true)
                    && hoveredDayImageSyle.style.CheckObject(scrollbar.hoveredDayImage, true)
                );

                return ok;
            } else {
                // An object that is not a calendar passes only if it implements IGLUControlsList.
                return obj is IGLUControlsList;
            }

        // This line is reached only when the inherited check failed.
        return false;
	}

	/// <summary>
	/// Create default style
	/// </summary>
	public static GLUCalendarStyle CreateDefault ()
	{
		// The style is named "calendar", so sub-style names built from it come out as, for
		// example, "calendar_background_normal".
		var calendarStyle = new GLUCalendarStyle (GLUStyleSheet.defaultSheet, "calendar");
		calendarStyle.padding = new GLUPadding (4);

		// Client alignment on both axes makes the background layer fill the control, and borders
		// of 4 go with the texture.
		var backgroudImageStyle = new GLUInternalImageStyle (GLUStyleSheet.defaultSheet, calendarStyle.name + "_background_normal");
		backgroudImageStyle.objectName = "normal";
		backgroudImageStyle.alignment = GLUHorizontalAlignment.client;
		backgroudImageStyle.verticalAlignment = GLUVerticalAlignment.client;
		backgroudImageStyle.material = new GLUMaterial ("GLU/GLU Image Shader", (GLUTexture)"GLU/Controls/Textures/Calendar/background", new GLUColor (1f, 1f));
		backgroudImageStyle.borders = new GLUBorders (4);
		backgroudImageStyle.animationSet = null;
		
		// The layer is registered in the sheet as well as attached, so it can be found by name
		// like any other style.
		GLUStyleSheet.defaultSheet.AddStyle (backgroudImageStyle);

		calendarStyle.layerStyles.Add (backgroudImageStyle);
		
		// Both navigation buttons link by name to the shared "button" style rather than to a
		// dedicated style.
		calendarStyle.prevButtonStyle = (GLUStyleLink)"button";
		calendarStyle.nextButtonStyle = (GLUStyleLink)"button";		
		// The culture is captured once, from the thread's culture at the moment the default is
		// built.
		calendarStyle.cultureName = System.Globalization.CultureInfo.CurrentCulture.Name;
		// The day text uses 14-point Arial in GLUColor (0, 1.0f).
		calendarStyle.textStyle = new GLUTextStyle ((GLUFont)"arial", 14, FontStyle.Normal, new GLUColor (0, 1.0f), false);

		//selectedDay
		backgroudImageStyle = new GLUInternalImageStyle (GLUStyleSheet.defaultSheet, calendarStyle.name + "_selectedDay");
		// The selected, disabled and hovered day images are anchored top-left, unlike the
		// client-filled background. They differ in texture and border size (6, 3 and 6).
		backgroudImageStyle.objectName = "selectedDay";
		backgroudImageStyle.alignment = GLUHorizontalAlignment.left;
		backgroudImageStyle.verticalAlignment = GLUVerticalAlignment.top;
		backgroudImageStyle.material = new GLUMaterial ("GLU/GLU Image Shader", (GLUTexture)"GLU/Controls/Textures/Calendar/New/dayButton_pressed", new GLUColor (1f, 1f));
		backgroudImageStyle.borders = new GLUBorders (6);
		backgroudImageStyle.animationSet = null;

		GLUStyleSheet.defaultSheet.AddStyle (backgroudImageStyle);
		// Assigning the image style to a GLUStyleLink field relies on an implicit conversion from
		// style to link.
		calendarStyle.selectedDayImageStyle = backgroudImageStyle;

		//disabledDay
		backgroudImageStyle = new GLUInternalImageStyle (GLUStyleSheet.defaultSheet, calendarStyle.name + "_disabledDay");
		backgroudImageStyle.objectName = "disabledDay";
		backgroudImageStyle.alignment = GLUHorizontalAlignment.left;
		backgroudImageStyle.verticalAlignment = GLUVerticalAlignment.top;
		backgroudImageStyle.material = new GLUMaterial ("GLU/GLU Image Shader", (GLUTexture)"GLU/Controls/Textures/Calendar/New/dayButton_disabled", new GLUColor (1f, 1f));
		backgroudImageStyle.borders = new GLUBorders (3);
		backgroudImageStyle.animationSet = null;


		GLUStyleSheet.defaultSheet.AddStyle (backgroudImageStyle);
		calendarStyle.disabledDayImageStyle = backgroudImageStyle;

		//hoveredDay hoveredDayImageSyle
		backgroudImageStyle = new GLUInternalImageStyle (GLUStyleSheet.defaultSheet, calendarStyle.name + "_hoveredDay");
		backgroudImageStyle.objectName = "hoveredDay";
		backgroudImageStyle.alignment = GLUHorizontalAlignment.left;
		backgroudImageStyle.verticalAlignment = GLUVerticalAlignment.top;
		backgroudImageStyle.material = new GLUMaterial ("GLU/GLU Image Shader", (GLUTexture)"GLU/Controls/Textures/Calendar/New/dayButton_hovered", new GLUColor (1f, 1f));
		backgroudImageStyle.borders = new GLUBorders (6);
		backgroudImageStyle.animationSet = null; 
		
		GLUStyleSheet.defaultSheet.AddStyle (backgroudImageStyle);
		calendarStyle.hoveredDayImageSyle = backgroudImageStyle;

		//monthLabelStyle
		calendarStyle.monthLabelStyle = new GLULabelStyle (
			GLUStyleSheet.defaultSheet,
			calendarStyle.name + "_monthLabel",
			new GLUPadding (0),
			new GLUTextStyle ((GLUFont)"arial", 12, FontStyle.Normal, new GLUColor (0, 1f), false),
			textAlignment : GLUHorizontalAlignment.center,
			textVerticalAlignment : GLUVerticalAlignment.middle);

		// Only the label style is registered here; its first layer style is registered on the next
		// line.
		GLUStyleSheet.defaultSheet.AddStyle (calendarStyle.monthLabelStyle);

		// The label's first layer style, created by the GLULabelStyle constructor, also goes into
		// the sheet. It is reached through the link's style cast back to GLULabelStyle.
		GLUStyleSheet.defaultSheet.AddStyle ((GLUStyle)(calendarStyle.monthLabelStyle.style as GLULabelStyle).layerStyles [0]);

		// These values match the field initializers (7 columns, 3 month pages).
		calendarStyle.cols = 7;
		calendarStyle.monthsPagesCount = 3;
		return calendarStyle;
	}
}
