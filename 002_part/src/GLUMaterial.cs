/*
 * Wraps a Unity Material, keeping its own copy of shader, color, main texture, offset and scale.
 * The Unity material is created on first access to unityMaterial, and later setter calls are
 * pushed to it only once it exists. The material listens to its main texture's OnChange to copy
 * the new texture in and re-raise its own OnChange. It serializes to a "(key = value, ...)" string
 * or to XML attributes, leaving out default values, and Parse reads either form back through the
 * property setters.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

public delegate void GLUMaterialEvent(GLUMaterial sender);
public class GLUMaterial : IGLUSerializable
{	[field:NonSerialized()]
	public event GLUMaterialEvent OnChange;
	[XmlIgnore]
	GLUColor _color = new GLUColor(1.0f, 1.0f);
	[GLUInspectableMember(GLUMemberGroup.Appearance)]
	[XmlAttribute("color")]
	public GLUColor color
	{	get
		{	return _color;
		}
		// Before the Unity material exists, only the field changes; the value is copied in when
		// unityMaterial first creates it.
		set
		{	if (_color != value)
			{	_color = value;
				if (_unityMaterial != null)
					_unityMaterial.color = _color.unityColor;
			}
		}
	}
	
	[XmlIgnore]
	GLUTexture _mainTexture = null;
	[GLUInspectableMember(GLUMemberGroup.Appearance)]
	[XmlAttribute("mainTexture")]
	public GLUTexture mainTexture
	{	get
		{	return _mainTexture;
		}
		// Compared by reference, so assigning the same texture object again neither resubscribes
		// nor raises OnChange.
		set
		{	if (!object.ReferenceEquals(_mainTexture, value))
			{	SetMainTexture(value);
			}
		}
	}

	/// <summary>
	/// Unsubscribes from the old texture, and removes before adding on the new one so the handler
	/// is never attached twice. Then it copies the texture into the material.
	/// </summary>
	void SetMainTexture(GLUTexture value)
	{	if (_mainTexture != null)
			_mainTexture.OnChange -= TextureChanged;
		_mainTexture = value;
		if (_mainTexture != null)
		{	_mainTexture.OnChange -= TextureChanged;
			_mainTexture.OnChange += TextureChanged;
		}
		TextureChanged( _mainTexture );
		if (OnChange != null)
			OnChange(this);
	}

	/// <summary>
	/// Reads the unityMaterial property, not the field, so a non-null texture forces the Unity
	/// material to be created.
	/// </summary>
	void TextureChanged(GLUTexture sender)
	{	if (sender != null)
		if (unityMaterial != null)
			unityMaterial.mainTexture = sender.texture;
		if (OnChange != null)
			OnChange(this);
	}

	
	[XmlIgnore]
	Vector2 _mainTextureOffset = Vector2.zero;
	[GLUInspectableMember(GLUMemberGroup.Appearance)]
	[XmlAttribute("mainTextureOffset")]
	public Vector2 mainTextureOffset
	{	get
		{	return _mainTextureOffset;
		}
		set
		{	if (_mainTextureOffset != value)
			{	_mainTextureOffset = value;
				if (_unityMaterial != null)
					_unityMaterial.mainTextureOffset = _mainTextureOffset;
			}
		}
	}

	[XmlIgnore]
	Vector2 _mainTextureScale = Vector2.one;
	[GLUInspectableMember(GLUMemberGroup.Appearance)]
	[XmlAttribute("mainTextureScale")]
	public Vector2 mainTextureScale
	{	get
		{	return _mainTextureScale;
		}
		set
		{	if (_mainTextureScale != value)
			{	_mainTextureScale = value;
				if (_unityMaterial != null)
					_unityMaterial.mainTextureScale = _mainTextureScale;
			}
		}
	}

	/// <summary>
	/// Forces creation of the Unity material.
	/// </summary>
	[XmlIgnore]
	public int passCount
	{	get
		{	return unityMaterial.passCount;
		}
	}
	
	[XmlIgnore]
	Material _unityMaterial = null;
	/// <summary>
	/// Built from _shader and seeded with every cached value, so changes made before creation are
	/// not lost.
	/// </summary>
	[GLUInspectableMember(GLUMemberGroup.Appearance)]
	[XmlIgnore]
	public UnityEngine.Material unityMaterial
	{	get
		{	if (_unityMaterial == null)
			{	_unityMaterial = new Material(_shader);
				_unityMaterial.color = _color.unityColor;
				if (_mainTexture !=null)
				_unityMaterial.mainTexture = _mainTexture.texture;
				_unityMaterial.mainTextureOffset = _mainTextureOffset;
				_unityMaterial.mainTextureScale = _mainTextureScale;
			}
			return _unityMaterial;
		}
	}

	[XmlIgnore]
	Shader _shader = null;
	[GLUInspectableMember(GLUMemberGroup.Appearance)]
	[XmlIgnore]
	public Shader shader
	{   get
		{	return _shader;
		}
		set
		{   if (_shader != value)
			{	_shader = value;
				if (_unityMaterial != null)
					_unityMaterial.shader = _shader;
			}
		}
	}
	/// <summary>
	/// Empty when no shader is set; the setter looks the shader up with Shader.Find.
	/// </summary>
	[XmlAttribute("shader")]
	public string shaderName
	{	get
		{	if (_shader != null)
				return _shader.name;
			else
				return "";
		}
		set
		{	shader = Shader.Find(value);
		}
	}
	
	/// <summary>
	/// Fields are written directly, except the shader, so no events are raised and no texture
	/// subscription is made.
	/// </summary>
	public GLUMaterial( string shader, GLUTexture mainTexture, GLUColor color, Vector2 mainTextureOffset, Vector2 mainTextureScale)
	{	this.shaderName = shader;
		this._mainTexture = mainTexture;
		this._color = color;
		this._mainTextureOffset = mainTextureOffset;
		this._mainTextureScale = mainTextureScale;
	}

	/// <summary>
	/// Shares the source's texture object rather than copying it, and does not subscribe to its
	/// OnChange.
	/// </summary>
	public GLUMaterial(GLUMaterial source)
	{	this.shaderName = source.shaderName;
		this._mainTexture = source.mainTexture;
		this._color = source.color;
		this._mainTextureOffset = source.mainTextureOffset;
		this._mainTextureScale = source.mainTextureScale;
	}
	
	public GLUMaterial( string shader, GLUTexture mainTexture, GLUColor color)
	{	this.shaderName = shader;
		this._mainTexture = mainTexture;
		this._color = color;
	}
	
	/// <summary>
	/// Names are lowercased and trimmed, "texture" is accepted as an alias, and unknown names are
	/// ignored.
	/// </summary>
	void SetPropertyByName(string name, string value)
	{	string n = name.ToLower().Trim();
		if (n == "shader")
			this.shaderName = value;
		else
		if (n == "color")
			this.color = value;
		else
		if (n == "texture" || n == "maintexture")
			this.mainTexture = value;
		else
		if (n == "maintextureoffset")
			this.mainTextureOffset = GLUVector2Serializer.StringToVector2(value);
		else
		if (n == "maintexturescale")
			this.mainTextureScale = GLUVector2Serializer.StringToVector2(value);
	}
	
	public GLUMaterial( string text)
	{	int ptr = 0;// ( mainTexture = gui_assets/white, color = ffffffff )
		do
		{	SetPropertyByName( GLUString.GetWord(ref ptr, text, "( ,", " =",")"), GLUString.GetWord(ref ptr, text, "= ,"," ,",")") );
		} while (ptr < text.Length);

	}

	/// <summary>
	/// Stores a copy of the material, so later setters do not change the one passed in. A null
	/// texture leaves any previous _mainTexture in place, and no texture subscription is made.
	/// </summary>
	public void Assign(Material material)
	{	_shader = material.shader;
		_color = new GLUColor(material.color);
		if (material.mainTexture != null)
			_mainTexture = new GLUTexture(material.mainTexture);
		_mainTextureOffset = material.mainTextureOffset;
		_mainTextureScale = material.mainTextureScale;
		_unityMaterial = UnityEngine.Object.Instantiate(material) as Material;
	}
	
	public GLUMaterial(Material material)
	{	Assign(material);
	}
	
	public GLUMaterial()
	{
		
	}

	public override string ToString ()
	{
		return SerializeToString();
	}

	/// <summary>
	/// Goes through Deserialize and Parse, not the string constructor.
	/// </summary>
	public static implicit operator GLUMaterial( string text)
	{
		return Deserialize(text);
	}

	/// <summary>
	/// Leaves out a missing texture, white color, zero offset and unit scale: a material whose
	/// shader is named "Diffuse" with all defaults gives "(shader = Diffuse)".
	/// </summary>
	public string SerializeToString()
	{	return "(" + 
			"shader = " + this.shaderName +
			(this.mainTexture != null ? ", mainTexture = " + this.mainTexture.ToString() : "" ) +
			(this.color.unityColor != Color.white ? ", color = " + this.color.ToString() : "" ) +
			(this._mainTextureOffset != Vector2.zero ? ", mainTextureOffset = " + GLUVector2Serializer.Vector2ToString(this._mainTextureOffset) : "" ) +
			(this._mainTextureScale != Vector2.one ? ", mainTextureScale = " + GLUVector2Serializer.Vector2ToString(this._mainTextureScale) : "" ) +
				
			")";
		
	}
	/// <summary>
	/// An empty nodeName creates an element named GLUMaterial. The shader attribute here is
	/// "shaderName", not the "shader" key of the string form, and Parse(XmlNode) reads the same
	/// name.
	/// </summary>
	public XmlNode SerializeToNode(XmlDocument doc, string nodeName="")
	{	
		XmlNode n;
		
		if (nodeName=="")
			n = doc.CreateNode(XmlNodeType.Element, "GLUMaterial", "");
		else
			n = GLUSerializer.CreateNode(this, doc, nodeName);
		n.Attributes.Append(doc.CreateAttribute("shaderName")).Value
			= shaderName;
		if (_mainTexture != null)
		n.Attributes.Append(doc.CreateAttribute("mainTexture")).Value 
			= _mainTexture.ToString();

		if (_color.unityColor != Color.white)
		n.Attributes.Append(doc.CreateAttribute("color")).Value
			= _color.ToString();

		if (_mainTextureOffset != Vector2.zero)
		n.Attributes.Append(doc.CreateAttribute("mainTextureOffset")).Value
			= GLUVector2Serializer.Vector2ToString(_mainTextureOffset);

		if (_mainTextureScale != Vector2.one)
		n.Attributes.Append(doc.CreateAttribute("mainTextureScale")).Value
			= GLUVector2Serializer.Vector2ToString(_mainTextureScale);

		
		return n;
	}
	
	public static GLUMaterial Deserialize(string text)
	{	GLUMaterial r = new GLUMaterial();
		r.Parse(text);
		return r;
	}
	public static GLUMaterial Deserialize( XmlNode n)
	{
		GLUMaterial r = new GLUMaterial();
		r.Parse(n);
		return r;
	}
	/// <summary>
	/// Keys that are not present leave current values unchanged. Values go through the setters, so
	/// a new texture is subscribed to.
	/// </summary>
	public void Parse(string text)
	{
		Dictionary<string, string> values = GLUString.GetKeyValues(text);
		if (values.ContainsKey("color"))
		     color = values["color"];
		if (values.ContainsKey("shader"))
			shaderName = values["shader"];
		if (values.ContainsKey("mainTexture"))
			mainTexture = values["mainTexture"];
		if (values.ContainsKey("mainTextureOffset"))
			mainTextureOffset = GLUVector2Serializer.StringToVector2( values["mainTextureOffset"] );
		if (values.ContainsKey("mainTextureScale"))
			mainTextureScale = GLUVector2Serializer.StringToVector2( values["mainTextureScale"] );

	}
	
	/// <summary>
	/// Removing before adding keeps a handler registered only once, however often this is called.
	/// </summary>
	public void SetOnChange(GLUMaterialEvent handler)
	{
		OnChange -= handler;
		OnChange += handler;
	}

	public void Parse(XmlNode n)
	{
		XmlAttribute a;
		
		a = n.Attributes["color"];
		if (a!=null)
			color = a.Value;
		a = n.Attributes["mainTexture"];
		if (a!=null)
			mainTexture = a.Value;
		a = n.Attributes["shaderName"];
		if (a!=null)
			shaderName = a.Value;
		a = n.Attributes["mainTextureOffset"];
		if (a!=null)
			mainTextureOffset = GLUVector2Serializer.StringToVector2( a.Value );
		a = n.Attributes["mainTextureScale"];
		if (a!=null)
			mainTextureScale = GLUVector2Serializer.StringToVector2( a.Value );

	}
	
	public static bool operator != ( GLUMaterial a, GLUMaterial b )
	{
		return ! (a == b);
	}
	
	/// <summary>
	/// Textures are compared by reference and shaders by name; the event and the Unity material are
	/// ignored.
	/// </summary>
	public static bool operator == ( GLUMaterial a, GLUMaterial b )
	{
		if (object.ReferenceEquals(a,b))
			return true;
		if (object.Equals(a,null))
			return object.Equals(b,null);
		if (object.Equals(b,null))
			return false;
		
		bool r = (
		           a._color == b._color &&
		           object.ReferenceEquals(a._mainTexture, b._mainTexture) &&
		           a.shaderName == b.shaderName &&
				   a._mainTextureOffset == b._mainTextureOffset &&
				   a._mainTextureScale == b._mainTextureScale
		           );
		return r;
	}

    #region IGLUSerializable implementation

    /// <summary>
    /// The serialization hooks do nothing for this type.
    /// </summary>
    public void PrepareSerialization( )
	{
    }
	public void PrepareDeserialization()
	{
		
	}

	public void CompleteDeserialization()
	{
		
	}
	
    #endregion
    
	/// <summary>
	/// Delegates to ==, so it matches on the same fields.
	/// </summary>
	public override bool Equals (object obj)
	{
		if (obj is GLUMaterial)
			return (this == (GLUMaterial)obj);
		return false;
	}

	public override int GetHashCode ()
	{
		return base.GetHashCode ();
	}
}
