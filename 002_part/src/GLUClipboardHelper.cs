using UnityEngine;

/// <summary>
/// Copy and paste for the editable texts: the system copy buffer of the engine.
/// </summary>
public static class GLUClipboardHelper
{
	public static string clipBoard
	{
		get { return GUIUtility.systemCopyBuffer; }
		set { GUIUtility.systemCopyBuffer = value; }
	}
}
