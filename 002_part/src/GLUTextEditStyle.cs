/*
 * Styles a text edit as a scroll view that also links to a style for the control's inner text. The
 * full constructor hands all scroll-view settings to the base and keeps only the inner text style
 * itself. CheckObject runs the base check first, then checks a text edit's inner text against the
 * linked style, and CreateDefault builds the stock "textEdit" style on the default sheet.
 */
using UnityEngine;
/// <summary>
/// 	Stylesheet for GLUTextEdits.
/// </summary>
[GLUStyle(typeof(GLUTextEdit))]
public class GLUTextEditStyle : GLUScrollViewStyle
{
    public GLUStyleLink internalTextStyle;
	
	public GLUTextEditStyle()
		: base()
	{
	}
	
	public GLUTextEditStyle(GLUStyleSheet sheet, string name,
	                        GLUNumber width, GLUNumber height,
	                        string normal, string hover,
	                        string active, GLUBorders borders,
	                        GLUPadding padding,
	                        GLUStyle internalTextStyle,
	                        bool showHorScrollBar = true, bool showVertScrollBar = true,
	                        bool useSharedRenderTexture = false, string horScrollBarStyle ="horScrollBar", string vertScrollBarStyle ="vertScrollBar",
	                        GLURotation rotation = GLURotation.reserved,
	                        int hScrollBarOffset = 2, int vScrollBarOffset = 2)
		: base(sheet, name, width, height, normal, hover, active, borders, padding, showHorScrollBar, showVertScrollBar, useSharedRenderTexture, horScrollBarStyle, vertScrollBarStyle, rotation, hScrollBarOffset, vScrollBarOffset)
	{
		// Only a GLUEditableTextStyle survives the as-cast; any other style type reaches the link
		// conversion as null.
		this.internalTextStyle = (GLUStyleLink)(GLUStyle)(internalTextStyle as GLUEditableTextStyle);
    }
	
	public override bool	CheckObject(object obj, bool callInherited)
	{
		// Without a sheet no object passes, whatever its type.
		if (stylesSheet == null)
			return false;
		// With callInherited false the scroll-view checks are skipped and only the text-edit rules
		// below apply.
		if (callInherited == false || base.CheckObject(obj, callInherited) == true)
		{
			if (obj is GLUTextEdit)
			{
				GLUTextEdit temp = obj as GLUTextEdit;
				// A text edit passes only if its inner text passes the linked style's own full
				// check.
				return GLUStyle.C(internalTextStyle.style.CheckObject(temp.internalText, true));	
			}
			else
				return GLUStyle.C(obj is IGLUControlsList);
		}
		return false;
	}
	
	public static new GLUTextEditStyle	CreateDefault()
    {
        GLUTextEditStyle	style = new GLUTextEditStyle(GLUStyleSheet.defaultSheet,
                                                   "textEdit",
                                                   new GLUNumber(0f, false, 1f),
                                                   new GLUNumber(0f, false, 1f),
		                                           "GLU/Controls/Textures/TextEdit/normalBg",
		                                           "GLU/Controls/Textures/TextEdit/hoveredBg",
		                                           "GLU/Controls/Textures/TextEdit/focusedBg",
            new GLUBorders(6), new GLUPadding(4), null,
            false, false, false, "horScrollBar", "vertScrollBar",
            GLURotation.ccw0, 0, 0);
        // The constructor was given null for the inner style, so the link is set here by name
        // instead.
        style.internalTextStyle = (GLUStyleLink)"editableText";
		
        style.AddLayerStylesToSheet(GLUStyleSheet.defaultSheet);

        return style;
    }
	
}
