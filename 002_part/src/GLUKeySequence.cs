/*
 * Base for animation key sequences applied to an IGLUAnimateable target, holding pre and post wrap
 * modes, a transition speed and XML round-tripping. The wrap mode setters route through virtual
 * Update hooks so a derived type can react to changes. Apply, UpdateTransitionSequence, GetMaxTime
 * and Clone are virtual, with empty or trivial bodies here. Start resets the transition time,
 * optionally builds a transition, and returns the active time range.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

public class GLUKeySequence : IGLUSerializable {
    private WrapMode _postWrapMode = WrapMode.ClampForever;
	[GLUInspectableMember(GLUMemberGroup.Data)]
	[XmlIgnore]
    public virtual WrapMode postWrapMode
    {
      get { return _postWrapMode; }
      set { UpdatePostWrapMode(value); } 
    }

	protected virtual void UpdatePostWrapMode(WrapMode value)
	{
		_postWrapMode = value;
	}

	private WrapMode _preWrapMode = WrapMode.ClampForever;
	[GLUInspectableMember(GLUMemberGroup.Data)]
	[XmlIgnore]
	public virtual WrapMode preWrapMode
	{
		get { return _preWrapMode; }
		set { UpdatePreWrapMode(value); } 
	}
	
	protected virtual void UpdatePreWrapMode(WrapMode value)
	{
		_preWrapMode = value;
	}

	/// <summary>
	/// Records the runtime type of the instance; both constructors set it and Assign copies it.
	/// </summary>
	public System.Type type = null;

	[GLUInspectableMember(GLUMemberGroup.Data)]
    public float transitionSpeed = 0;
   
    /// <summary>
    /// Start resets this to zero and the base GetMaxTime returns it, so with no override changing
    /// it Start returns the pair (0, 0).
    /// </summary>
    protected float transitionTime = 0.0f;
        
	[GLUInspectableMember(GLUMemberGroup.Design)]
    public bool debug = false;
	
	public GLUKeySequence(WrapMode preWrapMode, WrapMode postWrapMode, float transitionSpeed = 0)
    {
		this.transitionSpeed = transitionSpeed;
		
		// The setters call the virtual Update hooks, so a derived override runs here before the
		// derived constructor's own body.
		this.preWrapMode = preWrapMode;
		this.postWrapMode = postWrapMode;
        type = this.GetType();
	}

	public GLUKeySequence()
	{
		type = this.GetType();
	}

    public virtual void Apply(float time, IGLUAnimateable target)
    {
    }

    public virtual void UpdateTransitionSequence(IGLUAnimateable target)
    {
    }
    
    public GLUMinMaxPair Start(IGLUAnimateable target)
	{
		transitionTime = 0.0f;
		
        // A transition sequence is built only for a positive speed; zero or a negative speed skips
        // it.
        if(transitionSpeed > 0)
            UpdateTransitionSequence(target);
		
		if(debug) GLUDebug.Log(this + ", Start " + target);

		return new GLUMinMaxPair(transitionTime, GetMaxTime());
	}
	
	public virtual float GetMaxTime()
    {
        return transitionTime;
    }
	
	public virtual void Assign(GLUKeySequence source)
	{
		transitionSpeed = source.transitionSpeed;
		type = source.type;
        // Copies go through the property setters, so derived Update hooks fire. debug is not
        // copied.
        postWrapMode = source.postWrapMode;
		preWrapMode = source.preWrapMode;
	}
	
	public virtual GLUKeySequence Clone()
	{
		// The base returns null, so a copy comes only from an override.
		return null;
	}


    #region Serialization

    public virtual void PrepareSerialization()
    { 
    }

    public virtual void PrepareDeserialization()
    {
    }

    public virtual void CompleteDeserialization()
    { 
    }

    public virtual string SerializeToString()
    {
        throw new System.Exception("GLUKeySequence cannot be serialized to string");
    }

    public virtual XmlNode SerializeToNode(XmlDocument doc, string nodeName = "")
    {
        XmlNode node;
        
        // With no node name, the element is named after the runtime type, so a subclass writes its
        // own class name rather than GLUKeySequence.
        if(nodeName == "")
            node = doc.CreateNode(XmlNodeType.Element, this.GetType().Name, "");
        else
            node = GLUSerializer.CreateNode(this, doc, nodeName);

        // The float is written and later parsed with the invariant culture. Wrap modes are written
        // as their int values, e.g. ClampForever as "8".
        node.Attributes.Append(doc.CreateAttribute("ts")).Value = this.transitionSpeed.ToString(System.Globalization.CultureInfo.InvariantCulture);
		node.Attributes.Append(doc.CreateAttribute("pre")).Value = ((int)this.preWrapMode).ToString();
		node.Attributes.Append(doc.CreateAttribute("post")).Value = ((int)this.postWrapMode).ToString();
        
		return node;

    }

    public virtual void Clear()
    { }

    public virtual void Parse(XmlNode n)
    {
        // Attributes absent from the node leave current values, and malformed values throw from
        // the Parse calls. debug is read here even though SerializeToNode does not write it.
        XmlAttribute attr = n.Attributes["debug"];
        if(attr != null)
            debug = System.Boolean.Parse(attr.Value);

        attr = n.Attributes["ts"];
        if(attr != null)
            transitionSpeed = float.Parse(attr.Value, System.Globalization.CultureInfo.InvariantCulture);

		attr = n.Attributes["pre"];
		if(attr != null)
			preWrapMode = (WrapMode)int.Parse(attr.Value);

		attr = n.Attributes["post"];
		if(attr != null)
			postWrapMode = (WrapMode)int.Parse(attr.Value);

    }

    public static GLUKeySequence Deserialize(XmlNode n)
    {
		// Always builds a base GLUKeySequence, whichever subtype wrote the node.
		GLUKeySequence np = new GLUKeySequence();
        np.Parse(n);

        return np;
    }
    #endregion

	#region overloading

	public override bool Equals(object obj)
	{
		if (obj is GLUKeySequence)
		{
			GLUKeySequence a = (GLUKeySequence)obj;
			// debug and type are ignored, so sequences of different runtime types can compare
			// equal.
			return ((transitionSpeed == a.transitionSpeed)
						&& (preWrapMode == a.preWrapMode)
						&& (postWrapMode == a.postWrapMode));
		}
		// Objects that are not key sequences fall back to reference equality.
		return base.Equals(obj);
	}
	
	public static bool operator ==(GLUKeySequence a, GLUKeySequence b)
	{
		return Equals(a, b);
	}
	
	public static bool operator !=(GLUKeySequence a, GLUKeySequence b)
	{
		return !(a == b);
	}
	
	public static new bool Equals(GLUKeySequence a, GLUKeySequence b)
	{
		if (object.ReferenceEquals(a, b))
			return true;
		// object.Equals is used instead of == so this operator is not re-entered. Two nulls are
		// equal, and one null against a non-null is not.
		if (object.Equals(a, null))
			return object.Equals(b, null);
		if (object.Equals(b, null))
			return false;
		return a.Equals(b);
	}

	public override int GetHashCode()
	{
		return base.GetHashCode();
	}

	#endregion
}
