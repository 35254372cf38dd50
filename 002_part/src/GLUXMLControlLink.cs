using System;

/// <summary>
/// On a control field of a form: after the form's XML is loaded, the field is set to the child
/// with this id.
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
public class GLUXMLControlLink : Attribute
{
	public string guid;

	public GLUXMLControlLink(string guid)
	{
		this.guid = guid;
	}
}

/// <summary>
/// On a method of a form: after the form's XML is loaded, the method is bound into the delegate
/// member delegateFieldName, of the form itself when xmlName is empty, else of the object with the
/// id guid.
/// </summary>
[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
public class GLUXMLDelegateLink : Attribute
{
	public string xmlName;
	public string guid;
	public string delegateFieldName;

	public GLUXMLDelegateLink(string xmlName, string guid, string delegateFieldName)
	{
		this.xmlName = xmlName;
		this.guid = guid;
		this.delegateFieldName = delegateFieldName;
	}
}
