/*
 * Declares the delegate types used for callbacks on GLU controls, objects, terminals, text styles,
 * textures, styles and style sheets, each taking the object concerned as its first argument.
 */
using UnityEngine;

[System.Serializable]
public delegate void GLUKeyboardEvent(GLUControl sender, KeyCode key);

// GLUMaterialEvent is declared once, beside GLUMaterial (GLUMaterial.cs).

[System.Serializable]
public delegate void GLUObjectEvent(GLUObject sender);

[System.Serializable]
public delegate void GLUTerminalDrawEvent(GLUBaseTerminal sender, Vector3 offset, float scale);

[System.Serializable]
public delegate void GLUTerminalEvent(GLUBaseTerminal sender);

[System.Serializable]
public delegate void GLUTerminalFocusEvent(GLUBaseTerminal sender, GLUBaseTerminal terminal);

/// <summary>
/// Unlike the delegates above, these four carry no Serializable attribute.
/// </summary>
public delegate void GLUTextStyleEvent(GLUTextStyle sender);
public delegate void GLUTextureEvent(GLUTexture sender);
public delegate void GLUStyleEvent(GLUStyle sender);
public delegate void GLUStyleSheetEvent(GLUStyleSheet sheet);
