using UnityEngine;

/// <summary>
/// The mouse cursor a screen terminal draws itself: a textured quad whose hot spot is put at the
/// cursor position.
/// </summary>
public class GLUCursorMesh : GLUMesh
{
	public Vector2 hotSpot = Vector2.zero;

	public GLUCursorMesh(string texture, int width, int height, Vector2 hotSpot, Material baseMaterial)
		: base(new Mesh(), baseMaterial != null ? new GLUMaterial(baseMaterial) : new GLUMaterial("GLU/GLU Image Shader", null, new GLUColor(1f, 1f)))
	{
		this.hotSpot = hotSpot;
		material.mainTexture = texture;
		GLU.BoxMesh(this, 0, 0, width, height, 0, 0, 1, 1, GLURotation.ccw0);
		Generate();
	}

	/// <summary>
	/// Draws the cursor at a position in drawing space (y up).
	/// </summary>
	public void Draw(Vector3 position)
	{
		Draw(new Vector3(position.x - hotSpot.x, position.y + hotSpot.y, position.z), Vector3.one);
	}
}
