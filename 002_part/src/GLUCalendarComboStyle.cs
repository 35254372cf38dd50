/*
 * Style for calendar combo controls that adds a link to the calendar's own style. CheckObject
 * accepts an object only when this style, optionally its inherited checks, and the linked calendar
 * style all accept it. CreateDefault builds the "calendarCombo" entry in the default sheet by
 * linking styles by name.
 */
using UnityEngine;
using System.Xml.Serialization;

[GLUStyle( typeof(GLUCalendarCombo) )]
public class GLUCalendarComboStyle : GLUComboControlStyle
{
	[XmlAttribute("calendarStyle")]
	[GLUInspectableMember( GLUMemberGroup.Behaviour )]
	public GLUStyleLink calendarStyle;
	
	
	public GLUCalendarComboStyle(GLUStyleSheet sheet, string name) : base (sheet, name)
	{}
	
	public GLUCalendarComboStyle() : base()
	{}

	public override bool CheckObject (object obj, bool callInherited)
	{
		// Without a style sheet no object is accepted, whatever callInherited says.
		if (stylesSheet == null)
			return false;
		
		bool r;
		if (callInherited)
			r = base.CheckObject(obj, callInherited);
		else
			r = true;
		// For a calendar combo, the result is what the linked calendar style says about the
		// combo's calendar, so both styles must accept it.
		if (r)
			if (obj is GLUCalendarCombo)
			{
				GLUCalendarCombo c = obj as GLUCalendarCombo;
				r = calendarStyle.style.CheckObject(c.calendar, true);
				return r;
			}
			else
				return obj is IGLUControlsList;
		else
			return false;
	}


	
	
	public static GLUCalendarComboStyle CreateDefault()
	{
		GLUCalendarComboStyle r = new GLUCalendarComboStyle( GLUStyleSheet.defaultSheet, "calendarCombo" );
		
		r.calendarStyle = "calendar";
		r.comboButtonStyle = "comboButton";
		// If the combo button link does not resolve, GLUComboControlStyle.CreateDefault() is run
		// and the name is assigned again.
		if (r.comboButtonStyle == null)
		{	GLUComboControlStyle.CreateDefault();
			r.comboButtonStyle = "comboButton";
		}
	
		r.textEditStyle = "textEdit";
		if (r.comboButtonStyle.style == null)
		{	GLUComboControlStyle.CreateDefault();
			r.comboButtonStyle = "comboButton";
		}

		return r;
	}

}
