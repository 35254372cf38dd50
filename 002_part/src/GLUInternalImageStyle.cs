/*
 * Style for an image drawn inside a GLU object, adding nine-slice borders and a rotation to the
 * internal graphic style. The full constructor builds the material from a texture name with the
 * image shader and a color of (1, 1), and fixes the pivot to center at zero. CreateObject builds a
 * GLUInternalImage from the style. CheckObject narrows the inherited match to borders, rotation
 * and texture.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

[GLUInspectableMember(GLUMemberGroup.Behaviour)]
[GLUStyle(typeof(GLUInternalImage))]
public class GLUInternalImageStyle : GLUInternalGraphicStyle
{
	[XmlAttribute("borders")]
	[GLUInspectableMember(GLUMemberGroup.Appearance)]
	public GLUBorders borders = new GLUBorders(0);

	[XmlAttribute("rotation")]
	[GLUInspectableMember(GLUMemberGroup.Appearance)]
	public GLURotation rotation = GLURotation.reserved;



	public GLUInternalImageStyle()
	{
	}

	public GLUInternalImageStyle(GLUStyleSheet sheet, string name) : base(sheet, name)
	{
	}

	public GLUInternalImageStyle(GLUStyleSheet sheet, string name,	GLUNumber x, GLUNumber y, GLUNumber width, GLUNumber height,                                string texture, GLUBorders borders,				GLUPadding padding, 			 string objectName, bool visible, GLUAnchors anchors,GLUHorizontalAlignment alignment, GLUVerticalAlignment verticalAlignment, GLUAnimationSet animationSet = null):
		base(sheet, name, x, y, width, height, padding, GLUPivotType.center, Vector3.zero, anchors, objectName, visible, new GLUMaterial("GLU/GLU Image Shader", texture,new GLUColor(1.0f, 1.0f)), alignment, verticalAlignment, animationSet)
	{
		this.borders = borders;
	}

	public override object CreateObject()
	{
		return new GLUInternalImage(this);
	}

    public override bool CheckObject(object obj, bool callInherited)
    {
		bool r;
		// When callInherited is false, the position, size, name and animation checks of the base
		// classes are skipped.
		if(callInherited)
			r = base.CheckObject(obj, callInherited);
		else r = true;
		if(r)
		{
			if(obj is GLUInternalImage)
			{
				GLUInternalImage igs = obj as GLUInternalImage;
				// A reserved rotation matches any rotation. Textures are compared by reference.
				r = borders == igs.borders  && (rotation == igs.rotation || rotation == GLURotation.reserved) && material.mainTexture == igs.material.mainTexture; 
				
				if(!r)  if (GLU.debug) GLUDebug.Log("GLUInternalImageStyle r = " + r + " this.borders == ii.borders => " + (borders == igs.borders) + ", this.rotation(" + rotation + ") == (" + igs.rotation + ") = > " + (rotation == igs.rotation));
				
				return r;
			}
			else return false;
		}
		return false;
    }



	/// <summary>
	/// Has no sheet and no texture; the caller is expected to assign a texture to the material
	/// before use.
	/// </summary>
	public static GLUInternalImageStyle CreateDefault()
	{
		return new GLUInternalImageStyle(null, "internalImage")
			{
				objectName = "image",     
				material = new GLUMaterial("GLU/GLU Image Shader", null,new GLUColor(1.0f, 1.0f))
			};
	}

}
