/*
 * Holds one laid-out line of text characters and its bounds. Character positions are stored in
 * meshBounds relative to the row, and bounds places the row. Generate emits one letter quad per
 * printable character. SetSelection adds a bordered highlight box between two characters.
 * GetCharacterByCoordinates maps a point back to the character whose left edge is nearest. Destroy
 * releases every character and leaves the row without a list.
 */
using UnityEngine;
using System.Collections.Generic;

public class GLUTextRow
{
	public List<GLUTextCharacter> characters = new List<GLUTextCharacter>();
	
	public GLURect bounds = new GLURect(0, 0, 0, 0);
	
	public int index = 0;
	
	public int startPos	= 0; //current index start position this string comprises for
	
	private Vector3 tempVector = Vector3.zero;
	
	/// <summary>
	/// Extra margin added around the selection box on each side, in the same units as meshBounds.
	/// </summary>
	public static GLUBorders selectionBorder = new GLUBorders(2, 2, 2, 2);
	
	public GLUTextRow(int index, int startPos)
	{
		this.index = index;
		this.startPos = startPos;
	}
	
	public static string defaultSelectionTextureURL = "GLU/Controls/Textures/Text/selection";
	
	public static GLUBorders defaultSelectionBoxBorders = new GLUBorders(5,5,5,5);
	
	/// <summary>
	/// Does nothing unless both characters are given. The box always spans left to right, whatever
	/// the selection direction, and its height comes from the start character. For start xMin 10
	/// and end xMin 40, x is bounds.xMin + 8 and width is 40 + 4 - 10 = 34.
	/// </summary>
	public void SetSelection(GLUMesh m, GLUTextCharacter startCharacter, GLUTextCharacter endCharacter, IGLUEditableText parent)
	{
		if(startCharacter != null && endCharacter != null)
		{
			if(startCharacter.column < endCharacter.column)	//start left
			{
				GLU.GenerateBorderedBox(    //box: x, y, width, height, borders: l,r,t,b, texture size: xx, yy, rotation
					m, 
					this.bounds.xMin + startCharacter.meshBounds.xMin - GLUTextRow.selectionBorder.left, 
					this.bounds.y, 
					endCharacter.meshBounds.xMin + GLUTextRow.selectionBorder.left + GLUTextRow.selectionBorder.right - startCharacter.meshBounds.xMin,
					startCharacter.meshBounds.height,
					GLUTextRow.defaultSelectionBoxBorders.left,
					GLUTextRow.defaultSelectionBoxBorders.right,
					GLUTextRow.defaultSelectionBoxBorders.top,
					GLUTextRow.defaultSelectionBoxBorders.bottom,
					parent.selectionMeshMaterial.mainTexture.textureWidth,
					parent.selectionMeshMaterial.mainTexture.textureHeight,
					GLURotation.ccw0
					);	
			}
			else if(startCharacter.column == endCharacter.column)
			{
				// When the selection starts and ends in one column, the box covers that
				// character's own width plus the margins.
				GLU.GenerateBorderedBox(    //box: x, y, width, height, borders: l,r,t,b, texture size: xx, yy, rotation
					m, 
					this.bounds.xMin + startCharacter.meshBounds.xMin - GLUTextRow.selectionBorder.left, 
					this.bounds.y, 
					startCharacter.meshBounds.xMax + GLUTextRow.selectionBorder.left + GLUTextRow.selectionBorder.right - startCharacter.meshBounds.xMin,
					startCharacter.meshBounds.height,
					GLUTextRow.defaultSelectionBoxBorders.left,
					GLUTextRow.defaultSelectionBoxBorders.right,
					GLUTextRow.defaultSelectionBoxBorders.top,
					GLUTextRow.defaultSelectionBoxBorders.bottom,
					parent.selectionMeshMaterial.mainTexture.textureWidth,
					parent.selectionMeshMaterial.mainTexture.textureHeight,
					GLURotation.ccw0
					);	
			}
			else 
			{
				// The end lies left of the start, so the box begins at the end character.
				GLU.GenerateBorderedBox(    //box: x, y, width, height, borders: l,r,t,b, texture size: xx, yy, rotation
					m, 
					this.bounds.xMin + endCharacter.meshBounds.xMin - GLUTextRow.selectionBorder.left, 
					this.bounds.y, 
					startCharacter.meshBounds.xMin + GLUTextRow.selectionBorder.left + GLUTextRow.selectionBorder.right - endCharacter.meshBounds.xMin,
					startCharacter.meshBounds.height,
					GLUTextRow.defaultSelectionBoxBorders.left,
					GLUTextRow.defaultSelectionBoxBorders.right,
					GLUTextRow.defaultSelectionBoxBorders.top,
					GLUTextRow.defaultSelectionBoxBorders.bottom,
					parent.selectionMeshMaterial.mainTexture.textureWidth,
					parent.selectionMeshMaterial.mainTexture.textureHeight,
					GLURotation.ccw0
					);	
			}
		}
	}
	
	public GLUTextCharacter GetCharacterByCoordinates(Vector3 mp)
	{
		// Converts the point into row-local coordinates; only x is used to pick the character.
		tempVector.x = mp.x - this.bounds.x;
		tempVector.y = mp.y - this.bounds.y;
		tempVector.z = 0;
		
		
		float dist = 0;
		float mindist = float.MaxValue;
		GLUTextCharacter result = null;
		foreach(GLUTextCharacter tc in characters)
		{
			// Distances are expected to fall and then rise along the row. The first rise returns
			// the previous character: with edges 0, 10 and 20 and x = 12, the distances are 12, 2
			// and 8, so the character at 10 is returned. Equal distances keep scanning.
			dist = System.Math.Abs(tempVector.x - tc.meshBounds.xMin);
			if(dist > mindist)
			{
				return result;
			}
			
			mindist = dist;
			result = tc;
		}
		
		//click 'after end'
		if(characters.Count > 0)
		{
			dist = System.Math.Abs(tempVector.x - characters[0].meshBounds.xMin);
			mindist = System.Math.Abs(tempVector.x - characters[characters.Count-1].meshBounds.xMin);
			
			if(dist > mindist)
			{
				result = characters[characters.Count-1];
			}
			else
				result = characters[0];
		}
		
		return result;
	}
		
	public void Generate(GLUMesh m, GLUTextStyle textStyle, int horOffset)
	{
		// The offset is written into bounds.x itself, so each call shifts the row by a further
		// horOffset.
		bounds.x += horOffset;
		foreach (GLUTextCharacter c in characters)
		{
			// Return, newline and code 255 take up layout positions but get no glyph.
			if (c.character != GLU.returnChar && c.character != GLU.newLineChar && c.character != 255)
			{
				GLU.LetterMesh(m, (int)(c.meshBounds.xMin + bounds.xMin), (int)(c.meshBounds.yMin + bounds.yMin), textStyle.font, textStyle.mipmap, c.character, textStyle.fontStyle, textStyle.underline, 0.0f);
			}           
		}
	}
	
	
	public void Destroy()
	{
		// Each character is destroyed and its slot cleared. Setting characters to null afterwards
		// means the row can't be used again.
		for(int i = 0; i < characters.Count; i++)
		{
			GLUTextCharacter.Destroy(characters[i]);
			characters[i] = null; 
		}
		characters = null;
	}
	
	public static void Destroy(GLUTextRow tr)
	{
		if(tr != null)
			tr.Destroy();
	}
	

}
