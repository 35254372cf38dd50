/*
 * Holds a text style made of a font, a pixel size, a FontStyle, a color and an underline flag, and
 * keeps a lazily fetched texture and a cached material in step with them. Setters that change
 * glyph shape (font, size, style, underline) drop the cached texture and push a freshly fetched
 * one into the material if one exists. The color setter only recolors the material. Each change
 * that takes effect raises OnChange. Styles come from "<font, size, style, color, underline>" text
 * via Parse, or from a key resolved through the static styles registry and style sheets in the
 * implicit string conversion.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Класс, описывающий стиль шрифта (совокупность шрифта, размера, прилагаемых к нему параметров и цвета)
/// </summary>
[Serializable]
public class GLUTextStyle
{
    [XmlIgnore]
    public GLUFont font
    {
        get { return _font; }
        set
        {
            // Only a different font does any work, so assigning the same font again keeps the
            // cache and fires no OnChange.
            if (_font != value)
            {
                _font = value;
                // The texture depends on the font, so clearing it makes the next texture read
                // fetch again with the current size, style and underline.
                _texture = null;
                if (_font != null)
                    _fontName = _font.name;
                if (_font != null && _material != null)
                    _material.mainTexture = texture;
                if (OnChange != null)
                    OnChange(this);
            }
        }
    }
    [GLUInspectableMember(GLUMemberGroup.Appearance)]
    [XmlAttribute("fontName")]
    public string fontName
    {
        get { return _fontName; }
        set
        {
            // Setting a name resolves a font by casting the string to GLUFont, unless the current
            // font already has that name. The font setter then rewrites _fontName from the
            // resolved font's own name.
            if (_fontName != value)
            {
                _fontName = value;
                if (font != null)
                {
                    if (font.name != fontName)
                        font = (GLUFont)value;
                }
                else
                    font = (GLUFont)value;
            }
        }
    }
    [GLUInspectableMember(GLUMemberGroup.Appearance)]
    [XmlAttribute("fontSize")]
    public int fontSize
    {
        get
        {
            return _fontSize;
        }
        set
        {
            if (_fontSize != value)
            {
                _fontSize = value;
                _texture = null;
                // Reading texture here both refetches and checks it. With no font, UpdateTexture
                // logs an error, texture stays null and the material keeps its old texture.
                if (texture != null)
                    if (_material != null)
                        _material.mainTexture = texture;
                if (OnChange != null)
                    OnChange(this);
            }
        }
    }
    [GLUInspectableMember(GLUMemberGroup.Appearance)]
    [XmlAttribute("fontStyle")]
    public FontStyle fontStyle
    {
        get { return _fontStyle; }
        set
        {
            if (_fontStyle != value)
            {
                _fontStyle = value;
                _texture = null;
                if (texture != null)
                    if (_material != null)
                        _material.mainTexture = texture;
                if (OnChange != null)
                    OnChange(this);
            }
        }
    }
    [GLUInspectableMember(GLUMemberGroup.Appearance)]
    [XmlAttribute("textColor")]
    public GLUColor textColor
    {
        get { return _textColor; }
        set
        {
            // Color does not affect the glyph texture, so only the material's color is updated and
            // the texture cache is kept.
            if (textColor != value)
            {
                _textColor = value;
                if (_material != null)
                    _material.color = value;
                if (OnChange != null)
                    OnChange(this);
            }
        }
    }
    [GLUInspectableMember(GLUMemberGroup.Appearance)]
    [XmlAttribute("underline")]
    public bool underline
    {
        get { return _underline; }
        set
        {
            if (_underline != value)
            {
                _underline = value;
                _texture = null;
                if (texture != null)
                    if (_material != null)
                        _material.mainTexture = texture;
        
                if (OnChange != null)
                    OnChange(this);
            }
        }
    }
    [XmlIgnore]
    public int charHeight
    {
        get
        {
            if (mipmap == null)
                return 0;
            return mipmap.charHeight;
        }
    }
    [XmlIgnore]
    public GLUFontMipmap mipmap
    {
        get
        {
            // Looks up the mipmap keyed by the exact current size. A size with no prepared mipmap,
            // or any exception from the lookup, gives null, which charHeight turns into 0.
            GLUFontMipmap m = null;
            try
            {
                if (font != null)
                    if (font.mipmaps.ContainsKey(_fontSize))
                        m = font.mipmaps[_fontSize];
            }
            catch 
            {
            }
            return m;
        }
    }
    [XmlIgnore]
    public float spaceSize
    {
        get
        {
            // Scales with the glyph height, e.g. charHeight 20 gives 20 times the coefficient;
            // with no mipmap the result is 0.
            return GLU.spaceSizeCoefficient * charHeight;
        }
    }
	
	/// <summary>
	/// Registry keyed by style name or reference key, filled by CreateNamed and by the implicit
	/// string conversion.
	/// </summary>
	public static Dictionary<string,GLUTextStyle> styles = new Dictionary<string,GLUTextStyle>();
	[XmlIgnore]
	string name = "";

	public event GLUTextStyleEvent OnChange;
	[XmlIgnore]
    GLUFont _font = null;
	string _fontName = "";
	[XmlIgnore]
	int _fontSize = 0;
	[XmlIgnore]
	FontStyle _fontStyle = FontStyle.Normal;
	[XmlIgnore]
	GLUColor _textColor = new GLUColor(0, 0, 0, 1);
	[XmlIgnore]
	bool _underline = false;
	[XmlIgnore]
	GLUMaterial _material = null;
	GLUTexture _texture = null;

	#region Constructor

    /// <summary>
    /// Assigns through the property setters so texture, material and name bookkeeping run. The font
    /// goes first so later setters fetch the texture from it.
    /// </summary>
    public GLUTextStyle(GLUFont font, int fontSize, FontStyle fontStyle, GLUColor color, bool underline)
	{
        this.font = font;
		this.fontSize = fontSize;
        textColor = color;
        this.fontStyle = fontStyle;
        this.underline = underline;
    }

    public GLUTextStyle()
    {}

    #endregion

    #region Getting data functions

    /// <summary>
    /// Depends on a mipmap existing for the current size; letters missing from it give null.
    /// </summary>
    public GLULetterInfo LetterByName(char letter)
    {
        if(mipmap.lettersByName.ContainsKey(letter))
            return mipmap.lettersByName[letter];
        return null;
    }

    public GLUMaterial GetMaterial(GLUMaterialList ml)
    {
        // The material key joins name, lowercased style, size and underline, e.g.
        // "Resources/GLU/Fonts/Sans_bold_12_False", so each visual combination maps to one shared
        // entry in the list.
        return ml.GetMaterial("Resources/GLU/Fonts/"+fontName+"_"+fontStyle.ToString().ToLower()+"_"+fontSize+"_"+underline, textColor.unityColor, font.GetMaterial(fontSize, fontStyle, underline));
    }

    public GLUMaterial GetMaterial()
    {
        // Built once on the first call; later property changes reach it through the setters rather
        // than by rebuilding.
        if (_material == null)
		{
            _material = new GLUMaterial(font.GetMaterial(fontSize, fontStyle, underline));
            _material.color = textColor;
        }
        return _material;
    }

    [XmlIgnore]
    public GLUTexture texture
    {
        get
        {
            if (_texture == null)
                UpdateTexture();
            return _texture;
        }
    }

    void UpdateTexture()
    {
        if (_font != null)
            _texture = _font.GetTexture(_fontSize, _fontStyle, _underline);
        else
            GLUDebug.LogError(this + " Cannot get texture");
    }

    public Vector2 CalculateTextSize(string text)
    {
        return GLU.CalculateTextSize(_fontSize, _font, _fontStyle, _underline, text, 0);
    }

    public override string ToString()
    {
        // Falls back to fontName when no font object is resolved; the output has the same shape
        // Parse reads.
        return "<" + (font != null ? font.name : fontName) + ", " + fontSize + ", " + fontStyle + ", " + textColor + ", " + underline + ">";
    }

    public static GLUTextStyle Parse(string s)
    {
        GLUTextStyle textStyle = null;
        // Only text starting with '<' is parsed; other text gives null. Words are read in a fixed
        // order. A failed size or underline parse leaves 0 or false, a failed color parse leaves a
        // default GLUColor, and the style name is matched case-insensitively, e.g. "bold" gives
        // FontStyle.Bold.
        if (s[0] == '<')
        {
            int i = 0;
            string fontName = (GLUString.GetWord(ref i, s, " ,<>", ">")).Trim();
            int size = 0;
            Int32.TryParse((GLUString.GetWord(ref i, s, " ,<>", ">")).Trim(), out size);
            FontStyle style = (FontStyle)Enum.Parse(typeof(FontStyle), (GLUString.GetWord(ref i, s, " ,<>", ">")).Trim(), true);
            GLUColor color = new GLUColor();
            GLUColor.TryParse((GLUString.GetWord(ref i, s, " ,<>", ">")).Trim(), ref color);
            bool underline = false;
            Boolean.TryParse((GLUString.GetWord(ref i, s, " ,<>", ">")).Trim(), out underline);
            textStyle = new GLUTextStyle((GLUFont)fontName, size, style, color, underline);
        }
        return textStyle;
    }

    #endregion

    /// <summary>
    /// The font goes through its setter, while the other values are copied straight into the
    /// fields, so their setters' refresh and event logic does not run. Subscribers and the material
    /// are not copied, so the copy builds its own material on first GetMaterial.
    /// </summary>
    public GLUTextStyle(GLUTextStyle source)
    {
        font = source.font;
        _fontSize = source._fontSize;
        _fontStyle = source.fontStyle;
        _textColor = source.textColor;
        _underline = source.underline;
		name = source.name; 
    }

    public static implicit operator GLUTextStyle(string text)
    {
        if (text == null)
            return null;
        // The "<@" and ">" markers are dropped to form the registry key. A hit returns a copy, so
        // callers never change the registered instance.
        string key = text.Replace("<@", "").Replace(">", "");
        if (styles.ContainsKey(key))
            return new GLUTextStyle(styles[key]);
		else
		{
			int index = 0;
			GLUTextStyle textStyle = null;
			// проверяем, не в текущей ли таблице стилей находится этот стиль
			string name = GLUString.GetWord(ref index, key, ".", '(', ')',"");
			// When the first word is the whole text, the name is looked up in the default sheet
			// first.
			if (name == text)
			{
				if (GLUStyleSheet.defaultSheet.textStyles.ContainsKey(name))
					return new GLUTextStyle(GLUStyleSheet.defaultSheet.textStyles[name]);
				else
					textStyle = null;
            }

            // выделяем имя таблицы
            name = name.Substring(1,name.Length-2);
            // если имя таблицы не пустое - пробуем взять таблицу
            if (name != "")
            {
                // Casting the trimmed word to GLUStyleSheet resolves a sheet by name. The next
                // word after the dot is the style name inside it.
                GLUStyleSheet sheet = (GLUStyleSheet)name;
                if (sheet != null)
                {
                    // выделяем имя стиля
                    name = GLUString.GetWord(ref index, key, ".", "");
                    if (sheet.textStyles.ContainsKey(name))
                    {
                        // если удалось взять стиль, то добавляем его в массив стилей и выходим
                        textStyle = sheet.textStyles[name];
                        // Caches the sheet style under the key so later conversions of the same
                        // text hit the registry directly.
                        styles.Add(key, textStyle);
                        return new GLUTextStyle(textStyle);
                    }
                }
            }
            // Anything not resolved as a registered or sheet style is treated as a literal style
            // description.
            return Parse(text);
        }
    }

	/// <summary>
	/// An existing name returns the registered instance itself, not a copy, and the other arguments
	/// are ignored.
	/// </summary>
	public static GLUTextStyle CreateNamed(string name, GLUFont font, int fontSize, FontStyle fontStyle, GLUColor color, bool underline)
	{
		if (styles.ContainsKey(name))
		{
			return styles[name];
		}
		else
		{
			GLUTextStyle textStyle = new GLUTextStyle(font, fontSize, fontStyle, color, underline);
			textStyle.name = name;
			styles.Add(name,textStyle);
			return textStyle;
		}
    }

    public void Destroy()
    {
        // Writes the field directly, bypassing the setter, so no event fires and the cached
        // texture and material stay.
        _font = null;
    }

	public static bool operator !=(GLUTextStyle a, GLUTextStyle b)
	{
		return !(a == b);
	}

	public static bool operator ==(GLUTextStyle a, GLUTextStyle b)
	{
		// If both are null, or both are same instance, return true.
		if (System.Object.ReferenceEquals(a, b))
		{
			return true;
		}

		// If one is null, but not both, return false.
		if (((object)a == null) || ((object)b == null))
		{
			return false;
		}

		// Name and material are left out; two styles are equal when all five visual values match.
		return a._font == b._font && a._fontSize == b._fontSize && a._fontStyle == b._fontStyle && a._underline == b._underline && a._textColor == b._textColor;
	}

	public override bool Equals(System.Object obj)
	{
		// Defers to the == operator, so it compares the same five values.
		if (obj is GLUTextStyle)
			return this==(GLUTextStyle)obj;
		return false;
	}

	public override int GetHashCode()
	{
		return base.GetHashCode();
	}
}
