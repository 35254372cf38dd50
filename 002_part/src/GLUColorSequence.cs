using UnityEngine;
using System.Xml;

/// <summary>
/// Animates the colour of a renderable's material (x, y, z, w = r, g, b, a). Before
/// transitionTime the object's own transition runs from its current colour; after it, the keys.
/// </summary>
[GLUInspectableMember(GLUMemberGroup.Behaviour)]
public class GLUColorSequence : GLUVector4Sequence
{
	public GLUColorSequence(WrapMode preWrapMode, WrapMode postWrapMode, float transitionSpeed = 0, params GLUKey<Vector4>[] keys)
		: base(preWrapMode, postWrapMode, transitionSpeed, keys)
	{
	}

	public GLUColorSequence()
	{
	}

	public override Vector4 GetTargetValue(IGLUAnimateable target)
	{
		IGLURenderable r = target as IGLURenderable;
		if (r == null || r.material == null) return Vector4.zero;
		GLUColor c = r.material.color;
		return new Vector4(c.r, c.g, c.b, c.a);
	}

	private static void SetColor(Vector4 v, IGLUAnimateable target)
	{
		IGLURenderable r = target as IGLURenderable;
		if (r != null && r.material != null) r.material.color = new GLUColor(v.x, v.y, v.z, v.w);
	}

	public override void Apply(float time, IGLUAnimateable target)
	{
		Vector4 targetVal = GetTargetValue(target);
		if (time < transitionTime)
		{
			if (time >= 0)
			{
				GLUSequenceState state = target.GetSequenceState(type);
				SetColor((state.transition as GLUVector4Sequence).GetValue(targetVal, time), target);
				state.time = time;
			}
		}
		else SetColor(GetValue(targetVal, time - transitionTime), target);
	}

	public static GLUColorSequence Deserialize(XmlNode n)
	{
		GLUColorSequence res = new GLUColorSequence();
		res.Parse(n);
		return res;
	}

	public override GLUKeySequence Clone()
	{
		GLUColorSequence n = new GLUColorSequence();
		n.Assign(this);
		return n;
	}
}
