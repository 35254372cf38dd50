using UnityEngine;

/// <summary>
/// The library's clock: waits, animations, key repeat and the caret blink all read it. It follows
/// the engine's scaled game time.
/// </summary>
public static class GLUTime
{
	public static float time
	{
		get { return Time.time; }
	}
}
