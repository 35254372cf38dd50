/*
 * Declares the plain enumerations the GLU types use for font style, alignment, member grouping,
 * dialogs and their results, pivots, rotation, tangent modes and terminal kinds, with no logic of
 * their own.
 */
using UnityEngine;
using System;

public enum GLUFontStyle
{
	Normal, NormalUnderline, Bold, BoldUnderline
}


[Serializable]
public enum GLUHorizontalAlignment
{
	left,
	center,
	right,
	justify,
	client,
	/// <summary>
	/// fill shares client's underlying value, so the two compare equal and a name lookup of that
	/// value may yield either.
	/// </summary>
	fill = client
}


public enum GLUMemberGroup
{
	/// <summary>
	/// reserved takes value 0, so a default-initialised field holds reserved rather than a real
	/// choice.
	/// </summary>
	reserved,
	Action,
	Appearance,
	Behaviour,
	Data,
	Design,
	Layout,
	Misc,
	Debug
}

public enum GLUMessageDialogType
{
	reserved,
	yesNo,
	Ok
}

public enum GLUModalResult
{
	reserved,
	mrNone,
	mrYes,
	mrNo,
	mrOk,
	mrCancel
}


public enum GLUPictureAlignment
{
	left,
	above,
	right,
	below,
	backward
}

public enum GLUPivotType
{
	center,
	parent,
	custom
}

public enum GLUQueryDialogType
{
	reserved,
	text
}

public enum GLURotation
{
	reserved,
	ccw0,
	ccw90,
	ccw180,
	ccw270
}




public enum GLUTangentMode
{
	Editable = 0,
	Smooth = 1,
	Linear = 2,
	Stepped = 3
}

public enum GLUTerminalType
{
	undefined,
	screen,
	gameObject
}



public enum GLUVerticalAlignment
{
	top,
	middle,
	bottom,
	client,
	fill = client
}
