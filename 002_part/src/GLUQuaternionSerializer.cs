/*
 * Reads and writes a Quaternion as "(x, y, z, w)" text using invariant-culture numbers, serving as
 * the custom serializer for that type; both XmlNode forms always throw.
 */
using UnityEngine;
using System.Xml;
using System.Globalization;

[GLUCustomSerializer(typeof(Quaternion))]
public class GLUQuaternionSerializer : IGLUCustomSerializer 
{

	public object Deserialize(XmlNode n)
	{
		throw new System.Exception("Quaternion cannot be deserialized from XmlNode");	
	}
	
	public object Deserialize(string text)
	{
		return StringToQuaternion(text);
	}
	
	public XmlNode SerializeToNode(object obj, XmlDocument doc)
	{
		throw new System.Exception("Quaternion cannot be serialized to node");	
	}
	
	public string Serialize(object obj)
	{
		return QuaternionToString((Quaternion)obj);
	}
	
	public static IGLUCustomSerializer GetInstance()
	{
		return new GLUQuaternionSerializer();
	}
	
	
	/// <summary>
	/// Read position shared with GetWord and reset at the start of each parse.
	/// </summary>
	static int i = 0;
	
	// Conversions
	
	// Returns "(x, y, z, w)"
	public static string QuaternionToString(Quaternion q)
	{
		return string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2}, {3})", q.x, q.y, q.z, q.w);
	}
	
	public static Quaternion StringToQuaternion(string text)
	{
		i = 0;
		float x = 0;
		float y = 0;
		float z = 0;
		float w = 0f;
		try
		{
			x = float.Parse(GLUString.GetWord(ref i, text, "( ", " ,", ")"), CultureInfo.InvariantCulture);
			y = float.Parse(GLUString.GetWord(ref i, text, ", ", " ,", ")"), CultureInfo.InvariantCulture);
			z = float.Parse(GLUString.GetWord(ref i, text, ", ", " ,", ")"), CultureInfo.InvariantCulture);
			// The last word also stops at the closing bracket.
			w = float.Parse(GLUString.GetWord(ref i, text, ", ", " ,)", ")"), CultureInfo.InvariantCulture);
		}
		catch
		{
			// If a part fails, the error is logged; parts read so far are kept and the rest stay
			// 0.
			GLUDebug.LogError("Cannot parse Vector3. Text = " + text);
		}
		
		return new Quaternion(x, y, z, w);
	}

}
