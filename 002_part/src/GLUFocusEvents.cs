using System;
using System.Xml.Serialization;


//
// GLUFocusEvents
//

[Serializable]
public delegate void GLUFocusEvent(GLUControl sender, GLUControl focusedControl);
