using System.IO;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A texture and the resource path it was loaded from. GetTexture loads from the resources and
/// keeps one GLUTexture per path; the text form is the path.
/// </summary>
public class GLUTexture
{
	private static Dictionary<string, GLUTexture> cache = new Dictionary<string, GLUTexture>();

	public event GLUTextureEvent OnChange;

	public string name = "";

	private Texture _texture = null;

	public GLUTexture()
	{
	}

	public GLUTexture(Texture texture)
	{
		_texture = texture;
		if (texture != null) name = texture.name;
	}

	public Texture texture
	{
		get { return _texture; }
		set
		{
			if (_texture != value)
			{
				_texture = value;
				if (OnChange != null) OnChange(this);
			}
		}
	}

	public int textureWidth
	{
		get { return _texture != null ? _texture.width : 0; }
	}

	public int textureHeight
	{
		get { return _texture != null ? _texture.height : 0; }
	}

	/// <summary>
	/// Loads the texture at a resources path (no extension). With useCache the same GLUTexture is
	/// given for the same path.
	/// </summary>
	public static GLUTexture GetTexture(string path, bool useCache = true)
	{
		if (string.IsNullOrEmpty(path)) return null;
		GLUTexture t;
		if (useCache && cache.TryGetValue(path, out t)) return t;
		t = new GLUTexture(Resources.Load(path, typeof(Texture2D)) as Texture);
		t.name = path;
		if (t.texture == null) GLUDebug.LogWarning("Texture not found: " + path);
		if (useCache) cache[path] = t;
		return t;
	}

	/// <summary>
	/// Writes the texture as PNG.
	/// </summary>
	public void Save(string fileName)
	{
		Texture2D t2 = _texture as Texture2D;
		if (t2 == null)
		{
			GLUDebug.LogError("Cannot save " + name + ": not a Texture2D");
			return;
		}
		File.WriteAllBytes(fileName, t2.EncodeToPNG());
	}

	public static implicit operator GLUTexture(string path)
	{
		return GetTexture(path);
	}

	public override string ToString()
	{
		return name;
	}
}
