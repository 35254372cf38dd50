/*
 * Draws a list of internal graphic layers stacked inside one control and keeps them in step with
 * the control's rotation, enabled state, style, layout and serialization. Layers added to the list
 * fire LayerAdded, which parents them and raises OnChange unless visual updates are disabled.
 * Drawing hands the combined offset, rotation and scale to each visible layer, tinted with the
 * disabled color multiplier when the control is disabled. State changes become a mask of changed
 * bits passed to each enabled layer's animations. When saved inline, layers go under a "layers"
 * element and Parse rebuilds them through AddLayer.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

[System.Serializable]
public class GLULayeredControl : GLUControl, IGLUSerializable, IGLUStyleFactory
{
	[XmlIgnore]
	private GLURotation _rotation = GLURotation.ccw0;
	/// <summary>
	/// Only image layers receive the new rotation, and only when the value actually changes; other
	/// layer types keep their own.
	/// </summary>
	[XmlAttribute("rotation")]
	public virtual GLURotation rotation
	{
		get
		{
			return _rotation;
		}
		set
		{
			if (_rotation != value)
			{
				_rotation = value;
				
				foreach (GLUInternalGraphic ig in layers)
					if (ig is GLUInternalImage)
						(ig as GLUInternalImage).rotation = _rotation;
			}
		}
	}


	private GLUList<GLUInternalGraphic> _layers = null;
	[GLUInspectableMember(GLUMemberGroup.Behaviour)]
	[GLUEditWith("GLULayeredControlLayersEditor")]
	public GLUList<GLUInternalGraphic> layers
	{
		get
		{
			// Created on first access, so the property never returns null; the backing field can
			// still be null, which is why UpdateContent and MoveContent test _layers directly.
			if (_layers == null)
			{
				_layers = new GLUList<GLUInternalGraphic>();
				_layers.OnAdd += LayerAdded;
			}
			return _layers;
		}
		set
		{
			_layers = value;
			// Assigning a list also subscribes LayerAdded, so layers added to it later are
			// parented and reported.
			if (_layers != null) _layers.OnAdd += LayerAdded;
		}
	}

	void LayerAdded(object sender, object item)
	{
		// While disableVisualUpdates is set, as during construction, added items are neither
		// reparented nor reported through OnChange.
		if (!disableVisualUpdates)
		{
			
			if (item is GLUInternalGraphic) (item as GLUInternalGraphic).SetParent(this);
			if (OnChange!=null)OnChange(this);
		}
	}




	#region CTOR
	public GLULayeredControl(){}
	public GLULayeredControl(GLUObject parent, 
			string name, 
			GLUNumber x,
			GLUNumber y,
			GLUNumber width,
			GLUNumber height,
			GLUPadding padding,
			bool visible,
			params GLUInternalGraphic[] layers): base(parent,name,x,y,width,height,padding,visible)
	{
		// Parents are set directly here and visual updates are suppressed, so adding the initial
		// layers raises no OnChange.
		disableVisualUpdates = true;
		foreach (GLUInternalGraphic ig in layers) 
		{
			ig.parent = this;
		}
		
		this.layers.AddRange(layers);
		
		disableVisualUpdates = false;
	}
	
	
	public GLULayeredControl(GLUObject parent, 
	                         string name, 
	                         GLUNumber x,
	                         GLUNumber y,
	                         GLUNumber width,
	                         GLUNumber height,
	                         bool visible,
	                         GLUStyle style,
	                         GLURotation rotation = GLURotation.reserved) : base(parent,name,x,y,width,height,visible,style)
	{
		// Written to the field, bypassing the setter; with the reserved default, AddLayer leaves
		// each image layer's own rotation untouched.
		_rotation = rotation;
	}

	#endregion
	
	/// <summary>
	/// Linear search that returns the first layer with a matching name, or null; with duplicate
	/// names only the first is reachable.
	/// </summary>
	public GLUInternalGraphic GetLayerByName(string name)
	{
		if (layers == null) return null;
		foreach (GLUInternalGraphic ig in layers) 
		{
			if (ig.name == name) return ig;	 
		}		
		return null;
	}



	protected virtual void DrawLayers(Vector3 layersDrawOffset, Quaternion layersDrawRotation, Vector3 layersDrawScale)
	{
		
		if (!enabled)
		{
			// The global multiplier is saved, replaced by the disabled tint while the layers draw,
			// then restored so anything drawn afterwards is not tinted.
			GLUColorOperand color = GLUMesh.colorMultiplier;
			GLUMesh.colorMultiplier = disabledColorMultiplier;	
			
			for (int i =0; i < layers.Count; i++)
			{
				GLUInternalGraphic  ig = layers[i];
				if (ig.visible)	
					ig.Draw(layersDrawOffset, layersDrawRotation, layersDrawScale ,ig.pivot);
			}	


			GLUMesh.colorMultiplier = color;			
		}
		else
		{
			for (int i =0; i < layers.Count; i++)
			{
				GLUInternalGraphic  ig = layers[i];
				if (ig.visible) 
					ig.Draw(layersDrawOffset, layersDrawRotation, layersDrawScale ,ig.pivot);
			}	
		}		
	}

	public override void DefaultDraw (Vector3 offset, Vector3 scale)
	{
		// A popped control draws nothing, not even the base content.
		if (CheckPopped(offset, scale))return;
		
		// Offsets are summed and scales multiply per axis, e.g. localDrawScale (2,1,1) with scale
		// (0.5,0.5,1) gives (1,0.5,1); layers are drawn before the base content.
		DrawLayers( 
		           offset + drawOffset + localDrawOffset ,
			localDrawRotation,
			new Vector3(
				localDrawScale.x * scale.x,
				localDrawScale.y * scale.y,
				localDrawScale.z * scale.z
				)
			);
		
		base.DefaultDraw (offset,scale);
	}
	
	public override void DefaultDraw (Vector3 offset, Vector3 scale, int minX, int minY, int maxX, int maxY)
	{
		if (CheckPopped(offset, scale))return;
		
		// Same as the unclipped overload; the clip rectangle is passed only to the base draw, not
		// to the layers.
		DrawLayers( 
		           offset + drawOffset + localDrawOffset ,
		           localDrawRotation,
		           new Vector3(
			localDrawScale.x * scale.x,
			localDrawScale.y * scale.y,
			localDrawScale.z * scale.z
			)
		           );
		
		base.DefaultDraw (offset,scale, minX, minY, maxX, maxY);
	}
	
	public override void Assign (GLUObject o)
	{
		base.Assign (o);
		// Merges by layer name: a matching layer copies the source layer's values, an unmatched
		// one is appended as a clone, and layers found only in this control are kept.
		if (o is GLULayeredControl)
		{
			GLULayeredControl ctrl = o as GLULayeredControl;
			
			GLUInternalGraphic ig = null;
			foreach (GLUInternalGraphic i in (ctrl).layers)
			{
				//check if I already have one
				ig =  this.GetLayerByName(i.name);
				if (ig !=null)
				{
					ig.Assign(i); //assign
				}
				else
				{
					AddLayer(i.Clone()); //duplicate
				}
			}				
		}
	}
	
	public void AddLayer(GLUInternalGraphic ig)
	{
		ig.parent = this;
		// Reserved means no control-level rotation, so the layer keeps its own.
		if (! (rotation == GLURotation.reserved))
			if (ig is GLUInternalImage)
				(ig as GLUInternalImage).rotation = rotation;
		ig.UpdatePivot();
		layers.Add(ig);
		
	}
	
	public override void ApplyStyle ()
	{
		base.ApplyStyle ();
		
		if (style is GLULayeredControlStyle)
		{
			GLULayeredControlStyle s = style as GLULayeredControlStyle;
			
			// A reserved rotation in the style leaves the current rotation; otherwise it goes
			// through the setter and updates existing image layers.
			if (! (s.rotation == GLURotation.reserved))
				rotation = s.rotation;
			
			
			// Layers are rebuilt from the style's links in order; a link whose style is not an
			// internal graphic style is logged and skipped.
			layers.Clear();
			foreach (GLUStyleLink l in s.layerStyles)
			{
				if (l.style is GLUInternalGraphicStyle)
					AddLayer((l.style as GLUInternalGraphicStyle).CreateObject() as GLUInternalGraphic);
				else
					GLUDebug.LogError("Cannot find style "+l.styleName);
			};						
		}
		
	}
			
	#region control state management

	/// <summary>
	/// Last state given to UpdateLayers, used to find which bits changed.
	/// </summary>
	int oldControlState = 0;
	protected override void ChangeControlState (int value)
	{
		base.ChangeControlState (value);
		UpdateLayers( value);
	}
	

	protected void StartAnimations(int mask, int state)
	{
		// Unlike UpdateLayers, this reaches every layer, enabled or not.
		foreach (GLUInternalGraphic ig in layers)
		{
			ig.StartAnimation(mask, state);
		}
	}
	
	public void UpdateLayers(int state)
	{
		// Mask holds the changed bits, e.g. old 0b0100 and new 0b0110 give mask 0b0010.
		int mask = oldControlState ^ state;
		
		 oldControlState = state;

		foreach (GLUInternalGraphic ig in layers)
		{
			if (ig.enabled)
			{
				// Each enabled layer is animated first with bit 1 set in the state, then with the
				// state itself; disabled layers get no animation.
				ig.StartAnimation(mask, state | 1);
				ig.StartAnimation(mask, state);
			}
			
		}
	}


	
	
	public virtual void EnableLayers(bool show, bool disableRest, bool hideRest, params string[] layersToEnable )
	{
		if (layers != null){
			foreach (GLUInternalGraphic ig in layers) 
			{
				// Array.Find returns null when no listed name matches, so such layers count as
				// unlisted and are optionally disabled or hidden.
				if (Array.Find(layersToEnable, delegate(string v) { return v == ig.name; } ) == null)
				{
					if (disableRest) ig.enabled = false;
					if (hideRest) ig.visible  = false;
					continue;
				}
				
				if (show) ig.visible = true;
				ig.enabled = true;
			}
		}
	}
	
	public virtual void DisableLayers(bool hide, bool enableRest, bool showRest, params string[] layersToDisable )
	{
		if (layers != null){
			foreach (GLUInternalGraphic ig in layers) 
			{
				// Mirror of EnableLayers: unlisted layers are optionally enabled or shown, listed
				// ones are disabled and optionally hidden.
				if (Array.Find(layersToDisable, delegate(string v) { return v == ig.name; } ) == null)
				{
					if (enableRest) ig.enabled = true;
					if (showRest) ig.visible  = true;
					continue;
				}
				
				if (hide) ig.visible = false;
				ig.enabled = false;
			}
		}
	}
	#endregion
	
	#region update

	protected override void UpdateContent ()
	{
		base.UpdateContent ();
		if (_layers != null && _layers.Count > 0)
		foreach (GLUInternalGraphic ig in _layers) 
		{
			// Reparenting is done with the layer's visual updates suppressed; the layer is then
			// updated once explicitly.
			ig.disableVisualUpdates = true;
			if (ig.parent != this) ig.parent = this;
			ig.disableVisualUpdates = false;
			ig.Update();
		}
	}

	public virtual void UpdateLayers()
	{
		foreach (GLUInternalGraphic ig in layers) 
		{
			ig.Update();
		}
	}
	
	#endregion


	public override void UpdatePivot ()
	{
		base.UpdatePivot ();
		foreach (GLUInternalGraphic ig in layers) ig.UpdatePivot();
	}
	#region refresh
	
	protected virtual void RefreshLayeredControl()
	{

		
	}

	protected override void RefreshControl ()	
	{
		if (debug)
			Debug.Log(this + "RefreshControl");
		base.RefreshControl ();
		// Empty hook run after the base refresh, for subclasses.
		RefreshLayeredControl();
	}

	#endregion refresh
	#region serialization & parsing


	public override void PrepareSerialization ()
	{
		base.PrepareSerialization ();
	}

	protected override void Destroy ()
	{
		base.Destroy ();
		foreach (GLUInternalGraphic ig in layers) GLUInternalGraphic.Destroy(ig);
	}
		

	public override string SerializeToString ()
	{
		// Only node serialization is supported.
		throw new Exception(" GLULayeredControl cannot be serialized to string");
	}

	public override XmlNode SerializeToNode (XmlDocument doc, string nodeName = "")
	{
		bool savingStyle = true;
		// When the style check on this control succeeds, only the style reference is saved and the
		// layers are not written inline.
		if (style is GLULayeredControlStyle)
			if ((style as GLULayeredControlStyle).CheckObject(this, true))
				savingStyle = false;


      // When saving inline, the style is cleared so no style reference is written, and restored
      // at the end.
      GLUStyle savedStyle = _style;
      if (savingStyle)	_style = null; 

		XmlNode n = base.SerializeToNode(doc, nodeName);
				
		if (savingStyle )
		{	
			// No layers element is written when there are no layers.
			if (layers.Count > 0) 
			{
				XmlNode layers = n.AppendChild(doc.CreateNode(XmlNodeType.Element, "layers", ""));
				foreach (GLUInternalGraphic ig in _layers) layers.AppendChild(ig.SerializeToNode(doc, ""));
			}
		}
		_style = savedStyle;
		return n;
	}
	
	public override void Parse(XmlNode n)
	{
		base.Parse(n);
		
		Type et;
		object e;
		IGLUCustomSerializer ser;
		XmlNode node = n["layers"];
		if (node != null)
		{
			foreach (XmlNode subNode in node.ChildNodes)
			{
				e = null;
				// Each child names its type; unresolved types are skipped, registered custom
				// serializers take precedence, otherwise the object is built with a parameterless
				// constructor and filled from the node.
				et = GLU.GetType(GLUDeserializer.GetNodeType(subNode));	

				if (et != null)	
				{
					ser = GLUCustomSerializerAttribute.GetSerializer(et);
					if (ser !=null)
					{
						e = ser.Deserialize(subNode);
						
					}
					else
					{
						e=GLUDeserializer.InvokeParameterlessConstructor(et);
						GLUDeserializer.LoadDataFromXMLNode(e, subNode);
					}
				}
				
				if (e!=null) 
				{
					// Parsed layers are appended to the existing list, going through AddLayer for
					// parenting, rotation and pivot.
					AddLayer(e as GLUInternalGraphic);
				}
			} 
		}
	}

	protected override void MoveContent (int dx, int dy, int w, int h)
	{
		
		base.MoveContent (dx, dy, w, h);
		
		if (_layers != null && _layers.Count > 0)
		foreach (GLUInternalGraphic ig in _layers) 	{
	
			// Client-aligned layers are left alone; centered or middle layers get a computed
			// position of 0, others shift by the move delta, e.g. x.result 10 with dx 5 becomes
			// 15. The number is written back through the property.
			if (ig.alignment!= GLUHorizontalAlignment.client)
			{
				GLUNumber x = ig.x;
				if (ig.alignment == GLUHorizontalAlignment.center)
					x.result = 0;
				else
					x.result = x.result + dx;
				ig.x = x;
			};
			
			if (ig.verticalAlignment!=GLUVerticalAlignment.client)
			{
				GLUNumber y = ig.y;
				if (ig.verticalAlignment == GLUVerticalAlignment.middle)
					y.result = 0;
				else
					y.result = y.result + dy;
				ig.y = y;
			};
		}
	}

	protected override GLURect CalculateNonPaddedContentBounds (GLUConstraints widthConstraints, GLUConstraints heightConstraints, int? pw = null, int? ph = null)
	{
		GLUConstraints wc = widthConstraints;
		GLUConstraints hc = heightConstraints;

		GLURect r = base.CalculateNonPaddedContentBounds(wc, hc, pw, ph);


		// Each visible layer may widen the base bounds through UpdateBounds, and the reported
		// layer extents iw and ih then raise the width or height if larger, e.g. width 80 with iw
		// 120 becomes 120.
		if (layers != null && _layers.Count > 0)
		{
			
			bool w = true ,h = true;
			int iw = 0, ih = 0;
			
			foreach (GLUInternalGraphic ig in layers) 
				if (ig.visible)
					ig.UpdateBounds(ref r, wc, hc, pw, ph, ref w, ref h, ref iw, ref ih);

			if (iw > r.width) r.width = iw;
			if (ih > r.height) r.height = ih;
		}
		return r;
	}

	#endregion		

	#region FromGLUInitializedObject

	public override void Initialize ()
	{
		base.Initialize ();
		
		// Runs the layer animations for state 0; on a fresh control oldControlState is 0, so the
		// mask is 0.
		UpdateLayers(0);
	}

	#endregion

	public override void FillStyleContent(GLUStyle style, GLUStyleSheet sheet)
	{
		base.FillStyleContent(style, sheet);
		if (style is GLULayeredControlStyle)
		{
			GLULayeredControlStyle s = style as GLULayeredControlStyle;
			
			foreach (GLUInternalGraphic ig in layers)
			{
				// Each layer contributes a style named after this style and the layer, e.g. style
				// "button" and layer "text" give "button_text".
				s.layerStyles.Add(ig.GetStyle(style.stylesSheet, style.name + "_"+ig.name)); 
			}
		}
	}
	
}
