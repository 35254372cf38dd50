/// <summary>
/// One key of a sequence: the value a property takes at a time (in seconds from the start).
/// </summary>
[System.Serializable]
public struct GLUKey<T>
{
	public float time;
	public T value;

	public GLUKey(float time, T value)
	{
		this.time = time;
		this.value = value;
	}
}
