/*
 * Animates one float along a GLUCurve of timed keys, and builds a short transition from a target's
 * current value to the curve's start. Wrap-mode changes go to both the base sequence and the
 * curve. UpdateTransitionSequence stores a two-key transition sequence in the target's per-type
 * state, and the curve is written to and read from a "curve" XML attribute.
 */
using System.Xml.Serialization;

public class GLUFloatSequence : GLUKeySequence
{
    static int i = 0;

    [GLUInspectableMember(GLUMemberGroup.Data)]
    public GLUCurve curve = new GLUCurve();

    protected override void UpdatePreWrapMode(UnityEngine.WrapMode value)
    {
        base.UpdatePreWrapMode(value);
        curve.preWrapMode = value;
    }

    protected override void UpdatePostWrapMode(UnityEngine.WrapMode value)
    {
        base.UpdatePostWrapMode(value);
        curve.postWrapMode = value;
    }

    public virtual void AddKey(float time, float value)
    {
        curve.AddKey(time, value);
    }

    /// <summary>
    /// Reads the key at index, changes its time and value, and stores it back at the same index so
    /// the curve keeps the change.
    /// </summary>
    public virtual void SetKey(int index, float time, float value)
    {
        GLUCurveKey key = curve.keys[index];
        key.time = time;
        key.value = value;
        curve.keys[index] = key;
    }

    public GLUFloatSequence(UnityEngine.WrapMode preWrapMode, UnityEngine.WrapMode postWrapMode, float transitionSpeed = 0, params GLUKey<float>[] keys) :
        base(preWrapMode, postWrapMode, transitionSpeed)
    {
        foreach (GLUKey<float> k in keys)
            AddKey(k.time, k.value);
    }

    public GLUFloatSequence() : base()
    {
        
    }

    #region actions

    /// <summary>
    /// With no keys there is nothing to sample, so targetValue is passed through unchanged.
    /// </summary>
    public virtual float GetValue(float targetValue, float time)
    {
        if (curve.keys.Count > 0)
            return curve.GetValue(time);
        else
            return targetValue;
    }

    public virtual float GetTargetValue(IGLUAnimateable target)
    {
        return 0;
    }

    /// <summary>
    /// Builds a ramp from the target's current value tv, keyed at time 0, to this curve's value at
    /// time 0, sv, keyed at transitionTime. The state and its transition sequence are created once
    /// per target and type, and are cleared and refilled on later calls. Example: tv 0, sv 1 and
    /// transitionSpeed 2 give transitionTime 0.5.
    /// </summary>
    public override void UpdateTransitionSequence(IGLUAnimateable target)
    {
        GLUSequenceState state = target.GetSequenceState(type);
        GLUFloatSequence ts;

        if (state == null)
        {
            state = new GLUSequenceState();
            target.SetSequenceState(type, state);
            ts = new GLUFloatSequence(UnityEngine.WrapMode.ClampForever, UnityEngine.WrapMode.ClampForever, 0);
            state.transition = ts;
            ts.Clear();            
        }
        else
        {
            ts = state.transition as GLUFloatSequence;
            ts.Clear();
        }

        ts.debug = debug;

        float tv = GetTargetValue(target);
        float sv = GetValue(tv, 0);

        transitionTime = UnityEngine.Mathf.Abs(sv - tv) / transitionSpeed;

        ts.AddKey(0, tv);
        ts.AddKey(transitionTime, sv);        
    }
    #endregion // actions

    /// <summary>
    /// Adds the time of the last key in the list to the base maximum, or adds nothing when the
    /// curve is empty.
    /// </summary>
    public override float GetMaxTime()
    {
        return base.GetMaxTime() + (curve.keys.Count > 0 ? curve.keys[curve.keys.Count-1].time : 0f);
    }

    public override void Clear()
    {
        if (curve != null)
            curve.Clear();
    }

    #region serialization

    public override string SerializeToString()
    {
        throw new System.Exception("GLUKeySequence cannot be serialized to string");
    }

    public override System.Xml.XmlNode SerializeToNode(System.Xml.XmlDocument doc, string nodeName = "")
    {
        System.Xml.XmlNode v = base.SerializeToNode(doc, nodeName);

        v.Attributes.Append(doc.CreateAttribute("curve")).Value = curve.ToString();

        return v;
    }

    /// <summary>
    /// The curve is replaced before base.Parse runs, so if the base parse applies wrap modes
    /// through the overrides above, they reach the new curve.
    /// </summary>
    public override void Parse(System.Xml.XmlNode n)
    {
        System.Xml.XmlAttribute a = n.Attributes["curve"];
        if (a != null)
            curve = new GLUCurve(a.Value);

        base.Parse(n);
    }

    public static GLUKeySequence Deserialize(System.Xml.XmlNode n)
    {
        GLUFloatSequence res = new GLUFloatSequence();
        res.Parse(n);
        return res;
    }
    #endregion // serialization

    public override bool Equals(object obj)
    {
        if (obj is GLUFloatSequence)
        {
            GLUFloatSequence a = obj as GLUFloatSequence;
            return base.Equals(a) && curve == a.curve;
        }
        else
            return false;
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    /// <summary>
    /// Builds a new curve from an array of the source keys, so this sequence doesn't share the
    /// source's GLUCurve instance; a source of any other type only goes through base.Assign.
    /// </summary>
    public override void Assign(GLUKeySequence source)
    {
        if (source is GLUFloatSequence)
        {
            GLUFloatSequence s = source as GLUFloatSequence;
            curve = new GLUCurve(s.curve.keys.ToArray());
        }

        base.Assign(source);
    }
}
