/*
 * Holds the materials, borders and geometry for a scene selector's selection frame and for a
 * health bar drawn over its own background. CreateDefault builds one instance named
 * "sceneSelector" on the default sheet, with zero padding, client alignment, and a 48x6 health bar
 * offset by (0, 36).
 */
using UnityEngine;

[GLUStyle(typeof(GLUSceneSelector))]
public class GLUSceneSelectorStyle : GLULayeredControlStyle {
	
	#region Variables sectiom.
	public GLUMaterial selectorMaterial;
	public GLUBorders selectorBorders;
	
	public GLUMaterial healthBarBgMaterial;
	public GLUBorders healthBarBgBorders;
	
	public GLUMaterial healthBarMaterial;
	public GLUBorders healthBarBorders;
	public Vector2 healthBarSize;
	public Vector2 healthBarOffset;
	#endregion Variables section.
	#region Constructor section.
	public GLUSceneSelectorStyle() : base() { }
	/// <summary>
	/// Name and padding are assigned again after the base constructor runs, so these values are the
	/// ones that stay.
	/// </summary>
	public GLUSceneSelectorStyle(GLUStyleSheet sheet, string name, GLUPadding padding) : base(sheet, name) {
		this.name = name;
		this.padding = padding;
	}
	#endregion Constructor section.
	
	#region Static section.
	public static GLUSceneSelectorStyle CreateDefault() {
		// The object initializer runs after the constructor, so the alignment values set here
		// replace any defaults the base set.
		return new GLUSceneSelectorStyle(GLUStyleSheet.defaultSheet, "sceneSelector", new GLUPadding(0)) {
			alignment = GLUHorizontalAlignment.client, verticalAlignment = GLUVerticalAlignment.client,
			
			selectorMaterial = new GLUMaterial("GLU/GLU Image Shader", @"GLU/Controls/Textures/SceneView/selector", new GLUColor(1)),
			selectorBorders = new GLUBorders(13),
			
			healthBarMaterial = new GLUMaterial("GLU/GLU Image Shader", @"GLU/Controls/Textures/SceneView/healthBar", new GLUColor(1)),
			healthBarBorders = new GLUBorders(2),
			
			healthBarBgMaterial = new GLUMaterial("GLU/GLU Image Shader", @"GLU/Controls/Textures/SceneView/healthBarbg", new GLUColor(1)),
			healthBarBgBorders = new GLUBorders(2),
			
			healthBarSize = new Vector2(48, 6), healthBarOffset = new Vector2(0, 36)
		};
	}
	#endregion Static section.
}
