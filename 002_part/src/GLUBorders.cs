using System.Xml.Serialization;
using UnityEngine;


/// <summary>
/// Passed by ref so handlers can change the borders value directly.
/// </summary>
public delegate void GLUBordersEvent(ref GLUBorders sender);
