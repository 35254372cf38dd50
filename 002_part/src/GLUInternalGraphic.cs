using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A layer of a layered control (an image or a text): a named graphic with a material and an
/// animation set. When the control's state changes, the layer starts the animation of its set
/// that matches the change and plays it over time (GLUTime).
/// </summary>
[GLUInspectableMember(GLUMemberGroup.Appearance)]
public class GLUInternalGraphic : GLUGraphicObject, IGLURenderable
{
	[XmlAttribute("name")]
	[GLUInspectableMember(GLUMemberGroup.Design)]
	public string name = "";

	[XmlIgnore]
	private GLUMaterial _material = null;

	[XmlIgnore]
	[GLUInspectableMember(GLUMemberGroup.Appearance)]
	public virtual GLUMaterial material
	{
		get { return _material; }
		set { _material = value; }
	}

	[GLUInspectableMember(GLUMemberGroup.Behaviour)]
	public GLUAnimationSet animationSet = null;

	/// <summary>
	/// The animations being played, each with its coroutine.
	/// </summary>
	[XmlIgnore]
	private List<GLUCoroutine> runningAnimations = new List<GLUCoroutine>();

	public GLUInternalGraphic()
	{
		pivotType = GLUPivotType.parent;
	}

	/// <summary>
	/// A layer made from a style: the style gives the name, visibility, material, animations and
	/// geometry when the layer refreshes.
	/// </summary>
	public GLUInternalGraphic(GLUInternalGraphicStyle style)
	{
		disableVisualUpdates = true;
		_style = style;
		pivotType = GLUPivotType.parent;
		disableVisualUpdates = false;
	}

	public GLUInternalGraphic(GLUNumber x, GLUNumber y, GLUNumber width, GLUNumber height, GLUStyle style)
		: base(null, x, y, width, height, style)
	{
		pivotType = GLUPivotType.parent;
	}

	public GLUInternalGraphic(string name, GLUNumber x, GLUNumber y, GLUNumber width, GLUNumber height, GLUPadding padding,
		GLUHorizontalAlignment alignment, GLUVerticalAlignment verticalAlignment, GLUAnimationSet animationSet, GLUMaterial material)
		: base(null, x, y, width, height, padding, (GLUStyle)null, alignment, verticalAlignment)
	{
		this.name = name;
		this.animationSet = animationSet;
		_material = material;
		pivotType = GLUPivotType.parent;
	}

	public override void ApplyStyle()
	{
		base.ApplyStyle();
		if (style is GLUInternalGraphicStyle)
		{
			GLUInternalGraphicStyle s = style as GLUInternalGraphicStyle;
			if (s.objectName != "") name = s.objectName;
			alignment = s.alignment;
			verticalAlignment = s.verticalAlignment;
			anchors = s.anchors;
			visible = s.visible;
			if (s.material != null) material = new GLUMaterial(s.material);
			// Each layer plays its own copy, since a sequence keeps the timing of its last start.
			animationSet = s.animationSet == null ? null : s.animationSet.Clone();
		}
	}

	public override void FillStyleContent(GLUStyle style, GLUStyleSheet sheet)
	{
		base.FillStyleContent(style, sheet);
		if (style is GLUInternalGraphicStyle)
		{
			GLUInternalGraphicStyle s = style as GLUInternalGraphicStyle;
			s.objectName = name;
			s.visible = visible;
			s.material = material == null ? null : new GLUMaterial(material);
			s.animationSet = animationSet;
			s.alignment = alignment;
			s.verticalAlignment = verticalAlignment;
			s.anchors = anchors;
			s.x = x;
			s.y = y;
			s.width = width;
			s.height = height;
		}
	}

	/// <summary>
	/// Draws the layer at the control's offset, rotation and scale around pivot. The base draws
	/// nothing of its own; images and texts draw their meshes first.
	/// </summary>
	public virtual void Draw(Vector3 offset, Quaternion rotation, Vector3 scale, Vector3 pivot)
	{
	}

	#region Animation

	/// <summary>
	/// Starts the animation of the set that matches the changed state bits (mask) and the new
	/// state. It is applied at its start at once, then every frame until it ends (or, looping,
	/// until another replaces it).
	/// </summary>
	public void StartAnimation(int mask, int state)
	{
		if (animationSet == null) return;
		GLUAnimation a = animationSet.GetAnimation(mask, state);
		if (a == null) return;
		runningAnimations.RemoveAll(delegate(GLUCoroutine c) { return c.finished; });
		GLUCoroutine previous = runningAnimations.Count > 0 ? runningAnimations[runningAnimations.Count - 1] : null;
		switch (a.conflictDecisionType)
		{
			case GLUAnimationConflictDecisionType.runParallel:
				runningAnimations.Add(GLU.StartCoroutine(Play(a, null)));
				break;
			case GLUAnimationConflictDecisionType.waitUntilFinished:
				runningAnimations.Add(GLU.StartCoroutine(Play(a, previous)));
				break;
			default:
				StopAnimations();
				runningAnimations.Add(GLU.StartCoroutine(Play(a, null)));
				break;
		}
	}

	public void StopAnimations()
	{
		foreach (GLUCoroutine c in runningAnimations) GLU.StopCoroutine(c);
		runningAnimations.Clear();
	}

	private IEnumerator Play(GLUAnimation a, GLUCoroutine after)
	{
		if (after != null) yield return after;
		GLUMinMaxPair span = a.Start(this);
		float start = GLUTime.time;
		a.Apply(0f, this);
		NeedRepaint();
		while (a.loop || GLUTime.time - start < span.max)
		{
			yield return null;
			if (destroyed) yield break;
			float t = GLUTime.time - start;
			a.Apply(a.loop ? t : Mathf.Min(t, span.max), this);
			NeedRepaint();
		}
	}

	#endregion

	public virtual void Assign(GLUInternalGraphic ig)
	{
		base.Assign((GLUObject)ig);
		name = ig.name;
		_alignment = ig.alignment;
		_verticalAlignment = ig.verticalAlignment;
		_x = ig.x;
		_y = ig.y;
		_visible = ig.visible;
		anchors = ig.anchors;
		material = ig.material == null ? null : new GLUMaterial(ig.material);
		animationSet = ig.animationSet == null ? null : ig.animationSet.Clone();
	}

	public virtual GLUInternalGraphic Clone()
	{
		GLUInternalGraphic g = new GLUInternalGraphic();
		g.Assign(this);
		return g;
	}

	protected override void Destroy()
	{
		StopAnimations();
		base.Destroy();
		animationSet = null;
	}

	#region Serialization

	/// <summary>
	/// Beside the object's values, a layer writes its name and, when no style stands for it, its
	/// material and animations.
	/// </summary>
	public override XmlNode SerializeToNode(XmlDocument doc, string nodeName = "")
	{
		XmlNode n = base.SerializeToNode(doc, nodeName);
		n.Attributes.Append(doc.CreateAttribute("name")).Value = name;
		if (_style == null)
		{
			if (_material != null) n.AppendChild(_material.SerializeToNode(doc, "material"));
			if (animationSet != null && animationSet.Count > 0) n.AppendChild(animationSet.SerializeToNode(doc, "animationSet"));
		}
		return n;
	}

	public override void Parse(XmlNode n)
	{
		base.Parse(n);
		XmlAttribute a = n.Attributes["name"];
		if (a != null) name = a.Value;
		XmlNode m = n["material"];
		if (m != null)
		{
			GLUMaterial mat = new GLUMaterial();
			mat.Parse(m);
			material = mat;
		}
		XmlNode s = n["animationSet"];
		if (s != null) animationSet = GLUAnimationSet.Deserialize(s);
	}

	#endregion
}
