/*
 * Writes arbitrary objects to XML by reflection. GetXmlNode hands IGLUSerializable objects to
 * their own SerializeToNode and writes primitives, strings and enums as element text. When a
 * custom serializer is registered, it uses that serializer's text. Otherwise it writes dictionary
 * and list entries as child elements, followed by public instance fields and properties not marked
 * XmlIgnore: those with XmlAttribute or an enum type become attributes, and the rest recurse,
 * except on lists and dictionaries. Save and ToString build a document rooted at the object's type
 * and write it to a UTF-8 file or a string.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;

public class GLUSerializer {
	/// <summary>
	/// Static and shared by all calls: it is raised on entry to GetXmlNode and lowered on each
	/// return path, so it reads 0 between top-level calls unless an exception escapes.
	/// </summary>
	public static int depth = 0;

	public GLUSerializer() 
	{
	}
	
	/**
	 * Returns the xml-data in a string.
	 * @param xmlDoc XmlDocument containing the XML-tree.
	 * @return A string containing the xml-data formatted using \n\r
	 */
	public static string AsString(XmlDocument xmlDoc)
	{
		StringWriter sw = new StringWriter();
		// Lines in the returned text end with "\n\r".
		sw.NewLine = "\n\r";
		xmlDoc.Save(sw);
		sw.Flush();
		return sw.ToString();
	}

	public static XmlNode GetXmlNode(XmlDocument doc, string name, object obj, Type t) 
	{ 
		depth++;

		if (obj is IGLUSerializable) 
		{
			depth--;
			return (obj as IGLUSerializable).SerializeToNode(doc, name);
		}
				
		// An empty name falls back to the type name, and an empty value gives an element with no
		// text.
		if (t.IsPrimitive || t.Name == "String" || t.IsEnum)
		{
			XmlNode r = doc.CreateNode(XmlNodeType.Element, name == "" ? t.Name : name, "");
			string v = obj.ToString();

			if (v != "") r.InnerText = v;

			depth--;
			return r;
		}
		
		XmlNode o =  doc.CreateNode(XmlNodeType.Element, name == "" ? t.Name : name, ""); 

		// Found by interface name, so any type implementing IDictionary or IList qualifies, and
		// arrays count as lists.
		bool isDictionary = t.GetInterface("IDictionary") != null;
		bool isList = t.GetInterface("IList") != null || t.IsArray;
		object item = null;

		IGLUCustomSerializer ce = GLUCustomSerializerAttribute.GetSerializer(t);
		// A value with a custom serializer is its text alone; its members are not written too.
		if (ce != null) { o.InnerText = ce.Serialize(obj); depth--; return o; }
		else if (isDictionary)
		{
			IDictionary dict = obj as IDictionary;
			foreach(object key in dict.Keys) 
			{
				item = dict[key];
				// Null entries and internal child controls are skipped; each entry element carries
				// its key in a "key" attribute.
				if (item == null) continue;
				Type ti = item.GetType();
				if (item is GLUControl) if ((item as GLUControl).internalChild) continue;

				XmlNode n = o.AppendChild(GetXmlNode(doc, ti.Name, item, ti));
				XmlAttribute keyAttr = doc.CreateAttribute("key");
				keyAttr.Value = key != null ? key.ToString() : "";
				n.Attributes.Append(keyAttr);
			}
		}
		else if (isList)
		{
			foreach(object item2 in obj as IList) 
			if (item2 != null) 
			{
				Type ti = item2.GetType();
				if (item2 is GLUControl) if ((item2 as GLUControl).internalChild) continue;
				// Entries are named after their runtime type, not the declared element type.
				o.AppendChild(GetXmlNode(doc, ti.Name, item2, ti));
			}
		}

		foreach(MemberInfo pii in t.GetMembers(BindingFlags.Instance|BindingFlags.Public))
		if (pii is PropertyInfo || pii is FieldInfo) 
		{
			if (pii.GetCustomAttributes(typeof(XmlIgnoreAttribute), true).Length > 0) continue;

			Type pt;
			if (pii is PropertyInfo)
			{
				PropertyInfo pi = pii as PropertyInfo;
				pt = pi.PropertyType;
				
				// Indexers are skipped because reading them needs arguments.
				if (pi.GetIndexParameters().Length > 0)
				{
					continue;
				}

				try
				{
					item = pi.GetValue(obj, null);
				}
				catch (Exception e)
				{
					GLUDebug.LogError(obj + " - error serializing field: pi.name = " + pii.Name + " mi = " + pii + ", parent = " + name + " " + e.Message);
					// A property that throws when read is logged and ends the member loop, so
					// later members are not written.
					break;
				}
			}
			else
			{
				FieldInfo fi = pii as FieldInfo;
				pt = fi.FieldType;
				try
				{
					item = fi.GetValue(obj);
				}
				catch (Exception e)
				{
					GLUDebug.LogError("GLUSerializer error name = " + name + ", v = " + item + " mt = " + pt.Name + " " + e.Message);
				}
			}

			object[] ca = pii.GetCustomAttributes(typeof(XmlAttributeAttribute), true);

			// Null values are not written. Attribute values use the member type's custom
			// serializer when it has one, else ToString.
			if (item != null)
			if (ca.Length > 0 || pt.IsEnum)
			{
				XmlAttribute a = doc.CreateAttribute(pii.Name);
				IGLUCustomSerializer cs = GLUCustomSerializerAttribute.GetSerializer(pt);

				if (cs != null) a.InnerText = cs.Serialize(item);
				else a.Value = item.ToString();

				o.Attributes.Append(a);
			}
			else if (!isList && !isDictionary)
			{
                bool addNode = true;

				if (item is GLUControl) if ((item as GLUControl).internalChild) addNode = false;

				if (addNode) 
				{
					XmlNode n = GetXmlNode(doc, pii.Name, item, pt);

					o.AppendChild(n);
				}
			}
		}

		depth--;
		return o;
	}

	public static XmlNode CreateNode(object obj, XmlDocument doc, string nodeName = "")
	{
		// Without a name, the element is named after the runtime type; with one, the type name
		// goes into a "type" attribute instead.
		if (nodeName == "") return doc.CreateNode(XmlNodeType.Element, obj.GetType().Name, "");

		XmlNode r = doc.CreateNode(XmlNodeType.Element, nodeName, "");
		r.Attributes.Append(doc.CreateAttribute("type")).Value = obj.GetType().Name;
		return r;
	}

	public static void Save(object obj, string fileName)
	{
		XmlDocument doc = new XmlDocument();
		Type t = obj.GetType();

		doc.AppendChild(GetXmlNode(doc, t.Name, obj, t));

		// The file is overwritten rather than appended to, in UTF-8.
		using(StreamWriter fs = new StreamWriter(fileName, false, Encoding.UTF8))
		{
			doc.Save(fs);
		
			fs.Flush();
			fs.Close();
		}
	}

	public static string ToString(object obj)
	{
		XmlDocument doc = new XmlDocument();
		Type t = obj.GetType();
		// The root here is named with t.ToString(), the full type name, where Save uses the short
		// t.Name.
		doc.AppendChild(GetXmlNode(doc, t.ToString(), obj, t));

		return GLUSerializer.AsString(doc);
	}
}
