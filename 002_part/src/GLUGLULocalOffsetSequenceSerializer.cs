/*
 * Adapter that lets the custom-serializer system handle GLULocalOffsetSequence by forwarding XML
 * reads and writes to that class; deserializing from a plain string is refused with an exception.
 */
using System.Xml;

[GLUCustomSerializer(typeof(GLULocalOffsetSequence))]
public class GLUGLULocalOffsetSequenceSerializer : IGLUCustomSerializer
{
    public object Deserialize(string text)
    {
        throw new System.Exception("GLULocalOffsetSequence cannot be serialized from string");
    }

    public object Deserialize(XmlNode n)
    {
        return GLULocalOffsetSequence.Deserialize(n);
    }

    /// <summary>
    /// A non-matching object becomes null after the cast, and the call then throws.
    /// </summary>
    public string Serialize(object obj)
    {
        return (obj as GLULocalOffsetSequence).SerializeToString();
    }

    public XmlNode SerializeToNode(object obj, XmlDocument doc)
    {
        return (obj as GLULocalOffsetSequence).SerializeToNode(doc);
    }

    public static IGLUCustomSerializer GetInstance()
    {
        return new GLUGLULocalOffsetSequenceSerializer();
    }
}
