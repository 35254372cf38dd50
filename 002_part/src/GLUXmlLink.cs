/*
 * Attribute storing a name and a load-from-URL flag.
 */
using System;

public class GLUXmlLink : Attribute
{
	public string name;

	public bool loadFromUrl;

	public GLUXmlLink(string name, bool loadFromUrl)
	{
		this.name = name;
		this.loadFromUrl = loadFromUrl;
	}
}
