using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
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
		// Saved where dates are written day first, the date reads back the same.
		CultureInfo was = CultureInfo.CurrentCulture;
		CultureInfo dayFirst = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		dayFirst.DateTimeFormat.ShortDatePattern = "dd.MM.yyyy";
		CultureInfo.CurrentCulture = dayFirst;
		try { form.Save(file); }
		finally { CultureInfo.CurrentCulture = was; }
		// Saving gives every control an id (a new one where it had none).
		string[] ids = Array.ConvertAll(Names(form), n => form.ControlByName(n, false).id);
		form.Close();
		GLUObject.Destroy(form);

		GLUForm loaded = GLUObject.Load(file) as GLUForm;
		Assert.NotNull(loaded);
		Assert.Equal("order", loaded.name);
		Assert.Equal(new[] { "send", "caption", "amount", "fruits", "size", "day" }, Names(loaded));
		Assert.Equal(new[] { typeof(GLUButton), typeof(GLULabel), typeof(GLUTextEdit), typeof(GLUListBox), typeof(GLUComboBox), typeof(GLUCalendar) },
			Array.ConvertAll(Names(loaded), n => loaded.ControlByName(n, false).GetType()));
		Assert.Equal(layout, Layout(loaded));
		Assert.Equal(ids, Array.ConvertAll(Names(loaded), n => loaded.ControlByName(n, false).id));
		Assert.Same(loaded.ControlByName("send", false), GLUObject.GetObjectByID("sendButton"));
		Assert.Equal("Send", (loaded.ControlByName("send", false) as GLUButton).text);
		Assert.Equal("Quantity", (loaded.ControlByName("caption", false) as GLULabel).text);
		Assert.Equal("12", (loaded.ControlByName("amount", false) as GLUTextEdit).text);
		Assert.Equal(new[] { "apple", "pear" }, (loaded.ControlByName("fruits", false) as GLUListBox).items.ConvertAll(i => i.text).ToArray());
		Assert.Equal("small", (loaded.ControlByName("size", false) as GLUComboBox).text);
		Assert.Equal(new DateTime(2024, 5, 17), (loaded.ControlByName("day", false) as GLUCalendar).date);
	}

	[Fact]
	public void StyleSheetSavesLoadsAndStylesControls()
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
		// Without its XML declaration the sheet loads the same.
		string xml = File.ReadAllText(file + ".glustylesheet.xml");
		File.WriteAllText(file + ".glustylesheet.xml", xml.Substring(xml.IndexOf("?>") + 2));
		Assert.Equal(new SortedSet<string>(sheet.items.Keys), new SortedSet<string>(GLUDeserializer.Load<GLUStyleSheet>(file + ".glustylesheet.xml").items.Keys));

		// Where the decimal separator is a comma, colours with fractions read back the same.
		CultureInfo was = CultureInfo.CurrentCulture;
		CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		CultureInfo.CurrentCulture = comma;
		try
		{
			sheet.Save(file);
			loaded = GLUDeserializer.Load<GLUStyleSheet>(file + ".glustylesheet.xml");
			loaded.CompleteDeserialization();
		}
		finally { CultureInfo.CurrentCulture = was; }
		Assert.Equal(1.1f, ((GLUButtonStyle)loaded.items["button"]).disabledColorMultiplier.r);
		Assert.Equal(0.25f, ((GLUInternalImageStyle)loaded.items["buttonView_hovered"]).material.color.a);

		// A control takes a style by name: its layers are made from the style's layer styles.
		GLUButton b = new GLUButton(null, "ok", 0, 0, 100, 30, true, "OK", "button");
		Assert.Same(sheet.items["button"], b.style);
		Assert.Equal(new[] { "normal", "hovered", "pressed", "text" }, b.layers.ConvertAll(l => l.name).ToArray());
		Assert.Equal("OK", (b.GetLayerByName("text") as GLUInternalText).text);
	}

	[Fact]
	public void LayoutResolvesAgainstTheParent()
	{
		Screen();
		GLUForm form = new GLUForm("layout", 0, 0, 400, 300, true, "Layout");
		GLUButton half = form.AddChild(new GLUButton(form, "half", 0, 0, new GLUNumber(0.5f, true), 30, true, "Half")) as GLUButton;
		GLUButton right = form.AddChild(new GLUButton(form, "right", 300, 40, 80, 30, true, "Right")) as GLUButton;
		right.anchors = new GLUAnchors(false, true, true, false);
		GLUButton stretch = form.AddChild(new GLUButton(form, "stretch", 10, 80, 200, 30, true, "Stretch")) as GLUButton;
		stretch.anchors = new GLUAnchors(true, true, true, false);
		GLULabel fill = form.AddChild(new GLULabel(form, "fill", 0, 0, 10, 10, true, "")) as GLULabel;
		fill.alignment = GLUHorizontalAlignment.client;
		GLULabel fit = form.AddChild(new GLULabel(form, "fit", 0, 120, 10, 10, true, "Hello")) as GLULabel;
		fit.autoSize = true;
		// Children sit in the client area: inside the padding (6) and below the title bar (24).
		Assert.Equal(new Vector3(6, 30, 0), form.clientOffset);
		Assert.Equal("half 0 0 194 30; right 300 40 80 30; stretch 10 80 200 30; fill 0 0 388 10", Layout(form).Substring(0, Layout(form).IndexOf("; fit")));
		int fitWidth = fit.width;
		fit.text = "Hello, world";
		fit.Refresh();
		Assert.True(fit.width > fitWidth);
		Assert.Equal(14, (int)fit.height); // one row of 12-point arial

		form.width = 500;
		Assert.Equal("half 0 0 244 30; right 400 40 80 30; stretch 10 80 300 30; fill 0 0 488 10", Layout(form).Substring(0, Layout(form).IndexOf("; fit")));
	}

	[Fact]
	public void LayersAnimateOverTime()
	{
		Screen();
		GLUButton b = new GLUButton(null, "play", 0, 0, 120, 30, true, "Play");
		GLUInternalGraphic hovered = b.GetLayerByName("hovered"), pressed = b.GetLayerByName("pressed");
		Assert.False(hovered.visible);
		Assert.False(pressed.visible);

		// The button style's hovered layer shows at once and fades in (speed 9: 1/9 s).
		b.Enter(Vector3.zero, false);
		Assert.True(hovered.visible);
		Engine.Run(0.05f);
		Assert.InRange(hovered.material.color.a, 0.01f, 0.99f);
		Engine.Run(0.2f);
		Assert.Equal(1f, hovered.material.color.a);
		// It fades out (speed 3) and then hides.
		b.Leave(null, Vector3.zero, false);
		Engine.Run(0.1f);
		Assert.True(hovered.visible);
		Assert.InRange(hovered.material.color.a, 0.01f, 0.99f);
		Engine.Run(0.4f);
		Assert.False(hovered.visible);

		// Key sequences of one animation move, scale, fade and show a layer over one second.
		GLUInternalGraphic text = b.GetLayerByName("text");
		text.animationSet = new GLUAnimationSet(new GLUAnimation(
			GLUAnimationSet.CreateIndex(GLUControlState.focused, GLUControlState.start | GLUControlState.focused),
			new GLULocalOffsetSequence(WrapMode.ClampForever, WrapMode.ClampForever, 0,
				new GLUKey<Vector3>(0, Vector3.zero), new GLUKey<Vector3>(1, new Vector3(40, 0, 0))),
			new GLULocalScaleSequence(WrapMode.ClampForever, WrapMode.ClampForever, 0,
				new GLUKey<Vector3>(0, Vector3.one), new GLUKey<Vector3>(1, new Vector3(2, 2, 1))),
			GLULayeredControlStyle.GetColorTransition(new GLUColor(1f, 0f), 1f),
			new GLUVisibilitySequence(WrapMode.ClampForever, WrapMode.ClampForever, 0,
				new GLUKey<bool>(0, false), new GLUKey<bool>(0.5f, false), new GLUKey<bool>(0.51f, true))));
		text.material.color = new GLUColor(1f, 1f);
		b.Focus(null, false);
		Assert.False(text.visible);
		Engine.Run(0.5f);
		Assert.InRange(text.localDrawOffset.x, 5f, 35f);
		Assert.InRange(text.localDrawScale.x, 1.1f, 1.9f);
		Assert.InRange(text.material.color.a, 0.1f, 0.9f);
		Engine.Run(0.6f);
		Assert.Equal(new Vector3(40, 0, 0), text.localDrawOffset);
		Assert.Equal(new Vector3(2, 2, 1), text.localDrawScale);
		Assert.Equal(0f, text.material.color.a);
		Assert.True(text.visible);
	}

	[Fact]
	public void FontMeasuresAndDecoratedLabelWraps()
	{
		Screen();
		GLUTextStyle arial = new GLUTextStyle("arial", 12, FontStyle.Normal, new GLUColor(0, 1), false);
		Assert.Equal(new Vector2(29, 14), arial.CalculateTextSize("Hello"));
		Assert.Equal(new Vector2(30, 28), arial.CalculateTextSize("Hello" + GLU.returnChar + "world"));

		string text = "Plain words then <arial, 14, Bold, (1,0,0,1), False>bold words that wrap";
		GLUString story = text;
		Assert.Equal(37, story.Length);
		Assert.Equal(text, story.ToString());
		Assert.Equal(new GLUTextStyle("arial", 14, FontStyle.Bold, new GLUColor(1, 0, 0, 1), false), story[17].style);
		// 120 pixels wrap it into three rows, 400 hold one row; the label's height is its rows
		// (16 pixels each) and its padding (4 above, 4 below).
		GLUDecoratedLabel label = new GLUDecoratedLabel(null, "story", 0, 0, 120, 20, true, story);
		Assert.Equal(3 * 16 + 8, (int)label.height);
		label.width = 400;
		Assert.Equal(16 + 8, (int)label.height);
	}

	[Fact]
	public void TerminalClickPressesAButton()
	{
		GLUTerminal screen = Screen();
		GLUForm form = new GLUForm("clicks", 50, 50, 200, 120, true, "Clicks");
		GLUButton ok = form.AddChild(new GLUButton(form, "ok", 10, 10, 80, 30, true, "OK")) as GLUButton;
		ok.hint = "Sends the order";
		int presses = 0;
		ok.OnPress += delegate(GLUControl sender) { presses++; };
		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(log);
		try
		{
			// The button's middle: the form at 50, its client area 6 and 30 (title) further, the
			// button 10 in, plus half its size; the mouse counts from the bottom of the screen.
			Input.mousePosition = Vector3.zero;
			Engine.Step();
			Input.mousePosition = new Vector3(50 + 6 + 10 + 40, screen.height - (50 + 30 + 10 + 15), 0);
			Engine.Step();
			Assert.Same(ok, screen.hoveredControl);
			Assert.True(ok.GetLayerByName("hovered").visible);
			Input.SetMouseButton(0, true);
			Engine.Step();
			Assert.True(ok.GetLayerByName("pressed").visible);
			Input.SetMouseButton(0, false);
			Engine.Step();
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Equal(1, presses);
		Assert.Same(ok, screen.focusedControl);
		Assert.Equal("Sends the order", ok.hintLabel.text);
		// The frames ran, drew the form and the hint, without an error.
		Assert.DoesNotContain("Error", log.ToString());
		form.Hide();
	}

	[Fact]
	public void HideTransitionWaitsOnTheLibraryClock()
	{
		Screen();
		GLUButton b = new GLUButton(null, "fading", 0, 0, 80, 30, true, "Bye");
		b.hideTransitionDuration = 0.3f;
		b.visible = false;
		Assert.True(b.hideTransitionInProgress);
		Engine.Run(0.2f);
		Assert.True(b.hideTransitionInProgress);
		Engine.Run(0.2f);
		Assert.False(b.hideTransitionInProgress);
	}

	[Fact]
	public void MissingFilesAndNamesGiveNothing()
	{
		Screen();
		Assert.Null(GLUObject.Load(TempFile("none.xml")));
		Assert.Null((GLUStyle)"noSuchStyle");
		Assert.Null(GLUFont.GetFont("noSuchFont"));
		Assert.Null(GLU.GetType("NoSuchType"));
	}

	/// <summary>A line break in a label's text starts its second row: the default font has the
	/// return char, so nothing is logged.</summary>
	[Fact]
	public void LabelBreaksItsRowAtALineBreak()
	{
		if (GuiInputTests.RunFresh(typeof(GuiLibraryTests))) return;
		Host.Start("gui");
		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(log);
		try
		{
			GLULabel label = new GLULabel(null, "eggs", 0, 0, 10, 10, true, "Eggs" + GLU.returnChar + "and hens");
			label.autoSize = true;
			Engine.Step();
			Assert.Equal(2 * 14, (int)label.height); // two rows of 12-point arial
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.DoesNotContain("Error", log.ToString());
	}

	/// <summary>A buttons view shows the items it is made with; in multi-select a click on an
	/// item's button adds the item to the selection.</summary>
	[Fact]
	public void ButtonsViewSelectsTheClickedItems()
	{
		if (GuiInputTests.RunFresh(typeof(GuiLibraryTests))) return;
		Host.Start("gui");
		GLUForm form = new GLUForm("eggs", 700, 400, 300, 200, true, "Eggs");
		GLUButtonsView view = form.AddChild(new GLUButtonsView(form, "types", 0, 0, 200, 100, true, null,
			new GLUListItem("white", null), new GLUListItem("brown", null))) as GLUButtonsView;
		Assert.Equal(new[] { "white", "brown" }, view.items.ConvertAll(i => i.text).ToArray());
		foreach (GLUListItem item in view.items)
		{
			Vector3 p = item.control.ParentToWorld(item.control.offset);
			Host.Execute("click " + (int)(p.x + 5) + " " + (int)(p.y + 5));
		}
		Assert.Equal(new[] { "white", "brown" }, view.selectedItems.ConvertAll(i => i.text).ToArray());
	}

	/// <summary>A control placed at a share of its form starts at that share of the client area,
	/// and keeps its pixels when the form grows.</summary>
	[Fact]
	public void RelativePlaceStartsAtItsShareOfTheParent()
	{
		if (GuiInputTests.RunFresh(typeof(GuiLibraryTests))) return;
		Host.Start("gui");
		GLUForm form = new GLUForm("share", 0, 0, 400, 300, true, "Share");
		form.AddChild(new GLUButton(form, "quarter", "25%", "10%", 80, 30, true, "Quarter"));
		// 25% of the client width (388) and 10% of its height (264).
		Assert.Equal("quarter 97 26 80 30", Layout(form));
		form.width = 500;
		Assert.Equal("quarter 97 26 80 30", Layout(form));
	}

	/// <summary>A label's rows: spaces at the end take no room and cut no letter, and a first
	/// letter that the font lacks is skipped. A text layer's clone keeps its text, and a style that
	/// it has left no longer colours it.</summary>
	[Fact]
	public void LabelRowsAndTextStyles()
	{
		Screen();
		GLULabel hello = Fit("Hello"), spaced = Fit("Hello   "), snowman = Fit("\u2603Hello");
		Assert.Equal((int)hello.width, (int)spaced.width);
		Assert.Equal(hello.textLayer.mesh.vertexCount, snowman.textLayer.mesh.vertexCount);
		// Wrapped after the spaces, the first row keeps all its letters.
		GLULabel one = new GLULabel(null, "one", 0, 0, (int)hello.width + 8, 40, true, "Hello world");
		GLULabel three = new GLULabel(null, "three", 0, 0, (int)hello.width + 8, 40, true, "Hello   world");
		Assert.Equal(one.textLayer.mesh.vertexCount, three.textLayer.mesh.vertexCount);

		GLUInternalText text = hello.textLayer;
		Assert.Equal("Hello", ((GLUInternalText)text.Clone()).text);
		GLUTextStyle black = new GLUTextStyle("arial", 12, FontStyle.Normal, new GLUColor(0, 1), false);
		text.textStyle = black;
		text.textStyle = new GLUTextStyle("arial", 12, FontStyle.Normal, new GLUColor(1, 0, 0, 1), false);
		black.textColor = new GLUColor(0, 1, 0, 1);
		Assert.Equal(new GLUColor(1, 0, 0, 1), text.material.color);
		Assert.NotNull(GLUTextStyle.CreateNamed("", GLUFont.GetFont("arial"), 12, FontStyle.Normal, new GLUColor(0, 1), false));
	}

	/// <summary>An editable text: a letter that the font lacks keeps its place, so a text
	/// position finds its own letter; with no text style it refreshes to nothing; a single-line
	/// text is single-line again once saved and loaded.</summary>
	[Fact]
	public void EditableTextPlacesItsLettersAndKeepsItsMode()
	{
		Screen();
		GLUEditableText line = new GLUEditableText(null, "line", 0, 0, true, "a\u2603b");
		Assert.Equal('b', line.GetCharacterByTextPosition(2).character);
		XmlNode saved = line.SerializeToNode(new XmlDocument());
		GLUObject.Destroy(line);
		GLUEditableText back = new GLUEditableText();
		back.Parse(saved);
		Assert.False(back.multiLine);
		new GLUEditableText(null, "plain", 0, 0, true, "").SetTextStyle(null);
	}

	static GLULabel Fit(string text)
	{
		GLULabel label = new GLULabel(null, "fit", 0, 0, 10, 10, true, text);
		label.autoSize = true;
		label.Refresh();
		return label;
	}

	/// <summary>When the form shrinks to half, autosized controls placed with no anchor move to
	/// half their place.</summary>
	[Fact]
	public void AutosizedControlsWithNoAnchorScaleTheirPlace()
	{
		if (GuiInputTests.RunFresh(typeof(GuiLibraryTests))) return;
		Host.Start("gui");
		GLUForm form = new GLUForm("half", 0, 0, 400, 300, true, "Half");
		GLUControl[] controls = {
			new GLULabel(form, "label", 200, 10, 10, 10, true, "Eggs"),
			new GLUButtonsView(form, "view", 200, 60, 100, 40, true, null, new GLUListItem("white", null)),
			new GLUButtonsList(form, "list", 200, 110, 100, 40, true, null, new GLUListItem("brown", null)) };
		foreach (GLUControl c in controls)
		{
			form.AddChild(c);
			c.autoSize = true;
			c.anchors = new GLUAnchors(false, false, false, false);
		}
		form.width = 206; // the client area from 388 to 194
		Assert.Equal(new[] { 100, 100, 100 }, Array.ConvertAll(controls, c => (int)c.bounds.xMin));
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
