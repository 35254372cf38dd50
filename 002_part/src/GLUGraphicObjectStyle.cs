/*
 * Holds the layout values that a style sheet hands to graphic objects, and decides whether an
 * object still matches the style. CheckObject runs the base check first when asked to, then
 * compares only padding and pivot type; place, size, pivot, anchors and alignments are not
 * compared.
 */
using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// Style of a graphic object: its place, size, padding, pivot, alignment and anchors. A zero
/// coordinate or size leaves the object's own value (see GLUGraphicObject.ApplyStyle).
/// </summary>
public class GLUGraphicObjectStyle : GLUStyle
{
	[XmlAttribute("x")]
	[GLUInspectableMember(GLUMemberGroup.Layout)]
	public GLUNumber x = new GLUNumber(0);

	[XmlAttribute("y")]
	[GLUInspectableMember(GLUMemberGroup.Layout)]
	public GLUNumber y = new GLUNumber(0);

	[XmlAttribute("width")]
	[GLUInspectableMember(GLUMemberGroup.Layout)]
	public GLUNumber width = new GLUNumber(0);

	[XmlAttribute("height")]
	[GLUInspectableMember(GLUMemberGroup.Layout)]
	public GLUNumber height = new GLUNumber(0);

	[XmlAttribute("padding")]
	[GLUInspectableMember(GLUMemberGroup.Layout)]
	public GLUPadding padding = GLUPadding.zero;

	[XmlAttribute("pivot")]
	[GLUInspectableMember(GLUMemberGroup.Layout)]
	public Vector3 pivot = Vector3.zero;

	[XmlAttribute("pivotType")]
	[GLUInspectableMember(GLUMemberGroup.Layout)]
	public GLUPivotType pivotType = GLUPivotType.center;

	[XmlAttribute("anchors")]
	[GLUInspectableMember(GLUMemberGroup.Layout)]
	public GLUAnchors anchors = new GLUAnchors(true, false, true, false);

	[XmlAttribute("alignment")]
	[GLUInspectableMember(GLUMemberGroup.Layout)]
	public GLUHorizontalAlignment alignment = GLUHorizontalAlignment.left;

	[XmlAttribute("verticalAlignment")]
	[GLUInspectableMember(GLUMemberGroup.Layout)]
	public GLUVerticalAlignment verticalAlignment = GLUVerticalAlignment.top;

	public GLUGraphicObjectStyle()
	{
	}

	public GLUGraphicObjectStyle(GLUStyleSheet sheet, string name) : base(sheet, name)
	{
	}

	public GLUGraphicObjectStyle(GLUStyleSheet sheet, string name, GLUNumber x, GLUNumber y, GLUNumber width, GLUNumber height,
		GLUPadding padding, GLUPivotType pivotType, Vector3 pivot, GLUAnchors anchors, GLUHorizontalAlignment alignment, GLUVerticalAlignment verticalAlignment)
		: base(sheet, name)
	{
		this.x = x;
		this.y = y;
		this.width = width;
		this.height = height;
		this.padding = padding;
		this.pivotType = pivotType;
		this.pivot = pivot;
		this.anchors = anchors;
		this.alignment = alignment;
		this.verticalAlignment = verticalAlignment;
	}

	/// <summary>
	/// A graphic object matches when it has the style's padding and pivot type, which a styled
	/// object does not write out.
	/// </summary>
	public override bool CheckObject(object obj, bool callInherited)
	{
		// Starting at true means that with callInherited off, only the checks of this level
		// decide.
		bool r = true;
		if (callInherited) r = base.CheckObject(obj, callInherited);
		// A failed base check ends the test before padding and pivot type are looked at.
		if (!r) return false;
		if (obj is GLUGraphicObject)
		{
			GLUGraphicObject g = obj as GLUGraphicObject;
			// Both comparisons are joined with &&, so pivot type is compared only when the padding
			// matches.
			return C(g.padding == padding) && C(g.pivotType == pivotType);
		}
		// Any object that is not a graphic object fails here, whatever the base check said.
		return false;
	}
}
