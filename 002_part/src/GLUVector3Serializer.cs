/*
 * Converts a Vector3 to and from "(x, y, z)" text using invariant-culture numbers. The serializer
 * instance and the static helpers use the same format, and both XmlNode forms always throw.
 */
using UnityEngine;
using System.Xml;
using System.Globalization;

[GLUCustomSerializer(typeof(Vector3))]
public class GLUVector3Serializer : IGLUCustomSerializer
{
	// Temp vector3
	static Vector3 v;
	
	public object Deserialize(string text)
	{
		i = 0;
		// Numbers are read with the invariant culture, as Serialize writes them.
		return new Vector3(float.Parse(GLUString.GetWord(ref i, text, "( ", " ,", ")"), CultureInfo.InvariantCulture),
		                   float.Parse(GLUString.GetWord(ref i, text, ", ", " ,)", ")"), CultureInfo.InvariantCulture),
		                   float.Parse(GLUString.GetWord(ref i, text, ", ", " )", ")"), CultureInfo.InvariantCulture));
		
	}
	
	public object Deserialize(XmlNode n)
	{
		throw new System.Exception("Vector3 cannot be parsed from XmlNode");
	}
	
	public XmlNode SerializeToNode(object obj, XmlDocument doc)
	{
		throw new System.Exception("Vector3 cannot be serialized to node");	
	}
	
	public string Serialize(object obj)
	{
		// An object that is not a Vector3 is logged and written as (0, 0, 0).
		v = Vector3.zero;
		try 
		{
			v = (Vector3)obj;
		}
		catch
		{
            GLUDebug.LogError("Error converting " + obj + " to VEctor3");
		}
		return string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2})", v.x, v.y, v.z);
	}
	
	public static IGLUCustomSerializer GetInstance()
	{
		return new GLUVector3Serializer();
	}
	
	/// <summary>
	/// Read position shared by both parsers through GetWord and reset at each call.
	/// </summary>
	static int i = 0;
	
	// Conversions
	
	public static Vector3 StringToVector3(string text)
	{
		i = 0;
		return new Vector3(float.Parse(GLUString.GetWord(ref i, text, "( ", " ,", ")"), CultureInfo.InvariantCulture),
		                   float.Parse(GLUString.GetWord(ref i, text, ", ", " ,", ")"), CultureInfo.InvariantCulture),
		                   float.Parse(GLUString.GetWord(ref i, text, ", ", " )", ")"), CultureInfo.InvariantCulture));
		
	}
	
	public static string Vector3ToString(Vector3 v)
	{
		return string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2})", v.x, v.y, v.z);
	}

}
