/// <summary>
/// Where a glyph lies in its font texture (u and v from 0 to 1) and how it is set: rWidth is the
/// advance to the next glyph and rHeight the glyph's height, both in pixels.
/// </summary>
[System.Serializable]
public struct GLUFontUVRect
{
	public float uMin;
	public float vMin;
	public float uMax;
	public float vMax;
	public float rWidth;
	public float rHeight;

	public static GLUFontUVRect zero = new GLUFontUVRect(0, 0, 0, 0, 0, 0);

	public GLUFontUVRect(float uMin, float vMin, float uMax, float vMax, float rWidth, float rHeight)
	{
		this.uMin = uMin;
		this.vMin = vMin;
		this.uMax = uMax;
		this.vMax = vMax;
		this.rWidth = rWidth;
		this.rHeight = rHeight;
	}

	/// <summary>
	/// Stream layout: uMin, vMin, uMax, vMax, rWidth, rHeight, each a float.
	/// </summary>
	public static GLUFontUVRect ReadFromStream(System.IO.BinaryReader reader)
	{
		return new GLUFontUVRect(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
	}
}
