/*
 * Extends the base graphic-object style with a material, an object name, a visibility flag and an
 * animation set, and sets the pivot type to parent in the two shorter constructors. The full
 * constructor passes layout values to the base and keeps the field's default animation set when
 * none is given. CheckObject reports whether an existing GLUInternalGraphic already fits this
 * style. It can run the base check first, then compares alignment, size, position, padding, name
 * and animation set field by field.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

public class GLUInternalGraphicStyle : GLUGraphicObjectStyle
{
	[XmlAttribute("material")]
	[GLUInspectableMember(GLUMemberGroup.Appearance)]
	public GLUMaterial material;

	[GLUInspectableMember(GLUMemberGroup.Design)]
	[XmlAttribute("objectName")]
	public string objectName = "";

	[XmlAttribute("visible")]
	[GLUInspectableMember(GLUMemberGroup.Behaviour)]
	public bool visible = true;

	[GLUInspectableMember(GLUMemberGroup.Behaviour)]
	public GLUAnimationSet animationSet = null;

	public GLUInternalGraphicStyle()
	{
		pivotType = GLUPivotType.parent;			
	}

	public GLUInternalGraphicStyle(GLUStyleSheet sheet, string name) : base(sheet, name)
	{
		pivotType = GLUPivotType.parent;			
	}

	public GLUInternalGraphicStyle(GLUStyleSheet sheet, string name, GLUNumber x, GLUNumber y, GLUNumber width, GLUNumber height,
		GLUPadding padding, GLUPivotType pivotType, Vector3	pivot, GLUAnchors anchors, string objectName, bool visible, GLUMaterial material, GLUHorizontalAlignment alignment, GLUVerticalAlignment verticalAlignment, GLUAnimationSet animationSet)
		: base(sheet, name, x, y, width, height, padding, pivotType, pivot, anchors, alignment, verticalAlignment)
	{
		this.objectName = objectName;
		this.visible = visible;
		this.material = material;
		if(animationSet != null)
			this.animationSet = animationSet;
	}


    public override bool CheckObject(object obj, bool callInherited)
    {
		bool r;
		// With callInherited false the base checks are skipped and only the fields below decide
		// the result.
		if(callInherited)
			r = base.CheckObject(obj, callInherited);
		else r = true;
		
		if(!r) if (GLU.debug) Debug.Log(this.ToString() + " r = false");
		if(r)
		{
			if(obj is GLUInternalGraphic)
			{
				GLUInternalGraphic igs = obj as GLUInternalGraphic;
				// A zero width or height, or client alignment on that axis, lets any size match:
				// width 0 accepts an object 120 wide. An empty objectName accepts any name.
				// Material and visible are not compared here.
				r = alignment == igs.alignment && (height == igs.height || (int)height == 0 || verticalAlignment == GLUVerticalAlignment.client)  && (width == igs.width || (int)width == 0 || alignment == GLUHorizontalAlignment.client) && x == igs.x && y == igs.y && padding == igs.padding && (objectName == igs.name || objectName == "") 
					&& verticalAlignment == igs.verticalAlignment && animationSet == igs.animationSet;
				if(!r)  if (GLU.debug) Debug.Log("GLUInternalGraphicStyle: checkobject. obj = " + obj + ", result = " + r);
				return r;
			}
			else if (GLU.debug) GLUDebug.Log(obj + " is not " + this.GetType().Name);
		}
		return false;
    }
}
