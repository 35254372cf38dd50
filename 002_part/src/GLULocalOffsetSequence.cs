/*
 * Animates an object's local draw offset through three per-axis curves, first playing a transition
 * from the current offset into the curves' start and then the curves themselves.
 */
using UnityEngine;
using System.Xml;

[GLUInspectableMember(GLUMemberGroup.Behaviour)]
public class GLULocalOffsetSequence : GLUVector3Sequence
{
    public GLULocalOffsetSequence(WrapMode preWrapMode, WrapMode postWrapMode, float transitionSpeed = 0.0f, params GLUKey<Vector3>[] keys) : base(preWrapMode, postWrapMode, transitionSpeed, keys) { }
    public GLULocalOffsetSequence() { }
    public override Vector3 GetTargetValue(IGLUAnimateable target)
    {
        return (target as IGLUTransformable).localDrawOffset;
    }
    /// <summary>
    /// A NaN component leaves that axis of the current offset unchanged.
    /// </summary>
    void SetOffset(Vector3 v, IGLUTransformable target)
    {
        Vector3 offset = target.localDrawOffset;
        if (!float.IsNaN(v.x)) offset.x = v.x;
        if (!float.IsNaN(v.y)) offset.y = v.y;
        if (!float.IsNaN(v.z)) offset.z = v.z;
        target.localDrawOffset = offset;
    }
    /// <summary>
    /// Before transitionTime, plays the transition that UpdateTransitionSequence stored in the
    /// target's sequence state and records the time; negative times do nothing. After it, the
    /// curves are shifted by transitionTime: with 0.5, time 0.8 samples them at 0.3.
    /// </summary>
    public override void Apply(float time, IGLUAnimateable target)
    {
        Vector3 targetValue = GetTargetValue(target);
        if (time < transitionTime)
        {
            if (time >= 0)
            {
                GLUSequenceState ss = target.GetSequenceState(type);
                SetOffset((ss.transition as GLUVector3Sequence).GetValue(targetValue, time), target as IGLUTransformable);
                ss.time = time;
            }
        }
        else
        {
            SetOffset(GetValue(targetValue, time - transitionTime), target as IGLUTransformable);
        }
    }
    public static new GLULocalOffsetSequence Deserialize(XmlNode n)
    {
        GLULocalOffsetSequence val = new GLULocalOffsetSequence();
        val.Parse(n);
        return val;
    }
    public override GLUKeySequence Clone()
    {
        GLULocalOffsetSequence c = new GLULocalOffsetSequence();
        c.Assign(this);
        return c;
    }
}
