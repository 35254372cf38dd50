/*
 * Drives a renderable's visible flag from a float curve where true is 1 and false is 0, and treats
 * any value above 0.5 as visible.
 */
using UnityEngine;

[GLUInspectableMember(GLUMemberGroup.Behaviour)]
public class GLUVisibilitySequence : GLUFloatSequence
{
    public GLUVisibilitySequence(WrapMode preWrapMode, WrapMode postWrapMode, float transitionSpeed = 0, params GLUKey<bool>[] keys) :
        base(preWrapMode, postWrapMode, transitionSpeed)
    {
        foreach (GLUKey<bool> k in keys)
            AddKey(k.time, k.value? 1 : 0);
    }

    public GLUVisibilitySequence()
    {
        
    }

    /// <summary>
    /// The target must be an IGLURenderable; its current flag becomes 1 or 0.
    /// </summary>
    public override float GetTargetValue(IGLUAnimateable target)
    {
        return (target as IGLURenderable).visible ? 1 : 0;
    }
    
    /// <summary>
    /// Before transitionTime, the stored transition sequence is sampled and the time is recorded in
    /// state; negative times change nothing. After it, this curve is sampled at time minus
    /// transitionTime; for example, transitionTime 0.5 and time 0.8 read it at 0.3.
    /// </summary>
    public override void Apply(float time, IGLUAnimateable target)
    {
        float tv = GetTargetValue(target);

        if (time < transitionTime)
        {
            if (time >= 0)
            {
                GLUSequenceState state = target.GetSequenceState(type);                
                float v = ((state.transition as GLUFloatSequence).GetValue(tv, time));
                (target as IGLURenderable).visible = (v > 0.5f);

                state.time = time;
            }
        }
        else
        {
            (target as IGLURenderable).visible = (GetValue(tv, time - transitionTime) > 0.5f);
        }
    }

    public static GLUVisibilitySequence Deserialize(System.Xml.XmlNode n)
    {
        GLUVisibilitySequence res = new GLUVisibilitySequence();
        res.Parse(n);
        return res;
    }

    public override GLUKeySequence Clone()
    {
        GLUVisibilitySequence n = new GLUVisibilitySequence();
        n.Assign(this);
        return n;
    }
}
