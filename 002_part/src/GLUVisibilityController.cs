/*
 * Provides two custom serializers, one for GLUVisibilitySequence and one for
 * GLULocalScaleSequence, each registered through the GLUCustomSerializer attribute that names the
 * type it handles. Each one forwards to the sequence's own string and XML methods. Restoring from
 * a string always throws, so the XML node is the only way back. GetInstance is a static factory
 * that returns a new serializer.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;
using System.Xml;

#region Alpha Sequence
[GLUCustomSerializer(new Type[] { typeof(GLUVisibilitySequence) })]
public class GLUGLUVisibilitySequenceSerializer : IGLUCustomSerializer
{
	public string Serialize(object obj)
	{
		// The as-cast gives null for any other type, and the call then throws
		// NullReferenceException.
		return (obj as GLUVisibilitySequence).SerializeToString();
	}

	public object Deserialize(string text)
	{
		throw new Exception("GLUVisibilitySequence cannot be serialized from string");
	}

	public object Deserialize(XmlNode n)
	{
		return GLUVisibilitySequence.Deserialize(n);
	}

	public XmlNode SerializeToNode(object obj, XmlDocument doc)
	{
		return (obj as GLUVisibilitySequence).SerializeToNode(doc, "");
	}

	public static IGLUCustomSerializer GetInstance()
	{
		return new GLUGLUVisibilitySequenceSerializer();
	}
}
#endregion

#region Scale Sequence
[GLUCustomSerializer(new Type[] { typeof(GLULocalScaleSequence) })]
public class GLUGLULocalScaleSequenceSerializer : IGLUCustomSerializer
{
	public string Serialize(object obj)
	{
		return (obj as GLULocalScaleSequence).SerializeToString();
	}

	public object Deserialize(string text)
	{
		throw new Exception("GLULocalScaleSequence cannot be serialized from string");
	}

	public object Deserialize(XmlNode n)
	{
		return GLULocalScaleSequence.Deserialize(n);
	}

	public XmlNode SerializeToNode(object obj, XmlDocument doc)
	{
		return (obj as GLULocalScaleSequence).SerializeToNode(doc, "");
	}

	public static IGLUCustomSerializer GetInstance()
	{
		return new GLUGLULocalScaleSequenceSerializer();
	}
}
#endregion
