using UnityEngine;
using System.Xml; 

/// <summary>
/// 	A Gameeditor Attribute that indicates the name of the editor to use for this object's values.
/// </summary>
public class GLUEditWithAttribute : System.Attribute
{
    public string editor = "";
    public GLUEditWithAttribute(string editor)
    {
        this.editor = editor;
    }
}
/// <summary>
/// 	Implements a custom serializer for GLUKeySequences.
/// </summary>
/// <description>
/// 	By using this class all instances of GLUKeySequence will be serialized/deserialized by their own serializer. The
/// 	result is a simpler to read gameeditor(.xml) file.
/// </description>
[GLUCustomSerializer(typeof(GLUKeySequence))]
public class GLUGLUKeySequenceSerializer : IGLUCustomSerializer
{
	public object	Deserialize(string text)
	{
		// Key sequences are only read back from XML nodes, so the plain-string path always throws
		// instead of returning a value.
		throw new System.Exception("GLUKeySequence cannot be serialized from string");
	}
	public object	Deserialize(XmlNode n)
	{
		return GLUKeySequence.Deserialize(n);
	}
	
	public string 	Serialize(object obj)
	{
		return (obj as GLUKeySequence).SerializeToString();
	}
	public XmlNode	SerializeToNode(object obj,XmlDocument doc)
	{
		// An empty name is passed so the node takes its name from the serializer's caller rather
		// than from a field.
		return (obj as GLUKeySequence).SerializeToNode(doc, "");
	}
	/// <summary>
	/// Each call returns a new serializer instance.
	/// </summary>
	public static IGLUCustomSerializer	GetInstance()
	{
		return new GLUGLUKeySequenceSerializer();
	}
}
