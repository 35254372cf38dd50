/// <summary>
/// What a key sequence keeps per animated object: the transition from the object's current value
/// to the sequence's first value, and how far into it the object is.
/// </summary>
public class GLUSequenceState
{
	private GLUKeySequence _transition = null;
	private float _time = 0f;

	public GLUSequenceState()
	{
	}

	public GLUKeySequence transition
	{
		get { return _transition; }
		set { _transition = value; }
	}

	public float time
	{
		get { return _time; }
		set { _time = value; }
	}
}
