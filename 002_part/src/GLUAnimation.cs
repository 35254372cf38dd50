/*
 * Holds a list of key sequences that together animate one control, tagged by a bitmask index of
 * control states. Start resets the shared time bounds and widens them with the range each sequence
 * reports, and Apply then drives every sequence at a given time. SerializeToNode and Parse mirror
 * each other over the same XML attributes plus one child node per sequence. Equality compares only
 * the sequences, element by element.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Text;
using System.Globalization;


/// <summary>
/// Animation of a control: a list of GLUKeySequences, identified by a state index.
/// </summary>
[Serializable]
public class GLUAnimation : List<GLUKeySequence>, IGLUSerializable
{
	public static int defaultIndex = 0;

	public bool debug = false;

	/// <summary>
	/// Bit mask: the low bits name the states involved, and the same bits shifted left by 16 mark
	/// which of them must be set; see IndexToString.
	/// </summary>
	[GLUEditWith("GLUAnimationIndexEditor"), GLUInspectableMember(GLUMemberGroup.Design), System.Xml.Serialization.XmlIgnore]		public int index = 0;
	[System.Xml.Serialization.XmlAttribute("pr"), GLUInspectableMember(GLUMemberGroup.Behaviour)]								public int priority = 0;
	[System.Xml.Serialization.XmlAttribute("cd"), GLUInspectableMember(GLUMemberGroup.Behaviour)]								public GLUAnimationConflictDecisionType conflictDecisionType = GLUAnimationConflictDecisionType.replace;
	[System.Xml.Serialization.XmlAttribute("frameTime"), GLUInspectableMember(GLUMemberGroup.Behaviour)]						public float frameTime = 0.033f;
	
	[GLUInspectableMember(GLUMemberGroup.Behaviour)]
	[System.Xml.Serialization.XmlAttribute("loop")]																				public bool loop = false;

	/// <summary>
	/// Shared by Start and UpdateTimeBounds and overwritten on every Start, so the returned pair is
	/// this field itself rather than a copy made for each call.
	/// </summary>
	private GLUMinMaxPair timeBounds = new GLUMinMaxPair(0, 0);

	public GLUAnimation()
	{

	}

	public GLUAnimation(int index, bool loop, int priority = 0, GLUAnimationConflictDecisionType conflictDecisionType = GLUAnimationConflictDecisionType.replace, params GLUKeySequence[] seqs)
	{
		this.index = index;
		this.loop = loop;
		this.priority = priority;
		this.conflictDecisionType = conflictDecisionType;

		foreach (GLUKeySequence seq in seqs)
			AddSequence(seq);
	}

	/// <summary>
	/// Priority and conflict decision keep their field defaults here.
	/// </summary>
	public GLUAnimation(int index, params GLUKeySequence[] seqs)
	{
		this.index = index;
		this.loop = false;

		foreach (GLUKeySequence seq in seqs)
			AddSequence(seq);
	}

	/// <summary>
	/// Sequences are cloned one by one, so edits to the copy's sequences do not reach this
	/// animation. Index, loop, priority and conflict decision are copied; debug and frameTime are
	/// not.
	/// </summary>
	public GLUAnimation Clone()
	{
		GLUAnimation anim = new GLUAnimation(this.index, this.loop);

		anim.priority = this.priority;
		anim.conflictDecisionType = this.conflictDecisionType;
		anim.loop = this.loop;

		foreach (GLUKeySequence seq in this)
			anim.AddSequence(seq.Clone());

		return anim;
	}

	public void AddSequence(GLUKeySequence ks)
	{
		if (ks.debug)
			if (GLU.debug)
				GLUDebug.Log(this + " Adding sequence: " + ks + ", ks.debug = " + ks.debug);

		Add(ks);

		if (debug)
			foreach (GLUKeySequence seq in this)
				if (GLU.debug)
					GLUDebug.Log("Seq = " + seq + ", seq.debug = " + seq.debug);
	}

	/// <summary>
	/// Every sequence gets the same time, in list order.
	/// </summary>
	public void Apply(float time, IGLUAnimateable target)
	{
		for (int i = 0; i < Count; ++i)
		{
			this[i].Apply(time, target);
		}
	}

	public GLUMinMaxPair Start(IGLUAnimateable target)
	{
		if (debug)
			if (GLU.debug)
				GLUDebug.Log("Starting " + this + ", time = " + GLUTime.time);


			// Both bounds start at zero, so the result always includes 0: sequences reporting
			// (0.2, 1.5) and (0, 3) give (0, 3).
			timeBounds.min = 0;
			timeBounds.max = 0;
			
			foreach (GLUKeySequence seq in this)
			{
				if (debug)
					if (GLU.debug)
				GLUDebug.Log("Starting " + seq + ", seq.debug = " + seq.debug); UpdateTimeBounds(seq.Start(target));
			}
		return timeBounds;
	}

	private static string[] _statesNames = null;
	private static int[] _statesValues = null;

	private static string[] statesNames
	{
		get
		{
			// Names and values are cached lazily from the same enum, so index i in both arrays
			// refers to the same state.
			if (_statesNames == null)
				_statesNames = Enum.GetNames(typeof(GLUControlState));
			return _statesNames;
		}
	}

	private static int[] statesValues
	{
		get
		{
			if (_statesValues == null)
			{
				Array values = Enum.GetValues(typeof(GLUControlState));
				_statesValues = new int[values.Length];

				for (int i = 0; i < values.Length; ++i)
					_statesValues[i] = (int)values.GetValue(i);
			}
			return _statesValues;
		}
	}

	private string IndexToString()
	{
		StringBuilder builder = new StringBuilder();

		for (int i = 0; i < statesValues.Length; ++i)
		{
			int stateID = statesValues[i];

			if ((stateID & index) != 0)
			{
				if (builder.Length != 0)
					builder.Append(", ");

				// Shift binds before &: for a state of value 2, index 0x00000002 prints "!Name",
				// while 0x00020002 prints "Name".
				if ((stateID << 16 & index) == 0)
					builder.Append('!');

				builder.Append(statesNames[i]);
			}
		}

		builder.Insert(0, '(');

		builder.Append(')');

		if ((index & 0x00010000) != 0)
			builder.Append(".start");

		return builder.ToString();
	}

	public override string ToString()
	{
		return string.Format("{0} {1}", this.GetType().Name, IndexToString());
	}

	/// <summary>
	/// Only widens the range. A min above the current one or a max below it leaves the bounds
	/// unchanged.
	/// </summary>
	public void UpdateTimeBounds(GLUMinMaxPair time)
	{
		if (timeBounds.max < time.max)
			timeBounds.max = time.max;
		
		if (timeBounds.min > time.min)
			timeBounds.min = time.min;
	}

	public void CompleteDeserialization()
	{
		if (this == null)
			return;
	}

	public void PrepareSerialization()
	{

	}

	public void PrepareDeserialization()
	{

	}

	/// <summary>
	/// Only the XML node form is supported.
	/// </summary>
	public string SerializeToString()
	{
		throw new Exception("GLUAnimation cannot be serialized to string");
	}

	public XmlNode SerializeToNode(XmlDocument doc, string nodeName = "")
	{
		XmlNode node;

		// Without a name the element is called "A"; with one, node creation is left to
		// GLUSerializer.
		if (nodeName == "")
			node = doc.CreateNode(XmlNodeType.Element, "A", "");
		else node = GLUSerializer.CreateNode(this, doc, nodeName);

		// Debug and loop are written only when true, which Parse treats the same as a false value,
		// since absent attributes keep the defaults.
		if (debug)		(node.Attributes.Append(doc.CreateAttribute("debug"))).Value = "True";
		
		(node.Attributes.Append(doc.CreateAttribute("index"))).Value	= index.ToString();
		(node.Attributes.Append(doc.CreateAttribute("pr"))).Value		= priority.ToString();
		(node.Attributes.Append(doc.CreateAttribute("cd"))).Value		= ((int)conflictDecisionType).ToString();
		(node.Attributes.Append(doc.CreateAttribute("frameTime"))).Value	= frameTime.ToString(CultureInfo.InvariantCulture);

		if (loop)		(node.Attributes.Append(doc.CreateAttribute("loop"))).Value = loop.ToString();

		foreach (GLUKeySequence k in this)
			node.AppendChild(k.SerializeToNode(doc));

		return node;
	}

	/// <summary>
	/// Any attribute that is missing leaves the current field value unchanged.
	/// </summary>
	public void Parse(XmlNode n)
	{
		XmlAttribute attr;

		attr = n.Attributes["index"];

		if (attr != null)
			index = int.Parse(attr.Value);

		attr = n.Attributes["debug"];
		
		if (attr != null) debug = bool.Parse(attr.Value);

		attr = n.Attributes["loop"];

		if (attr != null)
			loop = bool.Parse(attr.Value);

		attr = n.Attributes["pr"];

		if (attr != null)
			priority = int.Parse(attr.Value);

		attr = n.Attributes["cd"];

		if (attr != null)
			conflictDecisionType = (GLUAnimationConflictDecisionType)int.Parse(attr.Value);

		attr = n.Attributes["frameTime"];

		if (attr != null)
			frameTime = float.Parse(attr.Value, CultureInfo.InvariantCulture);



		foreach (XmlNode node in n)
		{
			string type = GLUDeserializer.GetNodeType(node);

			// Child nodes whose type name does not resolve are skipped, as are constructed objects
			// that are not GLUKeySequence.
			Type t = GLU.GetType(type);

			if (t != null)
			{
				IGLUCustomSerializer serializer = GLUCustomSerializerAttribute.GetSerializer(t);

				if (serializer != null)
					AddSequence(serializer.Deserialize(node) as GLUKeySequence);
				else
				{
					GLUKeySequence seq = GLUDeserializer.InvokeParameterlessConstructor(t) as GLUKeySequence;

					if (seq != null)
					{
						seq.Parse(node);
		
						AddSequence(seq);
					}

				}
			}
		}
	}

	public static GLUAnimation Deserialize(XmlNode n)
	{
		GLUAnimation animation = new GLUAnimation();
		animation.Parse(n);
		return animation;
	}

	public static bool operator !=(GLUAnimation a, GLUAnimation b)
	{
		return !(a == b);
	}

	/// <summary>
	/// Only the counts and the pairwise sequence comparisons matter. Index, priority, loop and
	/// frameTime are ignored, so two animations for different states can compare equal.
	/// </summary>
	public static bool operator ==(GLUAnimation a, GLUAnimation b)
	{
		if (object.Equals(a, null))
			return object.Equals(b, null);
		else if (object.Equals(b, null))
			return false;
		else	
		if (a.Count != b.Count)
			return false;
		else
		{
			for (int i = 0; i < a.Count; ++i)
				if (a[i] != b[i])
					return false;
			return true;
		}
	}

	public override bool Equals (object obj)
	{
		if(obj is GLUAnimation)
			return this == (GLUAnimation)obj;
		else
			return false;
	}
	
	public override int GetHashCode()
	{
		return base.GetHashCode();
	}
}
