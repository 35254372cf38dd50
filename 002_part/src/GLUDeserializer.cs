/*
 * Builds objects from XML by reflection. The entry points (LoadContentFromString, Load<T>, both
 * Load overloads and FromString) parse text or a file into an XmlDocument and pick the root node.
 * Each one except Load<T> takes the object's type from the root's "type"/"xsi:type" attribute or
 * its element name. LoadDataFromXMLNode then walks the node's attributes and children, sending
 * text leaves through SetValue, AddListValue or AddDictionaryValue, which convert text with Parse.
 * Complex children get a new instance, a PrepareDeserialization call and a recursive load.
 * Everything is static and keeps no state between calls.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using System.IO;
using System.Xml.Serialization;

public class GLUDeserializer
{

	/// <summary>
	/// Passes inherit=true, so attributes applied on base declarations also count; returns true
	/// when at least one matching attribute is found.
	/// </summary>
	public static bool HasAttribute (MemberInfo m, Type attributeType)
	{
		object[] attributes= m.GetCustomAttributes(attributeType, true) ;
		return attributes != null && attributes.Length >0;
	}

	/// <summary>
	/// Tries conversions in a fixed order: string passthrough, enum by name, static
	/// op_Implicit(string), static Parse(string), a constructor taking a string, Convert.ChangeType
	/// for IConvertible types, then a registered custom serializer. Returns null when none applies.
	/// For Int32 there is no op_Implicit from string, so Int32.Parse turns "42" into 42.
	/// </summary>
	public static object Parse(Type type, string text)
	{
		object res = null;
		// Compares only the short name, so any type named String passes the text through
		// unchanged.
		if (type.Name == "String")
			return text;
		else if (type.IsEnum)
			return Enum.Parse(type, text);
		else
		{
			// A generic type is replaced by the type of its Value property, so Nullable<int> is
			// parsed as int.
			if (type.IsGenericType)
			{
				type = type.GetProperty("Value").PropertyType;
			}
			// An implicit operator from string wins over a Parse method when a type defines both.
			MethodInfo mi =  type.GetMethod("op_Implicit", BindingFlags.Public | BindingFlags.Static, null, new Type[] { typeof(string)}, null);
			if (mi == null)
				mi =  type.GetMethod("Parse", BindingFlags.Public | BindingFlags.Static, null, new Type[] { typeof(string)}, null);
			if (mi != null)
				res = mi.Invoke(null, new object[]{ text});
			else
			{
				ConstructorInfo ci = type.GetConstructor(new Type[] {typeof(string)});
				if (ci != null)
				{
					res = ci.Invoke(new object[]{text});
				}
				else
				{
					// Reached only when the type has no string operator, Parse method or string
					// constructor.
					if (type.GetInterface("IConvertible") != null)
						return Convert.ChangeType(text, type);
					
					// The custom serializer is asked last and receives the raw text, not a node.
					IGLUCustomSerializer s = GLUCustomSerializerAttribute.GetSerializer(type);
					if (s != null)
						res = s.Deserialize(text);
				}
			}
			return res;
		}
	}

	/// <summary>
	/// An empty value returns at once, so the member keeps its current value. XmlIgnore-marked and
	/// read-only properties are skipped without logging.
	/// </summary>
	public static void SetPropertyValue(object obj, PropertyInfo pi, string value, string valueType)
	{
		if (value == "")
			return;
		if (pi != null)
		{
			bool ignore = HasAttribute(pi, typeof(XmlIgnoreAttribute));

			if (pi.CanWrite && !ignore)
			{
				Type vt = GLU.GetType(valueType);
				// An unresolved type is logged, but Parse is still called with it.
				if (vt == null) GLUDebug.LogError("Cannot get type " + valueType);
				object propVal = Parse(vt, value);
				pi.SetValue(obj, propVal, null);
			}
		}
	} // SetPropertyValue
	
	/// <summary>
	/// Mirrors SetPropertyValue for fields. Errors from FieldInfo.SetValue, such as a mismatched
	/// value type, are logged with the stack trace. Errors thrown by Parse are not caught here.
	/// </summary>
	public static void SetFieldValue(object obj, FieldInfo fi, string value, string valueType)
	{
		if (value == "")
			return;
		if (fi != null)
		{
			bool ignore = HasAttribute(fi, typeof(XmlIgnoreAttribute));
			
			if (!ignore)
			{
				Type vt = GLU.GetType(valueType);
				if (vt == null) GLUDebug.LogError("Cannot get type " + valueType);
				object propVal = Parse(vt, value);
				try
				{
					fi.SetValue(obj, propVal);
				}
				catch (Exception err)
				{
					GLUDebug.LogError(obj + " setting type failed: valueType = " + valueType + " propName=" + fi.Name + ". " + err.Message + " " + err.StackTrace + " " + err.Source + " ");
				}
				
			}
		}
	}
	
	public static void AddListValue(IList obj, string valueType, string value)
	{

		Type vt = null;
		MethodInfo mi = null;
	
		// A short name is retried with a "System." prefix, so "Int32" is looked up again as
		// "System.Int32".
		vt = GLU.GetType(valueType);
		if (vt == null)
			vt = GLU.GetType("System." + valueType);
		
		if (vt == null) 
		{
			GLUDebug.LogError("Cannot get type " + valueType);
			return;
		}
		
		// mi is used only in the error message; the element itself is added through IList.Add.
		mi = obj.GetType().GetMethod("Add", new Type[]{vt}) ;
		// A failure in Parse or Add is logged and the element is skipped.
		try
		{
			object val = Parse(vt, value);
			obj.Add(val);
		}
		catch
		{
			GLUDebug.LogError("AddCollectionValue. Error: obj = " + obj + ", valueType = " + valueType + ", value = " + value + ", mi = " + ((mi==null) ? "null" : mi.ToString()) + ", vt = " + ((vt == null) ? "null" : vt.ToString()));
		}

	}
	
	/// <summary>
	/// Resolves the value type the same way as AddListValue. The key arrives already converted by
	/// the caller.
	/// </summary>
	public static void AddDictionaryValue(IDictionary obj, string valueType, string value, object key)
	{
		
		Type vt = null;
		MethodInfo mi = null;
		
		vt = GLU.GetType(valueType);
		if (vt == null)
			vt = GLU.GetType("System." + valueType);
		
		if (vt == null) 
		{
			GLUDebug.LogError("Cannot get type " + valueType);
			return;
		}
		
		// Dictionary.Add throws on a duplicate key; that is logged here, so the first value for a
		// key stays.
		try
		{
			object val = Parse(vt, value);
			obj.Add(key, val);
		}
		catch
		{
			GLUDebug.LogError("AddCollectionValue. Error: obj = " + obj + ", valueType = " + valueType + ", value = " + value + ", mi = " + ((mi==null) ? "null" : mi.ToString()) + ", vt = " + ((vt == null) ? "null" : vt.ToString()));
		}
	}
	



	/// <summary>
	/// Public fields are looked up before properties, and unmatched names are ignored. When
	/// valueType is empty or equals the member name, the member's declared type is used. Example:
	/// &lt;speed&gt;3&lt;/speed&gt; without a type attribute yields strType "speed", which equals
	/// the name, so the field's own type name is used instead.
	/// </summary>
	public static void SetValue(object obj, string memberName, string value, string valueType )
	{
		FieldInfo fi = obj.GetType().GetField(memberName) ;
		if (fi != null)
		{
			if (valueType == "" || valueType == memberName)
				valueType = fi.FieldType.FullName;
			SetFieldValue(obj, fi, value, valueType);
		}
		else
		{
			PropertyInfo pi = obj.GetType().GetProperty(memberName) ;
			if (pi != null)
			{
				if (valueType == "" || valueType == memberName)
					valueType = pi.PropertyType.FullName;
				SetPropertyValue(obj, pi, value, valueType);
			}
		}
	}

	public static void LoadContentFromString(object obj, string data)
	{
		XmlDocument doc = new XmlDocument();
		// With no resolver, external DTDs and entities are not fetched.
		doc.XmlResolver = null;
		using (MemoryStream stream = new MemoryStream())
		{
			using (StreamWriter writer = new StreamWriter(stream))
			{
				writer.Write(data);
				// Flush pushes the buffered text into the stream and Position is reset to 0, so
				// doc.Load reads from the start.
				writer.Flush();
				stream.Position = 0;
				doc.Load(stream);  
			}
		}
		XmlNode firstNode = doc.DocumentElement; //root element, whether or not <?xml version="1.0" encoding="utf-8"?> is present
		LoadDataFromXMLNode(obj, firstNode);		
		// Only the root object gets CompleteDeserialization here; nested objects created during
		// the walk get only PrepareDeserialization.
		InvokeCompleteDeserialization(obj, obj.GetType());
	}

	

	/// <summary>
	/// Both branches call Activator.CreateInstance, which needs a public parameterless constructor;
	/// a null type gives null.
	/// </summary>
	public static object InvokeParameterlessConstructor(Type type)
	{
		if (type == null)
		{
			return null;
		}
		
		if (type.IsGenericType)
		{
			return Activator.CreateInstance(type);
		}
		else 
		{
			return Activator.CreateInstance(type);
		}
	}

	public static void InvokePrepareDeserialization(object obj, Type t)
	{
		// The method is found by name among public methods and invoked with no arguments, so it
		// must take none.
		MethodInfo deserializeMethod = t.GetMethod("PrepareDeserialization");
		if (deserializeMethod != null) 
			deserializeMethod.Invoke(obj, null);
	}

	public static void InvokeCompleteDeserialization(object obj, Type t)
	{
		MethodInfo completeDeserializationMethod = t.GetMethod("CompleteDeserialization");
		if (completeDeserializationMethod != null) 
			completeDeserializationMethod.Invoke(obj, null);
	}

	/// <summary>
	/// "type" is preferred over "xsi:type"; with neither, the element name is returned. &lt;Item
	/// type="Weapon"&gt; gives "Weapon", and &lt;Weapon&gt; gives "Weapon" too.
	/// </summary>
	public static string GetNodeType(XmlNode node)
	{
		if (node.Attributes != null)
		{
			XmlNode typeNode = node.Attributes["type"] ?? node.Attributes["xsi:type"];
			if (typeNode != null)
				return typeNode.Value;
		}
		return node.Name;
	}

	/// <summary>
	/// Loads the data from XML node.
	/// </summary>
	/// <param name="obj">Object.</param>
	/// <param name="node">Node.</param>
	public static void LoadDataFromXMLNode(object obj, XmlNode node)
	{
		// Objects implementing IGLUSerializable parse the node themselves between their own
		// Prepare and Complete calls, and the reflection walk is skipped.
		if (obj is IGLUSerializable)
		{
			IGLUSerializable ser = obj as IGLUSerializable;
			ser.PrepareDeserialization();
			ser.Parse(node);
			ser.CompleteDeserialization();
			return;
		}

		Type t = obj.GetType();
		// Interfaces are matched by name. A type that implements both IList and IDictionary is
		// treated as a dictionary.
		bool isList = t.GetInterface("IList")  != null;
		bool isDictionary = t.GetInterface("IDictionary") != null;
		Type kt = null;
		Type vt = null;
		if (isDictionary)
		{
			try
			{
				// A non-generic subclass takes its arguments from its base type. For example,
				// class Inventory : Dictionary<string, Item> gives kt = String and vt = Item. On
				// failure both are logged and stay null.
				Type[] types = ((t.GetGenericArguments() != null) && (t.GetGenericArguments().Length > 0)) ? t.GetGenericArguments() : t.BaseType.GetGenericArguments();
				vt = types[1];
				kt = types[0];
			}
			catch
			{
				GLUDebug.LogError("Cannot get generic arguments of Dictionary: kt = " + kt + ", vt = " + vt + ", t = " + t);
			}
		}
		else if (isList)
		{
			try
			{
				Type[] types = ((t.GetGenericArguments() != null) && (t.GetGenericArguments().Length > 0)) ? t.GetGenericArguments() : t.BaseType.GetGenericArguments();
				vt = types[0];
			}
			catch
			{
				GLUDebug.LogError("Cannot get generic arguments of List: vt = " + vt + ", t = " + t);
			}
		}
		
		// attributes=========================
		if (node.Attributes != null)
		{
			// Every XML attribute, the "type" attribute included, is matched by name to a field or
			// property, with the member's declared type used for conversion.
			foreach (XmlAttribute att in node.Attributes)
			{
				SetValue(obj, att.Name, att.InnerText, "");
			} // for attributes
		}
		// attributes=========================
		
		foreach (XmlNode internalNode in node.ChildNodes)
		{
			if (internalNode.NodeType == XmlNodeType.Comment)
			{
				continue;
			}
			string strType = GetNodeType(internalNode); //strType - is full name type (may be additional 'ArrayOf' for array)
			// Often null when the element name is a member name rather than a type name.
			Type valueType = GLU.GetType(strType);
			// A value node has no children or a single text child, and no attributes. <hp>10</hp>
			// is a value node; <hp type="Int32">10</hp> takes the complex branch. Because a "key"
			// attribute makes a node non-value, dictionary entries normally reach the complex
			// branch below.
			bool isValueNode = (internalNode.ChildNodes == null) ||  (internalNode.ChildNodes.Count == 0);		
			isValueNode |= internalNode.ChildNodes.Count == 1 && internalNode.ChildNodes[0].Name == "#text";
			isValueNode &= (internalNode.Attributes == null) || (internalNode.Attributes.Count == 0);
			///any(list-wrapper) node has both attributes & child-nodes
			/// any(list-wrapper) node has childs & not #text(!!!) value
			/// 
			/// but
			///  if obj is IList member node is NOT list-wrapper node
			///  if obj is IDictionary member node is NOT list-wrapper node
			/// 
			if (isValueNode)
			{
				if (isDictionary) 
				{
					try
					{
						AddDictionaryValue(obj as IDictionary, strType, internalNode.InnerText, Parse(kt, internalNode.Attributes["key"].Value));
					}
					catch
					{
						GLUDebug.LogError("Cannot Add dictionary value, node = " + internalNode.OuterXml);
					}
				}
				else if (isList) AddListValue(obj as IList, strType, internalNode.InnerText);
				else SetValue(obj, internalNode.Name, internalNode.InnerText, strType);
			} // value node
			else
			{ // complex-node
				object o = null;
				
				if (isDictionary)
				{
					// Falls back to the dictionary's generic value type when the node's own type
					// does not resolve. The key comes from the "key" attribute: in Dictionary<int,
					// Item>, <Item key="3"> adds under the key 3.
					if (valueType == null)
						valueType = vt;
					if ((valueType != null) && (kt != null))
					{
						if (valueType == typeof (String))
							o = internalNode.InnerText;
						else if (valueType.IsPrimitive || valueType.IsEnum)
						{
							o = Parse(valueType, internalNode.InnerText);
						}
						else
						{
							o = InvokeParameterlessConstructor(valueType);
							InvokePrepareDeserialization(o, valueType);
							if (o != null)
								LoadDataFromXMLNode(o, internalNode);
						}
						object key = Parse(kt, internalNode.Attributes["key"].InnerText);
						try
						{
							((IDictionary)obj).Add(key, o);
						}
						catch
						{
							GLUDebug.LogError("Cannot add member to Dictionary (" + key + ", " + o + ") key = " + internalNode.Attributes["key"].InnerText + " kt = " + kt);
						}
						
					}
				}
				else if (isList)
				{
					// Same rules as the dictionary case, without a key. An unresolved element type
					// is logged and the node is skipped.
					if (valueType == null)
						valueType = vt;
					if (valueType != null)
					{
						if (valueType == typeof (String))
							o = internalNode.InnerText;
						else if (valueType.IsPrimitive || valueType.IsEnum)
						{
							o = Parse(valueType, internalNode.InnerText);
						}
						else
						{
							o = InvokeParameterlessConstructor(valueType);
							InvokePrepareDeserialization(o, valueType);
							if (o != null)
								LoadDataFromXMLNode(o, internalNode);
						}
						try
						{
							((IList)obj).Add(o);						
						}
						catch(Exception err)
						{
							GLUDebug.LogError((valueType) + " " + internalNode.OuterXml + " " + err.InnerException + " " + err.Message + " " + err.Source);
						}
					}
					else
					{
						GLUDebug.LogError("Getting collection member type Failed. Node name = " + internalNode.Name + ", type = " + strType + ", innerText = " + internalNode.InnerText);
					}
				}
				else
				{
					// For a plain object, a public field named after the element is tried first,
					// then a property.
					FieldInfo fi = t.GetField(internalNode.Name);
					o =  null;
					PropertyInfo pi = null;
				
					if (fi != null)
					{
						// A resolvable node type overrides the field's declared type, so a type
						// attribute can select a subclass.
						if (valueType == null)
							valueType = fi.FieldType;
						if (valueType == null)
						{
							GLUDebug.LogError("Getting field type Failed. Node name = " + internalNode.Name + ", type = " + strType + ", innerText = " + internalNode.InnerText);
						}
						else
						{
							IGLUCustomSerializer serializer = GLUCustomSerializerAttribute.GetSerializer(valueType);
							if (serializer != null)
							{
								// Here the custom serializer receives the whole XmlNode, whereas
								// in Parse it receives only text.
								o = serializer.Deserialize(internalNode);
							}
							else
							{
								o = InvokeParameterlessConstructor(valueType);
								if (o != null)
								{
									InvokePrepareDeserialization(o, valueType);
									LoadDataFromXMLNode(o, internalNode);
								}
							}
						}
					}
					else
					{
						pi = t.GetProperty(internalNode.Name);
						if (pi != null)
						{
						
							// Properties always use their declared type; any type resolved from
							// the node is ignored.
							valueType = pi.PropertyType;
	
							if (valueType == null)
							{
								GLUDebug.LogError("Getting property type Failed. Node name = " + internalNode.Name + ", type = " + strType + ", innerText = " + internalNode.InnerText);
							}
							else
							{
								IGLUCustomSerializer serializer = GLUCustomSerializerAttribute.GetSerializer(valueType);
								if (serializer != null)
								{
									o = serializer.Deserialize(internalNode);
								}
								else
								{
									o = InvokeParameterlessConstructor(valueType);
									if (o != null)
									{
										InvokePrepareDeserialization(o, valueType);
										LoadDataFromXMLNode(o, internalNode);
									}
								}
							}
						}
					}
				
					// Setting a field is not wrapped in a try. A property is set only when
					// writable, and any error is logged.
					if (fi != null)
					{
						fi.SetValue(obj, o);
					}
					else if (pi != null)
					{
						if (pi.CanWrite)
						{
							try
							{						
								pi.SetValue(obj, o, null);
							}
							catch (Exception err)
							{
								GLUDebug.LogError("Error setting value pi.type = " + pi.PropertyType.Name + ", o = " + o + ", obj.type = " + obj.GetType().Name + ", " + err.Message + " " + err.StackTrace);
							}
						}
					}
				} //complex-node
			
			} // non-value node
		} // for nodes
		
	}

	/// <summary>
	/// The caller's T decides the root type, and the node's type attribute is not consulted. A
	/// missing file returns default(T), which is null for classes. CompleteDeserialization is not
	/// invoked on this path.
	/// </summary>
	public static T Load<T>(string fileName) where T : new()
	{
		if (File.Exists(fileName))
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(fileName);
			
			XmlNode firstNode = doc.DocumentElement; //root element, whether or not <?xml version="1.0" encoding="utf-8"?> is present
			var d = new T();
			LoadDataFromXMLNode(d, firstNode);
			return d;
		}
		else
			return default(T);
	}
	
	/// <summary>
	/// Loads the object
	/// </summary>
	/// <returns>The load.</returns>
	/// <param name="n">N.</param>
	public static System.Object Load(XmlNode n)
	{
		// Resolves the type from the node, constructs it, fills it and then calls
		// CompleteDeserialization. Returns null after logging when the type is unknown.
		object res = null;		
		string strType = GetNodeType(n);		
		Type t = GLU.GetType(strType);
		if (t == null)
			GLUDebug.LogError("Getting object type Failed. Node name = " + n.Name + ", type = " + strType);
		else
		{
			res = InvokeParameterlessConstructor(t);
			LoadDataFromXMLNode(res, n);
			InvokeCompleteDeserialization(res, t);
		}
		return res;
	}
	
	public static System.Object Load(string fileName)
	{
		object res = null;
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		// A missing file returns null without logging.
		if (File.Exists(fileName))
			doc.Load(fileName);
		else
			return null;
		XmlNode firstNode = doc.DocumentElement; //root element, whether or not <?xml version="1.0" encoding="utf-8"?> is present
		string strType = GetNodeType(firstNode);
		Type t = GLU.GetType(strType);
		if (t == null)
			GLUDebug.LogError("Getting object type Failed. Node name = " + firstNode.Name + ", type = " + strType);
		else
		{
			res = InvokeParameterlessConstructor(t);
			LoadDataFromXMLNode(res, firstNode);
			InvokeCompleteDeserialization(res, t);
		}
		return res;
	} 
	
	public static System.Object FromString(string str)
	{
		object res = null;
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.LoadXml(str);
		// Index 1 is taken whenever there is more than one top-level child. "<?xml ...?><Player/>"
		// has two children and yields Player; "<Player/>" alone yields index 0.
		if (doc.ChildNodes.Count == 0)
			GLUDebug.LogWarning("doc.ChildNodes.Count == 0!!");
		XmlNode firstNode;
		if (doc.ChildNodes.Count > 1)
			firstNode = doc.ChildNodes[1]; //0 is <?xml version="1.0" encoding="utf-8"?>
		else
			firstNode = doc.ChildNodes[0];
		string strType = GetNodeType(firstNode);
		Type t = GLU.GetType(strType);
		if (t == null)
			GLUDebug.LogError("Getting object type Failed. Node name = " + firstNode.Name + ", type = " + strType);
		else
		{
			res = InvokeParameterlessConstructor(t);
			LoadDataFromXMLNode(res, firstNode);
			InvokeCompleteDeserialization(res, t);
		}
		return res;
	}
	
}
