/*
 * Draws a text box: it keeps a string, a text style giving font, glyph texture and colour, and an
 * alignment. It wraps the string into rows at the box width and builds a mesh that Draw renders.
 * Setters rebuild unless disableVisualUpdates is on, which constructors and the rebuild hold on
 * while assigning fields. Layout measures rows with GetRowSize, while RefreshGraphicObject gathers
 * them with GetRow and GenerateRows places each one in the mesh, so the two row routines must
 * break text alike. Text style and material changes feed a refresh or OnChange, and XML output
 * leaves out style attributes that the attached style already matches.
 */
using System;
using System.Text;
using System.Xml; 
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

// GLUText implements a 2D text box
[GLUInspectableMember(GLUMemberGroup.Appearance)]
public class GLUInternalText : GLUInternalGraphic
{
	
	// Alignment of the text inside the box
	private GLUHorizontalAlignment _textAlignment = GLUHorizontalAlignment.center;
	private GLUVerticalAlignment _textVerticalAlignment = GLUVerticalAlignment.middle;
	
	// Text style
	private GLUTextStyle _textStyle = null;
	
	// Text string
	private string _text = ""; 
	
	// Optional OnTextChange event
	public GLUObjectEvent OnTextChange = null;
	
	/// <summary>
	/// Built on the first refresh that generates meshes, then cleared and refilled on later ones;
	/// Draw skips it while it is null or empty.
	/// </summary>
	public GLUMesh mesh = null;
	
	[XmlIgnore]
	[GLUInspectableMember(GLUMemberGroup.Appearance)]	
	public override GLUMaterial material
	{
		get 
		{ 
			// With no material set, reading the property builds one from the terminal font
			// material's shader with colour GLUColor(0.5, 1), zero offset and unit scale, listens
			// to its changes and gives it to the mesh, so even the first read returns a usable
			// material.
			if (base.material == null) 
			{
				base.material = new GLUMaterial(
				    GLU.terminal.fontMaterial.shader.name, null, 
				    new GLUColor(0.5f, 1.0f),
				    new Vector2(0, 0),
				    new Vector2(1.0f, 1.0f));
                
                // Listen to material changes
                base.material.SetOnChange(MaterialChanged);
                if (mesh != null) mesh.material = base.material;
			}
			return base.material;
		}
		set 
		{ 
			base.material = value; 
			// A null value only clears the stored material: the mesh keeps its previous one and no
			// listener is attached.
			if (mesh != null && value != null) mesh.material = value;
            if (value!=null) base.material.SetOnChange(MaterialChanged);
		}
	}	
	
	[XmlAttribute("textAlignment")]
	[GLUInspectableMember(GLUMemberGroup.Appearance)]
	public GLUHorizontalAlignment textAlignment
	{
		get {return _textAlignment;}
		
		set
		{
			// Alignment only moves rows inside the box and does not change their measured width,
			// so a change rebuilds the graphic object instead of running a full Refresh; setting
			// an equal value does nothing.
			if (_textAlignment!=value)
			{
				_textAlignment = value;
				
				if (!disableVisualUpdates) 
				{
					RefreshGraphicObject();
				}
			}
		}
	}
	
	[XmlAttribute("textVerticalAlignment")]
	[GLUInspectableMember(GLUMemberGroup.Appearance)]
	public GLUVerticalAlignment textVerticalAlignment
	{
		get {return _textVerticalAlignment;}
		
		set
		{
			// Same rule as textAlignment: only a real change rebuilds, moving the block of rows
			// between top, middle and bottom.
			if (_textVerticalAlignment!=value)
			{
				_textVerticalAlignment = value;
				
				if (!disableVisualUpdates) 
				{
					RefreshGraphicObject();
				}
			}
		}
	}
	
	[XmlAttribute("textStyle")]
	[GLUInspectableMember(GLUMemberGroup.Appearance)]
	public GLUTextStyle textStyle
	{
		get {return _textStyle; }
		
		set 
		{
			if (_textStyle!=value)
			{
				// The old style no longer refreshes this text.
				if (_textStyle!=null) _textStyle.OnChange -= TextStyleChanged;
				_textStyle = value; 
				
				if (_textStyle!=null)
				{
					// Removing before adding keeps the handler attached once, even if this style
					// object already carries it.
					_textStyle.OnChange -= TextStyleChanged;
					_textStyle.OnChange += TextStyleChanged;
				}
				
				// Unlike the alignment setters this runs Refresh, since a new font can change row
				// sizes as well as where the rows sit.
				if (!disableVisualUpdates) Refresh();
			}
		}
	}	
	
	[XmlAttribute("text")]
	[GLUInspectableMember(GLUMemberGroup.Appearance)]
	public string text
	{
		get 
		{
			return _text;	
		}
		
		set
		{
			if (_text!=value)
			{
				_text = value;
				// Text set while updates are disabled, as in the constructors, neither rebuilds
				// nor raises OnTextChange.
				if (!disableVisualUpdates) 
				{
					UpdateLayout();		
					DoRefresh();		
					
					if (OnTextChange!=null) OnTextChange(this);
				}
			}
		}
	}
	
	public GLUInternalText(string name, GLUNumber x, GLUNumber y, GLUNumber width, GLUNumber height, string text, GLUTextStyle textStyle, GLUHorizontalAlignment alignment, GLUVerticalAlignment verticalAlignment, GLUAnimationSet animationSet, GLUMaterial material = null, GLUHorizontalAlignment textAlignment = GLUHorizontalAlignment.center, GLUVerticalAlignment textVerticalAlignment = GLUVerticalAlignment.middle)
		: base(name, x, y, width, height, new GLUPadding(0), alignment, verticalAlignment, animationSet, material)
	{
		// Updates stay off while fields and the style are assigned, so the setters do not each
		// rebuild; the single Refresh at the end builds the final result.
		disableVisualUpdates = true;
		
		_text = text;
		_textAlignment = textAlignment;
		_textVerticalAlignment = textVerticalAlignment;
		this.textStyle = textStyle;
		// When the material passed in is null, nothing usable is stored here; the getter builds
		// the default font material on its first read.
		this.material = material;
		
		disableVisualUpdates = false;
		
		Refresh();
	}
	
	public GLUInternalText(GLUNumber x, GLUNumber y, GLUNumber width, GLUNumber height, string text, GLUStyle style)
		: base(x, y, width, height, style)
	{
		disableVisualUpdates = true;
		
		_text = text;
		// Reading material through the getter builds the default font material when none exists,
		// and writing it back hands it to the mesh and attaches the change listener.
		material = material;
		
		disableVisualUpdates = false;
		
		Refresh();
	}
	
	public GLUInternalText()
	{
		// Used by Clone and Deserialize: the text stays empty and the style null, so nothing is
		// built until Assign or Parse supplies them.
		disableVisualUpdates = true;
		
		disableVisualUpdates = false;
	}
	
	public GLUInternalText(GLUInternalTextStyle style, string text)
		: base(style)
	{
		disableVisualUpdates = true;
		_text = text;
		disableVisualUpdates = false;
		Refresh();
	}
	
	// Alternative constructor for autosized labels
	public GLUInternalText(string name, GLUTextStyle textStyle, string text, GLUAnimationSet animationSet = null)
		: base(name, 0, 0, 0, 0, new GLUPadding(0), GLUHorizontalAlignment.client, GLUVerticalAlignment.middle, animationSet, null)
	{
		disableVisualUpdates = true;
		
		this.textStyle = textStyle; 
		// autoSize is set before the single Refresh. In RefreshGraphicObject it lets rows run past
		// the box height when no max height constraint is given.
		autoSize = true;
		_text = text;
		
		disableVisualUpdates = false;
		
		Refresh();
	}
	
	public override void ApplyStyle()
	{
		base.ApplyStyle();
		
		if (style is GLUInternalTextStyle)
		{
			GLUInternalTextStyle s = style as GLUInternalTextStyle;
			
			// A new GLUTextStyle is built from the style's own, so this control listens to its own
			// object and not to the one the style holds.
			textStyle = new GLUTextStyle(s.textStyle);
			textAlignment = s.textAlignment;
			textVerticalAlignment = s.textVerticalAlignment;
		}
	}
	
	// Called when style changes
	private void TextStyleChanged(GLUTextStyle sender)
	{	
		// A different texture means new glyph geometry, so a full Refresh runs and OnChange is
		// raised, but only while updates are enabled. With the same texture, just the colour moves
		// to the material and the mesh is left alone.
		if (sender.texture != material.mainTexture)
		{
			if (!disableVisualUpdates) 
			{
				Refresh();
				if (OnChange != null) OnChange(this);
			}
		}
		else
		{
			// Only the color changes
			material.color = sender.textColor;
		}
	}
	
	// Draw 
	public override void Draw(Vector3 offset, Quaternion rotation, Vector3 scale, Vector3 pivot)
	{
		// Only a mesh holding geometry is drawn; a mesh without a material first takes one from
		// the text style.
		if (mesh!=null)
		{
			if (!mesh.empty)
			{
				if (mesh.material==null)
				{
					mesh.material = textStyle.GetMaterial();
				}
				mesh.Draw(clientDrawOffset + offset, rotation, scale, localDrawOffset, localDrawRotation, localDrawScale, pivot - drawOffset);
			}
		}
		
		base.Draw(offset, rotation, scale, pivot);
	}
	
	// Called when the material changes. Propogates OnChange further.
    protected void MaterialChanged(GLUMaterial m)
    {
        if (OnChange != null) OnChange(this);
    }
	
	protected override GLURect CalculatePaddedContentBounds(GLUConstraints widthConstraints, GLUConstraints heightConstraints, int? pw=null, int? ph=null)
	{
		if (debug) Debug.Log(this + " CalculatePaddedContentBounds: wc = " + widthConstraints + ", hc = " + heightConstraints);
		GLUConstraints wc = widthConstraints;
		GLUConstraints hc = heightConstraints;
		// Text is measured only when the style has a font and a mipmap and the text is non-empty;
		// every other case falls back to the base bounds.
		if (_textStyle!=null && _textStyle.font!=null && _text!="")
		{
			if (_textStyle.mipmap!=null)
			{
				float maxW = 0;
				float maxH = 0;
				float h = 0;
				int i = 0;
				Vector2 re;
				
				// A max height of 0 means unbounded. Otherwise rows are counted while their summed
				// height fits: with char height 20 and max 50, rows ending at 20 and 40 count,
				// then 60 exceeds 50, giving height 40.
				float maxHeight = (int)hc.max;
				if ((int)hc.max!=0)
				{
					h = (int)hc.max;
					if (maxHeight > h) maxHeight = h; 
				}
				bool infiniteHeight = maxHeight==0;
				
				// Calculate bounds by rows
				while (i < text.Length)
				{
					// The max width is passed on as an int, and GetRowSize treats 0 as no
					// wrapping.
					re = GetRowSize(ref i, (int)wc.max);
					
					h = maxH + re.y;
					// A row of zero width, such as an empty line, also ends measuring, so rows
					// after it add neither width nor height.
					if ((re.x > 0) && ((h <= maxHeight) || (infiniteHeight)))
					{
						if (re.x > maxW) maxW = re.x;
						maxH = h;
					}
					else
					{
						break;	
					}
				}
				
				// The result is the widest row by the summed height, rounded to whole pixels at
				// origin 0,0.
				return new GLURect(0, 0, Mathf.RoundToInt(maxW), Mathf.RoundToInt(maxH));
			}
		}
		return base.CalculatePaddedContentBounds(wc, hc, pw, ph);
		
	}
	
	protected override void RefreshGraphicObject() 	
	{	
		base.RefreshGraphicObject();
		
		if (GLU.meshGeneration)
		{
			// Held on for the rebuild, so setters of this control that run during it skip their
			// own refresh.
			disableVisualUpdates = true;
			List<Row> rows = new List<Row>();
			Row row;
			float w = 0;
			float h = 0;
			float newH = 0;
			int i = 0;
			
			if (_textStyle!=null && _textStyle.font!=null && _text!="")
			{
				if (_textStyle.mipmap!=null)
				{			
					h = 0;		
					
					// Height is unbounded only for auto-sized boxes with no max height constraint;
					// otherwise rows stop once their summed height passes clientHeight.
					bool infiniteHeight = (int)heightConstraints.max == 0 && _autoSize;
					int maxHeight = clientHeight;
					bool firstRow = true;
					// Enum by chars
					if (text!=null)
					{
						while (i < text.Length)
						{
							row = GetRow(ref i);
							
							newH = h + row.size.y;
							// The first row is always kept, even when it is taller than the box,
							// so a box of height 10 with char height 20 still shows one row; a row
							// with empty text ends the loop.
							if ((row.text!="") && ((newH <= maxHeight) || (infiniteHeight) || (firstRow)))
							{
								firstRow = false;
								rows.Add(row);
								if (row.size.x > w) w = row.size.x;
								h = newH;
							}
							else
							{
								break;	
							}
						}
					}
					// The material takes the style's texture and colour before the mesh is created
					// or refilled with it.
					material.mainTexture = textStyle.texture;
					material.color = textStyle.textColor;
					// Create/update mesh
                    if (mesh == null)	
                    {
                        // Created once and reused: later refreshes clear it and reattach the
                        // material.
                        mesh = new GLUMesh(new Mesh(), material);
                    }
                    else
                    {
                        mesh.Clear();
						mesh.material = material;
                    }
					
					newH = 0;
					// Sets the vertical offset of the row block. With clientHeight 100 and two
					// rows of 20, h is 40, so middle starts at 30 and bottom at 60, while top
					// stays at 0.
					if (_textVerticalAlignment == GLUVerticalAlignment.middle) newH = (clientHeight - h)/2;
					else if (_textVerticalAlignment == GLUVerticalAlignment.bottom)	newH = (clientHeight - h);
					
					// Rows start one pixel in from the left and top of the client area.
					GenerateRows(1, newH+1, w, h, rows);
					
                    mesh.Generate();
										
					editorSelectedMesh = null;
				}
                else if (mesh!=null) mesh.Clear();
			}
			disableVisualUpdates = false;
		}
		else
		{
			if (mesh != null) mesh.Clear();	 
		}
	}
	
	// Generate 1 or several rows
	private void GenerateRows(float x, float y, float w, float h, List<Row> rows)
	{
		float yOffset = 0;
		Row row;
		float offsetX = 0;
		float offsetDX = 0;
		
		for (int i = 0; i < rows.Count; i++)
		{
			offsetX = 0;
			offsetDX = 0;
			row = rows[i];
			
			// client centres the whole block on its widest row w, so all rows share one left edge.
			// center and right place each row by its own width: clientWidth 200 and a row of 120
			// give 40 and 80. justify keeps offset 0 and widens each word gap by (w - row
			// width)/(words - 1): w 200, a row of 170 and 4 words add 10 per gap. Any other
			// alignment keeps offset 0.
			switch (textAlignment)
			{
			case GLUHorizontalAlignment.client:
				offsetX = (clientWidth - w)/2;
			break;
			case GLUHorizontalAlignment.center:
				offsetX = (clientWidth - row.size.x)/2;
			break;
			case GLUHorizontalAlignment.right:
				offsetX = clientWidth - row.size.x;
			break;
			case GLUHorizontalAlignment.justify:
				// Every justified row is stretched, the last one included; only a one-word row is
				// left as is, which also avoids dividing by zero.
				if (row.wordsCount > 1)
				{
					offsetDX = (w - row.size.x)/(row.wordsCount - 1);
				}
				else 
				{
					offsetDX = 0;
				}
			break;
			}
			
			// Each row goes into the mesh at rounded pixel positions, and the next row starts one
			// row height lower.
			GLU.TextMesh(mesh, Mathf.RoundToInt(x + offsetX), Mathf.RoundToInt(y + yOffset), Mathf.RoundToInt(w), _textStyle.fontSize, _textStyle.font, _textStyle.fontStyle, _textStyle.underline, row.text, 0, offsetDX);
			yOffset+=row.size.y;
		}
	}
	
	// Internal class to store the size of the row
	private class Row
	{
		/// <summary>
		/// Built from a Vector2, so z stays 0; y is the style's char height.
		/// </summary>
		public Vector3 size; // X is the total width of all letters
		public string text;
		/// <summary>
		/// One more than the number of places where a non-space follows a space; justify uses it to
		/// share out extra width.
		/// </summary>
		public int wordsCount;
		
		public Row(Vector2 size, string text, int wordsCount)
		{
			this.size = size;
			this.text = text;
			this.wordsCount = wordsCount;
		}
	}
	
	// Returns the size and a string of all chars for a single row
	private Row GetRow(ref int i)
	{
		StringBuilder row = new StringBuilder();
		char ch;
		char prevCh = 'a';
		GLUFontUVRect uv;
		float rw = 0;
		float calculatedWidth = 0;
		float availableWidth;
		float letterWidth = 0;
		float lastLetterWidth = 0;
		float lastLetterRW = 0;
		int wordsCount = 1;
		
		// Rows wrap at the current client width, whereas GetRowSize takes its limit as a
		// parameter.
		availableWidth = clientWidth;
		
		// Skip spaces before the text
		while (i < _text.Length && text[i] == ' ') i++;
		// Add first char
		if (i < _text.Length)
		{
			// The first letter is taken without a width test, so a row holds at least that letter
			// even when it is wider than the box.
			ch = _text[i];
			// A letter that the font lacks is left to the loop below, which skips it.
			if (ch!=GLU.returnChar && _textStyle.LetterByName(ch)!=null)
			{
				uv = _textStyle.LetterByName(ch).GetUVRect(_textStyle.fontStyle, _textStyle.underline);
				row.Append(ch);
				// The first letter's start is half its glyph slack plus its advance. A glyph
				// spanning 0.02 of a 512 px texture is 10.24 px wide; with rWidth 8 this gives
				// (10.24 - 8)/2 + 8 = 9.12.
				rw = (((uv.uMax - uv.uMin)) * _textStyle.texture.textureWidth - uv.rWidth)/2;
				rw += uv.rWidth;
				i++;
			}
		}
		
		while (i < _text.Length)
		{
			ch = _text[i];
			try 
			{
				uv = _textStyle.LetterByName(ch).GetUVRect(_textStyle.fontStyle, _textStyle.underline);
				// The letter's texture width in pixels, used for the overflow test.
				letterWidth = ((uv.uMax - uv.uMin)) * _textStyle.texture.textureWidth;
				// The test uses the candidate letter's full glyph width while rw grows by advance
				// widths, so the next glyph must fit entirely.
				calculatedWidth = rw + letterWidth;
				// Check if the next line is needed by return char
				if (ch == GLU.returnChar)
				{
					// The return char is consumed here, so the next call starts after it.
					i++;
					break;	
				}
				else if (calculatedWidth <= availableWidth)
				{
					row.Append(ch);
				}
				else 
				{
					// On overflow i is not advanced, so this character opens the next row.
					break;	
				}
				// Skip other spaces
				if (ch == ' ')
				{
					while (i < _text.Length - 1 && text[i+1] == ' ') i++;
				}
				// Increment words counter
				if ((ch!=' ') && (prevCh == ' '))
				{
					// A run of spaces moves i to its last space, so only one space is appended; "a
					// b" becomes "a b" with wordsCount 2.
					wordsCount++;
				}
				prevCh = ch;
				i++;
				// rw grows by the advance width only once the letter is accepted.
				rw += uv.rWidth;
				lastLetterRW = uv.rWidth;
				lastLetterWidth = letterWidth;
			}
			catch
			{
				// Any exception in the step, such as one from a letter missing in the font, is
				// logged, and the character is skipped without adding width.
				GLUDebug.LogError("Letter not found : " + ch);
				i++;	
			}
		}
		
		// recalculate rw, if there are spaces in the end
		int end = i-1;
		// Counts the spaces just before i that ended the row. Because runs were collapsed, the row
		// holds only one of them, so only one space advance is taken off rw.
		int skipCount = 0;
		uv = _textStyle.LetterByName(' ').GetUVRect(_textStyle.fontStyle, _textStyle.underline);
		while (end > 0 && end < text.Length && text[end] == ' ')
		{
			end--;
			skipCount++;
		}
		// A run of spaces stands in the row as one space.
		if (skipCount > 0) rw -= uv.rWidth;
		
		string r = row.ToString(); 
		// cut string if there are spaces
		if ((skipCount > 0) && (i > 1))
		{
			// The last letter widths recorded so far belonged to a space, so they are replaced by
			// those of the last non-space letter before the run.
			ch = text[i-skipCount-1];
			uv = _textStyle.LetterByName(ch).GetUVRect(_textStyle.fontStyle, _textStyle.underline);
			lastLetterWidth = ((uv.uMax - uv.uMin)) * _textStyle.texture.textureWidth;
			lastLetterRW = uv.rWidth;
			r = r.TrimEnd(' ');
		}
		
		// Recalc rw;
		rw += lastLetterWidth - lastLetterRW;
		
		// The width ends at the last glyph's right edge, because its advance was swapped for its
		// full glyph width: rWidth 8 and glyph width 10.24 add 2.24.
		return new Row(new Vector2(rw, _textStyle.charHeight), r, wordsCount);
	}
	
	// Just calculate the row size
	private Vector2 GetRowSize(ref int i, int? maxWidth)
	{
		char ch;
		char prevCh = 'a';
		GLUFontUVRect uv;
		int wordsCount = 1;
		float calculatedWidth = 0;
		float letterWidth;
		float rw = 0;
		float lastLetterWidth = 0;
		float lastLetterRW = 0;
		float clientWidthFloat = 0; 
		// Mirrors GetRow but only measures, wrapping at maxWidth instead of clientWidth, where
		// null or 0 means no wrapping. The two routines must break text alike, or measured bounds
		// will differ from the drawn rows.
		if (maxWidth.HasValue) clientWidthFloat = maxWidth.Value;
		
		bool infiniteWidth = clientWidthFloat == 0;
		
		// Skip spaces 
		while (i < _text.Length && text[i] == ' ') i++;
		// Add first char
		if (i < _text.Length)
		{
			ch = _text[i];
			// A letter that the font lacks is left to the loop below, which skips it.
			if (ch!=GLU.returnChar && _textStyle.LetterByName(ch)!=null)
			{
				uv = _textStyle.LetterByName(ch).GetUVRect(_textStyle.fontStyle, _textStyle.underline);
				rw = (((uv.uMax - uv.uMin)) * _textStyle.texture.textureWidth - uv.rWidth)/2;
				rw += uv.rWidth;
				i++;
			}
		}
		
		while (i < _text.Length)
		{
			ch = _text[i];
			try 
			{
				uv = _textStyle.LetterByName(ch).GetUVRect(_textStyle.fontStyle, _textStyle.underline);
				letterWidth = ((uv.uMax - uv.uMin)) * _textStyle.texture.textureWidth;
				calculatedWidth = rw + letterWidth;
				// Check if the next line is needed by return char
				if (ch == GLU.returnChar)
				{
					i++;
					break;	
				}
				else if (infiniteWidth || (calculatedWidth <= clientWidthFloat))
				{
				}
				else 
				{
					break;	
				}
				// Skip other spaces
				if (ch == ' ')
				{
					while (i < _text.Length - 1 && text[i+1] == ' ') i++;
				}
				// Increment words counter
				if ((ch!=' ') && (prevCh == ' '))
				{
					wordsCount++;
				}
				prevCh = ch;
				i++;
				rw += uv.rWidth;
				lastLetterRW = uv.rWidth;
				lastLetterWidth = letterWidth;				
			}
			catch
			{
				GLUDebug.LogError("Letter not found : " + ch);
				i++;	
			}
		}
		
		// recalculate rw, if there are spaces in the end
		int end = i-1;
		int skipCount = 0;
		uv = _textStyle.LetterByName(' ').GetUVRect(_textStyle.fontStyle, _textStyle.underline);
		while (end > 0 && end < text.Length && text[end] == ' ')
		{
			end--;
			skipCount++;
		}
		// A run of spaces stands in the row as one space.
		if (skipCount > 0) rw -= uv.rWidth;
		
		// cut string if there are spaces
		if ((skipCount > 0) && (i > 1))
		{
			ch = text[i-skipCount-1];
			uv = _textStyle.LetterByName(ch).GetUVRect(_textStyle.fontStyle, _textStyle.underline);
			lastLetterWidth = ((uv.uMax - uv.uMin)) * _textStyle.texture.textureWidth;
			lastLetterRW = uv.rWidth;
		}
		
		// Recalc rw;
		rw += lastLetterWidth - lastLetterRW;
		
		return new Vector2(rw, _textStyle.charHeight);
	}
	
	// Destructor
	protected override void Destroy()
	{ 
		base.Destroy();
		
		GLUMesh.Destroy(mesh, true);
		_text = null;
		// Unsubscribing stops the style from calling back into this destroyed control.
		if (_textStyle!=null) _textStyle.OnChange -= TextStyleChanged;
		_textStyle = null;
	}
	
	
	// Serializes to a node, with Dynamic control detection
	public override XmlNode SerializeToNode(XmlDocument doc, string nodeName = "")
	{	
		bool stylizeProperties = true;
		// Compare control style with current style
		if (style is GLUInternalTextStyle)
		{
			// When the style matches, its attributes already describe the text style and
			// alignments, so they are not written inline.
			if ((style as GLUInternalTextStyle).CheckObject(this, true)) stylizeProperties = false;
		}
		
		GLUStyle savedStyle = _style;
		// While properties are written inline, _style is hidden from the base serialization and
		// restored before returning.
		if (stylizeProperties) _style = null;

		XmlNode n = base.SerializeToNode(doc, nodeName);
		
		if (stylizeProperties)
		{		
			if (textStyle!=null)
			{
                XmlAttribute a = doc.CreateAttribute("textStyle");
                n.Attributes.Append(a);
                a.Value = textStyle.ToString();
			}
	        XmlAttribute a2 = doc.CreateAttribute("textAlignment");
			n.Attributes.Append(a2);
            a2.Value = textAlignment.ToString();
			
	        XmlAttribute a3 = doc.CreateAttribute("textVerticalAlignment");
			n.Attributes.Append(a3);
            a3.Value = textVerticalAlignment.ToString();
		}
		
		// The text is written whether or not the style matches.
		XmlAttribute a4 = doc.CreateAttribute("text");
		n.Attributes.Append(a4);
        a4.Value = text;
	
		_style = savedStyle;
		return n;
	}
	
	// Parse from node
	public override void Parse(XmlNode n)
	{
		base.Parse(n);
	

		XmlAttribute a = n.Attributes["textStyle"];
		// The attribute string becomes a GLUTextStyle through that type's conversion from string,
		// and the setter rehooks the change handler.
		if (a!=null) textStyle = (GLUTextStyle)a.Value;
		
		a = n.Attributes["text"];
		// Going through the setter rebuilds and raises OnTextChange when updates are enabled.
		if (a!=null) text = a.Value;
		
		a = n.Attributes["textAlignment"];
		// Alignments are written straight to the fields, so they trigger no rebuild of their own.
		if (a!=null) _textAlignment = (GLUHorizontalAlignment)Enum.Parse(typeof(GLUHorizontalAlignment), a.Value);

		a = n.Attributes["textVerticalAlignment"];
		if (a!=null) _textVerticalAlignment = (GLUVerticalAlignment)Enum.Parse(typeof(GLUVerticalAlignment), a.Value);
	}
	
	// Assign from another internal graphic control
	public override void Assign(GLUInternalGraphic ig)
	{
		base.Assign(ig);
		
		if (ig is GLUInternalText)
		{
			GLUInternalText t = ig as GLUInternalText;
			
			// As in ApplyStyle, a new text style object is built, so the two controls do not share
			// one.
			textStyle = new GLUTextStyle(t.textStyle);
			textAlignment = t.textAlignment;
			textVerticalAlignment = t.textVerticalAlignment;
		}
	}
	
	// Saves the control size to a style
	public override void FillStyleContent(GLUStyle style, GLUStyleSheet sheet)
	{
		base.FillStyleContent(style, sheet);
		
		if (style is GLUInternalTextStyle)
		{
			GLUInternalTextStyle s = style as GLUInternalTextStyle;
			
			// The style receives this control's own text style object, not a new one.
			s.textStyle = textStyle;
			s.textAlignment = textAlignment;
			s.textVerticalAlignment = textVerticalAlignment;
		}
	}
	
	// Require a style
	public override GLUStyle GetStyle(GLUStyleSheet sheet, string name)
	{
		if (style is GLUInternalTextStyle)
		{
			// Check if current style suits
			if ((style as GLUInternalTextStyle).CheckObject(this, true)) return style;
		}
		
		// With no matching style, a new one under the caller's name is filled from this control
		// and added to the sheet.
		GLUInternalTextStyle s = new GLUInternalTextStyle();
		s.name = name;
		FillStyleContent(s, sheet);
		sheet.AddStyle(s);
		return s;
	}	
	
	// Create a full clone of the graphic
	public override GLUInternalGraphic Clone()
	{
		// Clone copies style and alignment through Assign, and the text here, as Assign in place
		// leaves a layer's text alone.
		GLUInternalText g = new GLUInternalText();
		g.Assign(this);
		g.text = text;
		return g;
	}
	
	// Static
	public static GLUInternalText CreateDefault(GLUObject parent, string name, GLUNumber width, GLUNumber height)
	{
		// The style is given by name and becomes a GLUStyle through that type's conversion from
		// string.
		GLUInternalText g = new GLUInternalText(0, 0, width, height, "", "internalText");
        g.name = name;
		g.SetParent(parent);
		return g;
	}
	
	public static GLUInternalText Deserialize(XmlNode n)
	{
		// Goes through the parameterless constructor, then Parse assigns the style, text and
		// alignments.
		GLUInternalText t = new GLUInternalText();
		t.Parse(n);
		return t;		
	}
	
}
