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

	[Fact]
	public void FormSavedAndLoadedKeepsItsControls()
	{
		Screen();
		GLUForm form = new GLUForm("order", 40, 30, 420, 360, true, "Order");
		form.AddChild(new GLUButton(form, "send", 10, 10, 100, 28, true, "Send") { id = "sendButton" });
		form.AddChild(new GLULabel(form, "caption", 120, 10, 150, 24, true, "Quantity"));
		form.AddChild(new GLUTextEdit(form, "amount", 10, 50, 200, 24, true, "12"));
		form.AddChild(new GLUListBox(form, "fruits", 10, 90, 180, 100, true, false, false, null,
			new GLUListItem("apple", null), new GLUListItem("pear", null)));
		form.AddChild(new GLUComboBox(form, "size", 200, 90, 120, 24, true, "small", null,
			new GLUListItem("small", null), new GLUListItem("large", null)));
		form.AddChild(new GLUCalendar(form, "day", 10, 200, true, new DateTime(2024, 5, 17)));
		string file = TempFile("order.xml");
		string layout = Layout(form);
		form.Save(file);
		GLUObject.Destroy(form);

		GLUForm loaded = GLUObject.Load(file) as GLUForm;
		Assert.NotNull(loaded);
		Assert.Equal("order", loaded.name);
		Assert.Equal(new[] { "send", "caption", "amount", "fruits", "size", "day" }, Names(loaded));
		Assert.Equal(new[] { typeof(GLUButton), typeof(GLULabel), typeof(GLUTextEdit), typeof(GLUListBox), typeof(GLUComboBox), typeof(GLUCalendar) },
			Array.ConvertAll(Names(loaded), n => loaded.ControlByName(n, false).GetType()));
		Assert.Equal(layout, Layout(loaded));
		Assert.Same(loaded.ControlByName("send", false), GLUObject.GetObjectByID("sendButton"));
		Assert.Equal("Send", (loaded.ControlByName("send", false) as GLUButton).text);
		Assert.Equal("Quantity", (loaded.ControlByName("caption", false) as GLULabel).text);
		Assert.Equal("12", (loaded.ControlByName("amount", false) as GLUTextEdit).text);
		Assert.Equal(new[] { "apple", "pear" }, (loaded.ControlByName("fruits", false) as GLUListBox).items.ConvertAll(i => i.text).ToArray());
		Assert.Equal("small", (loaded.ControlByName("size", false) as GLUComboBox).text);
		Assert.Equal(new DateTime(2024, 5, 17), (loaded.ControlByName("day", false) as GLUCalendar).date);
	}

	[Fact]
	public void DefaultStyleSheetSavesAndLoads()
	{
		Screen();
		GLUStyleSheet sheet = GLUStyleSheet.defaultSheet;
		foreach (Type control in new[] { typeof(GLUButton), typeof(GLUCheckBox), typeof(GLULabel), typeof(GLUTextEdit), typeof(GLUListBox),
			typeof(GLUComboBox), typeof(GLUCalendar), typeof(GLUForm), typeof(GLUVScrollBar), typeof(GLUHScrollBar), typeof(GLUPopupMenu), typeof(GLUDecoratedLabel) })
			Assert.NotEmpty(sheet.GetApplicableStyles(control));
		string file = TempFile("ui");
		sheet.Save(file);

		GLUStyleSheet loaded = GLUDeserializer.Load<GLUStyleSheet>(file + ".glustylesheet.xml");
		loaded.CompleteDeserialization();
		Assert.Equal(new SortedSet<string>(sheet.items.Keys), new SortedSet<string>(loaded.items.Keys));
		GLUButtonStyle button = (GLUButtonStyle)loaded.items["button"];
		Assert.Same(loaded, button.stylesSheet);
		Assert.Equal(new[] { "button_normal", "button_hovered", "button_pressed", "button_text" }, button.layerStyles.ConvertAll(l => l.styleName).ToArray());
		Assert.Equal("<arial, 12, Bold, (1,1,1,1), False>", button.textStyle.ToString());
		Assert.Equal(new GLUBorders(5), ((GLUInternalImageStyle)loaded.items["button_normal"]).borders);
		Assert.Equal(24, ((GLUFormStyle)loaded.items["form"]).titleHeight);
	}

	/// <summary>Each child's name and bounds in the parent, as "name x y w h".</summary>
	static string Layout(GLUControl c)
	{
		List<string> rows = new List<string>();
		foreach (GLUControl child in c.children)
			if (!child.internalChild) rows.Add(child.name + " " + child.bounds.xMin + " " + child.bounds.yMin + " " + child.bounds.width + " " + child.bounds.height);
		return string.Join("; ", rows);
	}

	static string[] Names(GLUControl c)
	{
		List<string> names = new List<string>();
		foreach (GLUControl child in c.children) if (!child.internalChild) names.Add(child.name);
		return names.ToArray();
	}
}
