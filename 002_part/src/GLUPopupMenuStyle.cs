/*
 * Defines the popup menu style: a layered control style that links to the style of its items and
 * sets a minimum width. CreateObject makes a GLUPopupMenu that uses this style, and CheckObject
 * decides whether an object still matches it. CreateDefault builds a framed background layer and a
 * button item style, and registers both in the default sheet before linking the item style.
 */
using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// Style of a popup menu: a background and the style of its items (a button style).
/// </summary>
[GLUStyle(typeof(GLUPopupMenu))]
public class GLUPopupMenuStyle : GLULayeredControlStyle
{
	[GLUInspectableMember(GLUMemberGroup.Appearance)]
	public GLUStyleLink itemControlStyle = null;

	[XmlAttribute("minWidth")]
	[GLUInspectableMember(GLUMemberGroup.Layout)]
	public int minWidth = 0;

	/// <summary>
	/// How a menu is shown in the form designer while it is not popped up.
	/// </summary>
	public static Vector2 editorRepresentationSize = new Vector2(32, 32);
	public static GLUTexture editorRepresentation
	{
		get { return GLUTexture.GetTexture("GLU/Controls/Textures/Buttons/button_normal"); }
	}

	public GLUPopupMenuStyle()
	{
	}

	public GLUPopupMenuStyle(GLUStyleSheet sheet, string name) : base(sheet, name)
	{
	}

	public override object CreateObject()
	{
		return new GLUPopupMenu() { style = this };
	}

	public override bool CheckObject(object obj, bool callInherited)
	{
		bool r = true;
		// The base checks run first, and a failure there returns false before this class's own
		// test.
		if (callInherited) r = base.CheckObject(obj, callInherited);
		if (!r) return false;
		// A popup menu matches only while the item link resolves to a style, from its sheet or by
		// name. Any other object only has to be an IGLUControlsList.
		if (obj is GLUPopupMenu) return C(itemControlStyle != null && itemControlStyle.style != null);
		return C(obj is IGLUControlsList);
	}

	/// <summary>
	/// A framed background with plain button items.
	/// </summary>
	public static GLUPopupMenuStyle CreateDefault()
	{
		GLUPopupMenuStyle s = new GLUPopupMenuStyle(GLUStyleSheet.defaultSheet, "popupMenu");
		s.padding = new GLUPadding(2);
		s.minWidth = 100;
		GLUInternalImageStyle background = new GLUInternalImageStyle(GLUStyleSheet.defaultSheet, "popupMenu_background");
		background.objectName = "background";
		background.alignment = GLUHorizontalAlignment.client;
		background.verticalAlignment = GLUVerticalAlignment.client;
		background.borders = new GLUBorders(4);
		background.material = new GLUMaterial("GLU/GLU Image Shader", "GLU/Controls/Textures/ListBox/listbox_normal", new GLUColor(1f, 1f));
		s.layerStyles.Add(background);
		s.AddLayerStylesToSheet(GLUStyleSheet.defaultSheet);
		GLUButtonStyle item = new GLUButtonStyle(GLUStyleSheet.defaultSheet, "popupMenu_menuItem", new GLUNumber(0), new GLUNumber(20),
			"", "GLU/Controls/Textures/Buttons/button_hover", "GLU/Controls/Textures/Buttons/button_pressed",
			new GLUBorders(4), new GLUPadding(4), GLURotation.ccw0,
			new GLUTextStyle("arial", 12, FontStyle.Normal, new GLUColor(0, 1), false), GLUHorizontalAlignment.left);
		GLUStyleSheet.defaultSheet.AddStyle(item);
		item.AddLayerStylesToSheet(GLUStyleSheet.defaultSheet);
		// The GLUStyle to GLUStyleLink conversion keeps the item's sheet and name and caches the
		// style itself, so this link needs no lookup later.
		s.itemControlStyle = item;
		return s;
	}
}
