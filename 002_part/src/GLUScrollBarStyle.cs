/*
 * Defines scrollbar styles: links to sub-styles for the two step buttons, the track and the thumb,
 * plus a button step value and a flag for showing the buttons. CheckObject decides whether a
 * scrollbar matches this style by checking each of its parts against the linked sub-style. The
 * vertical subclass creates GLUVScrollBar controls bound to itself. It can also build a default
 * style whose four sub-styles, and their layer styles, are registered in the default style sheet.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

/// <summary>
/// Класс - скроллбар
/// </summary>
public class GLUScrollBarStyle : GLUControlStyle
{
    /// <summary>
    /// Кнопка для уменьшения значения
    /// </summary>
    [GLUInspectableMember(GLUMemberGroup.Data)]
    public GLUStyleLink decreaseButtonStyle;
    /// <summary>
    /// Кнопка для увеличения значения
    /// </summary>
    [GLUInspectableMember(GLUMemberGroup.Data)]
    public GLUStyleLink increaseButtonStyle;
    /// <summary>
    /// Дорожка для удобства вычисления позиции бегунка
    /// </summary>
    [GLUInspectableMember(GLUMemberGroup.Data)]
    public GLUStyleLink trackStyle;
    /// <summary>
    /// Бегунок, в который можно перетащить
    /// </summary>
    [GLUInspectableMember(GLUMemberGroup.Data)]
    public GLUStyleLink thumbnailStyle;

    /// <summary>
    /// Удерживаемое время кнопки(фиксированное число по сравнению с тем, какое время удерживать кнопку)
    /// </summary>
    [GLUInspectableMember(GLUMemberGroup.Data)]
    public float idButtonStep = 0.1f;
    /// <summary>
    /// Показывать кнопки
    /// </summary>
    [GLUInspectableMember(GLUMemberGroup.Data)]
    public Boolean showButtons = true;
    #region methods

    #region constructor
    public GLUScrollBarStyle()
        : base()
    {
    }
    #endregion

    #region serialization
    /// <summary>
    /// Fails when the style has no sheet, and callInherited false skips the base check. For a
    /// GLUScrollBar, the decrease button, increase button, thumb and track are checked in that
    /// order against their sub-styles, each through C. The &amp;&amp; stops at the first failure.
    /// Any other object gives C applied to whether it implements IGLUControlsList.
    /// </summary>
    public override Boolean CheckObject(object obj, Boolean callInherited)
    {
        if (stylesSheet == null) return false;
        Boolean r;
        if (callInherited) r = base.CheckObject(obj, callInherited);
        else r = true;
        if (r)
            if (obj is GLUScrollBar)
            {
                GLUScrollBar sb = obj as GLUScrollBar;
                r = r && C(decreaseButtonStyle.style.CheckObject(sb.decreaseButton));
                r = r && C(increaseButtonStyle.style.CheckObject(sb.increaseButton));
                r = r && C(thumbnailStyle.style.CheckObject(sb.thumbnail));
                r = r && C(trackStyle.style.CheckObject(sb.track));
                return r;
            }
            else return C(obj is IGLUControlsList);
        // Reached only when the inherited check failed.
        return false;
    }

    #endregion
    #endregion
}

/// <summary>
/// Класс - вертикальный бегунок
/// </summary>
[GLUStyle(new Type[] {typeof(GLUVScrollBar)})]
public class GLUVScrollBarStyle : GLUScrollBarStyle
{

    #region methods

    #region constructor

    public GLUVScrollBarStyle()
        : base()
    {
    }
    #endregion

    #region serialization
    // The style is assigned in the object initializer, so the scrollbar carries this style from
    // the moment it is returned.
    public override object CreateObject()
    {
        return new GLUVScrollBar() { style = this };
    }

    // Builds the vertical default named vertScrollBar, 16 wide to match its 16 by 16 parts. Each
    // part style is added to the default sheet right after it is built. Its layer styles are then
    // added there too, by reading the link's style back as a GLULayeredControlStyle. The two
    // buttons use up and down textures with zero borders; the track and thumb use their own
    // textures with borders of 5.
    public static GLUVScrollBarStyle CreateDefault()
    {
        GLUVScrollBarStyle c = new GLUVScrollBarStyle();
        c.name = "vertScrollBar";
        c.width = 16;
        c.decreaseButtonStyle = new GLUButtonStyle(GLUStyleSheet.defaultSheet, "vScrollBar_decreaseButtonStyle", 16, 16,
            "GLU/Controls/Textures/ScrollBar/upButton_normal",
            "GLU/Controls/Textures/ScrollBar/upButton_hover",
            "GLU/Controls/Textures/ScrollBar/upButton_pressed",
            new GLUBorders(0), // borders
            new GLUPadding(0), // padding
            GLURotation.reserved,
            null,
            GLUHorizontalAlignment.center,
            9, 3);
        GLUStyleSheet.defaultSheet.AddStyle(c.decreaseButtonStyle);
        (c.decreaseButtonStyle.style as GLULayeredControlStyle).AddLayerStylesToSheet(GLUStyleSheet.defaultSheet);
        c.increaseButtonStyle = new GLUButtonStyle(GLUStyleSheet.defaultSheet, "vScrollBar_increaseButtonStyle", 16, 16,
            "GLU/Controls/Textures/ScrollBar/downButton_normal",
            "GLU/Controls/Textures/ScrollBar/downButton_hover",
            "GLU/Controls/Textures/ScrollBar/downButton_pressed",
            new GLUBorders(0), // borders
            new GLUPadding(0), // padding
            GLURotation.reserved,
            null,
            GLUHorizontalAlignment.center,
            9, 3);
        GLUStyleSheet.defaultSheet.AddStyle(c.increaseButtonStyle);
        (c.increaseButtonStyle.style as GLULayeredControlStyle).AddLayerStylesToSheet(GLUStyleSheet.defaultSheet);
        c.trackStyle = new GLUButtonStyle(GLUStyleSheet.defaultSheet, "vScrollBar_trackStyle", 16, 16,
            "GLU/Controls/Textures/ScrollBar/track_normal",
            "GLU/Controls/Textures/ScrollBar/track_hover",
            "GLU/Controls/Textures/ScrollBar/track_pressed",
            new GLUBorders(5), // borders
            new GLUPadding(0), // padding
            GLURotation.reserved,
            null,
            GLUHorizontalAlignment.center,
            9, 3);
        GLUStyleSheet.defaultSheet.AddStyle(c.trackStyle);
        (c.trackStyle.style as GLULayeredControlStyle).AddLayerStylesToSheet(GLUStyleSheet.defaultSheet);
        c.thumbnailStyle = new GLUButtonStyle(GLUStyleSheet.defaultSheet, "vScrollBar_thumbnailStyle", 16, 16,
            "GLU/Controls/Textures/ScrollBar/thumbnail_normal",
            "GLU/Controls/Textures/ScrollBar/thumbnail_hover",
            "GLU/Controls/Textures/ScrollBar/thumbnail_pressed",
            new GLUBorders(5), // borders
            new GLUPadding(0), // padding
            GLURotation.reserved,
            null,
            GLUHorizontalAlignment.center,
            9, 3);
        GLUStyleSheet.defaultSheet.AddStyle(c.thumbnailStyle);
        (c.thumbnailStyle.style as GLULayeredControlStyle).AddLayerStylesToSheet(GLUStyleSheet.defaultSheet);
        return c;
    }
    #endregion

    #endregion
}
