using System;

/// <summary>
/// Names the object types a style class applies to. GLUStyleSheet.FillDefault calls the
/// CreateDefault of every style class that carries it, and GetApplicableStyles reads targets.
/// </summary>
[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
public class GLUStyleAttribute : Attribute
{
	public Type[] targets;

	public GLUStyleAttribute(params Type[] targets)
	{
		this.targets = targets;
	}
}
