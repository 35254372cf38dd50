/*
 * Loads bitmap font data from binary resources and caches each font by the name stored in that
 * data. A font holds one mipmap per font size. The serialized array mipmapsById and the runtime
 * dictionary mipmaps, keyed by size, are rebuilt from each other by InitArray and InitDictionary.
 * Lookups by size return a material, texture or letter record from the matching mipmap, or null
 * when the size is absent.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GLUFont
{
	public string name;
	public GLUFontMipmap[] mipmapsById;
	public bool generationInProgress = false;
	public float letterBottomOffset = 1.0f/4.0f;
	
	/// <summary>
	/// This field is not serialized, so after deserialization it holds none of the stored mipmaps
	/// until InitDictionary rebuilds it from mipmapsById.
	/// </summary>
	[System.NonSerialized]
	public Dictionary<int, GLUFontMipmap> mipmaps = new Dictionary<int, GLUFontMipmap> ();

	[System.NonSerialized]
	public static Dictionary<string, GLUFont> fonts = new Dictionary<string, GLUFont>();
	
	public GLUFont()
	{
		
	}
	
	public GLUFont(string name)
	{
		this.name = name;
	}
	
	public override string ToString()
	{
		return name;
	}
	
	public void InitArray()
	{
		List<GLUFontMipmap> arr = new List<GLUFontMipmap>();
		// The array order follows dictionary enumeration, not font size.
		foreach(KeyValuePair<int, GLUFontMipmap> pair in mipmaps)
		{
			arr.Add(pair.Value);
			pair.Value.InitArray();
		}
		
		mipmapsById = arr.ToArray();
	}
	
	private void InitDictionary()
	{
		mipmaps = new Dictionary<int, GLUFontMipmap> ();
		foreach(GLUFontMipmap mipmap in mipmapsById)
		{
			// Add throws when two mipmaps share a fontSize. In Load that exception is caught and
			// the result is null, while in Reload it propagates.
			mipmaps.Add(mipmap.fontSize, mipmap);
			mipmap.InitDictionary();
			mipmap.font = this;
		}
	}

	public void Reload()
	{	
		// Refills this instance in place, name included, but leaves its entry in the fonts cache
		// unchanged.
		TextAsset binAsset = Resources.Load("GLU/Fonts/" + name, typeof(TextAsset)) as TextAsset;

		LoadContent (this, new BinaryReader (new MemoryStream (binAsset.bytes)));
		InitDictionary ();
	}
	
	private static GLUFont Load(string fileName)
	{
		try {			
			TextAsset binAsset = Resources.Load("GLU/Fonts/" + fileName, typeof(TextAsset)) as TextAsset;

			GLUFont font = ReadFromStream(new BinaryReader(new MemoryStream(binAsset.bytes)));
			font.InitDictionary();
			
			// The cache key is the name read from the data, so GetFont finds this entry later only
			// when that name equals the requested file name.
			if(fonts.ContainsKey(font.name))
				fonts[font.name] = font;
			else
				fonts.Add(font.name, font);
								
			return font;
		} catch{}
		
		return null;
	}
	
	public static GLUFont GetFont(string name)
	{
		if(fonts.ContainsKey(name))
			return fonts[name];
		else
			return Load(name);
	}
	
	public Material GetMaterial(int fontSize, FontStyle style, bool underline)
	{
		if(!mipmaps.ContainsKey(fontSize))
		{
			GLUDebug.LogError(name + ": Specified size not found. Size = " + fontSize);
			return null;
		}
						
		GLUFontMipmap mipmap = mipmaps[fontSize];

		return mipmap.GetMaterial(style, underline);
	}
	
	public GLUTexture GetTexture(int fontSize, FontStyle style, bool underline)
	{
		
		if(!mipmaps.ContainsKey(fontSize))
		{
			GLUDebug.LogError(name + ": Specified size not found. Size = " + fontSize);
			return null;
		}
		
		GLUFontMipmap mipmap = mipmaps[fontSize];

		return mipmap.GetTexture(style, underline);
	}
	
	public GLULetterInfo LetterByName(int fontSize, char letter)
	{
		
		if(mipmaps.ContainsKey(fontSize))
		{
			GLUFontMipmap mipmap = mipmaps[fontSize];
			if(mipmap.lettersByName.ContainsKey(letter))
				return mipmap.lettersByName[letter];
		}
		
		// A missing size or letter returns null without logging.
		return null;
	}
	
	/// <summary>
	/// Assigning a string looks up or loads that font and can produce null.
	/// </summary>
	public static implicit operator GLUFont(string str)
	{
		return GetFont(str);
	}

    static void LoadContent(GLUFont f, BinaryReader reader)
	{
		// The binary layout is a name string, a bottom offset float and a mipmap count int32,
		// followed by that many mipmap records.
		f.name = reader.ReadString();
		f.letterBottomOffset = reader.ReadSingle();
		f.mipmapsById = new GLUFontMipmap[reader.ReadInt32()];
		for(int i = 0;i < f.mipmapsById.Length;i++)
		{
			f.mipmapsById[i] = GLUFontMipmap.ReadFromStream(reader);
		}
	}
    
    public static GLUFont ReadFromStream(BinaryReader reader)
	{
		GLUFont f = new GLUFont();		
		LoadContent(f, reader);
		
		return f;
	}
}
