/*
 * Animates a Vector3 as three independent curves, one per axis, that share wrap modes and key
 * times. AddKey writes the same time to all three so key indices line up, which SetKey depends on.
 * Evaluation starts from a supplied target value and overwrites only axes whose curve has keys.
 * UpdateTransitionSequence prepares a separate two-key sequence, kept in the target's sequence
 * state, that eases from the target's current value into this sequence's start; subclasses supply
 * that value through GetTargetValue.
 */
using System;
using UnityEngine;
using System.Xml;

public class GLUVector3Sequence : GLUKeySequence
{
    [GLUInspectableMember(GLUMemberGroup.Data)]
    public GLUCurve xCurve = new GLUCurve();
    [GLUInspectableMember(GLUMemberGroup.Data)]
    public GLUCurve yCurve = new GLUCurve();
    [GLUInspectableMember(GLUMemberGroup.Data)]
    public GLUCurve zCurve = new GLUCurve();

    public GLUVector3Sequence(WrapMode preWrapMode, WrapMode postWrapMode, float transitionSpeed = 0.0f, params GLUKey<Vector3>[] keys) : base(preWrapMode, postWrapMode, transitionSpeed)
    {
        foreach (GLUKey<Vector3> key in keys)
        {
            AddKey(key.time, key.value);
        }
    }
    public GLUVector3Sequence() { }
    /// <summary>
    /// Keeps all three curves' wrap modes equal to the sequence's own.
    /// </summary>
    protected override void UpdatePreWrapMode(WrapMode value)
    {
        base.UpdatePreWrapMode(value);
        xCurve.preWrapMode = yCurve.preWrapMode = zCurve.preWrapMode = value;
    }
    protected override void UpdatePostWrapMode(WrapMode value)
    {
        base.UpdatePostWrapMode(value);
        xCurve.postWrapMode = yCurve.postWrapMode = zCurve.postWrapMode = value;
    }
    public virtual void AddKey(float time, Vector3 value)
    {
        xCurve.AddKey(time, value.x);
        yCurve.AddKey(time, value.y);
        zCurve.AddKey(time, value.z);
    }
    /// <summary>
    /// index must exist in all three curves; the same-index key in each gets the new time and its
    /// axis value and is stored back.
    /// </summary>
    public virtual void SetKey(int index, float time, Vector3 value)
    {
        GLUCurveKey k1 = xCurve.keys[index];
        GLUCurveKey k2 = yCurve.keys[index];
        GLUCurveKey k3 = zCurve.keys[index];
        k1.timeValue = new Vector2(time, value.x);
        k2.timeValue = new Vector2(time, value.y);
        k3.timeValue = new Vector2(time, value.z);
        xCurve.keys[index] = k1;
        yCurve.keys[index] = k2;
        zCurve.keys[index] = k3;
    }
    /// <summary>
    /// An axis with an empty curve keeps the passed-in value, so a sequence keyed only on x leaves
    /// y and z of targetValue as they are.
    /// </summary>
    public virtual Vector3 GetValue(Vector3 targetValue, float time)
    {
        if(xCurve.keys.Count > 0)targetValue.x = xCurve.GetValue(time);
        if(yCurve.keys.Count > 0)targetValue.y = yCurve.GetValue(time);
        if(zCurve.keys.Count > 0)targetValue.z = zCurve.GetValue(time);
        return targetValue;
    }
    /// <summary>
    /// Returns zero here; subclasses return the animated property's current value.
    /// </summary>
    public virtual Vector3 GetTargetValue(IGLUAnimateable target)
    {
        return Vector3.zero;
    }
    /// <summary>
    /// Builds the transition from the target's current value to this sequence's value at time 0,
    /// reusing one ClampForever state per target and type. Its length is the largest per-axis gap
    /// divided by transitionSpeed: from (0,0,0) to (2,1,0) at speed 4 gives 2 / 4 = 0.5. A speed of
    /// zero makes the float division give infinity, or NaN if no axis differs.
    /// </summary>
    public override void UpdateTransitionSequence(IGLUAnimateable target)
    {
        GLUSequenceState ss = target.GetSequenceState(type);
        GLUVector3Sequence state;
        if (ss == null)
        {
            ss = new GLUSequenceState();
            target.SetSequenceState(type, ss);
            state = new GLUVector3Sequence(WrapMode.ClampForever, WrapMode.ClampForever);
            ss.transition = state;
            state.Clear();
        }
        else
        {
            state = ss.transition as GLUVector3Sequence;
            state.Clear();
        }
        Vector3 targetValue = GetTargetValue(target);
        Vector3 currValue = GetValue(targetValue, 0);
        Vector3 diff = currValue - targetValue;
        transitionTime = Mathf.Max(Mathf.Abs(diff.x), Mathf.Abs(diff.y), Mathf.Abs(diff.z)) / transitionSpeed;
        state.AddKey(0, targetValue);
        state.AddKey(transitionTime, currValue);
    }
    /// <summary>
    /// Adds to the base time the largest last-key time among the three curves, an empty curve
    /// counting as 0.
    /// </summary>
    public override float GetMaxTime()
    {
        return base.GetMaxTime() + Mathf.Max(
            xCurve.keys.Count > 0 ? xCurve.keys[xCurve.keys.Count - 1].time : 0,
            yCurve.keys.Count > 0 ? yCurve.keys[yCurve.keys.Count - 1].time : 0,
            zCurve.keys.Count > 0 ? zCurve.keys[zCurve.keys.Count - 1].time : 0
        );
    }
    public override void Clear()
    {
        xCurve.Clear();
        yCurve.Clear();
        zCurve.Clear();
    }
    /// <summary>
    /// Stores each curve as a string attribute; Parse reads them back through GLUCurve's string
    /// constructor, and a missing attribute keeps the existing curve.
    /// </summary>
    public override XmlNode SerializeToNode(XmlDocument doc, string nodeName = "")
    {
        XmlNode node = base.SerializeToNode(doc, nodeName);
        XmlAttribute attr;
        attr = doc.CreateAttribute("xCurve");
        attr.Value = xCurve.ToString();
        node.Attributes.Append(attr);
        attr = doc.CreateAttribute("yCurve");
        attr.Value = yCurve.ToString();
        node.Attributes.Append(attr);
        attr = doc.CreateAttribute("zCurve");
        attr.Value = zCurve.ToString();
        node.Attributes.Append(attr);
        return node;
    }
    public override void Parse(XmlNode n)
    {
        XmlAttribute attr;
        attr = n.Attributes["xCurve"];
        if (attr != null) xCurve = new GLUCurve(attr.Value);
        attr = n.Attributes["yCurve"];
        if (attr != null) yCurve = new GLUCurve(attr.Value);
        attr = n.Attributes["zCurve"];
        if (attr != null) zCurve = new GLUCurve(attr.Value);
        base.Parse(n);
    }
    public static GLUVector3Sequence Deserialize(XmlNode n)
    {
        GLUVector3Sequence val = new GLUVector3Sequence();
        val.Parse(n);
        return val;
    }
    public override bool Equals(object obj)
    {
        if(obj is GLUVector3Sequence)
        {
            GLUVector3Sequence ss = obj as GLUVector3Sequence;
            return
                base.Equals(ss) &&
                xCurve == ss.xCurve &&
                yCurve == ss.yCurve &&
                zCurve == ss.zCurve;
        }
        return false;
    }
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
    /// <summary>
    /// Copies the key lists into new curves so the two sequences share no curve objects; a source
    /// of another type copies only base state.
    /// </summary>
    public override void Assign(GLUKeySequence source)
    {
        if (source is GLUVector3Sequence)
        {
            GLUVector3Sequence ss = source as GLUVector3Sequence;

            xCurve = new GLUCurve(ss.xCurve.keys.ToArray());
            yCurve = new GLUCurve(ss.yCurve.keys.ToArray());
            zCurve = new GLUCurve(ss.zCurve.keys.ToArray());
        }
        base.Assign(source);
    }
}
