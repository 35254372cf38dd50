using System;
using UnityEngine;


//
// GLUControlWheelEvent
//
// This file declares the GLUControlWheelEvent delegate

[Serializable]
public delegate void GLUControlWheelEvent(GLUControl sender, Vector3 mp, float wheelDelta);
