using System;

/// <summary>
/// Marks a control class as offered by the form designer, under a category ("Buttons", "Lists",
/// ...).
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
public class GLUVisualControlAttribute : Attribute
{
	public string category;

	public GLUVisualControlAttribute(string category)
	{
		this.category = category;
	}
}
