/*
 * Draw callbacks for a control: one takes a clip rectangle as min and max bounds, the other draws
 * without clipping.
 */
using UnityEngine;
using System;


[Serializable]
public delegate void GLUControlDrawEvent(GLUControl sender, Vector3 offset, Vector3 scale, int minX, int minY, int maxX, int maxY);

[Serializable]
public delegate void GLUControlDrawStretchedEvent(GLUControl sender, Vector3 offset, Vector3 scale);
