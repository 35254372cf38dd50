/*
 * Animates a Vector4 as four independent GLUCurves, one per component, which AddKey keys in
 * lockstep. GetValue samples only the curves that have keys and leaves the other components of the
 * passed value as they are. UpdateTransitionSequence stores a two-key transition in the target's
 * sequence state. It runs from the target's current value to this sequence's value at time 0. The
 * curves are saved as XML attributes through their string form.
 */
using System;
using System.Xml;
using UnityEngine;

public class GLUVector4Sequence: GLUKeySequence {
    [GLUInspectableMember(GLUMemberGroup.Data)]
    public GLUCurve xCurve = new GLUCurve(new GLUCurveKey[0]);

    [GLUInspectableMember(GLUMemberGroup.Data)]
    public GLUCurve yCurve = new GLUCurve(new GLUCurveKey[0]);

    [GLUInspectableMember(GLUMemberGroup.Data)]
    public GLUCurve zCurve = new GLUCurve(new GLUCurveKey[0]);

    [GLUInspectableMember(GLUMemberGroup.Data)]
    public GLUCurve wCurve = new GLUCurve(new GLUCurveKey[0]);


    /// <summary>
    /// The base is updated first, then all four curves get the same mode so they extrapolate alike.
    /// </summary>
    protected override void UpdatePreWrapMode(WrapMode value) {
        base.UpdatePreWrapMode(value);

        GLUCurve xCurve = this.xCurve, yCurve = this.yCurve, zCurve = this.zCurve, wCurve = this.wCurve;

        wCurve.preWrapMode = zCurve.preWrapMode = yCurve.preWrapMode = xCurve.preWrapMode = value;
    }

    protected override void UpdatePostWrapMode(WrapMode value) {
        base.UpdatePostWrapMode(value);

        GLUCurve xCurve = this.xCurve, yCurve = this.yCurve, zCurve = this.zCurve, wCurve = this.wCurve;

        wCurve.postWrapMode = zCurve.postWrapMode = yCurve.postWrapMode = xCurve.postWrapMode = value;
    }

    public GLUVector4Sequence(WrapMode preWrapMode, WrapMode postWrapMode, float transitionSpeed = 0, params GLUKey<Vector4>[] keys) : base(preWrapMode, postWrapMode, transitionSpeed) {
        foreach (GLUKey<Vector4> key in keys)
            AddKey(key.time, key.value);
    }

    public GLUVector4Sequence() {}

    /// <summary>
    /// Adds one key per curve at the same time, so no component can be keyed alone through this
    /// method.
    /// </summary>
    public virtual void AddKey(float time, Vector4 value) {
        xCurve.AddKey(time, value.x);
        yCurve.AddKey(time, value.y);
        zCurve.AddKey(time, value.z);
        wCurve.AddKey(time, value.w);
    }

    /// <summary>
    /// Example: if only xCurve has keys, (5,6,7,8) comes back as (x(time),6,7,8).
    /// </summary>
    public virtual Vector4 GetValue(Vector4 targetValue, float time) {
        if (xCurve.keys.Count > 0)
            targetValue.x = xCurve.GetValue(time);

        if (yCurve.keys.Count > 0)
            targetValue.y = yCurve.GetValue(time);

        if (zCurve.keys.Count > 0)
            targetValue.z = zCurve.GetValue(time);

        if (wCurve.keys.Count > 0)
            targetValue.w = wCurve.GetValue(time);

        return targetValue;
    }

    /// <summary>
    /// The transition's start value; it returns zero unless overridden.
    /// </summary>
    public virtual Vector4 GetTargetValue(IGLUAnimateable target) {
        return Vector4.zero;
    }

    static int i;
    /// <summary>
    /// The first call on a target creates the state and a ClampForever, zero-speed sequence as its
    /// transition; later calls clear and refill that same sequence. Duration is the largest
    /// component change divided by transitionSpeed: sv=0 and ev=(2,1,0,0) at speed 4 give 0.5. A
    /// speed of 0 gives infinity, or NaN when sv equals ev.
    /// </summary>
    public override void UpdateTransitionSequence(IGLUAnimateable target) {
        GLUSequenceState state = target.GetSequenceState(type);

        GLUVector4Sequence seq;

        if (state == null) {
            state = new GLUSequenceState();
            target.SetSequenceState(type, state);
            seq = new GLUVector4Sequence(WrapMode.ClampForever, WrapMode.ClampForever, 0f);
            state.transition = seq;
        } else {
            seq = state.transition as GLUVector4Sequence;
            state.transition.Clear();
        }

        var sv = GetTargetValue(target);
        // Because sv is passed as the default, unkeyed components give a change of zero.
        var ev = GetValue(sv, 0);
        var r = ev-sv;

        seq.AddKey(0, sv);
        transitionTime = Mathf.Max(Mathf.Abs(r.x), Mathf.Abs(r.y), Mathf.Abs(r.z), Mathf.Abs(r.w))/transitionSpeed;
        seq.AddKey(transitionTime, ev);

        if (GLU.debug && debug)
            GLUDebug.Log(this + " start: Creatin' transition, et = " + transitionTime + ", sv = " + sv + ", ev = " + ev + ", maxTime = " + GetMaxTime());
    }

    /// <summary>
    /// Adds to the base time the largest last-key time among the four curves; an empty curve counts
    /// as 0.
    /// </summary>
    public override float GetMaxTime() {
        return base.GetMaxTime() + Mathf.Max(
            xCurve.keys.Count > 0 ? xCurve.keys[xCurve.keys.Count - 1].time : 0,
            yCurve.keys.Count > 0 ? yCurve.keys[yCurve.keys.Count - 1].time : 0,
            zCurve.keys.Count > 0 ? zCurve.keys[zCurve.keys.Count - 1].time : 0,
            wCurve.keys.Count > 0 ? wCurve.keys[wCurve.keys.Count - 1].time : 0
        );
    }

    /// <summary>
    /// Only the four curves are reset; base state is left unchanged.
    /// </summary>
    public override void Clear() {
        xCurve.Clear();
        yCurve.Clear();
        zCurve.Clear();
        wCurve.Clear();
    }

    public override void PrepareSerialization() {}

    public override void PrepareDeserialization() {}

    public override void CompleteDeserialization() {}

    public override XmlNode SerializeToNode(XmlDocument doc, string nodeName = "") {
        XmlNode n = base.SerializeToNode(doc, nodeName);

        n.Attributes.Append(doc.CreateAttribute("xCurve")).Value = xCurve.ToString();
        n.Attributes.Append(doc.CreateAttribute("yCurve")).Value = yCurve.ToString();
        n.Attributes.Append(doc.CreateAttribute("zCurve")).Value = zCurve.ToString();
        n.Attributes.Append(doc.CreateAttribute("wCurve")).Value = wCurve.ToString();
        
        return n;
    }

    /// <summary>
    /// A missing attribute keeps the current curve, and the curves are read before base.Parse.
    /// </summary>
    public override void Parse(XmlNode n) {
        XmlAttribute na;

        na = n.Attributes["xCurve"];

        if (na != null)
			 xCurve = new GLUCurve(na.Value);

        na = n.Attributes["yCurve"];

        if (na != null)
            yCurve = new GLUCurve(na.Value);

        na = n.Attributes["zCurve"];

        if (na != null)
            zCurve = new GLUCurve(na.Value);

        na = n.Attributes["wCurve"];

        if (na != null)
            wCurve = new GLUCurve(na.Value);

        base.Parse(n);
    }

    public override bool Equals(object obj) {
       if (obj is GLUVector4Sequence) {
            var sequence = obj as GLUVector4Sequence;
            
            return base.Equals(sequence) && 
                xCurve == sequence.xCurve && 
                yCurve == sequence.yCurve &&
                zCurve == sequence.zCurve &&
                wCurve == sequence.wCurve;
        }

        return false;
    }

    public override int GetHashCode() {
        return base.GetHashCode();
    }

    /// <summary>
    /// Builds new curves from arrays of the source's keys rather than reusing the source's curve
    /// objects. A source of another type only goes through base.Assign.
    /// </summary>
    public override void Assign(GLUKeySequence source) {
        if (source is GLUVector4Sequence) {
            var seq = source as GLUVector4Sequence;
            xCurve = new GLUCurve(seq.xCurve.keys.ToArray());
            yCurve = new GLUCurve(seq.yCurve.keys.ToArray());
            zCurve = new GLUCurve(seq.zCurve.keys.ToArray());
            wCurve = new GLUCurve(seq.wCurve.keys.ToArray());
        }

        base.Assign(source);
    }
}
