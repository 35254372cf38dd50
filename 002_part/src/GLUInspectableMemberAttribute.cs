using System;

/// <summary>
/// Marks a member (or a class) as shown in the inspector, under a group.
/// </summary>
[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
public class GLUInspectableMemberAttribute : Attribute
{
	public GLUMemberGroup group;

	public GLUInspectableMemberAttribute(GLUMemberGroup group)
	{
		this.group = group;
	}
}
