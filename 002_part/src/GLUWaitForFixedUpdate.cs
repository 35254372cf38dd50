/*
 * YieldInstruction subclass whose only member is an empty constructor.
 */
using UnityEngine;

public class GLUWaitForFixedUpdate : YieldInstruction
{
    public GLUWaitForFixedUpdate() {
        
    }
}
