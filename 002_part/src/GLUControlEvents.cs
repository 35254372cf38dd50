/*
 * Declares the simplest control callback, which passes only the control that raised it.
 */
using System;
using UnityEngine;


[Serializable]
public delegate void GLUControlEvent(GLUControl sender);
