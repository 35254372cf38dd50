/*
 * Serializes System.Type values as their short Name and reads them back through GLU.GetType;
 * writing a type as an XML node is not supported and throws.
 */
using System;
using System.Xml;

[GLUCustomSerializer(typeof(Type))]
public class GLUTypeSerializer : IGLUCustomSerializer {

	public object Deserialize (string text)
	{
		return GLU.GetType(text);
	}
	
	public object Deserialize(XmlNode n)
	{
		return GLU.GetType(n.Name);
	}
	
	public XmlNode SerializeToNode(object obj, XmlDocument doc)
	{
		throw new Exception("Type cannot be serialized to node");
	}
	
	public string Serialize (object obj)
	{
		Type t = obj as Type;
		return t.Name;
	}
	
	public static IGLUCustomSerializer GetInstance()
	{
		return new GLUTypeSerializer();
	}
}
