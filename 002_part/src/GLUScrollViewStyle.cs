/*
 * Styles a GLUScrollView with up to three full-size image layers (normal, focused, hovered), links
 * to its two scroll-bar styles, and flags and offsets for those bars. The normal and focused
 * layers share two lazily built static animation sets that run opposite visibility changes on the
 * same indices. The hover layer gets its own set from GetHoveredSet. CheckObject validates a
 * scroll view by running each linked scroll-bar style's full check on the view's matching bar and
 * comparing offsets.
 */
using UnityEngine;
using System.Xml.Serialization;

[GLUStyle(typeof(GLUScrollView))]
public class GLUScrollViewStyle : GLULayeredControlStyle
{
    /// <summary>
    /// Built once on first access and then shared by the normal layer of every scroll view style,
    /// so changing it affects all of them.
    /// </summary>
    private static GLUAnimationSet _normalSet = null;
    public static GLUAnimationSet normalSet
    {
        get
        {
            // Uses the same two indices as focusedSet with visHide and visShow swapped, so the
            // normal layer hides exactly where the focused layer shows.
            if (_normalSet == null)
                _normalSet = new GLUAnimationSet(
                    new GLUAnimation(GLUAnimationSet.CreateIndex(GLUControlState.focused, GLUControlState.start | GLUControlState.focused), GLULayeredControlStyle.visHide),
                    new GLUAnimation(GLUAnimationSet.CreateIndex(GLUControlState.focused, GLUControlState.start), GLULayeredControlStyle.visShow)
                    );
            return _normalSet;
        }
    }
    private static GLUAnimationSet _focusedSet = null;
    public static GLUAnimationSet focusedSet
    {
        get
        {
            // On top of the two mirrored animations, a third animation at index 0 hides the
            // focused layer.
            if (_focusedSet == null)
                _focusedSet = new GLUAnimationSet(
                    new GLUAnimation(GLUAnimationSet.CreateIndex(GLUControlState.focused, GLUControlState.start | GLUControlState.focused), GLULayeredControlStyle.visShow),
                    new GLUAnimation(GLUAnimationSet.CreateIndex(GLUControlState.focused, GLUControlState.start), GLULayeredControlStyle.visHide),
                    new GLUAnimation(0, GLULayeredControlStyle.visHide)
                    );
            return _focusedSet;
        }
    }
    /// <summary>
    /// Both links default to the names "horScrollBar" and "vertScrollBar" with no sheet. The
    /// constructor overwrites them from string arguments, which requires a conversion from string
    /// to link.
    /// </summary>
    [GLUInspectableMember(GLUMemberGroup.Behaviour)]
    [GLUStyle(typeof(GLUHScrollBar))]
    public GLUStyleLink horScrollBarStyle = new GLUStyleLink(null, "horScrollBar");
    [GLUInspectableMember(GLUMemberGroup.Behaviour)]
    [GLUStyle(typeof(GLUVScrollBar))]
    public GLUStyleLink vertScrollBarStyle = new GLUStyleLink(null, "vertScrollBar");
    [GLUInspectableMember(GLUMemberGroup.Behaviour)]
    public bool useSharedRenderTexture = false;
    [GLUInspectableMember(GLUMemberGroup.Behaviour)]
    public bool showHorScrollBar = true;
    [GLUInspectableMember(GLUMemberGroup.Behaviour)]
    public bool showVertScrollBar = true;
    /// <summary>
    /// CheckObject requires these offsets to equal the view's vertScrollbarOffset and
    /// horScrollbarOffset.
    /// </summary>
    [GLUInspectableMember(GLUMemberGroup.Behaviour)]
    public int vertScrollBarOffset = 2;
    [GLUInspectableMember(GLUMemberGroup.Behaviour)]
    public int horScrollBarOffset = 2;
    public GLUScrollViewStyle() { }
    /// <summary>
    /// Only the sheet and name go to the base. Every other property and layer is set up here.
    /// </summary>
    public GLUScrollViewStyle(GLUStyleSheet sheet, string name, GLUNumber width, GLUNumber height, string normal, string hover, string active, GLUBorders borders, GLUPadding padding,
        bool showHorScrollBar = true, bool showVertScrollBar = true, bool useSharedRenderTexture = false, string horScrollBarStyle = "horScrollBar", string vertScrollBarStyle = "vertScrollBar",
        GLURotation rotation = GLURotation.reserved, int hScrollBarOffset = 2, int vScrollBarOffset = 2)
        : base(sheet, name)
    {
        this.rotation = rotation;
        this.name = name;
        this.width = width;
        horScrollBarOffset = hScrollBarOffset;
        vertScrollBarOffset = vScrollBarOffset;
        this.height = height;
        this.padding = padding;
        GLUInternalImageStyle style;
        // Each image layer is created only when its texture path is non-empty. It is named after
        // the style with a suffix, and its objectName is what GetLayerStyle searches for. For
        // example, CreateDefault passes an empty hover path, so "scrollView" gets only
        // scrollView_normal and scrollView_focused.
        if (normal != "")
        {
            style = new GLUInternalImageStyle(sheet, name + "_normal");
            style.objectName = "normal";
            style.rotation = rotation;
            style.alignment = GLUHorizontalAlignment.client;
            style.verticalAlignment = GLUVerticalAlignment.client;
            style.material = new GLUMaterial("GLU/GLU Image Shader", normal, new GLUColor(1f, 1f));
            style.borders = borders;
            style.animationSet = normalSet;
            layerStyles.Add(style);
        }
        if (active != "")
        {
            style = new GLUInternalImageStyle(sheet, name + "_focused");
            style.objectName = "focused";
            style.rotation = rotation;
            style.borders = borders;
            style.alignment = GLUHorizontalAlignment.client;
            style.verticalAlignment = GLUVerticalAlignment.client;
            style.material = new GLUMaterial("GLU/GLU Image Shader", active, new GLUColor(1f, 1f));
            style.animationSet = focusedSet;
            layerStyles.Add(style);
        }
        if (hover != "")
        {
            style = new GLUInternalImageStyle(sheet, name + "_hovered");
            style.objectName = "hovered";
            style.rotation = rotation;
            style.borders = borders;
            style.alignment = GLUHorizontalAlignment.client;
            style.verticalAlignment = GLUVerticalAlignment.client;
            style.material = new GLUMaterial("GLU/GLU Image Shader", hover, new GLUColor(1f, 1f));
            // Unlike the other two layers, the hover layer gets a new animation set for each style
            // instance.
            style.animationSet = GetHoveredSet(6f, 4f, new GLUColor(1f, 1f));
            layerStyles.Add(style);
        }
        this.horScrollBarOffset = hScrollBarOffset;
        this.vertScrollBarOffset = vScrollBarOffset;
        this.showHorScrollBar = showHorScrollBar;
        this.showVertScrollBar = showVertScrollBar;
        this.useSharedRenderTexture = useSharedRenderTexture;
        this.horScrollBarStyle = horScrollBarStyle;
        this.vertScrollBarStyle = vertScrollBarStyle;
    }
    /// <summary>
    /// Returns false when no style sheet is set. Otherwise, with callInherited, the base check must
    /// pass first.
    /// </summary>
    public override bool CheckObject(object obj, bool callInherited)
    {
        if (stylesSheet == null)
        {
            return false;
        }
        bool r;
        if (callInherited)
            r = base.CheckObject(obj, callInherited);
        else
            r = true;
        if (r)
            if (obj is GLUScrollView)
            {
                GLUScrollView obj2 = obj as GLUScrollView;
                // Each step is skipped once r is false. Each bar's check runs with callInherited
                // set, so the bar style's own inherited checks apply too.
                r = r && C(horScrollBarStyle.style.CheckObject(obj2.horScrollBar, true));
                r = r && C(vertScrollBarStyle.style.CheckObject(obj2.vertScrollBar, true));
                r = r && C(vertScrollBarOffset == obj2.vertScrollbarOffset && horScrollBarOffset == obj2.horScrollbarOffset);
                return r;
            }
            else
                return C(obj is IGLUControlsList);
        else return false;
    }
    public static GLUScrollViewStyle CreateDefault()
    {
        // The default has no hover image and shows both scroll bars.
        GLUScrollViewStyle style = new GLUScrollViewStyle(GLUStyleSheet.defaultSheet, "scrollView", new GLUNumber(0, false, 1), new GLUNumber(0, false, 1),
            "GLU/Controls/Textures/ScrollView/normalBg", "", "GLU/Controls/Textures/ScrollView/focusedBg",
            new GLUBorders(6), new GLUPadding(4),
            true, true, false, "horScrollBar", "vertScrollBar", GLURotation.reserved, 2, 2);
        style.AddLayerStylesToSheet(GLUStyleSheet.defaultSheet);
        return style;
    }
}
