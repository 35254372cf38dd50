/*
 * Adapts GLUButton to the IGLUCustomSerializer interface so buttons can be read from and written
 * to XML. String input is rejected with an exception, and XML input is parsed into a new button.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;


[GLUCustomSerializer(typeof(GLUButton))]
public class GLUGLUButtonSerializer : IGLUCustomSerializer
{
    public object Deserialize(string text)
    {
        throw new Exception("GLUButton cannot be serialized from string");
    }

    /// <summary>
    /// Parse must run between PrepareDeserialization and CompleteDeserialization on the new button.
    /// </summary>
    public object Deserialize(XmlNode n)
    {
        GLUButton btn = new GLUButton();
        btn.PrepareDeserialization();
        btn.Parse(n);
        btn.CompleteDeserialization();
        return btn;
    }

    public string Serialize(object obj)
    {
        return (obj as GLUButton).SerializeToString();
    }

    public XmlNode SerializeToNode(object obj, XmlDocument doc)
    {
        return (obj as GLUButton).SerializeToNode(doc);
    }

    public static IGLUCustomSerializer GetInstance()
    {
        return new GLUGLUButtonSerializer();
    }
}
