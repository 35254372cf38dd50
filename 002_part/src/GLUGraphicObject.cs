/*
 * Adds style support to a layout object, where a style carries position, size, pivot and padding
 * that are copied onto the object. Assigning a style through the property or SetStyle refreshes
 * the object and raises OnChange, unless disableVisualUpdates is set. PrepareRefresh applies a
 * changed style once, with that flag raised, and records it in oStyle. Serialization writes a
 * compact node holding only values that differ from the style when the style's CheckObject accepts
 * the object; otherwise it falls back to the base serializer with the style cleared.
 */
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public class GLUGraphicObject : GLUObject
{
	#region Properties

	// Parent
	[GLUInspectableMember(GLUMemberGroup.Debug)]
	public override GLUObject parent 
	{
		get
		{
			return base.parent;
		}
		set
		{
			base.parent = value;
			// The pivot is recomputed after every parent change, once the base setter has stored
			// the new parent.
			UpdatePivot();
		}
	}

	// Style
	[XmlAttribute("style")]
	[GLUInspectableMember(GLUMemberGroup.Appearance), GLUEditWith("GLUStyleEditor")]
	public virtual GLUStyle style
	{
		get { return _style; }
		set
		{
			// Assigning the same style reference again does nothing, so no refresh or OnChange is
			// raised.
			if (_style != value)
				SetStyle(value);
		}
	}

	// SetStyle
	public virtual void SetStyle(GLUStyle style)
	{
		_style = style;
		// While disableVisualUpdates is set, as during PrepareRefresh, the style is only stored,
		// without a refresh or OnChange.
		if (!disableVisualUpdates)
		{
			Refresh();
			if (OnChange != null)
				OnChange(this);
		}
	}

	// FillStyleContent
	public virtual void FillStyleContent(GLUStyle style, GLUStyleSheet sheet)
	{
		// This is the reverse of ApplyStyle: the object's current padding, pivot and pivot type,
		// plus the given sheet, are written into a graphic style; other style types are left
		// untouched.
		if (style is GLUGraphicObjectStyle)
		{
			GLUGraphicObjectStyle gStyle = style as GLUGraphicObjectStyle;
			gStyle.stylesSheet = sheet;
			gStyle.padding = this.padding;
			gStyle.pivot = pivot;
			gStyle.pivotType = pivotType;
		}
	}

	// GetStyle
	public virtual GLUStyle GetStyle(GLUStyleSheet sheet, string styleName)
	{
		return null;
	}

	// ApplyStyle
	public virtual void ApplyStyle()
	{	
		if (style is GLUGraphicObjectStyle)
		{
			GLUGraphicObjectStyle gStyle = style as GLUGraphicObjectStyle;
			// A zero x or y, or a non-positive width or height, counts as unset and keeps the
			// object's value. For example, a style with width 120 and height 0 changes only the
			// width. A zero pivot is also kept, but pivotType and padding are always overwritten.
			if (gStyle.x != 0)
				x = gStyle.x;
			if (gStyle.y != 0)
				y = gStyle.y;
			if (gStyle.width > 0)
				width = gStyle.width;
			if (gStyle.height > 0)
				height = gStyle.height;

			if (gStyle.pivot != Vector3.zero)
				pivot = gStyle.pivot;
			pivotType = gStyle.pivotType;

			padding = gStyle.padding;
		}
		// UpdatePivot runs even when the style is null or not a graphic style.
		UpdatePivot();
	}

	#endregion

	#region Methods

	// Assign
	public override void Assign(GLUObject o)
	{
	    base.Assign(o);
	    if (o is GLUGraphicObject)
	    {
			GLUGraphicObject go = o as GLUGraphicObject;

			// The backing fields are copied directly, so no refresh or OnChange fires, and the
			// style reference is shared with the source object.
			_pivot = go.pivot;
			_pivotType = go.pivotType;
			_style = go.style;	
		}
	}

    
	protected GLUStyle _style = null;
    /// <summary>
    /// Holds the style that PrepareRefresh last handled; comparing against it keeps ApplyStyle from
    /// running again until the style changes.
    /// </summary>
    protected GLUStyle oStyle = null;
	#endregion
    #region Constructors

    public GLUGraphicObject(GLUObject parent, GLUNumber x, GLUNumber y, GLUNumber width, GLUNumber height, GLUPadding padding, GLUStyle style, GLUHorizontalAlignment alignment = GLUHorizontalAlignment.left, GLUVerticalAlignment verticalAlignment = GLUVerticalAlignment.top): base(parent, x, y, width, height, padding, alignment, verticalAlignment)
	{
        _style = style;
	}

    /// <summary>
    /// When a style is given, its padding goes to the base constructor; with no style, the padding
    /// is zero.
    /// </summary>
    public GLUGraphicObject(GLUObject parent, GLUNumber x, GLUNumber y, GLUNumber width, GLUNumber height, GLUStyle style, GLUHorizontalAlignment alignment = GLUHorizontalAlignment.left, GLUVerticalAlignment verticalAlignment = GLUVerticalAlignment.top): base(parent, x, y, width, height, style == null ? GLUPadding.zero : (style as GLUGraphicObjectStyle).padding, alignment, verticalAlignment)
	{
		_style = style;
	}

    public GLUGraphicObject() { }

    #endregion

    #region Refresh

    protected virtual void RefreshGraphicObject(){}

    protected override void PrepareRefresh()
    {
        base.PrepareRefresh();
        // A change to null skips ApplyStyle but still updates oStyle, so the same null style is
        // not handled twice.
        if (style != oStyle)
        {
            disableVisualUpdates = true;
            if (style != null)
                ApplyStyle();
            oStyle = style;
            disableVisualUpdates = false;
        }
    }

    protected override void RefreshObject()
    {
        base.RefreshObject();
        RefreshGraphicObject();
    }

    #endregion

    #region Serialization

    // SerializeToNode
    public override XmlNode SerializeToNode(XmlDocument doc, string nodeName = "")
    {
        XmlNode node = null;
        bool sOver = true;
        if (_style is GLUGraphicObjectStyle)
        {
            GLUGraphicObjectStyle gSty = _style as GLUGraphicObjectStyle;
            // Only an object accepted by CheckObject gets the compact form, where x and y are
            // always written and the other attributes only when they differ from defaults or from
            // the style.
            if (gSty.CheckObject(this, true))
            {
                sOver = false;
                node = GLUSerializer.CreateNode(this, doc, nodeName);

                if (debug) 
                    node.Attributes.Append(doc.CreateAttribute("debug")).Value = debug.ToString();
                node.Attributes.Append(doc.CreateAttribute("style")).Value = gSty.ToString();
                node.Attributes.Append(doc.CreateAttribute("anchors")).Value = anchors.ToString();
                
                if (_widthConstraints != GLUConstraints.zero)
                    node.Attributes.Append(doc.CreateAttribute("widthConstraints")).Value = _widthConstraints.ToString();
                if (_heightConstraints != GLUConstraints.zero)
                    node.Attributes.Append(doc.CreateAttribute("heightConstraints")).Value = _heightConstraints.ToString();
                if (autoSize == true)
                    node.Attributes.Append(doc.CreateAttribute("autoSize")).Value = "True";

                node.Attributes.Append(doc.CreateAttribute("x")).Value = x.ToString();
                node.Attributes.Append(doc.CreateAttribute("y")).Value = y.ToString();
                if (gSty.width != width)
                    node.Attributes.Append(doc.CreateAttribute("width")).Value = width.ToString();
                if (gSty.height != height)
                    node.Attributes.Append(doc.CreateAttribute("height")).Value = height.ToString();

                if (_alignment != GLUHorizontalAlignment.left)
                    node.Attributes.Append(doc.CreateAttribute("align")).Value = _alignment.ToString();
                if (_verticalAlignment != GLUVerticalAlignment.top)
                    node.Attributes.Append(doc.CreateAttribute("valign")).Value = _verticalAlignment.ToString();

                if (gSty.height != height)
                node.Attributes.Append(doc.CreateAttribute("height")).Value = height.ToString();
				if (_localDrawOffset != UnityEngine.Vector3.zero)
					node.Attributes.Append(doc.CreateAttribute("ldOffset")).Value = GLUVector3Serializer.Vector3ToString(_localDrawOffset);
				if (_localDrawScale != UnityEngine.Vector3.one)
					node.Attributes.Append(doc.CreateAttribute("ldScale")).Value = GLUVector3Serializer.Vector3ToString(_localDrawScale);
				if (_localDrawRotation != UnityEngine.Quaternion.identity)
					node.Attributes.Append(doc.CreateAttribute("ldRotation")).Value = GLUQuaternionSerializer.QuaternionToString(_localDrawRotation);

			}
		}

        if (sOver)
        {
            // The fallback clears the style reference only while the base serialization runs,
            // and restores it afterwards.
            GLUStyle savedStyle = _style;
            _style = null;
            try
            {
                // The finally block restores the style even if base serialization throws.
                node = base.SerializeToNode(doc, nodeName);
            }
            finally
            {
                _style = savedStyle;
            }
        }

		return node;
	}

	// Parse
	public override void Parse(XmlNode n)
	{
        XmlAttribute att = n.Attributes["style"];
        if (att != null)
            style = (GLUStyle)att.Value;
        base.Parse(n);
	}

	// SetValues
	public void SetValues(GLUObject parent, GLUNumber x, GLUNumber y, GLUNumber width, GLUNumber height, GLUStyle style)
	{
		// Padding comes from a graphic style; otherwise the current padding is kept. The style is
		// assigned after the base values are set.
		GLUPadding p = padding;
		if (style is GLUGraphicObjectStyle)
			p = (style as GLUGraphicObjectStyle).padding;
		base.SetValues(parent, x, y, width, height, p);
		this.style = style;
	}

	#endregion
}
