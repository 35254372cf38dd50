/// <summary>
/// A time span of an animation or a key sequence: the earliest and the latest time it covers.
/// </summary>
[System.Serializable]
public struct GLUMinMaxPair
{
	private float _min;
	private float _max;

	public GLUMinMaxPair(float min, float max)
	{
		_min = min;
		_max = max;
	}

	public float min
	{
		get { return _min; }
		set { _min = value; }
	}

	public float max
	{
		get { return _max; }
		set { _max = value; }
	}

	public override string ToString()
	{
		return "(" + _min + ", " + _max + ")";
	}
}
