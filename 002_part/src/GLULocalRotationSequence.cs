/*
 * Animates an object's local rotation as Euler angles through GLUVector3Sequence keys. The current
 * rotation is read back with each axis wrapped toward -180 to 180 degrees. Apply plays the state's
 * transition sequence while time is below transitionTime, then this sequence's keys with time
 * shifted by transitionTime. A NaN component in a computed value leaves that axis of the current
 * rotation unchanged.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

[GLUInspectableMember(GLUMemberGroup.Behaviour)]
public class GLULocalRotationSequence : GLUVector3Sequence
{
	public GLULocalRotationSequence(WrapMode preWrapMode, WrapMode postWrapMode, float transitionSpeed = 0, params GLUKey<Vector3>[] keys)
		:base(preWrapMode, postWrapMode, transitionSpeed, keys)
	{
	}

	public GLULocalRotationSequence() {}

	/// <summary>
	/// Each axis moves by at most one 360 step: 270 becomes -90, while 180 stays 180.
	/// </summary>
	public static Vector3 Normalize(Vector3 a)
	{
		Vector3 r = a;
		if (a.x > 180) r.x -= 360; else if (a.x < -180) r.x += 360;
		if (a.y > 180) r.y -= 360; else if (a.y < -180) r.y += 360;
		if (a.z > 180) r.z -= 360; else if (a.z < -180) r.z += 360;
		return r;
	}

	public override Vector3 GetTargetValue(IGLUAnimateable target)
	{
		return Normalize((target as IGLUTransformable).localDrawRotation.eulerAngles);
	}
 
	void SetRotation(Vector3 v, IGLUTransformable target)
	{
		Vector3 r = target.localDrawRotation.eulerAngles;
		if (!float.IsNaN(v.x)) r.x = v.x;
		if (!float.IsNaN(v.y)) r.y = v.y;
		if (!float.IsNaN(v.z)) r.z = v.z;

		target.localDrawRotation = Quaternion.Euler(r);
	}

	public override void Apply(float time, IGLUAnimateable target)
	{
		Vector3 tr = GetTargetValue(target);

		// Negative times during the transition change nothing; otherwise the transition state
		// records the time it reached.
		if (time < transitionTime)
		{
			if (time >= 0)
			{
				GLUSequenceState ss = target.GetSequenceState(type);
				SetRotation((ss.transition as GLUVector3Sequence).GetValue(tr, time), target as IGLUTransformable);
				ss.time = time;
			}
		}
		else SetRotation(GetValue(tr, time - transitionTime), target as IGLUTransformable);
	}

	public static GLULocalRotationSequence Deserialize(XmlNode n)
	{
		GLULocalRotationSequence r = new GLULocalRotationSequence();
		r.Parse(n);
		return r;
	}

	public override GLUKeySequence Clone()
	{
		GLULocalRotationSequence r = new GLULocalRotationSequence();
		r.Assign(this);
		return r;
	}
}
