/*
 * Pairs a serializer type with one instance, created on first access by calling the type's public
 * GetInstance method with no arguments and no target; a missing method or a null result yields
 * null, and the call is repeated on the next access.
 */
using UnityEngine;
using System;

public class GLUSerializerTableEntry {
	public Type type = null;
	
	private IGLUCustomSerializer _instance = null;
	
	public IGLUCustomSerializer instance {
		get {
			if(_instance == null)
				_instance = GetInstance(type);
			return _instance;
		}
	}
	
	public static IGLUCustomSerializer GetInstance(Type type) {
		System.Reflection.MethodInfo mi = type.GetMethod("GetInstance");
		
		if(mi != null) {
			return mi.Invoke(null, new object[]{}) as IGLUCustomSerializer;
		}
		
		return null;
	}
	
	public GLUSerializerTableEntry() {
		
	}
	
	public GLUSerializerTableEntry(Type type) {
		this.type = type;
	}
}
