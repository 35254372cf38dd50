/*
 * Animates the local draw scale of a transformable target using Vector3 key sequences. Apply first
 * plays the target's transition sequence, which starts from the current scale, during the
 * transition time. After that it plays this sequence's own keys, shifted back by transitionTime. A
 * NaN component in an evaluated value leaves that axis of the scale unchanged.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

[GLUInspectableMember(GLUMemberGroup.Behaviour)]
public class GLULocalScaleSequence : GLUVector3Sequence
{
	public GLULocalScaleSequence(WrapMode preWrapMode, WrapMode postWrapMode, float transitionSpeed = 0.0f, params GLUKey<Vector3>[] keys) : base(preWrapMode, postWrapMode, transitionSpeed, keys)
	{
	}
	public GLULocalScaleSequence()
	{
	}
	
	public override Vector3 GetTargetValue(IGLUAnimateable target)
	{
		return (target as IGLUTransformable).localDrawScale;
	}
	
	private void SetScale(Vector3 v, IGLUTransformable target)
	{
		Vector3 s = target.localDrawScale;
		// A NaN component leaves that axis as it is, so the value (2, NaN, NaN) changes only x.
		if(!float.IsNaN(v.x))
			s.x = v.x;
		if(!float.IsNaN(v.y))
			s.y = v.y;
		if(!float.IsNaN(v.z))
			s.z = v.z;
		target.localDrawScale = s;
		
	}
	
	public override void Apply(float time, IGLUAnimateable target)
	{
		Vector3 targetVal = GetTargetValue(target);
		if(time < transitionTime)
		{
			// Negative times inside the transition window change nothing.
			if (time >= 0)
			{
				
				GLUSequenceState state = target.GetSequenceState(type);
				SetScale((state.transition as GLUVector3Sequence).GetValue(targetVal, time), target as IGLUTransformable);
				state.time = time;
			}
		}
		else
		{
			// Key time is measured from the end of the transition: with transitionTime 0.5, a time
			// of 0.8 evaluates the keys at 0.3.
			SetScale(GetValue(targetVal, time - transitionTime), target as IGLUTransformable);
		}
	}
	
	public static GLULocalScaleSequence Deserialize(XmlNode n)
	{
		GLULocalScaleSequence kvs = new GLULocalScaleSequence();
		kvs.Parse(n);
		return kvs;
	}

	public override GLUKeySequence Clone()
	{
		GLULocalScaleSequence seq = new GLULocalScaleSequence();
		seq.Assign(this);
		return seq;
	}
}
