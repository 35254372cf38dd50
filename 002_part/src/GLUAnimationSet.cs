using System;
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;


/// <summary>
/// Declaration of a GLUAnimationSet based on the static set of animations
/// inherited from List<GLUAnimation>.
/// </summary>
public class GLUAnimationSet : List<GLUAnimation>, IGLUSerializable
{
	/// <summary>
	/// debug element
	/// </summary>
	[XmlIgnore] public bool debug = false;

	/// <summary>
	/// name of the animationset if explicitly named
	/// </summary>
	[XmlAttribute("name")] public string name = "";

	private List<GLUAnimation> animations = new List<GLUAnimation>();

	/// <summary>
	/// constructors - create an empty set or a set holding the given animations
	/// </summary>
	public GLUAnimationSet() {}
	public GLUAnimationSet(params GLUAnimation[] animations)
	{
		foreach(GLUAnimation a in animations) AddAnimation(a);
	}
	
	// checks whether an animation index matches the event specified by mask/value
	private static bool Compare(int valAndMask, int eventMask, int eventValue)
	{
		// An event mask of zero matches only an animation whose index is zero.
		if(eventMask == 0) return valAndMask == 0;
		
		// The index holds the state value in the high 16 bits and the mask in the low 16, as
		// CreateIndex builds it.
		short vals = (short)(valAndMask >> 16);
		// Bit 0 is always added to the mask, so bit 0 of the event value is always compared.
		short mask = (short)((valAndMask & 0x0000ffff) | 1);
		return ((valAndMask & eventMask) != 0 && vals == (eventValue&mask));
	}
	
	// returns the int value of a set mask and value for an animation
	public static int CreateIndex(GLUControlState eventMask, GLUControlState eventValue)
	{
		// For example, mask 0x2 and value 0x2 give 0x00020002.
		return (int) eventMask | ((int) eventValue << 16);
	}
	
	// retrieve an animation from the set given a specified mask and value,
	// returns null if none matches
	public GLUAnimation GetAnimation(int eventMask, int eventValue)
	{
		// List order decides here: the first match wins, and null entries are skipped.
		foreach(GLUAnimation a in this) 
			if(a!=null) 
				if(Compare(a.index, eventMask, eventValue))		
					return a;

		return null;
	}
	
	// adds an animation to the set, passing on the debug flag
	public GLUAnimation AddAnimation(GLUAnimation value)
	{
		base.Add(value);
		if( debug ) { value.debug = debug; }
		return value;
	}
	
	public void PrepareSerialization() {}
	public void PrepareDeserialization() {}
	public void CompleteDeserialization() {}

	public static implicit operator GLUAnimationSet(string name)
	{
		// An unknown name gives null rather than throwing.
		if(!GLU.terminal.styles.animationSets.ContainsKey(name)) return null;
		return GLU.terminal.styles.animationSets[name];
	}
	
	// creates a copy of this set holding clones of its animations
	public GLUAnimationSet Clone()
	{
		GLUAnimationSet validatorSet = new GLUAnimationSet();
		
		// The copy gets cloned animations but not the name or the debug flag.
		foreach(GLUAnimation v in this) validatorSet.AddAnimation(v.Clone());
		return validatorSet;
	}

	// destroys all the animations owned by this set
	public void Destroy()
	{
		this.Clear();
	}
	
	// Serialize the animationset to a node holding each of its animations
	public string SerializeToString()
	{ throw new Exception("GLUAnimationSet cannot be serialized to string"); }
	
	public System.Xml.XmlNode SerializeToNode(XmlDocument doc, string nodeName="")
	{
		XmlNode node = GLUSerializer.CreateNode(this, doc, nodeName);
		
		// The name attribute is written only for a named set.
		if(name != "")
			(node.Attributes.Append(doc.CreateAttribute("name"))).Value = name;

		foreach(GLUAnimation e in this)
		{
			if(e==null) continue;
			node.AppendChild(e.SerializeToNode(doc));
		}
		
		return node;
	}

	// parse XML nodes (from file/network/etc) to animations
	public void Parse(XmlNode n)
	{
		XmlAttribute a = n.Attributes["name"];
		if(a != null) name = a.Value;
		
		// Each child node is added after any animations already held, because the set is not
		// cleared first.
		foreach(XmlNode nn in n)
			AddAnimation(GLUAnimation.Deserialize(nn));
	}
	
	// static Deserialization method
	public static GLUAnimationSet Deserialize(XmlNode n)
	{
		GLUAnimationSet p = new GLUAnimationSet();
		p.Parse(n);
		return p;
	}

	public static bool operator !=(GLUAnimationSet a, GLUAnimationSet b)
	{
		return !(a==b);
	}
	public static bool operator ==(GLUAnimationSet a, GLUAnimationSet b)
	{
		// A null set and an empty set count as equal.
		if (object.Equals(a, null) || a.Count==0)
			return (object.Equals(b, null) || b.Count==0);
		else if (object.Equals(b, null) || b.Count==0)
			return false;
		
		if (ReferenceEquals(a, b))
			return true;
		
		if (a.Count != b.Count) return false;
		// Sets are equal only when their animations match pairwise in the same order.
		for (int i=0; i<a.Count; i++)
			if(a[i] != b[i]) return false;	
		
		return true;
	}
	public override bool Equals(object obj)
	{
		if(obj is GLUAnimationSet) return this == (GLUAnimationSet)obj;
		else return false;
	}
	public override int GetHashCode()
	{
		return base.GetHashCode();
	}
}
