/*
 * Holds named styles, text styles and animation sets, and keeps a static cache of sheets by name.
 * A sheet is read from a Unity TextAsset through GLUDeserializer and written with GLUSerializer;
 * converting a string to a sheet loads it and caches it on first use. After each load,
 * CompleteDeserialization points every style back at its owning sheet. The default sheet is built
 * lazily by scanning loaded assemblies for attributed style classes that expose a static
 * CreateDefault factory.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;

/// <summary>
/// Collection of <see cref="GLUStyle" />
/// </summary>
public class GLUStyleSheet
{
	/// <summary>
	/// Appended to sheet names for lookup and saving, so "main" becomes "main.glustylesheet".
	/// </summary>
	public static string fileExtension = "glustylesheet";
	
	[XmlAttribute("name")]
    public string name = "";
	public Dictionary<string,GLUAnimationSet> animationSets = new Dictionary<string, GLUAnimationSet>();
	
	[GLUInspectableMember (GLUMemberGroup.Data)]
	[GLUEditWith("GLUStyleSheetItemsEditor")]
    public Dictionary<string,GLUStyle> items = new Dictionary<string, GLUStyle>();

	public Dictionary<string,GLUTextStyle> textStyles = new Dictionary<string, GLUTextStyle>();

	/// <summary>
	/// Shared by the implicit conversion, CreateNew and FillDefault; the sheets getter creates it
	/// on first access.
	/// </summary>
	private static Dictionary<string,GLUStyleSheet> _sheets = null;
	public static Dictionary<string,GLUStyleSheet> sheets
	{
		get {
			if (_sheets == null) {
				_sheets = new Dictionary<string, GLUStyleSheet>();
			}
			
			return _sheets;
		}
	}
	
	
	
	private static GLUStyleSheet _defaultSheet = null;
	/// <summary>
	/// The first read calls FillDefault, which both sets the backing field and registers the sheet
	/// under "default" in sheets.
	/// </summary>
	public static GLUStyleSheet defaultSheet {
		get {
			if (_defaultSheet == null)
				FillDefault ();
			
			return _defaultSheet;
		}
	}

	
    public GLUStyleSheet()
    {
    }
	
	public GLUStyleSheet(string name)
	{
		this.name = name;
	}
	
	public static GLUStyleSheet Load (string name)
	{
		return LoadFromResource(name);
	}
	

	/// <summary>
	/// Load a style sheet from a resources filename, without a path and without the .xml extension
	/// </summary>
	/// <param name="name">filename without path nor extension</param>
	/// <returns>found style sheet, null otherwise</returns>
	public static GLUStyleSheet LoadFromResource (string name)
	{
		GLUStyleSheet ss = null;

		// Resources.Load takes a path without its file extension, so this matches the
		// "name.glustylesheet.xml" asset written by Save.
		string path = name + "." + fileExtension;

		TextAsset ta = Resources.Load (path, typeof(TextAsset)) as TextAsset;

		if (ta != null)
		{
			try {
				ss = new GLUStyleSheet (name);
			
				MemoryStream ms = new MemoryStream(ta.bytes);
				// Passing true lets the reader detect the encoding from a byte-order mark. From
				// here on, path holds the decoded text rather than the resource path.
				StreamReader sr = new StreamReader(ms, true);
				path = sr.ReadToEnd();
				sr.Close();
				ms.Close();
				
				GLUDeserializer.LoadContentFromString(ss, path);
				// This runs after the content is loaded, so every style read from the text gets
				// its back-reference.
				ss.CompleteDeserialization ();
				
			} catch (Exception e) {
				// The sheet created above is still returned after a failure, so the caller gets a
				// partly filled sheet rather than null.
				GLUDebug.LogError(e.Message + ", name = " + name + ", s  = " + path + ", ta.text = " + ta.text);
			}
		}
		
		return ss;
	}
	
	private static GLUStyleSheet LoadXML (string name)
	{
		GLUStyleSheet ss = null;
		XmlDocument doc = new XmlDocument();
		// With no resolver, loading does not fetch external DTDs or entities.
		doc.XmlResolver = null;
		
		string path;
		
		if (Application.isEditor) {
			path = string.Format("{0}/{1}.{2}", Application.dataPath, name, fileExtension);
		} else {			
			// In builds, folder separators are flattened, so "ui/main" resolves to
			// "<dataPath>/GLUe/Styles/ui_main.glustylesheet".
			path = string.Format("{0}/GLUe/Styles/{1}.{2}", Application.dataPath, name.Replace("/","_").Replace("\\","_"), fileExtension);
		}

		if (File.Exists(path))
		{
			ss = new GLUStyleSheet(name);
			doc.Load(path);	
			
			XmlNode xnode = doc.ChildNodes[1];// "GLUStyleSheet", {} here, 0 is document info			
			GLUDeserializer.LoadDataFromXMLNode(ss, xnode);
			
			GLUDeserializer.InvokeCompleteDeserialization(ss, typeof(GLUStyleSheet));
			ss.CompleteDeserialization();			
		}
		return ss;		
	}

	/// <summary>
	/// The ContainsKey call goes through the sheets getter, so _sheets exists by the time Add runs.
	/// A failed load returns null and is not cached, so the next conversion tries the load again.
	/// </summary>
	public static implicit operator GLUStyleSheet(string name)
	{
		if (sheets.ContainsKey(name))
			return sheets[name];
		else {
			GLUStyleSheet sheet = Load(name);
			if (sheet != null)
			{
				_sheets.Add(name,sheet);
			}
            return sheet;
		}
	}  

    /// <summary>
    /// Because inherit is false, a style counts only if its own class declares GLUStyleAttribute. A
    /// style is added when the given type equals, or derives from, any listed target.
    /// </summary>
    public List<GLUStyle> GetApplicableStyles(Type type) 
    {
        Type attType = typeof(GLUStyleAttribute);
        GLUStyleAttribute attribute;

        List<GLUStyle> applicables = new List<GLUStyle>();

        object[] attributes;
        foreach( KeyValuePair<string,GLUStyle> kvp in items ) 
        {
            attributes = kvp.Value.GetType().GetCustomAttributes(attType,false);
            if (attributes != null) {
                if (attributes.Length > 0) {
                    attribute = attributes[0] as GLUStyleAttribute;
                    foreach(Type t in attribute.targets) {
                        if (t.IsAssignableFrom(type)) {
                            applicables.Add(kvp.Value);
                            break;
                        }
                    }
                }
            }
        }                
        return applicables;
    }

	/// <summary>
	/// This matches in the opposite direction: it returns styles whose class is the given type or
	/// derives from it.
	/// </summary>
	public List<GLUStyle> GetStylesOfType (Type type)
	{
		List<GLUStyle> l = new List<GLUStyle>();
		foreach( KeyValuePair<string,GLUStyle> kvp in items )
		{
			if (type.IsAssignableFrom(kvp.Value.GetType()))
				l.Add (kvp.Value);			
		}
		return l;
	}

    public void AddStyle(GLUStyle style)
    {
		// A style whose name already exists replaces the earlier entry.
		style.stylesSheet = this;
		if (style.name == null)
			GLUDebug.LogError("style.name == null, " + style.GetType());
        if (!items.ContainsKey(style.name))
            items.Add(style.name, style);
        else
            items[style.name] = style;
    }

    public void Save(string fileName)
    {	
		
		string path = fileName;
        
		// For example, "Assets/x" becomes "Assets/x.glustylesheet.xml".
		if (!fileName.EndsWith(fileExtension+".xml"))
			path = fileName + "."+ fileExtension + ".xml";			
				
		GLUSerializer.Save (this, path);		
    }	
	
	public void Save ()
	{
		// Saving under GLU.resourcesPath lets LoadFromResource find the sheet again by name.
		Save(string.Format("{0}{1}.{2}.xml", GLU.resourcesPath, name, fileExtension));
	}
	

	public void CompleteDeserialization ()
	{
		foreach( KeyValuePair<string,GLUStyle> kvp in items )
		{
			kvp.Value.stylesSheet = this;
		}
	}
	
	public override string ToString ()
	{
		return name;
	}
	
	/// <summary>
	/// The new, empty sheet is written to path before it is registered. A name that is already
	/// cached yields null.
	/// </summary>
	public static GLUStyleSheet CreateNew (string path, string name) 
	{
		if (sheets.ContainsKey(name)){
			GLUDebug.LogError(name + " already exists in sheet list");
			return null;
		}
		
		var ss = new GLUStyleSheet(name);
		ss.Save(path);	
		
		sheets.Add(name, ss);
		return ss;
	}

	public static void FillDefault ()
	{
		_defaultSheet = new GLUStyleSheet("default");
		sheets.Add("default", _defaultSheet);

		Type styleType = typeof (GLUStyle);
		Type attType = typeof(GLUStyleAttribute);
		foreach (Assembly currentAssembly in AppDomain.CurrentDomain.GetAssemblies()) {
			if (currentAssembly.FullName != "System") {
				foreach (Type t in currentAssembly.GetTypes()) {
					if (GLU.IsOfType (t, styleType))
					{
						var attributes = t.GetCustomAttributes(attType, false);
						if (attributes.Length > 0)
						{
							// DeclaredOnly skips a CreateDefault inherited from a base class. Each
							// style class therefore contributes only through its own public static
							// factory.
							MethodInfo mi = t.GetMethod("CreateDefault", BindingFlags.DeclaredOnly | BindingFlags.Static | BindingFlags.Public);
							if (mi != null) {
								GLUStyle style = mi.Invoke(null, new object[] {}) as GLUStyle;
								if (style != null)
									_defaultSheet.AddStyle (style);
							}
						}
					}
				}
			}
		}
	}
}
