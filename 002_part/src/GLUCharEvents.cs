/*
 * Declares the delegate for a character event, carrying the sending control and the character.
 */
using System;
using UnityEngine;


[Serializable]
public delegate void GLUCharEvent(GLUControl sender, char key);
