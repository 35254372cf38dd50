/*
 * Declares a control input callback that passes the control and a Vector3 named mp.
 */
using System;
using UnityEngine;


[Serializable]
public delegate void GLUControlInputEvent(GLUControl sender, Vector3 mp);
