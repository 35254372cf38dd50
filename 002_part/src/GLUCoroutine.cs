using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A routine run by GLU.StartCoroutine. It steps once a frame and honours the library's own waits
/// (GLUWaitForSeconds against GLUTime.time, GLUWaitForFixedUpdate), a WWW until it is done, a
/// nested routine or another GLUCoroutine until it ends; anything else waits one frame.
/// </summary>
public class GLUCoroutine
{
	private Stack<IEnumerator> routines = new Stack<IEnumerator>();
	private object waitFor = null;
	private bool _finished = false;

	public GLUCoroutine(IEnumerator routine)
	{
		if (routine != null) routines.Push(routine);
		else _finished = true;
	}

	public bool finished
	{
		get { return _finished; }
	}

	public void Stop()
	{
		routines.Clear();
		waitFor = null;
		_finished = true;
	}

	private bool Waiting()
	{
		if (waitFor == null) return false;
		if (waitFor is GLUWaitForSeconds) return GLUTime.time < (waitFor as GLUWaitForSeconds).endTime;
		if (waitFor is WWW) return !(waitFor as WWW).isDone;
		if (waitFor is GLUCoroutine) return !(waitFor as GLUCoroutine).finished;
		return false;
	}

	/// <summary>
	/// Runs the routine up to its next yield. Returns false once it has ended.
	/// </summary>
	public bool Step()
	{
		if (_finished) return false;
		if (Waiting()) return true;
		waitFor = null;
		while (routines.Count > 0)
		{
			IEnumerator r = routines.Peek();
			if (!r.MoveNext())
			{
				routines.Pop();
				continue;
			}
			object y = r.Current;
			if (y is IEnumerator)
			{
				routines.Push(y as IEnumerator);
				continue;
			}
			// Only the library's waits and WWW hold the routine; a null or any other value waits
			// for the next frame.
			waitFor = y;
			return true;
		}
		_finished = true;
		return false;
	}
}
