/*
 * Maps target types to serializer classes, found by scanning loaded assemblies for types that
 * implement IGLUCustomSerializer and carry this attribute. The scan runs once, on the first
 * GetSerializer call with a non-null type, and fills the shared parsers table; later calls only
 * look up. Lookup tries the exact type and then each interface it implements, returning the
 * entry's lazily created instance, or null when neither matches.
 */
using UnityEngine;
using System.Reflection;
using System;

public class GLUCustomSerializerAttribute : System.Attribute {
	
	public Type[] targets;
	
	public GLUCustomSerializerAttribute(params Type[] targets) {
		this.targets = targets;
	}
	
	public static System.Collections.Generic.Dictionary<Type, GLUSerializerTableEntry> parsers = new System.Collections.Generic.Dictionary<Type, GLUSerializerTableEntry>();
	
	private static bool loaded = false;
	public static IGLUCustomSerializer GetSerializer(Type type) {
		
		if(type == null)
			return null;
		
		if(!loaded) {
			object[] attrs;
			Type attrType = typeof(GLUCustomSerializerAttribute);
			
			Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
			
			foreach(Assembly asm in assemblies) {
				if(asm.FullName != "System")
				foreach(Type t in asm.GetTypes()) {
					if(t.GetInterface("IGLUCustomSerializer") != null) {
						attrs = t.GetCustomAttributes(attrType, false);
				            if (attrs != null) {
				                if(attrs.Length > 0) {
									// Only the first attribute on a serializer is read; its
									// targets list may name several types.
									Type[] types = (attrs[0] as GLUCustomSerializerAttribute).targets;
				                    foreach(Type t2 in types) {
										// A target claimed by a second serializer keeps the first
										// one registered; the later one is only logged.
										if(!parsers.ContainsKey(t2)) {
											parsers.Add(t2, new GLUSerializerTableEntry(t));
										}
										else
											GLUDebug.LogError("GLUe already contains serializer for class " + t2 + ", " + parsers[t2] + ", new one is " + t);
				                    }
				                }
							}
					}
				}
			}
			
			loaded = true;
		}
		
		Type[] interfaces = null;
		
		if(parsers.ContainsKey(type)) {
			return parsers[type].instance;
		}
		else {
			interfaces = type.GetInterfaces();
				
			foreach(Type inter in interfaces) {
				if(parsers.ContainsKey(inter)) return parsers[inter].instance;
			}
			
			type = type.BaseType;
			
			return null;
		}
	}
}
