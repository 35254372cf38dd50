/*
 * Declares a control member callback that gives the member's name, a value and its reflection
 * info.
 */
using System;
using System.Reflection;
using UnityEngine;


[Serializable]
public delegate void GLUControlMemberEvent(GLUControl sender, string memberName, object value, MemberInfo mi);
