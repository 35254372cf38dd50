/*
 * Displays a scrollable content area. The "scroll children" are rendered into an offscreen
 * RenderTexture, and that texture is shown through a textured viewport mesh. A horizontal and a
 * vertical scroll bar are ordinary children; their positions map to viewportOffset, the shift
 * applied to the content. Layout runs RecalculateScrollArea, then UpdateScrollBars (which settles
 * bar visibility), then UpdateViewport (which sizes the texture and rebuilds the mesh). Drawing
 * re-renders the texture only after NeedRepaint has set needViewPortRepaint. Scrolling can come
 * from the bars, ScrollBy/SetScroll, dragging, the mouse wheel or focus changes. All of these end
 * in viewportOffset and the bar positions.
 */
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Scroll children are drawn into the viewport shifted by viewportOffset. Regular children,
/// including both scroll bars, are drawn over the client area without that shift, after the
/// viewport, so they appear on top of it.
/// </summary>
[GLUVisualControlAttribute("Containers")]
/// <summary>
/// GLUScrollView is layered control with scrollable area.
/// </summary>
public class GLUScrollView : GLULayeredControl, IGLUScrollView, IGLUPopupContainer
{
    /// <summary>
    /// The scroll area bounds.
    /// </summary>
    protected GLURect _scrollAreaBounds = GLURect.zero;

    /// <summary>
    /// Covers the visible scroll children. RecalculateScrollArea rebuilds it with xMin and yMin
    /// pinned to 0, and UpdateScrollArea only grows it. Every offset and bar calculation below
    /// divides by its width or height minus the viewport size.
    /// </summary>
    [XmlAttribute("scrollAreaBounds")]
    /// <summary>
    /// Gets the scroll area bounds.
    /// </summary>
    public GLURect scrollAreaBounds
    {
        get { return _scrollAreaBounds; }
    }

    /// <summary>
    /// Origin is always 0,0 and the size matches the viewport (both set in UpdateInternals). It is
    /// in client coordinates and is used for hit-testing the viewport in ChildByCoord and
    /// StartDragScrollMode.
    /// </summary>
    [XmlIgnore]
    /// <summary>
    /// The viewport bounds.
    /// </summary>
    public GLURect viewportBounds = GLURect.zero;

    [XmlIgnore]
    /// <summary>
    /// Mesh for viewport's graphic.
    /// </summary>
    [GLUInspectableMember(GLUMemberGroup.Behaviour)]
    public GLUMesh viewportMesh;

    /// <summary>
    /// The viewport.
    /// </summary>
    protected GLURect _viewport = GLURect.zero;

    /// <summary>
    /// The setter only stores the rectangle. It does not resize the render texture or rebuild the
    /// mesh; UpdateViewport does that. x and y are overwritten on every DefaultDraw with the screen
    /// position of the client area.
    /// </summary>
    [XmlIgnore]
    /// <summary>
    /// Gets or sets the viewport.
    /// </summary>
    [GLUInspectableMember(GLUMemberGroup.Appearance)]
    public GLURect viewport
    {
        get { return _viewport; }
        set { _viewport = value; }
    }

    [XmlIgnore]
    /// <summary>
    /// The show hor scroll bar.
    /// </summary>
    protected bool _showHorScrollBar = true;

    /// <summary>
    /// The bar is actually shown only when this is true and the scroll area is wider than the
    /// viewport (see UpdateScrollBars). Changing it triggers a full Refresh unless visual updates
    /// are disabled.
    /// </summary>
    [GLUInspectableMember(GLUMemberGroup.Appearance)]
    [XmlAttribute("showHorScrollBar")]
    /// <summary>
    /// Gets or sets a value indicating whether show horizontal scroll bar.
    /// </summary>
    public bool showHorScrollBar
    {
        get { return _showHorScrollBar; }
        set
        {
            _showHorScrollBar = value;
            if (!disableVisualUpdates) Refresh();
        }
    }

    [XmlIgnore]
    /// <summary>
    /// The show vert scroll bar.
    /// </summary>
    protected bool _showVertScrollBar = true;
    /// <summary>
    /// Same rule as showHorScrollBar, applied to the height. Turning this off gives the viewport
    /// the width the bar would have taken on the next UpdateInternals.
    /// </summary>
    [GLUInspectableMember(GLUMemberGroup.Appearance)]
    [XmlAttribute("showVertScrollBar")]
    /// <summary>
    /// Gets or sets a value indicating whether show vertical scroll bar.
    /// </summary>
    public bool showVertScrollBar
    {
        get { return _showVertScrollBar; }
        set
        {
            _showVertScrollBar = value;
            if (!disableVisualUpdates) Refresh();
        }
    }

    [GLUInspectableMember(GLUMemberGroup.Appearance)]
    [XmlAttribute("showBackground")]
    /// <summary>
    /// Set the control to draw background or not.
    /// </summary>
    public bool showBackground = true;

    /// <summary>
    /// Invoked at the end of every UpdateViewport call, but only while terminal events are enabled.
    /// </summary>
    [GLUInspectableMember(GLUMemberGroup.Action)]
    [XmlIgnore]
    /// <summary>
    /// Raised only when viewport is resized.
    /// </summary>
    public GLUControlEvent OnViewportSizeChanged;

    /// <summary>
    /// When set, DefaultDraw calls this instead of DefaultDrawViewport, passing this control, the
    /// draw offset and the scale. A handler that wants the normal texture rendering must call
    /// DefaultDrawViewport itself.
    /// </summary>
    [GLUInspectableMember(GLUMemberGroup.Action)]
    [XmlIgnore]
    /// <summary>
    /// Raised when viewport is drawing.
    /// User takes control over the viewport rendering.
    /// Default rendering is triggered by curly braces, so do not forget to add them.
    /// </summary>
    public GLUControlDrawStretchedEvent OnDrawViewport;

    /// <summary>
    /// Content shift in pixels, normally zero or negative on each axis. Drawing rounds it and adds
    /// it to the position of every scroll child. Example: a content width of 300 in a 100-wide
    /// viewport at scale 1 allows x from -200 to 0.
    /// </summary>
    [XmlIgnore]
    /// <summary>
    /// The viewport offset.
    /// </summary>
    protected Vector3 _viewportOffset = Vector3.zero;
    
    [GLUInspectableMember(GLUMemberGroup.Debug)]
    [XmlIgnore]
    /// <summary>
    /// Gets or sets the viewport offset.
    /// </summary>
    public virtual Vector3 viewportOffset
    {
        get { return _viewportOffset; }
        // Every assignment goes through both Correct methods before the repaint. They clamp the
        // value to the scroll area and move the scroll bars to match, so the stored offset can
        // differ from the one assigned.
        set
        {
            if (value != _viewportOffset)
            {
                _viewportOffset = value;
                CorrectHorViewportOffset();
                CorrectVertViewportOffset();
                NeedRepaint();
            }
        }
    }

    /// <summary>
    /// Corrects horizontal viewport's offset.
    /// </summary>
    protected virtual void CorrectHorViewportOffset()
    {
        // Named silence as it stands. It holds the terminal's previous enableEvents flag so it can
        // be restored after the bar is moved.
        bool silence;

        // If all scroll children bounds visible
        if (viewport.width >= viewportScale * scrollAreaBounds.width)
        {
            // When the whole scaled content fits, the offset is forced to 0 and the bar position
            // is left unchanged.
            _viewportOffset.x = 0f;
        }
        else
        {
            // Left edge of scroll children bounds is visible
            if (_viewportOffset.x * viewportScale > scrollAreaBounds.xMin)
                _viewportOffset.x = scrollAreaBounds.xMin / viewportScale;
            // Right edge is visible
            else if (_viewportOffset.x + scrollAreaBounds.xMax * viewportScale < viewport.width)
                _viewportOffset.x = viewport.width - scrollAreaBounds.xMax * viewportScale;

            // Update horizontal scroll bar
            silence = GLU.terminal.enableEvents;
            // Events are switched off while the bar position is written and then restored. The bar
            // follows the offset here rather than the other way round, and a caller that already
            // had events off keeps them off.
            GLU.terminal.enableEvents = false;
            // Maps the offset to bar units. Example: bar range 1, offset -100, xMax 300, viewport
            // 100, scale 1 gives -1 * -100 / 200 = 0.5. A zero denominator sends the bar to
            // minValue instead of dividing.
            if (scrollAreaBounds.xMax - viewport.width / viewportScale - scrollAreaBounds.xMin != 0f)
                horScrollBar.scrollBarPosition =
                    -(horScrollBar.maxValue - horScrollBar.minValue) *
                    viewportOffset.x /
                    (scrollAreaBounds.xMax - viewport.width / viewportScale - scrollAreaBounds.xMin);
            else horScrollBar.scrollBarPosition = horScrollBar.minValue;
            GLU.terminal.enableEvents = silence;
        }
    }

    /// <summary>
    /// Corrects vertical viewport's offset.
    /// </summary>
    protected virtual void CorrectVertViewportOffset()
    {
        bool silence;

        // If all scroll children bounds visible
        if (viewport.height >= viewportScale * scrollAreaBounds.height)
        {
            // Content that fits vertically always starts at the top, with a vertical offset of 0.
            _viewportOffset.y = 0f;
        }
        else
        {
            // Top edge of scroll children bounds is visible
            if (viewportOffset.y > -scrollAreaBounds.yMin + viewport.height - viewport.height / viewportScale)
            {
                // The upper limit is -yMin + height - height / scale. At scale 1 with yMin 0 it is
                // 0, so the content cannot be pushed down past its top edge.
                _viewportOffset.y = -scrollAreaBounds.yMin + viewport.height - viewport.height / viewportScale;
            }
            // Bottom edge is visible
            else if (viewportScale * viewport.height > scrollAreaBounds.height)
            {
            }
            // This check runs whether or not the upper limit was applied. It holds the bottom of
            // the content at the bottom of the viewport. Example: yMax 500, viewport height 100
            // means the lowest offset is -400.
            if (viewportOffset.y + scrollAreaBounds.yMax < viewport.height)
                    _viewportOffset.y = -scrollAreaBounds.yMax + viewport.height;

            // Update vertical scroll bar
            silence = GLU.terminal.enableEvents;
            GLU.terminal.enableEvents = false;
            // Mirrors the horizontal mapping. Example: bar range 1, offset -200, yMax 500, height
            // 100, scale 1 gives 200 / 400 = 0.5 on the bar.
            if (scrollAreaBounds.yMax - viewport.height / viewportScale - scrollAreaBounds.yMin != 0f)
                vertScrollBar.scrollBarPosition =
                    -(vertScrollBar.maxValue - vertScrollBar.minValue) *
                    viewportOffset.y /
                    (scrollAreaBounds.yMax - viewport.height / viewportScale - scrollAreaBounds.yMin);
            else vertScrollBar.scrollBarPosition = vertScrollBar.minValue;
            GLU.terminal.enableEvents = silence;
        }
    }

    /// <summary>
    /// Default 2; SerializeToNode writes it only when it differs from 2. UpdateInternals subtracts
    /// it, together with the vertical bar's width, from the viewport width while the vertical bar
    /// is visible.
    /// </summary>
    [XmlIgnore]
    private int _horScrollbarOffset = 2;

    [GLUInspectableMember(GLUMemberGroup.Appearance)]
    [XmlIgnore]
    /// <summary>
    /// Gets or sets horizontal scroll bar offset from viewport.
    /// </summary>
    public int horScrollbarOffset
    {
        get { return _horScrollbarOffset; }
        set
        {
            _horScrollbarOffset = value;
            if (!disableVisualUpdates) Refresh();
        }
    }

    /// <summary>
    /// Default 2, written only when different. UpdateInternals subtracts it, with the horizontal
    /// bar's height, from the viewport height while the horizontal bar is visible.
    /// </summary>
    [XmlIgnore]
    private int _vertScrollbarOffset = 2;

    [GLUInspectableMember(GLUMemberGroup.Appearance)]
    [XmlIgnore]
    /// <summary>
    /// Gets or sets vertical scroll bar offset from viewport.
    /// </summary>
    public int vertScrollbarOffset
    {
        get { return _vertScrollbarOffset; }
        set
        {
            _vertScrollbarOffset = value;
            if (!disableVisualUpdates) Refresh();
        }
    }

    /// <summary>
    /// The scroll children.
    /// </summary>
    protected GLUList<GLUControl> _scrollChildren = new GLUList<GLUControl>();

    [GLUInspectableMember(GLUMemberGroup.Debug)]
    [GLUEditWith("GLUCollectionEditor")]
    [XmlIgnore]
    /// <summary>
    /// Gets or sets the scrollable child controls.
    /// </summary>
    public virtual GLUList<GLUControl> scrollChildren
    {
        get { return _scrollChildren; }
        set
        {
            _scrollChildren = value;
        }
    }

    /// <summary>
    /// When true, the renderTexture property reads and writes the static texture shared by every
    /// instance with this flag. Toggling it switches which texture is used but moves nothing
    /// between the two.
    /// </summary>
    private bool _useSharedRenderTexture = false;
    /// <summary>
    /// Shared RenderTexture between all of instances.
    /// </summary>
    [XmlAttribute("useSharedRenderTexture")]
    public bool useSharedRenderTexture
    {
        get { return _useSharedRenderTexture; }
        set { _useSharedRenderTexture = value; }
    }

    /// <summary>
    /// One texture for all instances that use sharing. Whichever instance last grew it sets its
    /// size, and each of them redraws the whole texture when it repaints.
    /// </summary>
    private static RenderTexture sharedRenderTexture = null;
    [XmlIgnore]
    private RenderTexture _renderTexture = null;
    /// <summary>
    /// Gets or sets the render texture.
    /// </summary>
    [XmlIgnore]
    public RenderTexture renderTexture
    {
        // Passes through to either the shared static field or this instance's own field, depending
        // on the flag at the time of the call.
        get { if (_useSharedRenderTexture) return sharedRenderTexture; else return _renderTexture; }
        private set { if (_useSharedRenderTexture) sharedRenderTexture = value; else _renderTexture = value; }
    }

    /// <summary>
    /// Generate new RenderTexture if existing one is not big enough. Returns current RenderTexture.
    /// </summary>
    /// <param name="width">Minimum width.</param>
    /// <param name="height">Minumum height.</param>
    public RenderTexture GetRenderTexture(int width, int height)
    {
        // Only the texture this instance currently refers to is examined; for shared mode that is
        // the static one.
        RenderTexture tmpRenderTexture = renderTexture;
        if (tmpRenderTexture != null)
        {
            // The texture is resized only when it is too small on at least one axis. Both
            // dimensions are then set to exactly the requested values. Example: 256x128 asked for
            // 200x200 becomes 200x200, shrinking the width.
            if (tmpRenderTexture.width < width || tmpRenderTexture.height < height)
            {
                // Unity allows changing the size of a RenderTexture only while it is not created,
                // so it is released before width and height are changed.
                tmpRenderTexture.Release();
                tmpRenderTexture.width = width;
                tmpRenderTexture.height = height;
            }
        }
        else
        {
            // Assigning through renderTexture first is required, because UpdateViewPortMaterial
            // reads that property to build the viewport mesh's texture.
            tmpRenderTexture = renderTexture = new RenderTexture(width, height, 16, RenderTextureFormat.ARGB32);
            tmpRenderTexture.filterMode = FilterMode.Bilinear;
            UpdateViewPortMaterial();
        }

        return tmpRenderTexture;
    }

    /// <summary>
    /// Drawn into the render texture after all scroll children, so they cover them. They are also
    /// tested before scroll children in ChildByCoord.
    /// </summary>
    private GLUList<GLUControl> _popupControls = new GLUList<GLUControl>();
    /// <summary>
    /// Additional popup controls which will be drawn on top. Manipulated by modal dialogs, notifires & etc.
    /// </summary>
    [XmlIgnore]
    public GLUList<GLUControl> popupControls
    {
        get { return _popupControls; }
        set { if(_popupControls != value) _popupControls = value; }
    }

    /// <summary>
    /// The hor scroll bar.
    /// </summary>
    private GLUHScrollBar _horScrollBar = null;

    /// <summary>
    /// Create a horizontal scroll bar.
    /// </summary>
    /// <param name="style">Disposition style.</param>
    public virtual void CreateHorScrollBar(GLUScrollViewStyle style)
    {
        try
        {
            // Both styles are read because the horizontal bar's width is shortened by the vertical
            // bar's width when the style shows the vertical bar.
            GLUHScrollBarStyle horStyle = style.horScrollBarStyle.style as GLUHScrollBarStyle;
            GLUVScrollBarStyle vertStyle = style.vertScrollBarStyle.style as GLUVScrollBarStyle;
            // Placed along the bottom of the client area, as tall as its style. It starts visible
            // only if the style shows it and the viewport bounds are narrower than the scroll
            // area. Assigning through horScrollBar also adds it as a regular child.
            horScrollBar = new GLUHScrollBar(
                (GLUObject)this,
                "horScrollBar",
                0, clientHeight - (int)horStyle.height,
                clientWidth - (style.showVertScrollBar ? (int)vertStyle.width : 0), (int)horStyle.height,
                style.showHorScrollBar && viewportBounds.width < scrollAreaBounds.width,
                style.horScrollBarStyle);
            horScrollBar.OnChange += new GLUControlEvent(HorScrollBarChanged);
        }
        catch(Exception e)
        {
            // Any exception, such as a style that is not a GLUScrollViewStyle and so arrives as
            // null, is logged. The bar is then left unassigned.
            GLUDebug.LogError(this + " Error  CreateHorScrollBar " + e.Message + " " + e.StackTrace);
        }
    }

    [XmlIgnore]
    /// <summary>
    /// Gets or sets the horizontal scroll bar.
    /// </summary>
    [GLUInspectableMember(GLUMemberGroup.Appearance)]
    [GLUEditWith("GLUControlEditor")]
    public GLUHScrollBar horScrollBar
    {
        get
        {
            // Created lazily from the current style on first read. If creation fails, this returns
            // null.
            if (_horScrollBar == null) CreateHorScrollBar(style as GLUScrollViewStyle);

            return _horScrollBar;
        }
        set
        {
            if (_horScrollBar != value)
            {
                // The old bar is removed as a child before the new one is stored. Setting null
                // therefore removes the bar, and the next read of the getter creates a fresh one.
                if (_horScrollBar != null) RemoveChild(_horScrollBar);
                _horScrollBar = value;
                if (_horScrollBar != null)
                {
                    _horScrollBar.OnChange += new GLUControlEvent(HorScrollBarChanged);
                    AddChild(_horScrollBar, true);
                }
            }
        }
    }

    /// <summary>
    /// The vert scroll bar.
    /// </summary>
    private GLUVScrollBar _vertScrollBar = null;

    /// <summary>
    /// Create a vertical scroll bar.
    /// </summary>
    /// <param name="style">Disposition style.</param>
    public virtual void CreateVertScrollBar(GLUScrollViewStyle style)
    {
        // Declared outside the try block so the catch block can include it in its log message.
        GLUHScrollBarStyle horStyle = null;
        try
        {
            horStyle = ((GLUScrollViewStyle)style).horScrollBarStyle.style as GLUHScrollBarStyle;
            GLUVScrollBarStyle vertStyle = ((GLUScrollViewStyle)style).vertScrollBarStyle.style as GLUVScrollBarStyle;
            // Placed along the right edge, as wide as its style, and shortened by the horizontal
            // bar's height when the style shows that bar.
            vertScrollBar = new GLUVScrollBar(
                (GLUObject)this,
                "vertScrollBar",
                clientWidth - (int)vertStyle.width, 0,
                (int)vertStyle.width, clientHeight - (style.showHorScrollBar ? (int)horStyle.height : 0),
                style.showVertScrollBar && viewportBounds.height < scrollAreaBounds.height,
                style.vertScrollBarStyle );
            vertScrollBar.OnChange += new GLUControlEvent(VertScrollBarChanged);
        }
        catch
        {
            GLUDebug.LogError(this + " Error creating vertScrollBar: style = " + (GLUScrollViewStyle)style + ", scrollbar style = " + horStyle);
        }
    }

    [XmlIgnore]
    /// <summary>
    /// The viewport scale.
    /// </summary>
    protected float _viewportScale = 1f;

    /// <summary>
    /// The scroll children order list.
    /// </summary>
    protected List<GLUControl> scrollChildrenOrderList = new List<GLUControl>();

    [GLUInspectableMember(GLUMemberGroup.Appearance)]
    [XmlIgnore]
    [GLUEditWith("GLUControlEditor")]
    /// <summary>
    /// Gets or sets the vertical scroll bar.
    /// </summary>
    public GLUVScrollBar vertScrollBar
    {
        get
        {
            // Lazily created like horScrollBar; returns null if creation from the current style
            // fails.
            if (_vertScrollBar == null) CreateVertScrollBar(style as GLUScrollViewStyle);

            return _vertScrollBar;
        }
        set
        {
            if (_vertScrollBar != value)
            {
                if (_vertScrollBar != null) RemoveChild(_vertScrollBar);
                _vertScrollBar = value;
                if (_vertScrollBar != null)
                {
                    _vertScrollBar.OnChange += new GLUControlEvent(VertScrollBarChanged);
                    AddChild(_vertScrollBar, true);
                }
            }
        }
    }

    /// <summary>
    /// vbXMin, vbXMax, vbYMin and vbYMax are the part of the content currently visible, in content
    /// coordinates. PrepareIntersectValues fills them, and they are used for culling and for
    /// scrolling a focused child into view.
    /// </summary>
    [GLUInspectableMember(GLUMemberGroup.Debug)]
    protected int vbXMin = 0;

    [GLUInspectableMember(GLUMemberGroup.Debug)]
    protected int vbXMax = 0;

    [GLUInspectableMember(GLUMemberGroup.Debug)]
    protected int vbYMin = 0;

    [GLUInspectableMember(GLUMemberGroup.Debug)]
    protected int vbYMax = 0;

    [GLUInspectableMember(GLUMemberGroup.Appearance)]
    [XmlIgnore]
    /// <summary>
    /// Viewport content surface scale.
    /// </summary>
    public float viewportScale
    {
        get { return _viewportScale; }
        set { _viewportScale = value; }
    }

    /// <summary>
    /// When true, the next DefaultDrawViewport redraws all scroll children into the texture. Both
    /// NeedRepaint overloads set it, and drawing clears it.
    /// </summary>
    [GLUInspectableMember(GLUMemberGroup.Debug)]
    public bool needViewPortRepaint = true;

    /// <summary>
    /// The scroll children offset.
    /// </summary>
    protected Vector3 scrollChildrenOffset = Vector3.zero;

    /// <summary>
    /// When false, SerializeToNode writes no scrollChildren element.
    /// </summary>
    protected bool serializeScrollChildren = true;

    /// <summary>
    /// Initializes a new instance of the <see cref="GLUScrollView"/> class.
    /// </summary>
    /// <param name="parent">The Container who owns this control. Can be a control or surface (including the terminal).</param>
    /// <param name="name">Unique name.</param>
    /// <param name="x">X coordinate.</param>
    /// <param name="y">Y coordinate.</param>
    /// <param name="width">Width.</param>
    /// <param name="height">Height.</param>
    /// <param name="visible">Is the control visible.</param>
    /// <param name="style">Style (or style name. default style name is "scrollView").</param>
    public GLUScrollView(GLUObject parent, string name, GLUNumber x, GLUNumber y, GLUNumber width, GLUNumber height, bool visible, GLUStyle style)
        : base(parent, name, x, y, width, height, visible, (style == null) ? (GLUStyle)"scrollView" : style)
    {
        // The base constructor has already applied the style. Refresh then computes the scroll
        // area, bars and viewport before UpdateLayers runs again.
        acceptsChildren = true;
        Refresh();

        // Update the layers
        // Additional call because this control has already updated its layers in its constructor
        UpdateLayers(0);
    }

    /// <summary>
    /// Applies the style to the control.
    /// </summary>
    public override void ApplyStyle()
    {
        base.ApplyStyle();
        if (style is GLUScrollViewStyle)
        {
            GLUScrollViewStyle scrollViewStyle = style as GLUScrollViewStyle;
            // Backing fields are written directly so each assignment does not start its own
            // Refresh. UpdateViewport and Setup run once after all of them.
            _showHorScrollBar = scrollViewStyle.showHorScrollBar;
            _showVertScrollBar = scrollViewStyle.showVertScrollBar;
            _horScrollbarOffset = scrollViewStyle.horScrollBarOffset;
            _vertScrollbarOffset = scrollViewStyle.vertScrollBarOffset;
            _useSharedRenderTexture = scrollViewStyle.useSharedRenderTexture;
            // Reading horScrollBar and vertScrollBar here can create the bars lazily from this
            // same style before their styles are replaced.
            horScrollBar.style = scrollViewStyle.horScrollBarStyle.style;
            vertScrollBar.style = scrollViewStyle.vertScrollBarStyle.style;
            UpdateViewport();
            Setup();
        }
    }

    /// <summary>
    /// Fills the style with the control's current settings.
    /// </summary>
    /// <param name="style">Style to fill.</param>
    /// <param name="sheet">Style sheet.</param>
    public override void FillStyleContent(GLUStyle style, GLUStyleSheet sheet)
    {
        base.FillStyleContent(style, sheet);
        if (style is GLUScrollViewStyle)
        {
            GLUScrollViewStyle scrollViewStyle = style as GLUScrollViewStyle;
            // The sub-styles are named after this style plus _horScrollBar or _vertScrollBar. The
            // bars' current height and width are copied into them so a rebuilt style reproduces
            // the current layout.
            GLUHScrollBarStyle horStyle = horScrollBar.GetStyle(sheet, style.name + "_horScrollBar") as GLUHScrollBarStyle;
            horStyle.height = horScrollBar.height;
            GLUVScrollBarStyle vertStyle = vertScrollBar.GetStyle(sheet, style.name + "_vertScrollBar") as GLUVScrollBarStyle;
            vertStyle.width = vertScrollBar.width;
            scrollViewStyle.horScrollBarStyle = (GLUStyleLink)(GLUStyle)horStyle;
            scrollViewStyle.vertScrollBarStyle = (GLUStyleLink)(GLUStyle)vertStyle;
            scrollViewStyle.useSharedRenderTexture = useSharedRenderTexture;
            scrollViewStyle.showHorScrollBar = showHorScrollBar;
            scrollViewStyle.showVertScrollBar = showVertScrollBar;
            scrollViewStyle.vertScrollBarOffset = vertScrollbarOffset;
            scrollViewStyle.horScrollBarOffset = horScrollbarOffset;
        }
    }

    /// <summary>
    /// Gets the current style or creates a new one in the sheet.
    /// </summary>
    /// <param name="sheet">Style sheet.</param>
    /// <param name="name">Name of a new style.</param>
    public override GLUStyle GetStyle(GLUStyleSheet sheet, string name)
    {
        // The current style is reused when CheckObject confirms it matches this control. Otherwise
        // a new style is filled from the current settings and added to the sheet.
        if (style is GLUScrollViewStyle)
            if ((style as GLUScrollViewStyle).CheckObject(this, true))
                return style;

        GLUScrollViewStyle newStyle = new GLUScrollViewStyle();
        newStyle.name = name;
        FillStyleContent(newStyle, sheet);
        sheet.AddStyle(newStyle);
        return newStyle;
    }

    /// <summary>
    /// Update viewport material.
    /// </summary>
    protected void UpdateViewPortMaterial()
    {
        // The material is created once from the terminal's viewport material template. Every call
        // wraps the current renderTexture in a new GLUTexture, so the mesh picks up a replaced or
        // resized texture.
        if (viewportMesh.material == null)
            viewportMesh.material = new GLUMaterial(GLU.terminal.viewportMeshMaterial);

        viewportMesh.material.mainTexture = new GLUTexture(renderTexture);
    }

    /// <summary>
    /// UpdateLayout the given width and heigth.
    /// </summary>
    /// <param name="width">Width.</param>
    /// <param name="heigth">Height.</param>
    protected void UpdateRenderTexture(int width, int heigth)
    {
        // GetRenderTexture already stores the texture in renderTexture; assigning it again here
        // makes no difference. The material is then rebound and the visible rectangle recomputed.
        renderTexture = GetRenderTexture(width, (int)height);
        UpdateViewPortMaterial();
        PrepareIntersectValues();
    }

    /// <summary>
    /// UpdateLayout scrollbars, viewport and more.
    /// </summary>
    protected override void UpdateLayout()
    {
        base.UpdateLayout();
        // Runs after the base layout so the viewport mesh uses the sizes the base layout just
        // produced.
        UpdateViewport();
    }

    /// <summary>
    /// UpdateLayout the viewport.
    /// </summary>
    protected void UpdateViewport()
    {
        // The mesh is reused and cleared rather than replaced once it exists.
        if (viewportMesh != null)
            viewportMesh.Clear();
        else viewportMesh = new GLUMesh(new UnityEngine.Mesh(), new GLUMaterial(GLU.terminal.viewportMeshMaterial));

        // The texture is rebuilt when it is missing or differs from the viewport in size.
        // GetRenderTexture only grows it, so after a shrink the texture can stay larger than the
        // viewport.
        if (renderTexture == null)
        {
            UpdateRenderTexture(_viewport.width, _viewport.height);
            PrepareIntersectValues();
        }
        else if (renderTexture.width != _viewport.width || renderTexture.height != _viewport.height)
        {
            UpdateRenderTexture(_viewport.width, _viewport.height);
            PrepareIntersectValues();
        }

        // The two texture-scale arguments are the fraction of the texture the viewport uses.
        // Example: viewport 100x50 on a 128x64 texture gives 0.78125 across and starts at 1 -
        // 0.78125 = 0.21875 on the vertical axis.
        GLU.BoxMesh(
            viewportMesh,
            0, 0,
            _viewport.width,
            _viewport.height,
            (float)_viewport.width / (float)renderTexture.width,
            1f,
            0,
            1 - (float)_viewport.height / (float)renderTexture.height,
            GLURotation.ccw180);
        viewportMesh.Generate();

        if (OnViewportSizeChanged != null && GLU.terminal.enableEvents)
            OnViewportSizeChanged.Invoke(this);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="GLUScrollView"/> class.
    /// Do not use this constructor unless you know what you are doing.
    /// Acceptable for serialization purposes.
    /// </summary>
    public GLUScrollView()
    {
        // Unlike the full constructor, this runs no Refresh or layer update. Parse and Initialize
        // are expected to complete the setup.
        acceptsChildren = true;
    }

    /// <summary>
    /// UpdateLayout scoll bars.
    /// </summary>
    protected virtual void UpdateScrollBars()
    {
        // Visual updates on both bars stay off while their geometry changes, so each bar refreshes
        // only once, at the end.
        horScrollBar.disableVisualUpdates = true;
        vertScrollBar.disableVisualUpdates = true;

        RecalculateScrollArea();

        // Identify visibility
        bool horVisible = showHorScrollBar && _viewport.width < scrollAreaBounds.width;
        bool vertVisible = showVertScrollBar && _viewport.height < scrollAreaBounds.height;

        // If visibility differes from requested
        while (horVisible != horScrollBar.visible ||
                vertVisible != vertScrollBar.visible)
        {
            horScrollBar.visible = horVisible;
            vertScrollBar.visible = vertVisible;

            UpdateLayout();

            // Identify visibility again
            horVisible = showHorScrollBar && _viewport.width < scrollAreaBounds.width;
            vertVisible = showVertScrollBar && _viewport.height < scrollAreaBounds.height;
        }

        // The horizontal bar spans the bottom edge, stopping short of the vertical bar only when
        // that bar is actually visible.
        horScrollBar.x = new GLUNumber(0);
        horScrollBar.y = new GLUNumber(clientHeight - (int)horScrollBar.height);
        horScrollBar.width = new GLUNumber(clientWidth - (vertVisible ? (int)vertScrollBar.width : 0));

        horScrollBar.disableVisualUpdates = false;
        horScrollBar.Refresh();

        // The vertical bar sits against the right edge and stops short of the horizontal bar only
        // when that bar is visible.
        vertScrollBar.x = new GLUNumber(clientWidth - (int)vertScrollBar.width);
        vertScrollBar.y = new GLUNumber(0);
        vertScrollBar.height = new GLUNumber(clientHeight - (horVisible ? (int)horScrollBar.height : 0));

        vertScrollBar.disableVisualUpdates = false;
        vertScrollBar.Refresh();

        // Scrollbars handle viewport offset
        if (horScrollBar.visible)
            horScrollBar.SetPosition(Mathf.Lerp(horScrollBar.minValue, horScrollBar.maxValue, - _viewportOffset.x / (scrollAreaBounds.width - _viewport.width)));
        else if (showHorScrollBar)
            if (!(_viewport.width < scrollAreaBounds.width)) // Required for detection of scrollarea width change
                SetHorScroll(0);
        if (vertScrollBar.visible)
            vertScrollBar.SetPosition(Mathf.Lerp(vertScrollBar.minValue, vertScrollBar.maxValue, - _viewportOffset.y / (scrollAreaBounds.height - _viewport.height)));
        else if (showVertScrollBar)
            if (!(_viewport.height < scrollAreaBounds.height))   // Required for detection of scrollarea height change
                SetVertScroll(0);
    }

    /// <summary>
    /// Refreshs the scroll view.
    /// </summary>
    protected virtual void RefreshScrollView()
    {
    }

    /// <summary>
    /// UpdateLayout scroll bars and viewport visually.
    /// </summary>
    public void UpdateInternalControls()
    {
        // The order matters: bar visibility decides the viewport size, and UpdateViewport sizes
        // the texture and mesh from that size.
        UpdateScrollBars();
        UpdateViewport();
        NeedRepaint();
    }

    /// <summary>
    /// Refreshs the layered control.
    /// </summary>
    protected override void RefreshLayeredControl()
    {
        base.RefreshLayeredControl();

        // The area is recalculated here and again inside UpdateScrollBars; both use the same
        // visible scroll children.
        RecalculateScrollArea();
        UpdateInternalControls();
        RefreshScrollView();
    }

    /// <summary>
    /// Recalculates scrollable area.
    /// </summary>
    protected virtual void RecalculateScrollArea()
    {
        // Starts from an empty rectangle each time, so hidden or removed children stop counting.
        _scrollAreaBounds = new GLURect(0, 0, 0, 0);

        bool firstMinX = true;
        bool firstMinY = true;
        int maxX = 0;
        int maxY = 0;
        foreach (GLUControl c in scrollChildren)
            if (c.visible)
                c.UpdateBounds(
                    ref _scrollAreaBounds, null, null,
                    null, null,
                    ref firstMinX, ref firstMinY,
                    ref maxX, ref maxY);

        // Width and height are raised to the reported maxima when those are larger.
        if (maxX > scrollAreaBounds.width)
            _scrollAreaBounds.width = maxX;
        if (maxY > scrollAreaBounds.height)
            _scrollAreaBounds.height = maxY;

        // The origin is pinned to 0,0, so scroll positions are always measured from the content
        // origin.
        _scrollAreaBounds.xMin = 0;
        _scrollAreaBounds.yMin = 0;
    }

    /// <summary>
    /// Update scrollable area with new child.
    /// </summary>
    /// <param name="newChild">Child.</param>
    protected virtual void UpdateScrollArea(GLUControl newChild)
    {
        // Grows the area by one child without rescanning the others; it never shrinks. Example:
        // area xMax 200 with a child at x 150 and width 100 becomes xMax 250. Hidden children are
        // ignored.
        if (newChild.visible)
        {
            if ((int)newChild.x < scrollAreaBounds.xMin)
                _scrollAreaBounds.xMin = (int)newChild.x;
            if (newChild.x + newChild.width > scrollAreaBounds.xMax)
                _scrollAreaBounds.xMax = newChild.x + newChild.width;

            if ((int)newChild.y < scrollAreaBounds.yMin)
                _scrollAreaBounds.yMin = (int)newChild.y;
            if (newChild.y + newChild.height > scrollAreaBounds.yMax)
                _scrollAreaBounds.yMax = newChild.y + newChild.height;
        }
    }

    /// <summary>
    /// Add the scroll child.
    /// </summary>
    /// <returns>The scroll child.</returns>
    /// <param name="child">Child.</param>
    public virtual GLUControl AddScrollChild(GLUControl child)
    {
        // Adds a child that is not internal, so it is included in serialization and child lookups.
        return AddScrollChild(child, false);
    }

    /// <summary>
    /// Add the scroll child.
    /// </summary>
    /// <returns>The scroll child.</returns>
    /// <param name="child">Child.</param>
    /// <param name="internalChild">Internal child.</param>
    public virtual GLUControl AddScrollChild(GLUControl child, bool internalChild)
    {
        // Backup previous scrollbars visibility
        bool horVisible = scrollAreaBounds.width > _viewport.width;
        bool vertVisible = scrollAreaBounds.height > _viewport.height;

        // A negative tab order means unset; the child gets the current count, placing it after the
        // existing scroll children.
        if (child.tabOrder < 0)
        {
            child.tabOrder = scrollChildren.Count;
        }
        child.scrollChild = true;
        scrollChildren.Add(child);

        // Update scroll area
        UpdateScrollArea(child);

        // If added by constructor
        child.internalChild = internalChild;
        child.parent = this;

        // When neither bar's need changed, only Reorder runs and the viewport keeps its current
        // size and texture.
        if (horVisible != scrollAreaBounds.width > _viewport.width ||
                vertVisible != scrollAreaBounds.height > _viewport.height)
            UpdateInternalControls();
        Reorder();

        return child;
    }

    /// <summary>
    /// Updates the child controls.
    /// </summary>
    public override void UpdateInternals()
    {
        base.UpdateInternals();

        viewportBounds.x = 0;
        viewportBounds.y = 0;
        // Reading vertScrollBar may create the bar, so the null check only matters when creation
        // failed. Example: client width 200, visible bar 16 wide, offset 2 gives a viewport 182
        // wide.
        viewportBounds.width = _viewport.width = clientWidth - ((vertScrollBar != null && vertScrollBar.visible) ? vertScrollBar.width + horScrollbarOffset : 0);
        viewportBounds.height = _viewport.height = clientHeight - ((horScrollBar != null && horScrollBar.visible) ? horScrollBar.height + vertScrollbarOffset : 0);
    }

    /// <summary>
    /// Used for only visible children detection.
    /// </summary>
    protected void PrepareIntersectValues()
    {
        // Converts the offset into the visible rectangle in content coordinates. Example at scale
        // 1: offset (-50,-30) on a 100x80 viewport gives x 50..150 and y 30..110. At scale 2 the
        // same offset gives x 50..100 and y 70..110.
        vbXMin = (int)(-viewportOffset.x);
        vbXMax = (int)(vbXMin + _viewport.width / _viewportScale);
        vbYMin = (int)(-(viewportOffset.y + _viewport.height * (1.0f / _viewportScale - 1.0f)));
        vbYMax = (int)(vbYMin + _viewport.height / _viewportScale);
    }

    /// <summary>
    /// Default way of viewport rendering.
    /// </summary>
    /// <param name="scale">object's scale.</param>
    public virtual void DefaultDrawViewport(Vector3 scale)
    {
        RenderTexture backupRenderTexture;

        // Children are re-rendered into the texture only when marked dirty; otherwise the last
        // rendered texture is shown again.
        if (needViewPortRepaint)
        {
            GL.PushMatrix();
            // The active render target and GL matrix are saved and restored at the end so drawing
            // to the screen continues unaffected.
            backupRenderTexture = RenderTexture.active;
            if (renderTexture == null)
                renderTexture = GetRenderTexture(viewport.width, viewport.height);
            RenderTexture.active = renderTexture;
            // Pixel coordinates cover the whole texture, which can be larger than the viewport. It
            // is cleared to transparent so areas without content show whatever lies behind.
            GL.LoadPixelMatrix(0, renderTexture.width, 0, renderTexture.height);
            GL.Clear(true, true, new Color(0, 0, 0, 0));

            scrollChildrenOffset.x = Mathf.Round(viewportOffset.x);
            // The pixel matrix has its origin at the bottom, so the vertical position is measured
            // down from the texture height. Rounding keeps children on whole pixels.
            scrollChildrenOffset.y = Mathf.Round(renderTexture.height - viewportOffset.y);
            PrepareIntersectValues();

            foreach (GLUControl c in scrollChildren)
            {
                // Children that are hiding but still mid-transition are drawn. Only those
                // intersecting the visible rectangle are drawn at all.
                if (c.visible || c.hideTransitionInProgress)
                    if (c.Intersects(vbXMin, vbYMin, vbXMax, vbYMax))
                        // Draw all of children
                        c.Draw(
                            scrollChildrenOffset,
                            Vector3.one * _viewportScale,
                            vbXMin, vbYMin, vbXMax, vbYMax);
            }

            // Popups are drawn after all scroll children, so they end up on top in the texture.
            foreach (GLUControl c in _popupControls)
            {
                c.DrawPopped();
            }

            RenderTexture.active = backupRenderTexture;
            GL.PopMatrix();
            needViewPortRepaint = false;
        }

        // Draw the viewport
        if (viewportMesh.material == null)
            UpdateRenderTexture(_viewport.width, _viewport.height);

        if (!enabled)
        {
            // colorMultiplier is static, so it is swapped only for this draw and restored
            // immediately, leaving other meshes unaffected.
            GLUColorOperand tmpColorOp = GLUMesh.colorMultiplier;
            GLUMesh.colorMultiplier = disabledColorMultiplier;
            viewportMesh.Draw(new Vector2(_viewport.x, _viewport.y), scale);
            GLUMesh.colorMultiplier = tmpColorOp;
        }
        else viewportMesh.Draw(new Vector2(_viewport.x, _viewport.y), scale);
    }

    /// <summary>
    /// Background layers are drawn first when showBackground is set. The viewport then takes its
    /// screen position and is drawn, followed by the regular children (the bars) on top. While
    /// disabled, the disabled color multiplier covers both the viewport and the regular children.
    /// </summary>
    public override void DefaultDraw(Vector3 offset, Vector3 scale)
    {
        if (showBackground) DrawLayers(offset + drawOffset + localDrawOffset, localDrawRotation, new Vector3(localDrawScale.x * scale.x, localDrawScale.y * scale.y, localDrawScale.z * scale.z));

        _viewport.x = (int)(offset.x + clientOffset.x);
        _viewport.y = (int)(offset.y - clientOffset.y);

        if (!enabled)
        {
            GLUColorOperand tmpColorOp = GLUMesh.colorMultiplier;
            GLUMesh.colorMultiplier = disabledColorMultiplier;
            // A zero-sized viewport skips viewport drawing entirely; the regular children are
            // still drawn.
            if (_viewport.width > 0 && _viewport.height > 0)
                if (OnDrawViewport != null)
                    OnDrawViewport(this, offset, scale);
                else DefaultDrawViewport(scale);
            DrawChildren(offset + clientDrawOffset, scale);
            GLUMesh.colorMultiplier = tmpColorOp;
        }
        else
        {
            if (_viewport.width > 0 && _viewport.height > 0)
                if (OnDrawViewport != null)
                    OnDrawViewport(this, offset, scale);
                else DefaultDrawViewport(scale);
            DrawChildren(offset + clientDrawOffset, scale);
        }

        // The selection outline is drawn only in the editor, outside play mode.
        if (!Application.isPlaying && selected)
            DrawSelectedMesh(offset, scale);
    }

    /// <summary>
    /// Follows the same sequence as the overload without bounds, including the viewport position
    /// update and the disabled color swap.
    /// </summary>
    public override void DefaultDraw(Vector3 offset, Vector3 scale, int minX, int minY, int maxX, int maxY)
    {
        if (showBackground) DrawLayers(offset + drawOffset + localDrawOffset, localDrawRotation, new Vector3(localDrawScale.x * scale.x, localDrawScale.y * scale.y, localDrawScale.z * scale.z));

        _viewport.x = (int)(offset.x + clientOffset.x);
        _viewport.y = (int)(offset.y - clientOffset.y);

        if (!enabled)
        {
            GLUColorOperand tmpColorOp = GLUMesh.colorMultiplier;
            GLUMesh.colorMultiplier = disabledColorMultiplier;
            if (_viewport.width > 0 && _viewport.height > 0)
                if (OnDrawViewport != null)
                    OnDrawViewport(this, offset, scale);
                else DefaultDrawViewport(scale);
            DrawChildren(offset + clientDrawOffset, scale);
            GLUMesh.colorMultiplier = tmpColorOp;
        }
        else
        {
            if (_viewport.width > 0 && _viewport.height > 0)
                if (OnDrawViewport != null)
                    OnDrawViewport(this, offset, scale);
                else DefaultDrawViewport(scale);
            DrawChildren(offset + clientDrawOffset, scale);
        }

        if (!Application.isPlaying && selected)
            DrawSelectedMesh(offset, scale);
    }

    public override GLUControl ChildByCoord(Vector3 coord, bool enabledOnly)
    {
        // Regular children, including the bars, are tested first. A hit on one of them wins over
        // anything inside the viewport.
        GLUControl resultControl = base.ChildByCoord(coord, enabledOnly);

        Vector3 viewportCoord = coord - clientOffset;

        if (resultControl != null && resultControl != this)
            return resultControl;
        else
        {
            // Translate viewport coord into inner coord
            if (viewportBounds.Contains(viewportCoord))
            {
                // Converts from client to content coordinates. Example at scale 1 with offset
                // (-50,-30): point (10,20) becomes (60,50).
                viewportCoord.x = viewportCoord.x / _viewportScale - viewportOffset.x;
                viewportCoord.y = (viewportCoord.y -_viewport.height * (1f - _viewportScale)) / _viewportScale - viewportOffset.y;
                Vector3 cursorPos;

                // Popups are tested against the terminal's cursor position, converted for each
                // popup, rather than against coord.
                foreach (GLUControl c in popupControls)
                    if (c.visible && !(c.enabled == false && enabledOnly == true))
                    {
                        cursorPos = c.WorldToParent(GLU.terminal.input.cursorPosition);
                        if (c.Contains(cursorPos))
                            return c.ChildByCoord(cursorPos, enabledOnly);
                    }

                if (scrollChildren != null)
                    for (int i = scrollChildren.Count - 1; i >= 0; i--)
                    {
                        resultControl = scrollChildren[i];
                        if (resultControl.visible &&
                            !(resultControl.enabled == false && enabledOnly == true))
                            if (resultControl.Contains(viewportCoord))
                            {
                                return resultControl.ChildByCoord(viewportCoord, enabledOnly);
                            }
                    }
            }

            // A miss inside this control returns the control itself, unless it is
            // input-transparent.
            if (inputTransparent) return null;
            else return this;
        }
    }

    /// <summary>
    /// Horizontale scroll event.
    /// </summary>
    /// <param name="sender">Sender.</param>
    private void HorScrollBarChanged(GLUControl sender)
    {
        // Maps the bar position to a pixel offset. Example: area 0..300, viewport 100, fraction
        // 0.5 gives -round(lerp(0, 200, 0.5)) = -100. Content that fits always gives 0.
        if (scrollAreaBounds.width > _viewport.width)
            _viewportOffset.x = -Mathf.RoundToInt(Mathf.Lerp(
                scrollAreaBounds.xMin,
                scrollAreaBounds.xMax - _viewport.width,
                horScrollBar.scrollBarPosition / (horScrollBar.maxValue - horScrollBar.minValue)));
        else _viewportOffset.x = 0;

        NeedRepaint();
    }

    /// <summary>
    /// Vertical scroll event.
    /// </summary>
    /// <param name="sender">Sender.</param>
    private void VertScrollBarChanged(GLUControl sender)
    {
        if (scrollAreaBounds.height > _viewport.height)
            _viewportOffset.y = -Mathf.RoundToInt(Mathf.Lerp(
                scrollAreaBounds.yMin,
                scrollAreaBounds.yMax - _viewport.height,
                vertScrollBar.scrollBarPosition / (vertScrollBar.maxValue - vertScrollBar.minValue)));
        else _viewportOffset.y = 0;

        NeedRepaint();
    }

    /// <summary>
    /// Scroll the viewport by specified amount.
    /// </summary>
    /// <param name="x">X scroll ammount.</param>
    /// <param name="y"> Y scroll ammount.</param>
    public void ScrollBy(float x, float y)
    {
        // Only bar positions are written here. The offset moves through the bars' OnChange
        // handlers subscribed when the bars were assigned. Example: 20 pixels with bar range 1,
        // area 300 and viewport 100 adds 0.1, clamped to the bar range.
        if (horScrollBar != null)
        {
            if (scrollAreaBounds.width > _viewport.width)
                horScrollBar.scrollBarPosition =
                    Mathf.Clamp(
                        horScrollBar.scrollBarPosition +
                            (horScrollBar.maxValue - horScrollBar.minValue) * x /
                            (scrollAreaBounds.width - _viewport.width),
                        horScrollBar.minValue,
                        horScrollBar.maxValue);
        }
        if (vertScrollBar != null)
        {
            // Content that fits vertically makes the vertical part of the scroll a no-op.
            if (scrollAreaBounds.height > _viewport.height)
            {
                vertScrollBar.scrollBarPosition =
                    Mathf.Clamp(
                        vertScrollBar.scrollBarPosition +
                            (vertScrollBar.maxValue - vertScrollBar.minValue) * y /
                            (scrollAreaBounds.height - _viewport.height),
                        vertScrollBar.minValue,
                        vertScrollBar.maxValue);
            }
        }
    }

    /// <summary>
    /// Scroll the viewport to specified scroll amount.
    /// </summary>
    /// <param name="x">X scroll amount.</param>
    /// <param name="y">Y scroll amount.</param>
    public virtual void SetScroll(float x, float y)
    {
        // Both axes take absolute pixel positions from the content origin.
        SetHorScroll(x);
        SetVertScroll(y);
    }

    /// <summary>
    /// Scroll the viewport to specified y amount.
    /// </summary>
    /// <param name="y">Y scroll amount.</param>
    public virtual void SetVertScroll(float y)
    {
        // Converts a pixel position to bar units. Example: y 100, area height 500, viewport 100,
        // bar range 1 gives 0.25. Negative or excessive values are clamped, and content that fits
        // resets the bar to its minimum.
        if (vertScrollBar != null)
            if (scrollAreaBounds.height > _viewport.height)
            {
                vertScrollBar.scrollBarPosition =
                    Mathf.Clamp(
                        (vertScrollBar.maxValue - vertScrollBar.minValue) * y /
                            (scrollAreaBounds.height - _viewport.height),
                        vertScrollBar.minValue,
                        vertScrollBar.maxValue);
            }
            else vertScrollBar.scrollBarPosition = vertScrollBar.minValue;
    }

    /// <summary>
    /// Scroll the viewport to specified x amount.
    /// </summary>
    /// <param name="x">X scroll amount.</param>
    public virtual void SetHorScroll(float x)
    {
        // Horizontal counterpart of SetVertScroll, with the same clamping and the same reset when
        // the content fits.
        if (horScrollBar != null)
            if (scrollAreaBounds.width > _viewport.width)
            {
                horScrollBar.scrollBarPosition =
                    Mathf.Clamp(
                        (horScrollBar.maxValue - horScrollBar.minValue) * x /
                            (scrollAreaBounds.width - _viewport.width),
                        horScrollBar.minValue,
                        horScrollBar.maxValue);
            }
            else horScrollBar.scrollBarPosition = horScrollBar.minValue;
    }

    /// <summary>
    /// Does the give control belongs to the control's line of hierarchy.
    /// Suitable for scroll children.
    /// </summary>
    /// <returns><c>true</c>, if child was found, <c>false</c> otherwise.</returns>
    /// <param name="child">Child.</param>
    public override bool HasChild(GLUControl child)
    {
        // Regular children are checked before scroll children.
        bool childFound = base.HasChild(child);

        if (childFound) return childFound;

        return HasScrollChild(child);
    }

    public virtual bool HasScrollChild(GLUControl child)
    {
        bool childFound = false;

        // Direct scroll children are matched first; otherwise each one's subtree is searched. A
        // null list gives false.
        if (scrollChildren != null)
            if (scrollChildren.Contains(child))
                childFound = true;
            else
                foreach (GLUControl c in scrollChildren)
                {
                    childFound = c.HasChild(child);
                    if (childFound) return childFound;
                }

        return childFound;
    }

    /// <summary>
    /// Used for removing child controls.
    /// Never delete child controls by removing them from children array directly.
    /// The scroll area of scroll view will become incorrect and size of viewport as well.
    /// </summary>
    /// <param name="child">Child.</param>
    public virtual void RemoveScrollChild(GLUControl child)
    {
        // Remove original
        scrollChildren.Remove(child);

        // Update bars because viewport size (scroll position) does not reset inside of UpdateScrollBar
        // If scrolled position is not 0, GLUScrollbar will not reupdate trackPosition.
        UpdateInternalControls();

        // Because bars do not reset the scroll position, we will reset it here
        CorrectHorViewportOffset();
        CorrectVertViewportOffset();
    }

    /// <summary>
    /// Forwards the toggle to every scroll child, since base only reaches the regular children.
    /// </summary>
    public override void ToggleVisualUpdates(bool visible)
    {
        base.ToggleVisualUpdates(visible);
        if (scrollChildren != null)
            foreach (GLUControl c in scrollChildren)
                c.ToggleVisualUpdates(visible);
    }

    public override void PrepareSerialization()
    {
        base.PrepareSerialization();
        // Scroll children are prepared too, because SerializeToNode writes them itself.
        foreach (GLUControl c in scrollChildren)
            c.PrepareSerialization();
    }

    public override void PrepareDeserialization()
    {
        base.PrepareDeserialization();
        if (scrollChildren != null)
            foreach (GLUControl c in scrollChildren)
                c.PrepareDeserialization();
    }

    public override void Initialize()
    {
        base.Initialize();
        if (scrollChildren != null)
            foreach (GLUControl c in scrollChildren)
            {
                // The parent is assigned with visual updates off, then restored before Initialize.
                // Children created by Parse get their parent and scrollChild flag here.
                c.disableVisualUpdates = true;
                c.parent = this;
                c.disableVisualUpdates = false;

                c.Initialize();
                c.scrollChild = true;
            }
    }

    public override void SetParent(GLUObject parent)
    {
        // Scroll children are re-parented to this control after this control's own parent changes.
        base.SetParent(parent);
        if (scrollChildren != null)
            foreach (GLUControl c in scrollChildren)
                c.SetParent(this);
    }

    public override void UnFocus(GLUControl sender, GLUControl focused, bool internalCall)
    {
        base.UnFocus(sender, focused, internalCall);
        // Restores the normal cursor so a drag cursor does not persist once focus leaves.
        GLU.terminal.cursor = GLUCursorType.normal;
    }

    protected void StartDragScrollMode()
    {
        // Drag-scrolling starts only when the cursor is over the viewport. The flag is shared with
        // the terminal through dragControlMoving.
        Vector3 localCursorCoord = WorldToParent(GLU.terminal.input.cursorPosition) - clientOffset;
        dragMode = viewportBounds.Contains(localCursorCoord);
        GLU.terminal.dragControlMoving = dragMode;
    }

    public override void Drag(Vector3 mp, bool internalCall)
    {
        // Drag-scrolling works only in play mode.
        if (!Application.isPlaying) return;

        if (dragMode)
        {
            GLU.terminal.cursor = GLUCursorType.drag;
            // The cursor delta is divided by the scale so content follows the cursor. Example: a
            // 6-pixel move at scale 2 shifts the offset by 3. Each assignment clamps the offset
            // and moves the bars.
            viewportOffset += GLU.terminal.input.positionDelta / _viewportScale;
            // Truncation to whole pixels goes through the property as well, so it is clamped
            // again.
            viewportOffset = new Vector3((int)viewportOffset.x, (int)viewportOffset.y);

            if (OnDrag != null)
            {
                OnDrag(this, mp);
            }
        }
        else base.Drag(mp, internalCall);
    }

    public override void StartDrag(Vector3 mp, bool internalCall)
    {
        // Only a left-button press in play mode can start drag-scrolling; other drags do nothing
        // here.
        if (!Application.isPlaying || !GLU.terminal.input.leftButtonDown) return;

        StartDragScrollMode();
    }

    public override void EndDrag(GLUControl target, bool internalCall)
    {
        // Ends drag-scrolling and clears the terminal's flag; other drags go to the base handler.
        if (dragMode)
        {
            GLU.terminal.dragControlMoving = dragMode = false;
            GLU.terminal.cursor = GLUCursorType.normal;
        }
        else base.EndDrag(target, internalCall);
    }

    #region Parenting
    /// <summary>
    /// Both overloads pass this control rather than the child to the base. Any repaint request from
    /// a descendant therefore marks this control dirty and forces the texture to be redrawn.
    /// </summary>
    public override void NeedRepaint(GLUObject child)
    {
        base.NeedRepaint(this);
        needViewPortRepaint = true;
    }

    public override void NeedRepaint()
    {
        base.NeedRepaint(this);
        needViewPortRepaint = true;
    }
    #endregion

    public override void Setup()
    {
        base.Setup();
        // Setup is forwarded to every scroll child after the base has set up the regular children.
        if (scrollChildren != null)
            foreach (GLUControl c in scrollChildren)
                c.Setup();
    }

    /// <summary>
    /// Clears the scroll children without special protocol for controls. Example: modal dialogs.
    /// </summary>
    public virtual void ClearScrollChildren()
    {
        // Should be done clockwise because of scrollbar controls
        for (int i = 0; i < scrollChildren.Count; i++)
        {
            Destroy(scrollChildren[i]);
            scrollChildren[i] = null;
        }

        scrollChildren.Clear();
        NullList(scrollChildrenOrderList);

        UpdateLayout();

        UpdateInternalControls();
    }

    /// <summary>
    /// Destroy this instance.
    /// </summary>
    protected override void Destroy()
    {
        // Setting the bars to null removes them as regular children through the property setters.
        horScrollBar = null;
        vertScrollBar = null;

        // ClearScrollChildren iterates scrollChildren, so it must run before that list is set to
        // null.
        ClearScrollChildren();

        GLUMesh.Destroy(viewportMesh, true);
        scrollChildren = null;
        viewportMesh = null;

        // In shared mode this destroys and clears the static texture used by every instance that
        // shares it.
        UnityEngine.Object.Destroy(renderTexture);
        renderTexture = null;

        base.Destroy();
    }

    /// <summary>
    /// Reorders the control within the parent.
    /// </summary>
    public override void Reorder()
    {
        // The tab-order list is rebuilt from scratch, so FocusNextChild sees any tab-order change
        // after the next Reorder.
        scrollChildrenOrderList.Clear();
        scrollChildrenOrderList.AddRange(scrollChildren);
        scrollChildrenOrderList.Sort(GLUControl.CompareByTabOrder);
        base.Reorder();
    }

    public override void ChildChanged(GLUObject child)
    {
        base.ChildChanged(child);

        // Only changes in direct scroll children affect the scroll area.
        if (!(child is GLUControl)) return;
        if (!scrollChildren.Contains(child as GLUControl)) return;

        // Backup previous scrollbars visibility
        bool horVisible = scrollAreaBounds.width > _viewport.width;
        bool vertVisible = scrollAreaBounds.height > _viewport.height;

        // The area is fully recalculated, since a child may have shrunk or become hidden.
        RecalculateScrollArea();

        if (horVisible != scrollAreaBounds.width > _viewport.width ||
                vertVisible != scrollAreaBounds.height > _viewport.height)
            UpdateInternalControls();

        // The offset is clamped again in every case, so content that shrank does not leave the
        // view scrolled past its end.
        CorrectHorViewportOffset();
        CorrectVertViewportOffset();
    }

    public override void WheelRotated(Vector3 mp, float wheelDelta, bool internalCall)
    {
        // The wheel scrolls only when this control or one of its descendants has focus; otherwise
        // it is passed on.
        if (GLU.terminal.focusedControl == this || HasChild(GLU.terminal.focusedControl))
        {
            // Converts the current bar fraction minus the wheel delta into pixels. Example: area
            // 500, viewport 100, fraction 0.25, delta 0.1 gives 400 * 0.15 = 60. A positive delta
            // scrolls up.
            float newPos = (scrollAreaBounds.height - _viewport.height) * 
                (vertScrollBar.scrollBarPosition / (vertScrollBar.maxValue - vertScrollBar.minValue) - wheelDelta);
            SetVertScroll(Mathf.Clamp(
                newPos, 0, scrollAreaBounds.height - _viewport.height));
        }
        else base.WheelRotated(mp, wheelDelta, internalCall);
    }

    public override GLUControl FocusNextChild(GLUControl focused)
    {
        if (focused != null)
        {
            // A control that is not in the list gives -1, so the search starts at the first scroll
            // child.
            int focusedIndex = scrollChildrenOrderList.IndexOf(focused);

            bool visible;
            // Hidden children are skipped; running past the end stops the loop.
            do
            {
                focusedIndex++;

                if (focusedIndex < scrollChildrenOrderList.Count)
                    visible = scrollChildrenOrderList[focusedIndex].visible;
                else visible = true;
            } while (!visible);

            // Past the last visible scroll child, focus moves on through the parent's
            // FocusNextChild. Without a parent control, the method returns null.
            if (focusedIndex < scrollChildrenOrderList.Count)
            {
                scrollChildrenOrderList[focusedIndex].SetFocus();
                return scrollChildrenOrderList[focusedIndex];
            }
            else if(parent is GLUControl) return (parent as GLUControl).FocusNextChild(this);
        }
        else if (parent is GLUControl) return (parent as GLUControl).FocusNextChild(this);

        return null;
    }

    public override void ChildFocused(GLUControl child)
    {
        // The visible rectangle is refreshed first so the check below uses the current offset.
        PrepareIntersectValues();
        GLUControl focused = GLU.terminal.focusedControl;
        if (HasScrollChild(focused))
        {
            Vector3 focusedMin = focused.CoordToParent(this, new Vector3(vbXMin, vbYMin));
            Vector3 focusedMax = focused.CoordToParent(this, new Vector3(vbXMax, vbYMax));

            // Scrolling happens only when the focused control lies entirely outside the visible
            // rectangle.
            if (!focused.Intersects((int)focusedMin.x, (int)focusedMin.y, (int)focusedMax.x, (int)focusedMax.y))
            {
                focusedMin = focused.ParentToParent(this, new Vector3(child.bounds.xMin, child.bounds.yMin));
                focusedMax = focused.ParentToParent(this, new Vector3(child.bounds.xMax, child.bounds.yMax));
                
                // Scrolls just far enough to bring the child's edge in. Example: visible x 0..100
                // and child 150..180 gives SetHorScroll(0 + 180 - 100) = 80, showing 80..180.
                if (vbXMin >= focusedMin.x)
                    SetHorScroll(focusedMin.x);
                else if (vbXMax <= focusedMax.x)
                    SetHorScroll(vbXMin + focusedMax.x - vbXMax);

                if (vbYMin >= focusedMin.y)
                    SetVertScroll(focusedMin.y);
                else if (vbYMax <= focusedMax.y)
                    SetVertScroll(vbYMin + focusedMax.y - vbYMax);
            }
        }

        base.ChildFocused(child);
    }

    public override List<T> GetChildrenOfType<T>()
    {
        List<T> result = new List<T>();
        // Base results come first; then come the non-internal scroll children and their
        // descendants. Internal scroll children and their subtrees are left out.
        result.AddRange(base.GetChildrenOfType<T>());

        foreach (GLUControl c in scrollChildren)
            if (!c.internalChild)
            {
                if (c is T) result.Add(c as T);
                result.AddRange(c.GetChildrenOfType<T>());
            }

        return result;
    }

    public override List<GLUControl> GetChildrenOfType(Type type)
    {
        List<GLUControl> result = new List<GLUControl>();
        result.AddRange(base.GetChildrenOfType(type));

        foreach (GLUControl c in scrollChildren)
            if (!c.internalChild)
            {
                // Same traversal as the generic overload, with the type test done by GLU.IsOfType.
                if (GLU.IsOfType(c.GetType(), type)) result.Add(c);
                result.AddRange(c.GetChildrenOfType(type));
            }

        return result;
    }

    public override GLUControl GetChildByName(string name, bool recursive = false)
    {
        // Regular children are searched first. Each non-internal scroll child's name is compared
        // case-sensitively before its subtree is searched.
        GLUControl child = base.GetChildByName(name, recursive);

        if (child == null)
        {
            foreach (GLUControl c in scrollChildren)
            {
                if (c != null && !c.internalChild)
                {
                    if (c.name == name) return c;
                    GLUControl resultC = c.GetChildByName(name, recursive);
                    if (resultC != null) return resultC;
                }
            }
        }
        return child;
    }

    public override GLUControl GetChildByID(string id, bool recursive = false)
    {
        // Same search order as GetChildByName. A null id throws at id.Equals once scroll children
        // are reached.
        GLUControl child = base.GetChildByID(id, recursive);

        if (child == null)
        {
            foreach (GLUControl c in scrollChildren)
            {
                if (c != null && !c.internalChild)
                {
                    if (id.Equals(c.id)) return c;
                    GLUControl resultC = c.GetChildByID(id, recursive);
                    if (resultC != null) return resultC;
                }
            }
        }
        return child;
    }

    public override IGLUMemberHolder GetObjectByID(string id, bool recursive = false)
    {
        // Nested lookups inside scroll children go through GetChildByID, so only controls are
        // found there.
        IGLUMemberHolder child = base.GetObjectByID(id, recursive);

        if (child == null)
        {
            foreach (GLUControl c in scrollChildren)
            {
                if (c != null && !c.internalChild)
                {
                    if (id.Equals(c.id)) return c;
                    IGLUMemberHolder resultC = c.GetChildByID(id, recursive);
                    if (resultC != null) return resultC;
                }
            }
        }
        return child;
    }

    /// <summary>
    /// Gets the scroll child by name.
    /// </summary>
    /// <returns>The scroll child by name.</returns>
    /// <param name="name">Name.</param>
    public GLUControl GetScrollChildByName(string name)
    {
        // Unlike GetChildByName, this trims and ignores case, checks only direct scroll children
        // and includes internal ones. A null name throws.
        string s = name.Trim().ToUpper();
        return scrollChildren.Find(c => c.name.Trim().ToUpper() == s);
    }

    public override List<GLUControl> GetAllChildren(bool includeInternal = false)
    {
        List<GLUControl> result = new List<GLUControl>();
        // Internal scroll children and their subtrees are left out unless the base includes them
        // for the regular children.
        result.AddRange(base.GetAllChildren(includeInternal));

        foreach (GLUControl c in scrollChildren)
            if (!c.internalChild)
            {
                result.Add(c);
                result.AddRange(c.GetAllChildren(includeInternal));
            }

        return result;
    }

    /// <summary>
    /// If serialized, object will be added to xml document. Used for serialization purposes only.
    /// If the method has been overriden: resulting XmlNode will have new type defined (for proper deserialization) and
    /// ApplyDefinition must be called on every child of this object.
    /// </summary>
    /// <param name="doc"></param>
    /// <returns></returns>
    public override System.Xml.XmlNode SerializeToNode(XmlDocument doc, string nodeName = "")
    {
        // When the current style matches this control, the style carries the bar settings.
        // Otherwise the style is detached during base serialization and the settings are written
        // explicitly below.
        bool copyStyle = true;
        if (style is GLUScrollViewStyle)
            if ((style as GLUScrollViewStyle).CheckObject(this, true))
                copyStyle = false;
        GLUStyle savedStyle = _style;
        if (copyStyle) _style = null;

        XmlNode node = base.SerializeToNode(doc, nodeName);

        if (copyStyle)
        {
            node.AppendChild(horScrollBar.SerializeToNode(doc, "horScrollBar"));
            node.AppendChild(vertScrollBar.SerializeToNode(doc, "vertScrollBar"));

            // Only values that differ from the defaults (true and 2) are written. Parse overrides
            // a field only when the attribute is present, so these round-trip.
            if (!showHorScrollBar)
                node.Attributes.Append(doc.CreateAttribute("showHorScrollBar")).Value = "false";
            if (!showVertScrollBar)
                node.Attributes.Append(doc.CreateAttribute("showVertScrollBar")).Value = "false";
            if (horScrollbarOffset != 2)
                node.Attributes.Append(doc.CreateAttribute("horScrollbarOffset")).Value = horScrollbarOffset.ToString();
            if (vertScrollbarOffset != 2)
                node.Attributes.Append(doc.CreateAttribute("vertScrollbarOffset")).Value = vertScrollbarOffset.ToString();
        }

        // Only non-internal scroll children are written, under a scrollChildren element that is
        // created only when there is at least one.
        if (scrollChildren.Count > 0 && serializeScrollChildren)
        {
            List<GLUControl> serialized = new List<GLUControl>();
            GLUControl c;
            foreach (GLUControl control in scrollChildren)
            {
                c = control;
                if (!c.internalChild)
                    serialized.Add(c);
            }
            if (serialized.Count > 0)
            {
                XmlNode scrollChildrenNode = node.AppendChild(doc.CreateNode(XmlNodeType.Element, "scrollChildren", ""));
                foreach (GLUControl control in serialized)
                {
                    c = control;
                    scrollChildrenNode.AppendChild(c.SerializeToNode(doc));
                }
            }
        }

        // The detached style is put back so serialization leaves the control unchanged.
        _style = savedStyle;
        return node;
    }

    public override void Parse(XmlNode n)
    {
        base.Parse(n);

        XmlNode child = n["horScrollBar"];
        // Assigned through the property setters, so the previous bar is removed and the
        // deserialized one becomes a regular child.
        if (child != null) horScrollBar = GLUHScrollBar.Deserialize(child);

        child = n["vertScrollBar"];
        if (child != null) vertScrollBar = GLUVScrollBar.Deserialize(child);

        XmlAttribute att = n.Attributes["horScrollbarOffset"];
        // Written to backing fields, so no Refresh runs during parsing.
        if (att != null) _horScrollbarOffset = int.Parse(att.Value);

        att = n.Attributes["vertScrollbarOffset"];
        if (att != null) _vertScrollbarOffset = int.Parse(att.Value);

        att = n.Attributes["showHorScrollBar"];
        if (att != null) _showHorScrollBar = bool.Parse(att.Value);

        att = n.Attributes["showVertScrollBar"];
        if (att != null) _showVertScrollBar = bool.Parse(att.Value);

        child = n["scrollChildren"];
        if (child != null)
        {
            string type;
            Type t;

            // Perform iteration control for all children
            foreach(XmlNode childDescr in child)
            {
                object deserializedResult = null;

                // The type comes from the node. A registered custom serializer takes precedence;
                // otherwise a parameterless constructor is used and the node data is loaded into
                // the new object.
                type = GLUDeserializer.GetNodeType(childDescr);
                t = GLU.GetType(type);

                if (t != null)
                {
                    IGLUCustomSerializer customSerializer = GLUCustomSerializerAttribute.GetSerializer(t);
                    if (customSerializer != null)
                    {
                        deserializedResult = customSerializer.Deserialize(childDescr);
                    }
                    else
                    {
                        deserializedResult = GLUDeserializer.InvokeParameterlessConstructor(t);
                        GLUDeserializer.LoadDataFromXMLNode(deserializedResult, childDescr);
                    }
                }

                if (deserializedResult != null)
                {
                    // Appended to the backing list without setting parent or scrollChild;
                    // Initialize sets them later. Nodes whose type cannot be resolved are skipped.
                    _scrollChildren.Add(deserializedResult as GLUControl);
                }
            }
        }
    }


    /// <summary>
    /// Creates a default instance of GLUScrollView.
    /// </summary>
    /// <param name="parent">Parental container.</param>
    /// <param name="name">Name of control.</param>
    /// <param name="x">X position.</param>
    /// <param name="y">Y position.</param>
    public static GLUScrollView CreateDefault(GLUObject parent, string name, GLUNumber x, GLUNumber y)
    {
        // A visible 128x128 control using the "scrollView" style.
        return new GLUScrollView(parent, name, x, y, 128, 128, true, (GLUStyle)(GLUScrollViewStyle)"scrollView");
    }
}
