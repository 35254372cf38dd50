using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The GUI library (GLU), driven as a game uses it: a screen terminal on the camera,
/// forms and controls made in code or loaded from XML, frames run by the engine's loop.</summary>
public class GuiLibraryTests
{
	/// <summary>The screen terminal, made once per run: the library allows three terminals and six
	/// forms a run (its free-edition limits), so the tests share one and use few forms.</summary>
	static GLUTerminal Screen()
	{
		if (GLU.screen == null)
		{
			GameObject cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			cam.AddComponent<GLUInteractiveTerminal>();
		}
		GLU.terminal = GLU.screen;
		GLU.EnsureFrameDriver();
		return GLU.screen;
	}

	static string TempFile(string name)
	{
		string dir = Path.Combine(Path.GetTempPath(), "gluitests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return Path.Combine(dir, name);
	}

	[Fact]
	public void ControlTakesAStyleByName()
	{
		Screen();
		GLUButton b = new GLUButton(null, "ok", 0, 0, 100, 30, true, "OK", "button");
		Assert.Same(GLUStyleSheet.defaultSheet.items["button"], b.style);
		Assert.Equal(new[] { "normal", "hovered", "pressed", "text" }, b.layers.ConvertAll(l => l.name).ToArray());
		Assert.Equal("OK", (b.GetLayerByName("text") as GLUInternalText).text);
	}
}
