using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using UnityEngine;
using Xunit;

/// <summary>The gui scene as a user drives it through the host: the library's screen terminal
/// takes the mouse and keyboard from the engine's input, one job of each control a test.</summary>
public class GuiInputTests
{
	/// <summary>The library counts terminals and forms for the whole run of the program and never
	/// counts down (its licence limits), so each test is a fresh start of the program: the test runs
	/// in its own load of the program's assemblies, where the counts start at zero.</summary>
	class FreshStart : AssemblyLoadContext
	{
		static readonly string[] own = { "Tests", "Host", "Game", "Stubs" };
		protected override Assembly Load(AssemblyName name)
		{
			return Array.IndexOf(own, name.Name) < 0 ? null : LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
		}
	}

	static bool fresh;

	/// <summary>Outside a fresh start: runs the calling test (of this class or of testClass) in one
	/// and returns true.</summary>
	internal static bool RunFresh(Type testClass = null, [CallerMemberName] string test = "")
	{
		if (fresh) return false;
		Assembly a = new FreshStart().LoadFromAssemblyName(typeof(GuiInputTests).Assembly.GetName());
		a.GetType(typeof(GuiInputTests).FullName).GetField("fresh", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, true);
		Type t = a.GetType((testClass ?? typeof(GuiInputTests)).FullName);
		try { t.GetMethod(test).Invoke(Activator.CreateInstance(t), null); }
		catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		return true;
	}

	/// <summary>Runs the commands in turn; returns what `show` prints then.</summary>
	static string Run(params string[] commands)
	{
		foreach (string c in commands) Host.Execute(c);
		return Host.Execute("show").Replace("\r", "");
	}

	[Fact]
	public void ButtonOpensTheMessageDialogAndItsButtonClosesIt()
	{
		if (RunFresh()) return;
		Host.Start("gui");
		string s = Run("click 150 122");
		Assert.Contains("GLUMessageDialog (GLUMessageDialog) at 394,280 508x154 text=\"Question\" close 882,284 16x16 result=mrNone", s);
		s = Run("click 820 404");
		Assert.DoesNotContain("GLUMessageDialog", s);
		Assert.Contains("status (GLULabel) at 126,330 200x24 text=\"dialog: mrNo\"", s);
	}

	[Fact]
	public void CheckBoxClickToggles()
	{
		if (RunFresh()) return;
		Host.Start("gui");
		Assert.Contains("text=\"Check\" checked=True", Run("click 150 162"));
		Assert.Contains("text=\"Check\" checked=False", Run("wait 1", "click 150 162"));
	}

	[Fact]
	public void TextEditTakesTypingKeysAndTheClipboard()
	{
		if (RunFresh()) return;
		Host.Start("gui");
		string s = Run("click 200 202", "type  world", "key Backspace", "key LeftArrow", "key LeftShift+LeftArrow",
			"key LeftShift+LeftArrow", "key LeftControl+C", "key End", "key LeftControl+V", "key Home", "type >");
		Assert.Contains("edit (GLUTextEdit) at 126,190 200x24 text=\">hello worlor\"", s);
		Assert.Contains("clipboard: or", s);
	}

	[Fact]
	public void TextEditCopiesASelectionThatReachesTheEnd()
	{
		if (RunFresh()) return;
		Host.Start("gui");
		Assert.Contains("clipboard: hello", Run("click 200 202", "key End", "key LeftShift+Home", "key LeftControl+C"));
	}

	[Fact]
	public void TextEditHomeAndEndDropTheOldShiftAnchor()
	{
		if (RunFresh()) return;
		Host.Start("gui");
		string s = Run("click 200 202", "key End", "key LeftShift+Home", "type Qall", "key LeftShift+Home", "key End", "key LeftShift+LeftArrow", "key Backspace");
		Assert.Contains("edit (GLUTextEdit) at 126,190 200x24 text=\"Qal\"", s);
	}

	[Fact]
	public void ListBoxClickSelectsAnItem()
	{
		if (RunFresh()) return;
		Host.Start("gui");
		Assert.Contains("list (GLUListBox) at 126,230 200x80 selected=two", Run("click 150 262"));
	}

	[Fact]
	public void ComboBoxOpensAndTakesTheClickedItem()
	{
		if (RunFresh()) return;
		Host.Start("gui");
		Assert.Contains("combo (GLUComboBox) at 366,110 200x24 text=\"\" open 366,134", Run("click 400 122"));
		Assert.Contains("combo (GLUComboBox) at 366,110 200x24 text=\"green\"\n", Run("click 400 162"));
	}

	[Fact]
	public void CalendarComboTakesTheClickedDayInItsFormat()
	{
		if (RunFresh()) return;
		Host.Start("gui");
		Assert.Contains("text=\"12/14/2026\" open 362,174 204x362", Run("click 555 162"));
		Assert.Contains("text=\"12/15/2026\" date=2026-12-15", Run("click 436 365"));
	}

	[Fact]
	public void PopupMenuOpensOnARightClickAndRunsTheClickedItem()
	{
		if (RunFresh()) return;
		Host.Start("gui");
		Assert.Contains("menu (GLUPopupMenu) at 500,250 60x40\n", Run("drag 380 300 640 400", "click 500 250 right"));
		string s = Run("click 515 258");
		Assert.Contains("menu (GLUPopupMenu) at 500,250 60x40 hidden", s);
		Assert.Contains("text=\"healed 2\"", s);
		Assert.Contains("unit1 at 533,349: health 100/100", s);
	}

	[Fact]
	public void FormMovesByItsTitleBarTabsItsFocusAndHidesByItsCloseButton()
	{
		if (RunFresh()) return;
		Host.Start("gui");
		Assert.Contains("demo (GuiDemoForm) at 150,90 560x420 text=\"GLU demo\" close 690,94", Run("drag 300 70 350 100"));
		Assert.Contains("focus: list", Run("click 200 192", "key Tab", "key Tab"));
		Assert.Contains("demo (GuiDemoForm) at 150,90 560x420 hidden", Run("click 697 101"));
	}

	[Fact]
	public void SceneSelectorSelectsTheUnitsInTheDraggedFrame()
	{
		if (RunFresh()) return;
		Host.Start("gui");
		Assert.Contains("selection=unit1\n", Run("drag 380 300 560 400"));
		Assert.Contains("selection=unit1|unit2\n", Run("drag 380 300 640 400"));
	}

	/// <summary>The library's licence limits stay in force: six forms a run (the scene's two are
	/// the first), the message, query, file and debug dialogs not counted; three terminals a run
	/// (the scene's two are the first).</summary>
	[Fact]
	public void FormsAndTerminalsPastTheLicenceLimitAreRefused()
	{
		if (RunFresh()) return;
		Host.Start("gui");
		GLUForm[] forms = new GLUForm[5];
		for (int i = 0; i < forms.Length; i++) forms[i] = new GLUForm("f" + i, 0, 0, 100, 100, false, "f" + i);
		Assert.Contains(forms[3], GLU.screen.controls);
		Assert.DoesNotContain(forms[4], GLU.screen.controls);
		GLUMessageDialog.ShowOkModal("Note", "past the limit", "Ok", null, 200);
		Assert.Contains("GLUMessageDialog (GLUMessageDialog)", Run());
		Assert.NotNull(Panel("third"));
		Assert.Null(GLUTerminal.Create("fourth", 64, 64, null, null));
	}

	/// <summary>The terminal on the object in the world: a click at the screen point of its button
	/// presses it.</summary>
	[Fact]
	public void InWorldTerminalButtonIsPressedByAClickOnTheObject()
	{
		if (RunFresh()) return;
		Host.Start("gui");
		Assert.Contains("press (GLUButton) at 36,60 120x24 middle on screen 877,268", Run());
		Assert.Contains("said (GLULabel) at 36,100 200x24 middle on screen 922,299 text=\"pressed 1\"", Run("click 877 268"));
	}

	/// <summary>An in-world terminal: a textured mesh in the scene with GLUInteractiveTerminal.</summary>
	static GLUTerminal Panel(string name)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<MeshFilter>().sharedMesh = new Mesh();
		go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
		return go.AddComponent<GLUInteractiveTerminal>().terminal;
	}
}
