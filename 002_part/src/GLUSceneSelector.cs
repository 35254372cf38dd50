/*
 * Draws a scene overlay for selecting game units. In play mode it projects each unit in selection
 * through the input camera and draws a background bar and a health fill bar for it. While the left
 * button is held during a drag, it also draws a marquee box from selectionStart to selectionEnd.
 * Outside play mode it instead draws the selector box over the whole client area. StartDrag, Drag
 * and EndDrag keep marqueeSelectionMode in step with the left button and update the corners that
 * DefaultDraw reads. Appearance comes from a GLUSceneSelectorStyle through ApplyStyle, or from XML
 * attributes when the style does not match this control.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;


[GLUVisualControl("Other")]
public class GLUSceneSelector : GLULayeredControl {
    /// <summary>
    /// Material and border widths for the marquee and for the editor preview box.
    /// </summary>
    [GLUInspectableMember(GLUMemberGroup.Appearance)]
    public GLUMaterial selectorMaterial = new GLUMaterial();

    [GLUInspectableMember(GLUMemberGroup.Appearance)]
    public GLUBorders selectorBorders = new GLUBorders(4);

    /// <summary>
    /// Background bar, drawn at the full healthBarSize behind each unit's fill.
    /// </summary>
    [GLUInspectableMember(GLUMemberGroup.Appearance)]
    public GLUMaterial healthBarBgMaterial = new GLUMaterial();

    [GLUInspectableMember(GLUMemberGroup.Appearance)]
    public GLUBorders healthBarBgBorders = new GLUBorders(1);

    /// <summary>
    /// Fill bar whose width scales with the unit's health.
    /// </summary>
    [GLUInspectableMember(GLUMemberGroup.Appearance)]
    public GLUMaterial healthBarMaterial = new GLUMaterial();

    [GLUInspectableMember(GLUMemberGroup.Appearance)]
    public GLUBorders healthBarBorders = new GLUBorders(0);

    /// <summary>
    /// Bar size, and the bar's offset from the unit's projected screen position. The x offset is
    /// added after the bar is centred on the unit.
    /// </summary>
    [GLUInspectableMember(GLUMemberGroup.Appearance)]
    public Vector2 healthBarSize = new Vector2(48, 6);

    [GLUInspectableMember(GLUMemberGroup.Appearance)]
    public Vector2 healthBarOffset = new Vector2(0, 36);

    /// <summary>
    /// Units that get health bars. DefaultDraw walks this list twice per frame, once per bar
    /// material.
    /// </summary>
    public List<IGLUGameUnit> selection = new List<IGLUGameUnit>();

    /// <summary>
    /// Marquee corners in cursor coordinates. selectionEnd is clamped to the client area during a
    /// drag.
    /// </summary>
    public Vector2 selectionStart;
    public Vector2 selectionEnd;

    /// <summary>
    /// True while the left button is held during a drag; only then is the marquee drawn.
    /// </summary>
    public bool marqueeSelectionMode = false;

    public GLURotation selectorRotation = GLURotation.ccw0;

    /// <summary>
    /// Used by Deserialize. It starts with an empty layer list and no refresh, leaving the rest to
    /// Parse.
    /// </summary>
    public GLUSceneSelector() : base() {
        layers = new GLUList<GLUInternalGraphic>();
    }

    public GLUSceneSelector(
        GLUObject parent,
        string name,
        GLUNumber x,
        GLUNumber y,
        GLUNumber width,
        GLUNumber height,
        GLUPadding padding,
        bool visible,
        params GLUInternalGraphic[] layers) : base(parent, name, x, y, width, height, padding, visible, layers) {
        // Layout is refreshed before the layers are updated.
        Refresh();

        UpdateLayers();
    }

    public GLUSceneSelector(
        GLUObject parent,
        string name,
        GLUNumber x,
        GLUNumber y,
        GLUNumber width,
        GLUNumber height,
        bool visible,
        GLUStyle style = null,
        GLURotation rotation = GLURotation.reserved
        )
        : base(parent, name, x, y, width, height, visible, style == null ? "sceneSelector" : style, rotation) {
        Refresh();

        UpdateLayers();
    }

    /// <summary>
    /// Reuses the current style only if it is a GLUSceneSelectorStyle that still matches this control;
    /// otherwise it builds a new style and adds it to the sheet.
    /// </summary>
    public override GLUStyle GetStyle(GLUStyleSheet sheet, string name) {
        if (style is GLUSceneSelectorStyle)
            if ((style as GLUSceneSelectorStyle).CheckObject(this))
                return style;

        GLUSceneSelectorStyle labelStyle = new GLUSceneSelectorStyle();
        labelStyle.name = name;

        FillStyleContent(labelStyle, sheet);

        sheet.AddStyle(labelStyle);

        return labelStyle;
    }

    /// <summary>
    /// Builds an empty selector and fills it from the node through Parse.
    /// </summary>
    public static GLUSceneSelector Deserialize(XmlNode node) {
        GLUSceneSelector control = new GLUSceneSelector();
        control.Parse(node);
        return control;
    }

    #region GLUControl

    public override void StartDrag(Vector3 mp, bool internalCall) {
        base.StartDrag(mp, internalCall);

        // A marquee begins only when the left button is down. Both corners start at the cursor,
        // giving a box of zero size.
        marqueeSelectionMode = GLU.terminal.input.leftButtonDown;

        if (marqueeSelectionMode) {
            selectionEnd = selectionStart = (Vector2)GLU.terminal.input.cursorPosition;
        }
    }


    public override void Drag(Vector3 mp, bool internalCall) {
        base.Drag(mp, internalCall);

        marqueeSelectionMode = GLU.terminal.input.leftButtonDown;

        if (marqueeSelectionMode) {
            // The cursor is converted to client coordinates to test the bounds, while the corner
            // itself stays in world coordinates. Each axis outside the client area is clamped to
            // the nearest client edge: with client width 200, a cursor at client x 250 puts
            // selectionEnd.x at the client's world x plus 200.
            Vector3 startWorldToParent = this.WorldToParent(GLU.terminal.input.cursorPosition) - clientOffset;
            Vector3 clientOffsetWorld = this.ParentToWorld(clientOffset);

            selectionEnd = (Vector2)GLU.terminal.input.cursorPosition;

            if (startWorldToParent.x < 0) {
                selectionEnd.x = clientOffsetWorld.x;
            }

            if (startWorldToParent.y < 0) {
                selectionEnd.y = clientOffsetWorld.y;
            }

            if (startWorldToParent.x > clientWidth) {
                selectionEnd.x = clientOffsetWorld.x + clientWidth;
            }

            if (startWorldToParent.y > clientHeight) {
                selectionEnd.y = clientOffsetWorld.y + clientHeight;
            }
        }
    }

    public override void EndDrag(GLUControl target, bool internalCall) {
        // The mode is updated before base.EndDrag, so releasing the button ends the marquee.
        marqueeSelectionMode = GLU.terminal.input.leftButtonDown;

        base.EndDrag(target, internalCall);
    }

    public override void DefaultDraw(Vector3 offset, Vector3 scale) {
        base.DefaultDraw(offset, scale);

        Vector3 os;

        if (Application.isPlaying) {
            // Each bar set uses one SetPass and one GL.QUADS batch for all units, so every
            // background is drawn before any fill.
            Camera cam = (GLU.terminal as GLUTerminal).monoBehaviour.inputCamera;

            if (healthBarBgMaterial != null) {
                healthBarBgMaterial.unityMaterial.SetPass(0);

                GL.Begin(GL.QUADS);

                foreach (IGLUGameUnit u in selection) {
                    os = cam.WorldToScreenPoint(u.transform.position);

                    // The bar is centred on the unit: at screen x 300, with width 48 and x offset
                    // 0, it starts at 276.
                    GLU.DrawBorderedBox(
                        (int)(os.x - healthBarSize.x / 2 + healthBarOffset.x),
                        (int)(os.y + healthBarOffset.y),
                        (int)(healthBarSize.x),
                        (int)(healthBarSize.y),
                        healthBarBgBorders.left,
                        healthBarBgBorders.right,
                        healthBarBgBorders.top,
                        healthBarBgBorders.bottom,
                        healthBarBgMaterial.mainTexture.textureWidth,
                        healthBarBgMaterial.mainTexture.textureHeight,
                        GLURotation.ccw0);
                }
                GL.End();
            }

            if (healthBarMaterial != null) {
                healthBarMaterial.unityMaterial.SetPass(0);

                GL.Begin(GL.QUADS);

                foreach (IGLUGameUnit u in selection) {
                    os = cam.WorldToScreenPoint(u.transform.position);

                    // Fill width is health over maxHealth times the bar width, so 30 of 120 with
                    // width 48 gives 12.
                    GLU.DrawBorderedBox(
                        (int)(os.x - healthBarSize.x / 2 + healthBarOffset.x),
                        (int)(os.y + healthBarOffset.y),
                        (int)((u.health * healthBarSize.x) / u.maxHealth),
                        (int)(healthBarSize.y),
                        healthBarBorders.left,
                        healthBarBorders.right,
                        healthBarBorders.top,
                        healthBarBorders.bottom,
                        healthBarMaterial.mainTexture.textureWidth,
                        healthBarMaterial.mainTexture.textureHeight,
                        GLURotation.ccw0);
                }
                GL.End();
            }

            if (marqueeSelectionMode)
                if (selectorMaterial != null) {
                    selectorMaterial.unityMaterial.SetPass(0);

                    GL.Begin(GL.QUADS);

                    // Start y is converted by subtracting it from the terminal height. The size is
                    // the signed difference of the corners, so width or height can be negative
                    // depending on the drag direction.
                    GLU.DrawBorderedBox(
                        (int)selectionStart.x,
                        GLU.terminal.height - (int)selectionStart.y,
                        (int)(selectionEnd.x - selectionStart.x),
                        (int)(-selectionEnd.y + selectionStart.y),
                        selectorBorders.left,
                        selectorBorders.right,
                        selectorBorders.top,
                        selectorBorders.bottom,
                        selectorMaterial.mainTexture.textureWidth,
                        selectorMaterial.mainTexture.textureHeight,
                        selectorRotation);

                    GL.End();
                }
        } else {
            // Outside play mode, the selector box fills the client area at the draw offset, with a
            // negative height like the marquee's.
            if (selectorMaterial != null) {
                selectorMaterial.unityMaterial.SetPass(0);

                os = offset + drawOffset;

                GL.Begin(GL.QUADS);

                GLU.DrawBorderedBox(
                    (int)(os.x),
                    (int)(os.y),
                    clientWidth,
                    -clientHeight,
                    selectorBorders.left,
                    selectorBorders.right,
                    selectorBorders.top,
                    selectorBorders.bottom,
                    selectorMaterial.mainTexture.textureWidth,
                    selectorMaterial.mainTexture.textureHeight,
                    selectorRotation);

                GL.End();
            }
        }
    }

    #endregion

    #region GLUSerializable

    public override XmlNode SerializeToNode(XmlDocument doc, string nodeName = "") {
        // A style that matches this control already holds the appearance, so attributes are
        // written only when it does not. In that case _style is cleared while base serializes and
        // restored afterwards.
        bool saveStyle = true;

        if (style is GLUSceneSelectorStyle)
            if ((style as GLUSceneSelectorStyle).CheckObject(this))
                saveStyle = false;

        GLUStyle savedStyle = _style;
        if (saveStyle) {
            _style = null;
        }

        XmlNode node = base.SerializeToNode(doc, nodeName);

        if (saveStyle) {
            // Borders are written with GLUBorders.ToString, whose form Parse reads back through
            // the string conversion.
            node.Attributes.Append(doc.CreateAttribute("selectorMaterial")).Value = selectorMaterial.SerializeToString();
            node.Attributes.Append(doc.CreateAttribute("selectorBorders")).Value = selectorBorders.ToString();

            node.Attributes.Append(doc.CreateAttribute("healthBarMaterial")).Value = healthBarMaterial.SerializeToString();
            node.Attributes.Append(doc.CreateAttribute("healthBarBorders")).Value = healthBarBorders.ToString();

            node.Attributes.Append(doc.CreateAttribute("healthBarBgMaterial")).Value = healthBarBgMaterial.SerializeToString();
            node.Attributes.Append(doc.CreateAttribute("healthBarBgBorders")).Value = healthBarBgBorders.ToString();

            node.Attributes.Append(doc.CreateAttribute("healthBarSize")).Value = GLUVector2Serializer.Vector2ToString(healthBarSize);
            node.Attributes.Append(doc.CreateAttribute("healthBarOffset")).Value = GLUVector2Serializer.Vector2ToString(healthBarOffset);
        }

        _style = savedStyle;
        return node;
    }

    /// <summary>
    /// Each appearance attribute is optional. A missing one keeps the current value, whether that
    /// is a field default or a value set by ApplyStyle.
    /// </summary>
    public override void Parse(XmlNode n) {
        base.Parse(n);

        XmlAttribute attr;

        attr = n.Attributes["selectorMaterial"];
        if (attr != null) {
            selectorMaterial = (GLUMaterial)attr.Value;
        }

        attr = n.Attributes["selectorBorders"];
        if (attr != null) {
            selectorBorders = (GLUBorders)attr.Value;
        }

        attr = n.Attributes["healthBarMaterial"];
        if (attr != null) {
            healthBarMaterial = (GLUMaterial)attr.Value;
        }

        attr = n.Attributes["healthBarBorders"];
        if (attr != null) {
            healthBarBorders = (GLUBorders)attr.Value;
        }

        attr = n.Attributes["healthBarBgMaterial"];
        if (attr != null) {
            healthBarBgMaterial = (GLUMaterial)attr.Value;
        }

        attr = n.Attributes["healthBarBgBorders"];
        if (attr != null) {
            healthBarBgBorders = (GLUBorders)attr.Value;
        }

        attr = n.Attributes["healthBarSize"];
        if (attr != null) {
            healthBarSize = GLUVector2Serializer.StringToVector2(attr.Value);
        }

        attr = n.Attributes["healthBarOffset"];
        if (attr != null) {
            healthBarOffset = GLUVector2Serializer.StringToVector2(attr.Value);
        }
    }

    #endregion

    /// <summary>
    /// Copies every appearance field from a GLUSceneSelectorStyle. With any other style, the fields
    /// stay unchanged.
    /// </summary>
    public override void ApplyStyle() {
        base.ApplyStyle();

        if (style is GLUSceneSelectorStyle) {
            GLUSceneSelectorStyle selectorStyle = (style as GLUSceneSelectorStyle);

            selectorBorders = selectorStyle.selectorBorders;
            selectorMaterial = selectorStyle.selectorMaterial;

            healthBarBgMaterial = selectorStyle.healthBarBgMaterial;
            healthBarBgBorders = selectorStyle.healthBarBgBorders;

            healthBarMaterial = selectorStyle.healthBarMaterial;
            healthBarBorders = selectorStyle.healthBarBorders;
            healthBarSize = selectorStyle.healthBarSize;
            healthBarOffset = selectorStyle.healthBarOffset;
        }
    }

    public static GLUSceneSelector CreateDefault(GLUObject parent, string name, GLUNumber x, GLUNumber y) {
        // The default selector is 100 by 24, visible, and uses the "sceneSelector" style.
        return new GLUSceneSelector(parent, name, x, y, new GLUNumber(100), new GLUNumber(24), true, "sceneSelector");
    }
}
