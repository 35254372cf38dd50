using System;


//
// GLUDragEvents
//

[Serializable]
public delegate void GLUDragEvent(GLUControl sender, GLUControl target);

//
// GLUDropEvents
//

[Serializable]
public delegate void GLUDropEvent(GLUControl sender, GLUControl source);
