/*
 * Declares the contracts GLU types implement: identity and parent lookup, controls, menus and
 * popups, scroll views, text editing, rendering, transforms, animation state, lists and XML
 * serialization. Several build on one another: IGLUControl, IGLUMenu, IGLUPopupMenu and
 * IGLUScrollView all extend IGLUObject, so each exposes id, parent and GetParentOfType.
 */
using System.Xml;
using System.Reflection;
using UnityEngine;

public interface IGLUAnimateable
{
	/// <summary>
	/// Both members take a System.Type that selects which sequence state is read or written.
	/// </summary>
	GLUSequenceState GetSequenceState(System.Type t);
	GLUSequenceState SetSequenceState(System.Type t, GLUSequenceState value);
}

public interface IGLUButton
{
	GLUControlEvent OnPress{get; set;}
}

public interface IGLUControl: IGLUObject
{
	string name{get; set;}
}

public interface IGLUControlsList
{
	void UpdateControl(GLUListItem li);
}

/// <summary>
/// Each direction comes in two forms: Serialize and Deserialize(string) work on text, while
/// SerializeToNode and Deserialize(XmlNode) work on nodes, with SerializeToNode given the
/// XmlDocument the node belongs to.
/// </summary>
public interface IGLUCustomSerializer
{
	object Deserialize(string text);
	object Deserialize(XmlNode node);
	string Serialize(object obj);
	XmlNode SerializeToNode(object obj, XmlDocument doc);
}

public interface IGLUEditableText: IGLUTextControl
{
	GLUMaterial selectionMeshMaterial{get; set;}
}



public interface IGLUGameUnit
{
	float maxHealth{get; set;}
	float health{get; set;}
	Transform transform{get;}
}

public interface IGLUList
{
	void AddObject(object element);
}

public interface IGLUMemberHolder
{
	string id{get; set;}
	/// <summary>
	/// mi defaults to null, so callers may set a member by name alone.
	/// </summary>
	void SetMemberValue(string memberName, object value, MemberInfo mi = null);
}

public interface IGLUMenu: IGLUControl, IGLUObject
{
	GLUList<GLUListItem> items {get; set;}
	void Show();
	void Hide();
	bool Contains(Vector3 mp);
	Vector3 WorldToParent(Vector3 coord);
}


public interface IGLUObject
{
	string id {get;set;}
	GLUObject parent {get;set;} 
	/// <summary>
	/// The class constraint limits T to reference types.
	/// </summary>
	T GetParentOfType<T>() where T: class;
}

public interface IGLUPopupContainer
{
	GLUList<GLUControl> popupControls
	{ get; set; }
}

public interface IGLUPopupMenu : IGLUMenu, IGLUControl, IGLUObject
{
	/// <summary>
	/// Adds a sender and position to the parameterless Show inherited from IGLUMenu.
	/// </summary>
	void Show(GLUObject sender, Vector3 mp);
	void ShowInternal(GLUObject sender, Vector3 mp);
}

public interface IGLURenderable
{
	GLUMaterial material{get;set;}
	bool visible{get;set;}
}

public interface IGLUScrollView: IGLUControl, IGLUObject, IGLUPopupContainer
{
	GLUControl AddScrollChild(GLUControl child, bool internalChild);
	void RemoveScrollChild(GLUControl child);
	
	float viewportScale {get;set;}
	Vector3 viewportOffset {get;set;}
	GLURect viewport {get;set;}
	GLUList<GLUControl> scrollChildren {get;set;}
	bool HasScrollChild(GLUControl child);
	GLURect scrollAreaBounds{get;}
}

public interface IGLUSerializable
{
	void PrepareSerialization();
	void PrepareDeserialization();
	void CompleteDeserialization();
	
	string SerializeToString();
	/// <summary>
	/// nodeName may be omitted.
	/// </summary>
	XmlNode SerializeToNode(XmlDocument doc, string nodeName = "");
	void Parse(XmlNode n);
}

public interface IGLUStyleFactory
{
	GLUStyle GetStyle(GLUStyleSheet sheet, string name);
	
	GLUStyle style{get; set;}
}

public interface IGLUTextControl
{
	string text{get; set;}
	bool readOnly{get; set;}
}

public interface IGLUTransformable
{
	Vector3 localDrawScale{get; set;}
	Vector3 localDrawOffset{get; set;}
	Quaternion localDrawRotation{get; set;}
}

/// <summary>
/// A scroll bar: a value between minValue and maxValue that a thumbnail shows and drags.
/// </summary>
public interface IGLUScrollBar
{
	float scrollBarPosition{get; set;}
	void SetPosition(float position);
}
