/*
 * Layered control whose text lives in the layer named "text" when that layer is a GLUInternalText.
 * Text, text style and alignments are forwarded to that layer, and the style and alignment getters
 * read back from it, so the layer holds the real values. The layer is looked up lazily and cached;
 * ApplyStyle drops the cache because the base rebuilds the layers. Edits made in the text layer
 * flow back into _text through its OnTextChange callback, and each refresh pushes _text to the
 * layer after the layers are set up.
 */
using System;
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

[System.Serializable] 
public class GLULayeredTextControl : GLULayeredControl, IGLUTextControl
{
	protected string _text="";
	[GLUInspectableMember(GLUMemberGroup.Appearance)]
	[XmlAttribute("text")] 
	public string text
    {
		get {return _text;}
        set { 
			// Unchanged values are ignored; without a text layer SetText does nothing, but _text
			// is kept and pushed on the next refresh.
			if (_text != value ) 
			{
				_text = value;
				SetText(value);
			}
		}
	}

	[XmlAttribute("readOnly")] 
	protected bool _readOnly = false;
	public virtual bool readOnly
    {
		get {return _readOnly;}
        set { _readOnly = value;}
	}


	protected GLUTextStyle _textStyle = null;
	[GLUInspectableMember(GLUMemberGroup.Appearance)]
	[XmlAttribute("textStyle")] 
	public virtual GLUTextStyle textStyle
	{
		get {
			// The cached field is overwritten from the text layer whenever one exists.
			if (textLayer!=null)_textStyle = textLayer.textStyle;
			return _textStyle;
		}
		set {
			if (_textStyle != value) 
			{
				SetTextStyle(value);
				if (_textStyle != null)
				{
					// Removing before adding keeps the handler from being subscribed twice when
					// the same style is set again.
					_textStyle.OnChange-= TextStyleChanged;
					_textStyle.OnChange+= TextStyleChanged;
				}
			}
		}
	}

	void TextStyleChanged(GLUTextStyle ts)
	{
		// Tries to find the text layer first, then refreshes it so it redraws with the changed
		// style.
		if (textLayer==null)	UpdateTextLayer();
			if (textLayer!=null)	textLayer.Refresh();
	}
	
	
	
	#region alignment
	protected GLUHorizontalAlignment _textAlignment = GLUHorizontalAlignment.center;	 
	[XmlAttribute("textAlignment")] 
	[GLUInspectableMember(GLUMemberGroup.Appearance)]
	public virtual GLUHorizontalAlignment textAlignment
	{
		get {
			// Alignment getters sync from the text layer when present; defaults are center and
			// middle.
			if (textLayer!=null)_textAlignment = textLayer.textAlignment;
			return _textAlignment;}
		set {if (_textAlignment != value ) 
			{_textAlignment = value; SetTextAlignment(value);}}
	}

	protected GLUVerticalAlignment _textVerticalAlignment = GLUVerticalAlignment.middle;	 
	[XmlAttribute("textVerticalAlignment")] 
	[GLUInspectableMember(GLUMemberGroup.Appearance)]
	public virtual GLUVerticalAlignment textVerticalAlignment
	{
		get { 
			if (textLayer!=null)_textVerticalAlignment = textLayer.textVerticalAlignment;
			return _textVerticalAlignment;}
		set {if (_textVerticalAlignment != value ) 
			{_textVerticalAlignment = value; SetTextVerticalAlignment(value);}}
	}
	#endregion

	private GLUInternalText _textLayer = null;
	public GLUInternalText textLayer
	{ get { if (_textLayer == null) UpdateTextLayer(); return _textLayer;}}

	#region CTOR

	/// <summary>
	/// Assigned through the setter so LayerAdded is subscribed on the new list.
	/// </summary>
	public GLULayeredTextControl(){ layers = new GLUList<GLUInternalGraphic>();}
	public GLULayeredTextControl(
	                             GLUObject parent,
	                             string name, 
	                             GLUNumber x,
	                             GLUNumber y,
	                             GLUNumber width,
	                             GLUNumber height,
	                             GLUPadding padding,
	                             bool visible,
	                             string text,
	                             params GLUInternalGraphic[] layers): base(parent,name,x,y,width,height,padding,visible, layers)
	{
		// Stored only in the field; the text layer receives it at the next refresh.
		_text = text;
	}

	public GLULayeredTextControl(GLUObject parent, 
	                         string name, 
	                         GLUNumber x,
	                         GLUNumber y,
	                         GLUNumber width,
	                         GLUNumber height,
	                         bool visible,
	                         string text,
	                         GLUStyle style,
				GLURotation rotation = GLURotation.reserved) 
				: base(parent,name,x,y,width,height,visible,style, rotation)
	{
		
		_text = text;
	}

	#endregion


	public override void ApplyStyle ()
	{
		base.ApplyStyle ();
		// The base rebuilt the layers, so the cached reference may point to a removed layer and
		// must be looked up again.
		_textLayer = null; //reset
		if (textLayer != null)
		{
			_textStyle = textLayer.textStyle;
		}	
	}

	#region refresh
	
	protected virtual void RefreshLayeredTextControl()
	{

		
	}

	protected override void RefreshLayeredControl ()	
	{	
		if (debug)Debug.Log(this + "RefreshLayeredControl");
		base.RefreshLayeredControl ();
		
		//text last .. so after all style and geometry is assigned to layers
		SetText(_text);	
		
		// Empty hook run last, for subclasses.
		RefreshLayeredTextControl();
	}
	#endregion

	#region serialization & parsing

	public override XmlNode SerializeToNode (XmlDocument doc, string nodeName = "")
	{	
		bool savingStyle = true;
		if (style is GLULayeredControlStyle )
			if ((style as GLULayeredControlStyle ).CheckObject(this, true))
				savingStyle = false;
		
		GLUStyle savedStyle = _style;
		if (savingStyle) _style = null;
		
		
		XmlNode n = base.SerializeToNode(doc, nodeName);
			// The text attribute is written only when the text is non-empty.
			if (text != "") n.Attributes.Append(doc.CreateAttribute("text")).Value = text;
		
		_style = savedStyle;
		return n;
	}
	
	public override void Parse(XmlNode n)
	{
		base.Parse(n);
		
		XmlAttribute atts = n.Attributes["text"];
		// A missing attribute leaves the current text; the parsed value reaches the text layer
		// only at the next refresh.
		if (atts!=null) _text =atts.Value;
	}
	
	#endregion	
	
	public void SetValues(GLUObject parent, GLUNumber x, GLUNumber y, GLUNumber width, GLUNumber height,GLUPadding padding,string text)
	{
		SetValues(parent, x,y,width,height,padding);
		
		// Goes through the property, so a changed value reaches the text layer at once.
		this.text = text;
	}




	public virtual void SetText(string value)
	{
		if (textLayer != null)
		{
			textLayer.text = value;
		}
	}




	public virtual void SetTextStyle(GLUTextStyle value)
	{
		_textStyle = value;
		if (textLayer==null) UpdateTextLayer();
		if (textLayer != null)
		{
			textLayer.textStyle = value;
		}		
	}
	
	
	protected override void SetAutoSize (bool value)
	{
		if ( textLayer!= null) 
		{
			// This control's visual updates are suppressed while the text layer changes, then the
			// base applies the value to the control.
			disableVisualUpdates = true;
			textLayer.autoSize = value;
			disableVisualUpdates = false;
		}
		base.SetAutoSize (value);
	}

	protected override void SetWidthConstraints (GLUConstraints value)
	{
		if ( textLayer!= null) 
		{
			disableVisualUpdates = true;
			textLayer.widthConstraints = value;
			disableVisualUpdates = false;
		}
		base.SetWidthConstraints (value);
	}

	protected override void SetHeightConstraints (GLUConstraints value)
	{
		if ( textLayer!= null) 
		{
			disableVisualUpdates = true;
			textLayer.heightConstraints = value;
			disableVisualUpdates = false;
		}
		base.SetHeightConstraints (value);
	}



	
	
	public virtual void SetTextAlignment(GLUHorizontalAlignment value)
	{
		if (textLayer==null) UpdateTextLayer();
		if (textLayer != null) 
		{ 
			textLayer.textAlignment = value;
		}
	}
	
	public virtual void SetTextVerticalAlignment(GLUVerticalAlignment value)
	{
		if (textLayer==null) UpdateTextLayer();
		if (textLayer != null) 
		{
			textLayer.textVerticalAlignment = value;
		}
	}
	
	//returns true if found needed control and sets it to text layer
	public virtual bool  UpdateTextLayer()
	{
		// A layer named "text" of another type clears the cache and returns false; no such layer
		// leaves the cache as it was. Assigning OnTextChange with = replaces any earlier callback.
		GLUInternalGraphic ig = GetLayerByName("text") as GLUInternalGraphic;
        if (ig != null)
        {
            if (ig is GLUInternalText)
            {
                _textLayer = ig as GLUInternalText;
                _textLayer.OnTextChange = TextLayerTextChanged;
                return true;
            }
			_textLayer = null;
		}
        return false;
	}

    private void TextLayerTextChanged(GLUObject sender)
    {
        if (sender is GLUInternalText)
        { 
            // Written to the field, not the property, so the change is not sent back to the layer.
            _text = (sender as GLUInternalText).text;
        }
    }

}
