/*
 * Stores a delay and its end time on the GLUTime clock.
 */
using UnityEngine;

public sealed class GLUWaitForSeconds : YieldInstruction
{
	public float interval = 0;
	public float endTime = 0;

	public GLUWaitForSeconds(float seconds)
	{
		interval = seconds;
		endTime = seconds + GLUTime.time;
	}
}
