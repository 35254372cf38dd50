/*
 * A text label control: each constructor passes its arguments to the base, then calls Refresh and
 * UpdateLayers(0). Deserialize fills an empty instance through Parse, and CreateDefault makes a
 * visible 100×24 label whose text is its name.
 */
using System;
using System.Xml;
using UnityEngine;

[Serializable]
[GLUVisualControl("Labels")]
public class GLULabel: GLULayeredTextControl {
	public GLULabel() {
		layers = new GLUList<GLUInternalGraphic>();
	}

	public GLULabel(GLUObject parent, string name, GLUNumber x, GLUNumber y, GLUNumber width, GLUNumber height, GLUPadding padding, bool visible, string text, 
		params GLUInternalGraphic[] layers): base(parent, name, x, y, width, height, padding, visible, text, layers) {
		
		Refresh();
		UpdateLayers(0);
	}

	public GLULabel(GLUObject parent, string name, GLUNumber x, GLUNumber y, GLUNumber width, GLUNumber height, 
		bool visible, string text, GLUStyle style = null, GLURotation rotation = GLURotation.reserved): 
		base(parent, name, x, y, width, height, visible, text, style == null ? "label" : style, rotation) {
		
		Refresh();
		UpdateLayers(0);
	}

	/// <summary>
	/// Keeps the current style when it is a GLULabelStyle that passes CheckObject. Otherwise it
	/// creates a style under the given name, fills it from this control and registers it in the
	/// sheet.
	/// </summary>
	public override GLUStyle GetStyle(GLUStyleSheet sheet, string name) {
		if (style is GLULabelStyle) 
			if ((style as GLULabelStyle).CheckObject(this, true)) return style;

		GLULabelStyle nstyle = new GLULabelStyle();

		nstyle.name = name;
		FillStyleContent(nstyle, sheet);
		sheet.AddStyle(nstyle);

		return nstyle;
	}

	public static GLULabel Deserialize(XmlNode node) {
		GLULabel control = new GLULabel();

		control.Parse(node);

		return control;
	}

	public static GLULabel CreateDefault(GLUObject parent, string name, GLUNumber x, GLUNumber y) {
		return new GLULabel(parent, name, x, y, new GLUNumber(100), new GLUNumber(24), true, name);
	}
}
