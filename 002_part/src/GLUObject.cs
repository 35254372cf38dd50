/*
 * Base GUI element that stores position, size, padding, size constraints, alignment and anchors as
 * GLUNumber values that can depend on the parent size, and turns them into pixel offsets and
 * bounds. Property setters call SetX, SetWidth and the other setters. These lead to UpdateLayout,
 * which reads the parent size, resolves padding and constraints, and runs either the auto-size or
 * the anchor layout before clamping and computing offsets. DoRefresh then rebuilds content,
 * requests a repaint and notifies listeners. disableVisualUpdates, refreshInProgress and
 * updateLayoutInProgress stop that chain from re-entering itself. A static id registry, XML save
 * and load, and conversion of coordinates through the parent chain complete the class.
 */
using System;
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.IO;

/*
* A basic GUI element.
*/
public class GLUObject : IGLUAnimateable, IGLUTransformable, IGLUObject, IGLUMemberHolder
{		
    /// <summary>
    /// Created on the first SetSequenceState call and holds at most one state per type key; it
    /// stays null until then.
    /// </summary>
    private Dictionary<System.Type, GLUSequenceState> sequenceStates = null;

    /// <summary>
    /// Not handled by the XmlSerializer, but SerializeToNode writes it with ToString and Parse
    /// reads it back as a string, so a non-string tag is restored as its text.
    /// </summary>
    [GLUInspectableMember(GLUMemberGroup.Data)]
	[XmlIgnore] public object tag = null;

	/// <summary>
	/// Raised by DoRefresh after Changed, and by the pivot and pivotType setters when visual
	/// updates are enabled.
	/// </summary>
	[XmlIgnore] public GLUObjectEvent OnChange = null;

	/// <summary>
	/// Backing field of anchors, which UpdateAnchorsLayout and UpdateAutosizeLayout read to decide
	/// which edges keep their distance when the parent resizes.
	/// </summary>
	private GLUAnchors ag;
	
	[XmlIgnore] protected bool _visible = true;
	
	/// <summary>
	/// Returns null both when the dictionary has not been created yet and when no state was stored
	/// for this type.
	/// </summary>
	public GLUSequenceState GetSequenceState(System.Type type)
    {
		if (sequenceStates == null) return null;
		else if (sequenceStates.ContainsKey(type)) return sequenceStates[type];
		else return null;
	}
	
	/// <summary>
	/// Replaces any state already stored for the type and returns the stored value so a caller can
	/// use it in the same expression.
	/// </summary>
	public GLUSequenceState SetSequenceState(System.Type type, GLUSequenceState value)
	{
		if (sequenceStates == null) sequenceStates = new Dictionary<System.Type, GLUSequenceState>();
		if (sequenceStates.ContainsKey(type)) sequenceStates[type] = value;
		else sequenceStates.Add(type, value);
		return value;
	}
	
	protected GLUVerticalAlignment _verticalAlignment = GLUVerticalAlignment.top;
	[XmlIgnore]	private bool _enabled = true;
	protected GLUHorizontalAlignment _alignment = GLUHorizontalAlignment.left;
			
	[GLUInspectableMember(GLUMemberGroup.Design)]
	[XmlAttribute("id")]
	[GLUEditWith("GLUGUIDEditor")]
	public string id {
		get { return _id; }
		set {
			if (_id!=value) {
				if (objectById.ContainsKey(_id)) if (objectById[_id] == this) objectById.Remove(_id);
				if (!string.IsNullOrEmpty(value)) objectById.Add(value, this);
				_id = value;
			}
		}
	}

	/// <summary>
	/// Looks up the static registry filled by the id setter and returns null when no live object
	/// holds the id.
	/// </summary>
	public static GLUObject GetObjectByID(string id) {
		if (objectById.ContainsKey(id)) return objectById[id] as GLUObject;
		else return null;
	}

	private string _id = "";
	/// <summary>
	/// Margin passed to GenerateSelectedMesh when DrawSelectedMesh builds the selection mesh for
	/// the first time; it is shared by all instances.
	/// </summary>
	public static int selectionMeshOutlineValue = 5;
	[GLUInspectableMember(GLUMemberGroup.Debug)]
	[XmlIgnore] public bool debug = false;
	/// <summary>
	/// Static, so ids are unique across every GLUObject. Destroy frees an entry by assigning an
	/// empty id.
	/// </summary>
	private static Dictionary<string, GLUObject> objectById = new Dictionary<string, GLUObject>();
	/// <summary>
	/// Set by the instance Destroy and checked by the static Destroy, which makes a second destroy
	/// of the same object do nothing.
	/// </summary>
	[XmlIgnore] public bool destroyed = false;
	
	/*
	 * The destructor should not activated manualy.
	 */
	public static void Destroy(GLUObject obj) {
		// An object reached twice (a part that is also a child) is destroyed once.
		if (obj!=null && !obj.destroyed) obj.Destroy();
	}

	/// <summary>
	/// The default is 4 absolute units on each side, and SerializeToNode skips padding that equals
	/// GLUPadding(4), so unsaved padding reloads as this default.
	/// </summary>
	[XmlIgnore] protected GLUPadding _padding = new GLUPadding(new GLUNumber(4, false));
	/// <summary>
	/// Zero constraints are the default, and SerializeToNode writes constraints only when they
	/// differ from GLUConstraints.zero.
	/// </summary>
	[XmlIgnore] protected GLUConstraints _widthConstraints = new GLUConstraints(new GLUNumber(0, false), new GLUNumber(0, false));
	[XmlIgnore] protected GLUConstraints _heightConstraints = new GLUConstraints(new GLUNumber(0, false), new GLUNumber(0, false));
	protected GLUNumber _x = new GLUNumber(0, false);
	[XmlIgnore] protected GLUNumber _y = new GLUNumber(0, false);

	/// <summary>
	/// The four offsets below are recomputed by UpdateInternals. The client variants add the left
	/// and top padding, and the draw variants flip the sign of y.
	/// </summary>
	[XmlIgnore] [GLUInspectableMember(GLUMemberGroup.Debug)] public Vector3 clientOffset = Vector3.zero;
	[XmlIgnore] [GLUInspectableMember(GLUMemberGroup.Debug)] public Vector3 offset = Vector3.zero;
	[XmlIgnore] [GLUInspectableMember(GLUMemberGroup.Debug)] public Vector3 clientDrawOffset = Vector3.zero;
	[XmlIgnore] [GLUInspectableMember(GLUMemberGroup.Debug)] public Vector3 drawOffset = Vector3.zero;
	/// <summary>
	/// Set in UpdateInternals to localBounds shifted by offset. Contains, Intersects and Contained
	/// test against it, and GenerateSelectedMesh sizes from it.
	/// </summary>
	[XmlIgnore] [GLUInspectableMember(GLUMemberGroup.Debug)] public GLURect bounds = new GLURect(0, 0, 0, 0);
	/// <summary>
	/// Last rectangle computed by CalculateBounds or UpdateAutosizeLayout; each of those calls
	/// overwrites it.
	/// </summary>
	[GLUInspectableMember(GLUMemberGroup.Debug)] public GLURect lb;
	
	/// <summary>
	/// Read through acceptsChildren. GetAcceptable walks up the parent chain to the first object
	/// where it is true.
	/// </summary>
	private bool _acceptsChildren = false;

	[XmlIgnore] protected GLUNumber _width = new GLUNumber(0f, false);

	/// <summary>
	/// The three local draw transforms are copied by Assign and written by SerializeToNode only
	/// when they differ from identity (one, zero, identity).
	/// </summary>
	[XmlIgnore] protected Vector3 _localDrawScale = Vector3.one;
	[XmlIgnore] protected Vector3 _localDrawOffset = Vector3.zero;
	[XmlIgnore] protected Quaternion _localDrawRotation = Quaternion.identity;
	
	[XmlIgnore] protected GLUNumber _height = new GLUNumber(0f, false);
	[XmlIgnore] protected bool _autoSize = false;
	protected GLUObject _parent = null;

    /// <summary>
    /// Built lazily by GenerateSelectedMesh and reused afterwards. Later calls clear it instead of
    /// allocating a new mesh.
    /// </summary>
    protected GLUMesh editorSelectedMesh;
    
	/// <summary>
	/// Overwritten by every coordinate conversion method with the point it returns.
	/// </summary>
	[XmlIgnore] protected Vector3 lastMP = Vector3.zero; // last MousePosition
	
	/*
	 * Visual updates of this Object are disabled when this property is true.
	 */
	private bool _disableVisualUpdates = false;
	/// <summary>
	/// While true, DoRefresh only records needToRefresh, Changed does not notify the parent, and
	/// most setters skip their refresh calls. Constructors, DoRefresh and deserialization raise it
	/// temporarily.
	/// </summary>
	[XmlIgnore] [GLUInspectableMember(GLUMemberGroup.Debug)] public bool disableVisualUpdates {
		get { return _disableVisualUpdates; }
		set {
			if (debug) Debug.Log(this+" disableVisualUpdates == "+value);
			_disableVisualUpdates = value;
		}
	}

	/// <summary>
	/// Parent size at the last layout pass; -1 means it is not known yet. The layout methods
	/// compare it with the current parent size to get the growth dw and the ratio kw.
	/// </summary>
	protected int opw = -1, oph = -1;

	/// <summary>
	/// Starts at 1, so the relative computations never divide by zero before UpdateParentSize runs.
	/// </summary>
	[GLUInspectableMember(GLUMemberGroup.Debug)] public int parentWidth = 1, parentHeight = 1; // need for relative layout. parent size
    /// <summary>
    /// Set by Initialize and by each completed DoRefresh.
    /// </summary>
    protected bool initialized = false;
	/// <summary>
	/// Rectangle of this object's own size at the origin, rebuilt by UpdateInternals.
	/// </summary>
	protected GLURect localBounds = GLURect.zero;
    
	[GLUInspectableMember(GLUMemberGroup.Layout)]
    public GLUAnchors anchors
    {
        get { return ag; }
        set { ag = value; }
    }

	/*
	 * Create new GLUObject with follow parameters:
	 * parent -- a parent object or null
	 * x, y, width, height -- bounds of the element (see also GLUNumber)
	 * padding -- elements have internal and external padding
	 * alignment -- a horizontal alignment relative the parent 
	 * (see GLUHorizontalAlignment enumeration values)
	 * verticalAlignment -- a vertical alignment relative the parent 
	 * (see GLUVerticalAlignment enumeration values)
	 */
	public GLUObject(GLUObject parent, GLUNumber x, GLUNumber y, GLUNumber width, GLUNumber height, GLUPadding padding, GLUHorizontalAlignment alignment = GLUHorizontalAlignment.left, GLUVerticalAlignment verticalAlignment = GLUVerticalAlignment.top)
	{
		// Visual updates stay off while the fields are filled, so the setters called below do not
		// refresh a half-built object.
		disableVisualUpdates = true;
		anchors = new GLUAnchors(true, false, true, false);
		_parent = parent;
		// Must run before x and y are resolved, because parentWidth and parentHeight are only
		// correct after it.
		UpdateParentSize();
		// Relative x and y are resolved against the parent, so they start at their share of it.
		_x = x ^ parentWidth;
		_y = y ^ parentHeight;
		_width = width;
		_height = height;
		_alignment = alignment;
		_verticalAlignment = verticalAlignment;
		SetWidthConstraints(GLUConstraints.zero);
		SetHeightConstraints(GLUConstraints.zero);
		SetPadding(padding);
		disableVisualUpdates = false;
	}
	
	/*
	 * Default GLUObject constructor.
	 * x, y, width, height are setted to 0.
	 * padding is setted to zero padding.
	 * Most objects are use default constructor.
	 * After using default constructor
	 * you need to setup bounds and padding manualy.
	 */
	public GLUObject()
	{
		disableVisualUpdates = true;
		anchors = new GLUAnchors(true, false, true, false);
		UpdateParentSize();
		// Passes the default padding back through SetPadding so it is resolved against the parent
		// size just read.
		SetPadding(padding);
		SetWidthConstraints(GLUConstraints.zero);
		SetHeightConstraints(GLUConstraints.zero);
		disableVisualUpdates = false;
	}

	/// <summary>
	/// Merges this object's bounds into the rectangle lb that a container builds while measuring
	/// its children. When rx or ry is true, this child is the first to contribute on that axis: lb
	/// takes its edges directly and the flag is cleared. After that, edges are widened with Min and
	/// Max, so lb 0..50 and a child at 10..80 give 0..80. Centred or middle children do not extend
	/// lb; they only raise mcw or mch to their size. Client-aligned children are skipped unless
	/// auto-sized.
	/// </summary>
	public virtual void UpdateBounds(ref GLURect lb, Nullable<GLUConstraints> widthConstraints, Nullable<GLUConstraints> heightConstraints, Nullable<int> pw, Nullable<int> ph, ref bool rx, ref bool ry, ref int mcw, ref int mch)
	{
		GLUConstraints swc = widthConstraints.HasValue ? widthConstraints.Value : _widthConstraints;
		GLUConstraints shc = heightConstraints.HasValue ? heightConstraints.Value : _heightConstraints;
		GLURect bnds = CalculateBounds(swc, shc);
		if (_alignment != GLUHorizontalAlignment.client || _autoSize) {
			if (_alignment == GLUHorizontalAlignment.center) {
				if (mcw<bnds.width) mcw = bnds.width;
			} else {
					if (rx){
						lb.xMin = bnds.xMin;
						lb.xMax = bnds.xMax;
						rx = false;
					} else {
						lb.xMin = Mathf.Min(lb.xMin, bnds.xMin);
						lb.xMax = Mathf.Max(lb.xMax, bnds.xMax);
					}
			}
		}
		if (_verticalAlignment != GLUVerticalAlignment.client || _autoSize) {
			if (_verticalAlignment == GLUVerticalAlignment.middle) {
				if (mch<bnds.height) mch = bnds.height;
			} else {
					if (ry){
						lb.yMin = bnds.yMin;
						lb.yMax = bnds.yMax;
						ry = false;
					} else {
						lb.yMin = Mathf.Min(lb.yMin, bnds.yMin);
						lb.yMax = Mathf.Max(lb.yMax, bnds.yMax);
					}
			}			
		}
	}

	/// <summary>
	/// The mesh is created on first use, and a material taken from the terminal's image material is
	/// added if none is present. It is drawn at the caller's offset plus this object's drawOffset.
	/// </summary>
	protected virtual void DrawSelectedMesh(Vector3 offset, Vector3 scale) {
		if (editorSelectedMesh == null) GenerateSelectedMesh(selectionMeshOutlineValue, new GLUColor(1f, 1f));
		if (editorSelectedMesh.material == null) {
			editorSelectedMesh.material = new GLUMaterial(GLU.terminal.imageMaterial);
			editorSelectedMesh.material.mainTexture = "GLU/Editor/selectedObject";
		}
		editorSelectedMesh.Draw(offset+drawOffset, scale);
	}

	/// <summary>
	/// Adapts position and size to a parent resize since the last layout. dw is the growth and kw
	/// the ratio: opw 200 to parentWidth 300 gives dw 100 and kw 1.5. With left and right anchors,
	/// an absolute width grows by dw, from 50 to 150. With the right anchor only, x grows by dw.
	/// With neither anchor, absolute x and width scale by kw, so 40 becomes 60. A relative value
	/// anchored left is recomputed from its old pixel result divided by the new parent size, so it
	/// keeps its pixel position.
	/// </summary>
	private void UpdateAnchorsLayout() {
		int dw = parentWidth-opw;
		float kw = opw==0?1:(float)parentWidth/opw;
		int dh = parentHeight-oph;
		float kh = oph==0?1:(float)parentHeight/oph;
		if (debug) Debug.Log(this+" UpdateAnchorsLayout: kw = "+kw+", dw = "+dw+", opw = "+opw+", pw = "+parentWidth);
		// A client-aligned object fills the parent: x becomes 0 and the width becomes the full
		// parent width, either relative 1 or absolute parentWidth.
		if (alignment == GLUHorizontalAlignment.client || alignment == GLUHorizontalAlignment.client) {
			_x = new GLUNumber(0, false);
			if (_width.relative) _width.value = 1f;
			else _width = new GLUNumber((float)parentWidth, false);
		} else {
			// Anchors are ignored under an auto-sized parent, because that parent takes its size
			// from its children.
			if (parent==null || !parent.autoSize) {
				if (anchors.left) {
					if (_x.relative) _x.value = (float)_x.result/parentWidth;
					if (anchors.right) {
						if (_width.relative) _width.value = ((float)_width.result+dw)/parentWidth;
						else _width.result += dw;
					}
				} else if (anchors.right) {
					if (_x.relative) _x.value = ((float)_x.result+dw)/parentWidth;
					else _x.result += dw;
					if (_width.relative) _width.value = ((float)_width.result)/parentWidth;
				} else {
					if (!_x.relative) _x.value = kw*_x.value;
					if (!_width.relative) _width.value = kw*_width.value;
				}
			}
		}
		if (verticalAlignment == GLUVerticalAlignment.client || verticalAlignment == GLUVerticalAlignment.client) {
			_y = new GLUNumber(0, false);
			if (_height.relative) {
				_height.value = 1f;
				_height.multiplier = parentHeight;
			} else _height = new GLUNumber((float)parentHeight, false);
		} else {
			if (parent==null || !parent.autoSize) {
				if (anchors.top) {
					if (_y.relative) _y.value = (float)_y.result/parentHeight;
					if (anchors.bottom) {
						if (_height.relative) _height.value = ((float)_height.result+dh)/parentHeight;
						else _height.result += dh;
					}
				} else if (anchors.bottom) {
					if (_y.relative) _y.value = ((float)_y.result+dh)/parentHeight;
					else _y.result += dh;
					if (_height.relative) _height.value = ((float)_height.result)/parentHeight;
				} else {
					if (!_y.relative) _y.value = kh*_y.value;
					if (!_height.relative) _height.value = kh*_height.value;
				}
			}
		}
		// All four values are resolved again against the new parent size, so their results match
		// the values just changed.
		_x ^= parentWidth;
		_width ^= parentWidth;
		_y ^= parentHeight;
		_height ^= parentHeight;
	}
	
	/// <summary>
	/// Hook with no base behaviour. UpdateAutosizeLayout passes the negated origin of the content
	/// rectangle, so a subclass can shift its content to start at 0,0.
	/// </summary>
	protected virtual void MoveContent(int dx, int dy, int w, int h) {
		
	}

	/*
		 * Called when object is Autosize and need to update the bounds.
		 */
	protected virtual void UpdateAutosizeLayout()
	{
		int dw = parentWidth - opw;
		float kw = opw == 0 ? 1 : (float)parentWidth / opw;
		int dh = parentHeight - oph;
		float kh = oph == 0 ? 1 : (float)parentHeight / oph;

		{
			GLUConstraints wc = _widthConstraints;
			wc.Add(-(int)_padding.left - (int)padding.right);
			GLUConstraints hc = _heightConstraints;
			hc.Add(-(int)_padding.top - (int)padding.bottom);
			lb = CalculatePaddedContentBounds(wc, hc);
			lb.xMax += _padding.left + _padding.right;
			lb.yMax += _padding.top + _padding.bottom;
			lb += CalculateNonPaddedContentBounds(_widthConstraints, _heightConstraints);
			_width ^= parentWidth;
			_height ^= parentHeight;

			MoveContent(-lb.xMin, -lb.yMin, (int)_width, (int)_height);

			_width.result = _widthConstraints.Clamp(lb.width);
			_height.result = _heightConstraints.Clamp(lb.height);

			if (anchors.left){
				if (_x.relative) _x.value = (float)_x.result/parentWidth;
			}
			else 
				if (anchors.right){
					if (_x.relative) _x.value = ((float)_x.result+dw)/parentWidth;
				}
				else
					if (!_x.relative) _x.value = Mathf.RoundToInt(kw * _x.value);
			
			if (anchors.top){
				if (_y.relative) _y.value = (float)_y.result/parentHeight;
			}
			else 
				if (anchors.bottom){
					if (_y.relative) _y.value = ((float)_y.result+dh)/parentHeight;
				}
				else 
					if (!_y.relative) _y.value = Mathf.RoundToInt(kh * _y.value);
			
			_x ^= parentWidth;
			_y ^= parentHeight;
		}
	}

	/// <summary>
	/// Guards DoRefresh against re-entry and stops Changed from notifying the parent during a
	/// refresh.
	/// </summary>
	private bool _refreshInProgress = false;
	public bool refreshInProgress {
		get { return _refreshInProgress; }
		set {
			if (_refreshInProgress != value) {
				_refreshInProgress = value;
				if (debug) Debug.Log(this+" refreshInProgress == "+value);
			}
		}
	}
	/// <summary>
	/// Set when DoRefresh is called while a refresh is blocked, and cleared when a refresh actually
	/// runs.
	/// </summary>
	protected bool needToRefresh = false;
	protected bool updateLayoutInProgress = false;
	/// <summary>
	/// Content is updated first. RefreshObject then runs with visual updates off, so setters used
	/// inside it do not start nested refreshes. Because Changed also runs with updates off and
	/// refreshInProgress set, the parent's ChildChanged is not called from here; only the repaint
	/// request and the editor terminal notice go out. The flag is then restored to its earlier
	/// value rather than forced on.
	/// </summary>
	protected void DoRefresh() {
		if (debug) Debug.Log(this+" DoRefresh");
		if (!disableVisualUpdates && !refreshInProgress) {
			refreshInProgress = true;
			UpdateContent();
			bool dvu = disableVisualUpdates;
			disableVisualUpdates = true;
			needToRefresh = false;
			RefreshObject();
			NeedRepaint();
			Changed(this);
			if (OnChange!=null) OnChange(this);
			disableVisualUpdates = dvu;
			refreshInProgress = false;
			initialized = true;
		} else needToRefresh = true;
	}

	/// <summary>
	/// Resolves padding against the given parent size. UpdateLayout calls it before the position is
	/// computed.
	/// </summary>
	protected virtual void UpdatePadding(Vector2 sz) {
		_padding ^= sz;
	}
	
	protected virtual void UpdateConstraints(Vector2 sz) {
		_widthConstraints ^= sz;
		_heightConstraints ^= sz;
	}
	
	/*
	 * Update parentWidth and parentHeight from parent.
	 * If parent is null, parentWidth and parentHeight are 1.
	 */
	public virtual void UpdateParentSize() {
		parentWidth = 1;
		parentHeight = 1;
		if (_parent != null) {
			parentWidth = (int)parent.width;
			parentHeight = (int)parent.height;
		} else {
			if (GLU.terminal != null) {
				parentWidth = GLU.terminal.width;
				parentHeight = GLU.terminal.height;
				if (!(GLU.terminal is GLUTerminal)) {
					opw = parentWidth;
					oph = parentHeight;
				}
			}
		}
		// On the first call opw is -1, so it is seeded with the current size, which gives dw 0 and
		// kw 1 instead of a large jump.
		if (opw<=0) opw = parentWidth;
		if (oph<=0) oph = parentHeight;
	}

	/// <summary>
	/// Snapshots the pixel size, constraints and padding, runs the layout, and calls DoRefresh only
	/// if one of them changed.
	/// </summary>
	public virtual void Update() 
	{
		int ow = _width, oh = _height;
		GLUConstraints wc = _widthConstraints;
		GLUConstraints hc = _heightConstraints;
		GLUPadding p = _padding;
		UpdateLayout();
		if (ow!=_width || oh!=_height || wc!=_widthConstraints || hc!=_heightConstraints || p!=_padding) DoRefresh();
	}

	/*
	 * Update internal parameters.
	 */
	public virtual void UpdateInternals()
	{
		// For parentWidth 300, width 100 and x 10: centre gives 150-50+10=110, and right gives
		// 300-100-10=190, so for right alignment x is the distance from the right edge. Vertical
		// alignment works the same way with the parent height and y.
		localBounds = new GLURect(0, 0, _width, _height);
		float lx = _x;
		float ly = _y;
		switch (alignment) {
			case GLUHorizontalAlignment.center: lx = parentWidth/2-_width/2 + _x; break;
			case GLUHorizontalAlignment.right: lx = parentWidth-_width-_x; break;
		}
		switch (verticalAlignment) {
			case GLUVerticalAlignment.middle: ly = parentHeight/2-_height/2 + _y; break;
			case GLUVerticalAlignment.bottom: ly = parentHeight-_height-_y; break;
		}
		offset = new Vector3(lx, ly);
		drawOffset = new Vector3(lx, -ly);
		clientOffset = new Vector3(lx + _padding.left, ly + _padding.top);
		clientDrawOffset = new Vector3(lx + _padding.left, -ly - _padding.top);
		bounds = localBounds + offset;
        // Runs last because a centre pivot depends on the width and height just used.
        UpdatePivot();
	}

	/*
	 * Checks if the point 'p' is inside the bounds of this element.
	 */
	public virtual bool Contains(Vector3 p)
	{
		return bounds.xMin <= p.x && p.x <= bounds.xMax
			&& bounds.yMin <= p.y && p.y <= bounds.yMax;
	}

	/*
	 * Checks if the rect (xMin, yMin, xMax, yMax) intersects this element bounds.
	 */
	public virtual bool Intersects(float xMin, float yMin, float xMax, float yMax)
	{
		return ((bounds.xMin <= xMin && xMin <= bounds.xMax)
				|| (xMin <= bounds.xMin && bounds.xMin <= xMax))
			&& ((bounds.yMin <= yMin && yMin <= bounds.yMax)
				|| (yMin <= bounds.yMin && bounds.yMin <= yMax));
	}

	/*
	 * Checks if this element bounds is completely contained within the rect (xMin, yMin, xMax, yMax)
	 */
	public virtual bool Contained(float xMin, float yMin, float xMax, float yMax)
	{
		return xMin <= bounds.xMin && bounds.xMax <= xMax
			&& yMin <= bounds.yMin && bounds.yMax <= yMax;
	}

	/*
	 * Checks the width and height constraints.
	 */
	protected virtual void ApplyConstraints() {
		_width.result = _widthConstraints.Clamp(_width.result);
		_height.result = _heightConstraints.Clamp(_height.result);
	}

	/// <summary>
	/// Rounds each coordinate to whole pixels before clamping it with the given constraints.
	/// </summary>
	protected virtual Vector2 ApplyConstraints(Vector2 coords, GLUConstraints wc, GLUConstraints hc)
	{
		coords.x = wc.Clamp(Mathf.RoundToInt(coords.x));
		coords.y = hc.Clamp(Mathf.RoundToInt(coords.y));
		return coords;
	}
	
	/// <summary>
	/// The box starts at -margin and is bounds size plus 2*margin, so with margin 5 a 100x40 object
	/// gets a 110x50 outline. An existing mesh is cleared and reused.
	/// </summary>
	public virtual void GenerateSelectedMesh(int margin, GLUColor color) {
		if (editorSelectedMesh == null) editorSelectedMesh = new GLUMesh(new Mesh(), new GLUMaterial(GLU.terminal.imageMaterial)); else editorSelectedMesh.Clear();
		editorSelectedMesh.material.color = color;
		editorSelectedMesh.material.mainTexture = "GLU/Editor/selectedObject";
		GLU.GenerateBorderedBox(editorSelectedMesh, -margin, -margin, bounds.width+margin*2, bounds.height+margin*2, 4, 4, 4, 4, 32, 32, GLURotation.ccw0);
        editorSelectedMesh.Generate();
	}

	/// <summary>
	/// Hook called by DoRefresh while visual updates are off.
	/// </summary>
	protected virtual void RefreshObject() {}

    /// <summary>
    /// Computes this object's rectangle without changing its fields, except lb, which is
    /// overwritten. When pw or ph is given, x and y are resolved against those sizes. An auto-sized
    /// object takes the larger of its padded content plus padding and its non-padded content. In
    /// the base class both content hooks return empty rectangles, so an auto-sized object with
    /// padding 4 measures 8. The final size is clamped by the given constraints, which default to
    /// (0,0).
    /// </summary>
    public virtual GLURect CalculateBounds(
        Nullable<GLUConstraints> widthConstraints = null,
        Nullable<GLUConstraints> heightConstraints = null,
        Nullable<int> pw = null,
        Nullable<int> ph = null) {
        GLUConstraints wc = widthConstraints.HasValue ? widthConstraints.Value : new GLUConstraints(0,0);
        GLUConstraints hc = heightConstraints.HasValue ? heightConstraints.Value : new GLUConstraints(0,0);
        GLUConstraints swc = wc, shc = hc;

        // Padded content gets the constraints reduced by the padding, so content plus padding
        // still fits the outer limits.
        swc.Add(-(int)padding.left - (int)padding.right);
        shc.Add(-(int)padding.top - (int)padding.bottom);

        float w = 0f, h = 0f;
        float sw = (int)_width, sh = (int)_height;
        GLUNumber sx = _x, sy = _y;
        // Unit factors passed to GLUNumber.Product.
        float sdw = 1f, sdh = 1f;

        if (_autoSize){
            GLURect alb = CalculatePaddedContentBounds(swc, shc, pw, ph);
            sw = alb.width + _padding.left + _padding.right;
            sh = alb.height + _padding.top + _padding.bottom;
            alb = CalculateNonPaddedContentBounds(wc, hc, pw, ph);
            sw = Mathf.Max(alb.width, sw);
            sh = Mathf.Max(alb.height, sh);
            if (!pw.HasValue){
                if (alignment == GLUHorizontalAlignment.center)
                    w = sw;
                else 
                    w = GLUNumber.Product(sdw, sx, new GLUNumber(sw));
            } else w = (int)(sx^(int)pw.Value+sw);
            if (!ph.HasValue){
                if (verticalAlignment == GLUVerticalAlignment.middle)
                    h = sh;
                else 
                    h = GLUNumber.Product(sdh, sy, new GLUNumber(sh));
            } else h = (int)(sy^(int)ph.Value+sh);
        } else {
            if (!pw.HasValue) {
                if (_alignment != GLUHorizontalAlignment.client) w = GLUNumber.Product(sdw, sx, _width);
                else if (alignment==GLUHorizontalAlignment.center) w = _width.relative?0:(int)_width;
            }
            else w = (sx^(float)pw)+(_width^(int)pw);
            if (!ph.HasValue) {
                if (verticalAlignment != GLUVerticalAlignment.client) h = GLUNumber.Product(sdh, sy, _height);
                else if (verticalAlignment==GLUVerticalAlignment.middle) h = _height.relative?0:(int)_height;
            }
            else h = (sy^(int)ph.Value)+(_height^(int)ph.Value);
        }
        // Centred objects get offset 0. Client-aligned objects get zero extent unless auto-sized.
        // Other alignments take the offset as the far edge w minus the size sw, or x resolved
        // against pw when pw is given.
        float offsetX = 0f, offsetY = 0f;
        switch (_alignment) {
            case GLUHorizontalAlignment.center : offsetX = 0f; break;
            case GLUHorizontalAlignment.client :
                if (!_autoSize) w = 0; break;
            default: 
                offsetX = !pw.HasValue ? w - sw : (int)(sx^(int)pw);
                break;
        }
        switch (_verticalAlignment) {
            case GLUVerticalAlignment.middle : offsetY = 0f; break;
            case GLUVerticalAlignment.client :
                if (!_autoSize) h = 0; break;
            default : offsetY = !ph.HasValue ? h - sh : (int)(sy^(int)ph.Value); break;
        }

        lb = new GLURect(
            Mathf.RoundToInt(offsetX),
            Mathf.RoundToInt(offsetY),
            Mathf.RoundToInt(w),
            Mathf.RoundToInt(h));

        lb.width = wc.Clamp(lb.width);
        lb.height = hc.Clamp(lb.height);

        return lb;
    }
	
	/// <summary>
	/// Width minus the horizontal padding, so width 200 with padding 4 on each side gives 192. The
	/// setter adds the padding back before applying it to width.
	/// </summary>
	[XmlIgnore]
	[GLUInspectableMember(GLUMemberGroup.Layout)]
	public virtual int clientWidth{
		get { return _width - (int)padding.left - (int)padding.right; }
		set { width&=value + (int)padding.left + (int)padding.right; }
	}
	
	[XmlIgnore]
	[GLUInspectableMember(GLUMemberGroup.Layout)]
	public virtual int clientHeight 
	{ 
		get { return _height - (int)_padding.top - (int)_padding.bottom; }
		set { height&=value + (int)padding.top + (int)padding.bottom; }
	}
	
    [GLUInspectableMember(GLUMemberGroup.Layout)]
    [XmlAttribute("x")]
    public virtual GLUNumber x {
        get { return _x; }
        // SetX runs only for a different value, so assigning the current value does not recompute
        // offsets.
        set { if (_x != value) SetX(value); }
    }
    
	[GLUInspectableMember(GLUMemberGroup.Layout)]
	[XmlAttribute("pivot")]
    public Vector3 pivot {
        get { return _pivot; }
        set {
            if (_pivot != value) {
                _pivot = value;
                UpdatePivot();
                if (!disableVisualUpdates) if (OnChange != null) OnChange((GLUObject)this);
            }
        }
    }

	[GLUInspectableMember(GLUMemberGroup.Layout)]
    [XmlAttribute("pivotType")]
	public GLUPivotType pivotType {
		get { return _pivotType; }
		set {
			if (_pivotType != value) {
				_pivotType = value;
                UpdatePivot();
                if (!disableVisualUpdates) if (OnChange != null) OnChange((GLUObject)this);
			}
		}
	}

    /// <summary>
    /// center gives half the width and minus half the height, matching the negated y of the draw
    /// offsets, so 100x40 gives (50,-20,0). parent copies the parent's pivot when there is one.
    /// Other types keep the value assigned through pivot.
    /// </summary>
    public virtual void UpdatePivot() {
        switch (pivotType) {
            case GLUPivotType.center :
                _pivot = new Vector3((int)width / 2f, -(int)height / 2f, 0f);
                break;
            case GLUPivotType.parent :
                if (parent != null) _pivot = parent.pivot;
                break;
        }
    }

    /// <summary>
    /// Resolves the value against the parent width and forces its result to 0 under client
    /// alignment. It only recomputes offsets; no layout or refresh runs.
    /// </summary>
    protected virtual void SetX(GLUNumber value) {
		_x = value;
		_x ^= parentWidth;
		if (_alignment == GLUHorizontalAlignment.client) _x.result = 0;
		if (!disableVisualUpdates) Changed(this);
		UpdateInternals();
	}

    [GLUInspectableMember(GLUMemberGroup.Layout)]
	[XmlAttribute("y")]
	public virtual GLUNumber y {
		get { return _y; }
		set { if (_y != value) SetY(value); }
	}
	
	/// <summary>
	/// The vertical counterpart of SetX, resolved against the parent height.
	/// </summary>
	protected virtual void SetY(GLUNumber value) {
		_y = value;
		_y ^= parentHeight;
		if (_verticalAlignment == GLUVerticalAlignment.client) _y.result = 0;
		if (!disableVisualUpdates) Changed(this);
		UpdateInternals();
	}

    [XmlAttribute("acceptsChildren")]
    [GLUInspectableMember(GLUMemberGroup.Behaviour)]
	public virtual bool acceptsChildren {
		get { return _acceptsChildren; }
		set {
			_acceptsChildren = value;
		}
	}

	/// <summary>
	/// Returns this object or the nearest ancestor that accepts children, or null when the chain
	/// has none.
	/// </summary>
	public GLUObject GetAcceptable(){
		if (acceptsChildren) return this;
		else if (parent!=null) return parent.GetAcceptable();
		return null;
	}
	
    [GLUInspectableMember(GLUMemberGroup.Layout)]
    [XmlAttribute("width")]
	public virtual GLUNumber width {
		get { return _width; }
		set { if (value != _width) SetWidth(value); }
	}
	
	/// <summary>
	/// Ignored when auto-sized or client-aligned, because layout then decides the width. The new
	/// value is resolved and clamped, and layout and refresh run only if the resulting pixel width
	/// differs from the old one.
	/// </summary>
	protected virtual void SetWidth(GLUNumber value) {
		if (!_autoSize && _alignment != GLUHorizontalAlignment.client) {
			float ow = (int)_width;
			_width = value;
			_width ^= parentWidth;
			ApplyConstraints();
			if (ow != (int)_width) {
				UpdateLayout();
				DoRefresh();
			}
		}
	}

	[XmlIgnore]
    [GLUInspectableMember(GLUMemberGroup.Appearance)]
	public Vector3 localDrawScale {
		get { return _localDrawScale; }
		set { _localDrawScale = value; }
	}

    [GLUInspectableMember(GLUMemberGroup.Appearance)]
	[XmlIgnore]
	public Vector3 localDrawOffset {
		get { return _localDrawOffset; }
		set { _localDrawOffset = value; }
	}

    [GLUInspectableMember(GLUMemberGroup.Appearance)]
	[XmlIgnore]
	public Quaternion localDrawRotation {
		get { return _localDrawRotation; }
		set { _localDrawRotation = value; }
	}
	
    [XmlAttribute("height")]
    [GLUInspectableMember(GLUMemberGroup.Layout)]
	public virtual GLUNumber height {
		get { return _height; }
		set { if (value != _height) SetHeight(value); }
	}

	/// <summary>
	/// Ignored when auto-sized or vertically client-aligned. Layout and refresh run only when the
	/// resolved pixel height differs from the old one.
	/// </summary>
	protected virtual void SetHeight(GLUNumber value) {
		if (!_autoSize && _verticalAlignment != GLUVerticalAlignment.client) {
			float oh = (int)_height;
			_height = value;
			_height ^= parentHeight;
			if (oh != (int)_height) {
				UpdateLayout();
				DoRefresh();
			}
		}
	}

	[XmlAttribute("verticalAlignment")]
	[GLUInspectableMember(GLUMemberGroup.Appearance)]
	public virtual GLUVerticalAlignment verticalAlignment {
		get { return _verticalAlignment; }
		set {
			if (_verticalAlignment != value) {
				_verticalAlignment = value;
				if (_verticalAlignment == GLUVerticalAlignment.client) {
					if (!disableVisualUpdates) Update();
				} else {
					if (!disableVisualUpdates) Changed(this);
					UpdateInternals();
				}
			}
		}
	}

    [GLUInspectableMember(GLUMemberGroup.Layout)]
    [XmlAttribute("padding")]
	public virtual GLUPadding padding {
		get { return _padding; }
		set { if (_padding != value) {
				SetPadding(value); }
		}
	}
	
	/// <summary>
	/// Refreshes only when the resolved padding actually changed and visual updates are enabled.
	/// </summary>
	protected void SetPadding(GLUPadding value) {
		GLUPadding op = _padding;
		_padding = value;
		_padding ^= new Vector2(parentWidth, parentWidth);
		if (op!=_padding) { if (!disableVisualUpdates) Refresh(); }
	}
	
    [GLUInspectableMember(GLUMemberGroup.Layout)]
    [XmlAttribute("widthConstraints")]
    public virtual GLUConstraints widthConstraints {
		get { return _widthConstraints; }
		set { 
			if (_widthConstraints != value) { SetWidthConstraints(value); }
		}
	}
	
	/// <summary>
	/// Runs Update only when the resolved constraints changed and visual updates are enabled.
	/// </summary>
	protected virtual void SetWidthConstraints(GLUConstraints value) {
		GLUConstraints owc = _widthConstraints;
		_widthConstraints = value;
		_widthConstraints ^= new Vector2(parentWidth, parentWidth);
		if (owc!=_widthConstraints) if (!disableVisualUpdates) Update();
	}
	
    [GLUInspectableMember(GLUMemberGroup.Layout)]
    [XmlAttribute("heightConstraints")]
    public virtual GLUConstraints heightConstraints {
		get { return _heightConstraints; }
		set { if (_heightConstraints != value) SetHeightConstraints(value); }
	}
	
	protected virtual void SetHeightConstraints(GLUConstraints value) {
		GLUConstraints ohc = _heightConstraints;
		_heightConstraints = value;
		_heightConstraints ^= new Vector2(parentWidth, parentHeight);
		if (ohc!=_heightConstraints) Update();
	}
	
    [GLUInspectableMember(GLUMemberGroup.Appearance)]
	[XmlAttribute("alignment")]
	public virtual GLUHorizontalAlignment alignment {
		get { return _alignment; }
		set {
			if (_alignment != value) {
				_alignment = value;
				if (_alignment == GLUHorizontalAlignment.client) {
					if (!disableVisualUpdates) Update();
				} else {
					if (!disableVisualUpdates) Changed(this);
					UpdateInternals();
				}
			}
		}
	}

    [XmlAttribute("enabled")]
    [GLUInspectableMember(GLUMemberGroup.Behaviour)]
	public virtual bool enabled {
		get { return _enabled; }
		set {
			_enabled = value;
			if (!disableVisualUpdates) NeedRepaint();
		}
	}
	
    [XmlAttribute("visible")]
	[GLUInspectableMember(GLUMemberGroup.Behaviour)]
	public virtual bool visible
	{
		get { return _visible; }
		set { if (_visible != value) SetVisible(value); }
	}
	
	/// <summary>
	/// Requests a repaint even while visual updates are disabled.
	/// </summary>
	protected virtual void SetVisible(bool value) {
		_visible = value;
		NeedRepaint();
	}

	[GLUInspectableMember(GLUMemberGroup.Layout)]
	[XmlAttribute("autoSize")]
	public virtual bool autoSize {
		get { return _autoSize; }
		set { if (value != _autoSize) SetAutoSize(value); }
	}

	/// <summary>
	/// Update lays the object out again in the new mode: auto-size layout or anchor layout.
	/// </summary>
	protected virtual void SetAutoSize(bool value) {
		_autoSize = value;
		Update();
	}

	/*
	 * Notifies the parent (and the editor terminal) that this object has changed.
	 */
	protected virtual void Changed(GLUObject sender) {
		if (parent != null) if (!disableVisualUpdates && !refreshInProgress && !updateLayoutInProgress) _parent.ChildChanged(this);
		if (Application.isEditor && !Application.isPlaying) if (GLU.terminal != null) GLU.terminal.ChildChanged(this);
		NeedRepaint();
	}

    protected Vector3 _pivot = Vector3.zero;
    protected GLUPivotType _pivotType = GLUPivotType.center;

	protected virtual void UpdateContent() {}
	/// <summary>
	/// The parent size is read first, so padding, constraints and position resolve against the
	/// current size. opw and oph are saved after the layout pass, so the next call measures growth
	/// from this one. The guard flag makes nested calls return at once.
	/// </summary>
	protected virtual void UpdateLayout() {
		if (updateLayoutInProgress) return;
		updateLayoutInProgress = true;
		UpdateParentSize();
		Vector2 sizes = new Vector2(parentWidth, parentHeight);
		UpdatePadding(sizes);
		UpdateConstraints(sizes);
		if (autoSize) UpdateAutosizeLayout();
		else UpdateAnchorsLayout();
		opw = parentWidth;
		oph = parentHeight;
		ApplyConstraints();
		UpdateInternals();
		updateLayoutInProgress = false;
	}
	
	/*
	 * Initialize the element using bounds and padding.
	 * All layout manager objects needs this method in constructor.
	 * This method update children of the element and make other preparing operations.
	 */
	public virtual void Initialize(){ initialized = true; }
	
	/*
	 * Refreshes this element. Update its content, layout, internals, etc.
	 */
	protected virtual void PrepareRefresh() {	}
	/// <summary>
	/// Runs the PrepareRefresh hook, then the layout, then DoRefresh, so content is rebuilt from
	/// fresh sizes.
	/// </summary>
	public void Refresh() { 
		if (debug) Debug.Log(this + " Refresh");
		PrepareRefresh();
		UpdateLayout();
		DoRefresh();
	}

	public virtual GLUTextStyle GetActiveTextStyle() {
		return null;
	}

	/*
	 * Reurns nearest parent of parameter type
	 */
	public virtual T GetParentOfType<T>() where T : class {
		if (parent != null) {
			if (parent is T) return parent as T;
			else return parent.GetParentOfType<T>();
		} else return null;
	}

	/*
	 * Returns the topmost parent
	 */
	public virtual GLUObject GetTopmostParent() {
		GLUObject obj = this;
		while (obj != null) {
			if (obj.parent == null) return obj;
			obj = obj.parent;
		}
		return obj;
	}

	#region content bounds calculation

    /// <summary>
    /// Both content hooks return an empty rectangle in the base class, so only padding gives an
    /// auto-sized base object a size.
    /// </summary>
    protected virtual GLURect CalculatePaddedContentBounds(GLUConstraints widthConstraints, GLUConstraints heightConstraints, Nullable<int> pw = null, Nullable<int> ph = null)
    {
        return new GLURect(0, 0, 0, 0);
    }

	protected virtual GLURect CalculateNonPaddedContentBounds(GLUConstraints widthConstraints, GLUConstraints heightConstraints, Nullable<int> pw = null, Nullable<int> ph = null)
    {
        return new GLURect(0, 0, 0, 0);
    }

	#endregion

	/*
	 * Sets the parent and call this.Update()
	 */
	public virtual void SetParent(GLUObject value) {
		_parent = value;
		UpdateParentSize();
		opw = parentWidth;
		oph = parentHeight;
		Update();
	}
	
	[XmlIgnore]
    [GLUInspectableMember(GLUMemberGroup.Debug)]
	public virtual GLUObject parent {
		get { return _parent; }
		set {
			if (_parent!=value) {
				SetParent(value);
			}
		}
	}

	/// <summary>
	/// An auto-sized container refreshes so it fits the changed child again.
	/// </summary>
	public virtual void ChildChanged(GLUObject child) {
		if (_autoSize && !disableVisualUpdates) Refresh();
	}

	#region Mouse Position Handling methods

	/*
	 * Calculate mouse position relative to parent
	 */
	public virtual Vector3 ParentToWorld(Vector3 coords) {
		Vector3 res = coords;
		for (GLUObject p = parent; p != null; p = p.parent) {
			res += p.clientOffset;
			if (p is IGLUScrollView) res += (p as IGLUScrollView).viewportOffset;
		}
		lastMP = res;
		return res;
	}

	/// <summary>
	/// Like ParentToWorld but stops before targetParent, whose own offset is not added. A null
	/// target walks to the root.
	/// </summary>
	public virtual Vector3 ParentToParent(GLUObject targetParent, Vector3 coords) {
		Vector3 res = coords;
		for (GLUObject p = parent; p != null && p != targetParent; p = p.parent) {
			res += p.clientOffset;
			if (p is IGLUScrollView) res += (p as IGLUScrollView).viewportOffset;
		}
		lastMP = res;
		return res;
	}

	/*
	 * Calculate parent coordinates
	 */
	public virtual Vector3 CoordToParent(GLUObject parentToStart, Vector3 coords) {
		List<GLUObject> objs = new List<GLUObject>();
		GLUObject p = this.parent;
		Vector3 res = coords;
		while (p!=null && p!=parentToStart) {
			objs.Add(p);
			p = p.parent;
		}
		IGLUScrollView scrollView;
		for (int i = objs.Count-1; i >= 0; i--) {
			p = objs[i];
			if (p is GLUForm) {
				Vector3 scale = (p as GLUForm).scale;
				res = new Vector3(res.x/scale.x - p.clientOffset.x, res.y/scale.y - p.clientOffset.y);
			} else {
				res -= p.clientOffset;
				if (p is IGLUScrollView) {
					scrollView = p as IGLUScrollView;
					// objs[i-1] is the next ancestor inward. At i 0 the inner object is this one,
					// so it must be a GLUControl.
					if (i>0) {
						if ((objs[i - 1] as GLUControl).scrollChild) {
							res.y -= scrollView.viewport.height * (1f - scrollView.viewportScale);
							res /= scrollView.viewportScale;
							res.x -= scrollView.viewportOffset.x;
							res.y -= scrollView.viewportOffset.y;
						}
					} else if ((this as GLUControl).scrollChild) {
						res.y -= scrollView.viewport.height * (1f - scrollView.viewportScale);
						res /= scrollView.viewportScale;
						res.x -= scrollView.viewportOffset.x;
						res.y -= scrollView.viewportOffset.y;
					}
				}
			}
		}
		lastMP = res;
		return res;
	}
			
	/*
	 * Calculate object coordinates
	 */
	public virtual Vector3 WorldToParent(Vector3 coords) {
		List<GLUObject> objs = new List<GLUObject>();
		GLUObject p = parent;
		Vector3 res = coords;
		while (p!=null) {
			objs.Add(p);
			p = p.parent;
		}
		IGLUScrollView scrollView;
		for (int i = objs.Count-1; i >= 0; i--) {
			p = objs[i];
			if (p is GLUForm) {
				Vector3 scale = (p as GLUForm).scale;
				res = new Vector3(res.x/scale.x - p.clientOffset.x, res.y/scale.y - p.clientOffset.y);
			} else {
				res -= p.clientOffset;
				if (p is IGLUScrollView) {
					scrollView = p as IGLUScrollView;
					if (i>0) {
						if ((objs[i - 1] as GLUControl).scrollChild) {
							res.y -= scrollView.viewport.height * (1f - scrollView.viewportScale);
							res /= scrollView.viewportScale;
							res.x -= scrollView.viewportOffset.x;
							res.y -= scrollView.viewportOffset.y;
						}
					} else if ((this as GLUControl).scrollChild) {
						res.y -= scrollView.viewport.height * (1f - scrollView.viewportScale);
						res /= scrollView.viewportScale;
						res.x -= scrollView.viewportOffset.x;
						res.y -= scrollView.viewportOffset.y;
					}
				}
			}
		}
		lastMP = res;
		return res;
	}
	#endregion

	/*
	 * This method called before XML serialization.
	 * All magic should be implemented using this event.
	 */
	public virtual void PrepareSerialization() {
	}

	/*
	 * Save the object to file
	 */
	public void Save(string fileName) {
		PrepareSerialization();
		GLUSerializer.Save(this, fileName);
	}
	
	/*
	 * This method called after XML deserialization.
	 * All magic should be implemented using this event.
	 */
	public virtual void CompleteDeserialization() {
		ToggleVisualUpdates(true);
	}
	
	/* 
	 * This method called before XML deserialization.
	 * All magic should be implemented using this event.
	 */
	public virtual void PrepareDeserialization() {
		ToggleVisualUpdates(false);
	}
	
	/*
	 * Enables or disables visual updates.
	 */
	public virtual void ToggleVisualUpdates(bool v) {
		disableVisualUpdates = !v;
	}
	
	/*
	 * Loads object from XML file and initializes it.
	 * filename -- XML file name
	 */
	public static T Load<T>(string filename) where T : GLUObject, new()
	{
		XmlDocument doc = new XmlDocument();
		doc.Load(filename+".xml");
		XmlNode np = doc.DocumentElement;
		T obj = new T();
		GLUDeserializer.LoadDataFromXMLNode(obj, np);
		obj.Initialize();
		return obj;
	}
	
	/*
	 * Load the element content from resource file
	 * resourceName -- a name of file in Assets/Resources folder
	 */
	public virtual void LoadContentFromResource(string resourceName) {
		TextAsset ta = UnityEngine.Resources.Load(resourceName, typeof(TextAsset)) as TextAsset;
		try{
			MemoryStream ms = new MemoryStream(ta.bytes);
			StreamReader sr = new StreamReader(ms, true);
			string data = sr.ReadToEnd();
			sr.Close();
			ms.Close();
			LoadContentFromString(data);
			Initialize();
		}catch(Exception ex){
			GLUDebug.LogError("Error loading content from "+resourceName+" "+ex.Message+" "+ex.StackTrace);
		}
	}

	/// <summary>
	/// A null node is logged as a warning and loads nothing.
	/// </summary>
	public virtual void LoadContent(XmlNode node) {
		if (node!=null) {
			GLUDeserializer.LoadDataFromXMLNode(this, node);
			Initialize();
		} else GLUDebug.LogWarning("Cannot load content. Node parameter == null");
	}
	
	/*
	 * Loads the element content from filename
	 */
	public virtual void LoadContent(string filename)
	{
		XmlDocument doc = new XmlDocument();
		if (File.Exists(filename)) {
			doc.Load(filename);
			XmlNode np = doc.DocumentElement;
			GLUDeserializer.LoadDataFromXMLNode(this, np);
			GLUDeserializer.InvokeCompleteDeserialization(this, GetType());
			Initialize();
		} else GLUDebug.LogWarning("Cannot open XML file: "+filename);
	}
	
	/*
	 * Load the element content from string
	 * str -- a string that contains an XML content
	 */
	public virtual void LoadContentFromString(string data) {
		XmlDocument doc = new XmlDocument();
		using (var ms = new MemoryStream()) {
			using (var sw = new StreamWriter(ms))
			{
				sw.Write(data);
				sw.Flush();
				ms.Position = 0;
				doc.Load(ms);
			}
		}
		XmlNode np = doc.DocumentElement;
		GLUDeserializer.LoadDataFromXMLNode(this, np);
		GLUDeserializer.InvokeCompleteDeserialization(this, GetType());
	}
	
	/// <summary>
	/// Coroutine that yields until the WWW request finishes and then loads its text.
	/// </summary>
	protected virtual IEnumerator Loader(string url)
	{
		WWW w = new WWW(url);
		yield return w;
		LoadContentFromString(w.text);
		Initialize();
	}
	
	/*
	 * Load the element content from URL
	 * url -- a url to the XML content
	 */
	public virtual void LoadContentFromUrl(string url) {
		GLU.StartCoroutine(Loader(url));
	}
	
	/*
	 * Retrieves the object from specified file.
	 */
	public static object Load(string filename)
	{
		object result = null;
		XmlDocument doc = new XmlDocument();
		if (File.Exists(filename)) doc.Load(filename);
		else return null;
		var np = doc.DocumentElement;
		string ot = GLUDeserializer.GetNodeType(np);
		System.Type t = GLU.GetType(ot);
		if (t == null) GLUDebug.LogError("Getting object type Failed. Node name = "+np.Name+", type = "+ot);
		else {
			result = GLUDeserializer.InvokeParameterlessConstructor(t);
			GLUDeserializer.LoadDataFromXMLNode(result, np);
			if (result is GLUObject) (result as GLUObject).Initialize();
		}
		return result;
	}
	
	/*
	 * Copies size, padding and local draw transform from another object
	 */
	public virtual void Assign(GLUObject o) {
		_height = o.height;
		_width = o.width;
		_padding = o.padding;
		_localDrawOffset = o.localDrawOffset;
		_localDrawRotation = o.localDrawRotation;
		_localDrawScale = o.localDrawScale;
	}
	
	/*
	 * Calls NeedRepaint() on parent.
	 */
	public virtual void NeedRepaint(GLUObject child) {
		if (parent != null) parent.NeedRepaint(this);
	}
	
	/*
	 * Calls NeedRepaint() on parent.
	 */
	public virtual void NeedRepaint() {
		if (parent != null) parent.NeedRepaint(this);
	}
	
	/*
	 * Sets the values edited in the inspector
	 */
	public void SetValues(GLUObject parent, GLUNumber x, GLUNumber y, GLUNumber width, GLUNumber height, GLUPadding padding, GLUHorizontalAlignment alignment, GLUVerticalAlignment verticalAlignment) {
		this.parent = parent;
		_x = x;
		_y = y;
		_width = width;
		_height = height;
		_padding = padding;
		_alignment = alignment;
		_verticalAlignment = verticalAlignment;
		UpdateLayout();
	}
	
	/*
	 * Sets the values edited in the inspector
	 */
	public void SetValues(GLUObject parent, GLUNumber x, GLUNumber y, GLUNumber width, GLUNumber height, GLUPadding padding) {
		this.parent = parent;
		_x = x;
		_y = y;
		_width = width;
		_height = height;
		_padding = padding;
		UpdateLayout();
	}
	
	/// <summary>
	/// Empty hook in the base class.
	/// </summary>
	public virtual void Reorder() {
	}


	#region Reflection support

	/*
	 * Deletes all object reference
	 */
	protected virtual void Destroy() {
		_parent = null;
		tag = null;
		// The id is released too, so a saved copy of the object can be loaded again.
		id = "";
		destroyed = true;
	}

    /// <summary>
    /// Sets every slot to null before clearing the list.
    /// </summary>
    public static void NullList(List<GLUControl> list) {
		for (int i = 0; i < list.Count; i++) {
			list[i] = null;
		}
		list.Clear();
	}
	
	/// <summary>
	/// memberName only appears in the log. When mi is null or neither a field nor a property,
	/// nothing happens. Errors thrown while setting are logged, not rethrown.
	/// </summary>
	public virtual void SetMemberValue(string memberName, object value, MemberInfo mi = null)
	{
		if (mi is FieldInfo) {
			try {
				FieldInfo fi = mi as FieldInfo;
				fi.SetValue(this, value);
			} catch(Exception ex) {
				GLUDebug.LogError(this+"Setting member value failed: parent = "+parent+" fieldName = "+memberName+", value = "+value+", message = "+ex.Message);
			}
		} else if (mi is PropertyInfo) {
			PropertyInfo pi = mi as PropertyInfo;
			if (pi != null) {
				try {
					pi.SetValue(this, value, null);
				} catch(Exception ex) {
					GLUDebug.LogError(this+"Setting member value failed: parent = "+parent+" fieldName = "+memberName+", value = "+value+", message = "+ex.Message);
				}
			}
		}
	}

	/// <summary>
	/// The generic version writes default(T) into each slot before clearing the list.
	/// </summary>
	public static void NullList<T>(List<T> list) {
		for (int i = 0; i < list.Count; i++) {
			list[i] = default (T);
		}
		list.Clear();
	}

	#endregion

	/// <summary>
	/// The debug logs in this class print this type name.
	/// </summary>
	public override string ToString ()
	{
		return GetType().Name;
	}

	public virtual string SerializeToString() {
		throw new Exception("Not implemented.");
	}
	
	/// <summary>
	/// Writes an attribute only when its value differs from the default; anchors are always
	/// written. The alignment attributes are named align and valign, which are the names Parse
	/// reads.
	/// </summary>
	public virtual XmlNode SerializeToNode(XmlDocument doc, string nodeName = "")
	{
		XmlNode root = GLUSerializer.CreateNode(this, doc, nodeName);
		
		if (_acceptsChildren) root.Attributes.Append(doc.CreateAttribute("acceptsChildren")).Value = _acceptsChildren.ToString();
		if (_x!=0) root.Attributes.Append(doc.CreateAttribute("x")).Value = _x.ToString();
		if (_y!=0) root.Attributes.Append(doc.CreateAttribute("y")).Value = _y.ToString();
		if (_width!=0) root.Attributes.Append(doc.CreateAttribute("width")).Value = _width.ToString();
		if (_height!=0) root.Attributes.Append(doc.CreateAttribute("height")).Value = _height.ToString();
		root.Attributes.Append(doc.CreateAttribute("anchors")).Value = anchors.ToString();
		if (_widthConstraints != GLUConstraints.zero) root.Attributes.Append(doc.CreateAttribute("widthConstraints")).Value = _widthConstraints.ToString();
		if (_heightConstraints != GLUConstraints.zero) root.Attributes.Append(doc.CreateAttribute("heightConstraints")).Value = _heightConstraints.ToString();
		if (_localDrawOffset != Vector3.zero) root.Attributes.Append(doc.CreateAttribute("ldOffset")).Value = GLUVector3Serializer.Vector3ToString(_localDrawOffset);
		if (_localDrawScale != Vector3.one) root.Attributes.Append(doc.CreateAttribute("ldScale")).Value = GLUVector3Serializer.Vector3ToString(_localDrawScale);
		if (_localDrawRotation != Quaternion.identity) root.Attributes.Append(doc.CreateAttribute("ldRotation")).Value = GLUQuaternionSerializer.QuaternionToString(_localDrawRotation);
		if (_padding!=new GLUPadding(4)) root.Attributes.Append(doc.CreateAttribute("padding")).Value = _padding.ToString();
		if (tag!=null) root.Attributes.Append(doc.CreateAttribute("tag")).Value = tag.ToString();
		if (_alignment != GLUHorizontalAlignment.left) root.Attributes.Append(doc.CreateAttribute("align")).Value = _alignment.ToString();
		if (_verticalAlignment != GLUVerticalAlignment.top) root.Attributes.Append(doc.CreateAttribute("valign")).Value = _verticalAlignment.ToString();
		if (debug) root.Attributes.Append(doc.CreateAttribute("debug")).Value = "True";
		if (autoSize) root.Attributes.Append(doc.CreateAttribute("autoSize")).Value = "True";
		if (!visible) root.Attributes.Append(doc.CreateAttribute("visible")).Value = "False";
		return root;
	}
	
	/// <summary>
	/// The constraints go through their setters, which may run Update, while most other values are
	/// written straight to fields. The id is assigned through its property, so the object is
	/// registered in the id table. bool.Parse and Enum.Parse throw on values they cannot read.
	/// </summary>
	public virtual void Parse(XmlNode n) {
		XmlAttribute atr = n.Attributes["debug"];
		if (atr != null) debug = bool.Parse(atr.Value);
		atr = n.Attributes["visible"];
		if (atr != null) _visible = bool.Parse(atr.Value);		
		atr = n.Attributes["widthConstraints"];
		if (atr != null) widthConstraints = new GLUConstraints(atr.Value);
		atr = n.Attributes["heightConstraints"];
		if (atr != null) heightConstraints = new GLUConstraints(atr.Value);
		atr = n.Attributes["autoSize"];
		if (atr != null) _autoSize = bool.Parse(atr.Value);
		atr = n.Attributes["acceptsChildren"];
		if (atr != null) _acceptsChildren = bool.Parse(atr.Value);
		atr = n.Attributes["x"];
		if (atr != null) _x = new GLUNumber(atr.Value);
		atr = n.Attributes["anchors"];
		if (atr != null) anchors = new GLUAnchors(atr.Value);
		atr = n.Attributes["y"];
		if (atr != null) _y = new GLUNumber(atr.Value);
		atr = n.Attributes["width"];
		if (atr != null) _width = new GLUNumber(atr.Value);
		atr = n.Attributes["height"];
		if (atr != null) _height = new GLUNumber(atr.Value);
		atr = n.Attributes["ldOffset"];
		if (atr != null) _localDrawOffset = GLUVector3Serializer.StringToVector3(atr.Value);
		atr = n.Attributes["ldScale"];
		if (atr != null) _localDrawScale = GLUVector3Serializer.StringToVector3(atr.Value);
		atr = n.Attributes["ldRotation"];
		if (atr != null) _localDrawRotation = GLUQuaternionSerializer.StringToQuaternion(atr.Value);
		atr = n.Attributes["padding"];
		// Relies on GLUPadding accepting a string assignment.
		if (atr != null) _padding = atr.Value;
		atr = n.Attributes["tag"];
		if (atr != null) tag = atr.Value;
		atr = n.Attributes["align"];
		if (atr != null) _alignment = (GLUHorizontalAlignment)System.Enum.Parse(typeof(GLUHorizontalAlignment), atr.Value);
		atr = n.Attributes["valign"];
		if (atr != null) _verticalAlignment = (GLUVerticalAlignment)System.Enum.Parse(typeof(GLUVerticalAlignment), atr.Value);
		atr = n.Attributes["debug"];
		if (atr != null) debug = bool.Parse(atr.Value);
		atr = n.Attributes["autoSize"];
		if (atr != null) _autoSize = bool.Parse(atr.Value);
		atr = n.Attributes["id"];
		if (atr != null) id = atr.Value;
	}
}
