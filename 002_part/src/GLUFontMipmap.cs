/*
 * Holds one font size's glyph table and hands out cached materials and textures for drawing its
 * text. Glyphs arrive as an array, either through Unity serialization or from ReadFromStream
 * reading a binary stream. The char lookup is not serialized, so InitDictionary must rebuild it
 * before letters are looked up by char; InitArray goes the other way and flattens the dictionary
 * into the array. GetMaterial and GetTexture build resource paths from font.name, a style suffix
 * and fontSize. The font back-reference is not serialized either, so it has to be set, as the
 * two-argument constructor does, before those are called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[Serializable]
public class GLUFontMipmap
{
    [NonSerialized]
    public GLUFont font;
    public GLUFontMipmap() { }
    public GLUFontMipmap(GLUFont font, int fontSize)
    {
        this.font = font;
        this.fontSize = fontSize;
    }
    [NonSerialized]
    public Dictionary<char, GLULetterInfo> lettersByName;

    /// <summary>
    /// Serialized form of the glyph table; its order comes from InitArray's dictionary enumeration
    /// or from the stream.
    /// </summary>
    public GLULetterInfo[] lettersById;

    /// <summary>
    /// -1 marks a value not yet set; the two-argument constructor sets only fontSize, while
    /// ReadFromStream sets both.
    /// </summary>
    public int charHeight = -1;
    public int fontSize = -1;

    /// <summary>
    /// Material cache filled lazily by GetMaterial; Italic and BoldAndItalic reuse the normal and
    /// bold slots, so four slots cover every style.
    /// </summary>
    [NonSerialized]
    public Material normalMaterial = null;
    [NonSerialized]
    public Material normalUnderlineMaterial = null;
    [NonSerialized]
    public Material boldMaterial = null;
    [NonSerialized]
    public Material boldUnderlineMaterial = null;

    /// <summary>
    /// Copies the dictionary values into lettersById in the dictionary's enumeration order;
    /// lettersByName must not be null.
    /// </summary>
    internal void InitArray()
    {
        List<GLULetterInfo> list = new List<GLULetterInfo>();
        foreach (KeyValuePair<char, GLULetterInfo> kv in lettersByName)
        {
            list.Add(kv.Value);
        }
        lettersById = list.ToArray();
    }
    /// <summary>
    /// Replaces any previous dictionary; Dictionary.Add throws ArgumentException if two entries
    /// share a letter.
    /// </summary>
    internal void InitDictionary()
    {
        lettersByName = new Dictionary<char, GLULetterInfo>();
        foreach (GLULetterInfo info in lettersById)
        {
            lettersByName.Add(info.letter, info);
        }
    }
    private static Material _defaultMaterial = null;
    /// <summary>
    /// Uses the active terminal's fontMaterial as the template when GLU.terminal exists, otherwise
    /// the shared default, and always loads the texture.
    /// </summary>
    public Material GetMaterial(FontStyle fontStyle, bool underline)
    {
        if (GLU.terminal == null) return GetMaterial(fontStyle, underline, true, defaultMaterial);
        else return GetMaterial(fontStyle, underline, true, GLU.terminal.fontMaterial);
    }
    /// <summary>
    /// Created once and shared by every mipmap; it only serves as a template, since GetMaterial
    /// copies it before assigning a texture.
    /// </summary>
    private static Material defaultMaterial
    {
        get
        {
            if (_defaultMaterial == null) _defaultMaterial = new Material(Shader.Find("GLU/GLU Text Shader"));
            return _defaultMaterial;
        }
    }
    public GLUTexture GetTexture(FontStyle fontStyle, bool underline) { return GetTexture(fontStyle, underline, true); }
    /// <summary>
    /// On first use for a style and underline flag, copies material (or a fresh one when material
    /// is null) and, if loadTexture is true, attaches the matching font texture. Once a slot is
    /// filled, later calls return it as is, without looking at the material or loadTexture
    /// arguments again. Unknown styles give null.
    /// </summary>
    public Material GetMaterial(FontStyle fontStyle, bool underline, bool loadTexture, Material material)
    {
        if (material == null) material = new Material(Shader.Find("GLU/GLU Font Snader"));
        switch (fontStyle)
        {
            case FontStyle.Normal:
                if (underline)
                {
                    if (normalUnderlineMaterial == null)
                    {
                        normalUnderlineMaterial = new Material(material);
                        if (loadTexture) normalUnderlineMaterial.mainTexture = GLUTexture.GetTexture("GLU/Fonts/" + font.name + "_normalunderline_" + fontSize, true).texture;
                    }
                    return normalUnderlineMaterial;
                }
                else
                {
                    if (normalMaterial == null)
                    {
                        normalMaterial = new Material(material);
                        if (loadTexture) normalMaterial.mainTexture = GLUTexture.GetTexture("GLU/Fonts/" + font.name + "_normal_" + fontSize, true).texture;
                    }
                    return normalMaterial;
                }
            case FontStyle.Bold:
                if (underline)
                {
                    if (boldUnderlineMaterial == null)
                    {
                        boldUnderlineMaterial = new Material(material);
                        if (loadTexture) boldUnderlineMaterial.mainTexture = GLUTexture.GetTexture("GLU/Fonts/" + font.name + "_boldunderline_" + fontSize, true).texture;
                    }
                    return boldUnderlineMaterial;
                }
                else
                {
                    if (boldMaterial == null)
                    {
                        boldMaterial = new Material(material);
                        if (loadTexture) boldMaterial.mainTexture = GLUTexture.GetTexture("GLU/Fonts/" + font.name + "_bold_" + fontSize, true).texture;
                    }
                    return boldMaterial;
                }
            // Italic has no texture of its own and shares the normal material and texture.
            case FontStyle.Italic:
                if (underline)
                {
                    if (normalUnderlineMaterial == null)
                    {
                        normalUnderlineMaterial = new Material(material);
                        if (loadTexture) normalUnderlineMaterial.mainTexture = GLUTexture.GetTexture("GLU/Fonts/" + font.name + "_normalunderline_" + fontSize, true).texture;
                    }
                    return normalUnderlineMaterial;
                }
                else
                {
                    if (normalMaterial == null)
                    {
                        normalMaterial = new Material(material);
                        if (loadTexture) normalMaterial.mainTexture = GLUTexture.GetTexture("GLU/Fonts/" + font.name + "_normal_" + fontSize, true).texture;
                    }
                    return normalMaterial;
                }
            // BoldAndItalic shares the bold material and texture.
            case FontStyle.BoldAndItalic:
                if (underline)
                {
                    if (boldUnderlineMaterial == null)
                    {
                        boldUnderlineMaterial = new Material(material);
                        if (loadTexture) boldUnderlineMaterial.mainTexture = GLUTexture.GetTexture("GLU/Fonts/" + font.name + "_boldunderline_" + fontSize, true).texture;
                    }
                    return boldUnderlineMaterial;
                }
                else
                {
                    if (boldMaterial == null)
                    {
                        boldMaterial = new Material(material);
                        if (loadTexture) boldMaterial.mainTexture = GLUTexture.GetTexture("GLU/Fonts/" + font.name + "_bold_" + fontSize, true).texture;
                    }
                    return boldMaterial;
                }
            default:
                return null;
        }
    }
    /// <summary>
    /// Returns the texture from GLUTexture.GetTexture without caching it here. For example,
    /// font.name "Arial" at fontSize 12, Bold with underline, asks for
    /// "GLU/Fonts/Arial_boldunderline_12".
    /// </summary>
    public GLUTexture GetTexture(FontStyle fontStyle, bool underline, bool loadTexture)
    {
        switch (fontStyle)
        {
            case FontStyle.Normal:
                if (underline) return GLUTexture.GetTexture("GLU/Fonts/" + font.name + "_normalunderline_" + fontSize, true);
                else return GLUTexture.GetTexture("GLU/Fonts/" + font.name + "_normal_" + fontSize, true);
            case FontStyle.Bold:
                if (underline) return GLUTexture.GetTexture("GLU/Fonts/" + font.name + "_boldunderline_" + fontSize, true);
                else return GLUTexture.GetTexture("GLU/Fonts/" + font.name + "_bold_" + fontSize, true);
            case FontStyle.Italic:
                if (underline) return GLUTexture.GetTexture("GLU/Fonts/" + font.name + "_normalunderline_" + fontSize, true);
                else return GLUTexture.GetTexture("GLU/Fonts/" + font.name + "_normal_" + fontSize, true);
            case FontStyle.BoldAndItalic:
                if (underline) return GLUTexture.GetTexture("GLU/Fonts/" + font.name + "_boldunderline_" + fontSize, true);
                else return GLUTexture.GetTexture("GLU/Fonts/" + font.name + "_bold_" + fontSize, true);
            default:
                return null;
        }
    }
    /// <summary>
    /// Reads charHeight, fontSize and a glyph count as three Int32 values, then that many glyph
    /// records in order. The result has no font and no lettersByName, so the caller must set font
    /// and call InitDictionary; a negative count makes the array allocation throw.
    /// </summary>
    public static GLUFontMipmap ReadFromStream(BinaryReader reader)
    {
        GLUFontMipmap mipmap = new GLUFontMipmap();
        mipmap.charHeight = reader.ReadInt32();
        mipmap.fontSize = reader.ReadInt32();
        mipmap.lettersById = new GLULetterInfo[reader.ReadInt32()];
        for (int i = 0; i < mipmap.lettersById.Length; i++)
        {
            mipmap.lettersById[i] = GLULetterInfo.ReadFromStream(reader);
        }
        return mipmap;
    }
}
