using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The debug log window: with GLU.debug on, the BackQuote key shows it (modal) and hides it. It
/// lists the last lines of the library's log (GLUDebug).
/// </summary>
public class GLUDebugLogForm : GLUForm
{
	public static int maxLines = 20;
	private static List<string> lines = new List<string>();
	private static GLUDebugLogForm _instance = null;

	public GLULabel logLabel = null;

	public static GLUDebugLogForm instance
	{
		get
		{
			if (_instance == null || _instance.destroyed) _instance = new GLUDebugLogForm();
			return _instance;
		}
	}

	private GLUDebugLogForm()
		: base("GLUDebugLogForm", new GLUNumber(20), new GLUNumber(20), new GLUNumber(0.8f, true), new GLUNumber(0.6f, true), false, "Debug log", true, null)
	{
		logLabel = AddChild(new GLULabel(this, "log", new GLUNumber(0), new GLUNumber(0), new GLUNumber(clientWidth), new GLUNumber(clientHeight), true, Text())) as GLULabel;
	}

	private static string Text()
	{
		return string.Join(GLU.returnChar.ToString(), lines.ToArray());
	}

	/// <summary>
	/// Adds a line to the log (the oldest lines go past maxLines).
	/// </summary>
	public static void Add(string line)
	{
		lines.Add(line);
		while (lines.Count > maxLines) lines.RemoveAt(0);
		if (_instance != null && _instance.logLabel != null) _instance.logLabel.text = Text();
	}
}
