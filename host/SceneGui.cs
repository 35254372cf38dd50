// The gui scene: the GUI library's screen terminal on the camera, one form loaded from
// Resources/GLU/Forms/guiDemo.xml, two game units under it, a terminal drawn on an object with a
// form from Resources/GLU/Forms/guiPanel.xml; and the commands that give the terminals their
// input (README.md).
using System;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>The game's part of the gui scene: a unit that the scene selector can select.</summary>
public class GuiUnit : MonoBehaviour, IGLUGameUnit
{
	public float maxHealth { get; set; }
	public float health { get; set; }
}

/// <summary>The game's form: its controls and handlers are linked by id to the form's XML.</summary>
[GLUXmlLink("GLU/Forms/guiDemo", false)]
public class GuiDemoForm : GLUForm
{
	[GLUXMLControlLink("status")] public GLULabel status;
	[GLUXMLControlLink("selector")] public GLUSceneSelector selector;

	[GLUXMLDelegateLink("button", "button", "OnPress")]
	void MessagePressed(GLUControl sender)
	{
		GLUMessageDialog.ShowYesNoModal("Question", "Go on?", "Yes", "No", MessageClosed);
	}

	void MessageClosed(GLUControl sender)
	{
		status.text = "dialog: " + (sender as GLUMessageDialog).modalResult;
	}

	/// <summary>The units whose screen points lie inside the frame dragged with the left button are selected.</summary>
	[GLUXMLDelegateLink("selector", "selector", "OnEndDrag")]
	void SelectorDragged(GLUControl sender, GLUControl target)
	{
		if (!terminal.input.leftButtonReleased) return;
		Rect frame = Rect.MinMaxRect(Mathf.Min(selector.selectionStart.x, selector.selectionEnd.x), Mathf.Min(selector.selectionStart.y, selector.selectionEnd.y),
			Mathf.Max(selector.selectionStart.x, selector.selectionEnd.x), Mathf.Max(selector.selectionStart.y, selector.selectionEnd.y));
		selector.selection.Clear();
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("unit"))
		{
			GuiUnit u = go.GetComponent<GuiUnit>();
			Vector3 p = Camera.main.WorldToScreenPoint(u.transform.position);
			if (frame.Contains(new Vector3(p.x, terminal.height - p.y, 0))) selector.selection.Add(u);
		}
	}

	[GLUXMLDelegateLink("heal", "heal", "handler")]
	void HealPressed(GLUControl sender)
	{
		foreach (IGLUGameUnit u in selector.selection) u.health = u.maxHealth;
		status.text = "healed " + selector.selection.Count;
	}

	[GLUXMLDelegateLink("deselect", "deselect", "handler")]
	void DeselectPressed(GLUControl sender)
	{
		selector.selection.Clear();
		status.text = "deselected";
	}
}

/// <summary>The form of the terminal on the board: its button counts its presses in the label.</summary>
[GLUXmlLink("GLU/Forms/guiPanel", false)]
public class GuiPanelForm : GLUForm
{
	[GLUXMLControlLink("said")] public GLULabel said;
	int presses;

	[GLUXMLDelegateLink("press", "press", "OnPress")]
	void Pressed(GLUControl sender)
	{
		said.text = "pressed " + ++presses;
	}
}

public static partial class Host
{
	[Scene("gui")]
	static void Gui()
	{
		PlaceCamera(typeof(GLUInteractiveTerminal));
		Place("unit1", new[] { typeof(GuiUnit) }, Unit(new Vector3(-4, 0, 2), 40));
		Place("unit2", new[] { typeof(GuiUnit) }, Unit(new Vector3(-1, 0, 2), 70));
		new GuiDemoForm();
		// A terminal drawn on an object on the ground: built with no renderer or collider, the
		// library makes its quad; turned so that its top is away from the camera.
		GameObject board = Place("board", new[] { typeof(GLUInteractiveTerminal) }, go =>
		{
			go.complete = true;
			go.transform.position = new Vector3(12, 0, 4);
			go.transform.rotation = Quaternion.Euler(0, 180, 0);
			go.transform.localScale = new Vector3(12, 1, 9);
			go.GetComponent<GLUInteractiveTerminal>().width = 320;
			go.GetComponent<GLUInteractiveTerminal>().height = 240;
		});
		GLU.terminal = board.GetComponent<GLUInteractiveTerminal>().terminal;
		new GuiPanelForm();
		GLU.terminal = GLU.screen;
	}

	static Action<GameObject> Unit(Vector3 at, float health)
	{
		return go => { go.tag = "unit"; go.transform.position = at; GuiUnit u = go.GetComponent<GuiUnit>(); u.maxHealth = 100; u.health = health; };
	}

	/// <summary>The mouse at X, Y in screen pixels from the top left, as the GUI lays out (the
	/// engine's mouse position counts y from the bottom).</summary>
	static void MouseAt(string x, string y)
	{
		Input.mousePosition = new Vector3(F(x), Screen.height - F(y), 0);
	}

	[Command("mouse")]
	static string Mouse(string[] w, string line)
	{
		MouseAt(w[1], w[2]);
		Engine.Step();
		return "";
	}

	/// <summary>click X Y [right]: the button down one frame, then up.</summary>
	[Command("click")]
	static string Click(string[] w, string line)
	{
		int b = w.Length > 3 && w[3] == "right" ? 1 : 0;
		MouseAt(w[1], w[2]);
		Engine.Step();
		Input.SetMouseButton(b, true);
		Engine.Step();
		Input.SetMouseButton(b, false);
		Engine.Step();
		return "";
	}

	/// <summary>drag X1 Y1 X2 Y2: the left button down at the first point, moved in four frames to
	/// the second, let go there.</summary>
	[Command("drag")]
	static string Drag(string[] w, string line)
	{
		MouseAt(w[1], w[2]);
		Engine.Step();
		Input.SetMouseButton(0, true);
		Engine.Step();
		for (int i = 1; i <= 4; i++)
		{
			Input.mousePosition = new Vector3(F(w[1]) + (F(w[3]) - F(w[1])) * i / 4, Screen.height - (F(w[2]) + (F(w[4]) - F(w[2])) * i / 4), 0);
			Engine.Step();
		}
		Input.SetMouseButton(0, false);
		Engine.Step();
		return "";
	}

	/// <summary>key K1+K2...: the keys (KeyCode names) held down one frame, then let go; a letter,
	/// digit or space key types its character, as the keyboard does.</summary>
	[Command("key")]
	static string Key(string[] w, string line)
	{
		KeyCode[] keys = w[1].Split('+').Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k, true)).ToArray();
		bool shift = keys.Contains(KeyCode.LeftShift) || keys.Contains(KeyCode.RightShift);
		foreach (KeyCode k in keys)
		{
			Input.SetKey(k, true);
			if (k >= KeyCode.A && k <= KeyCode.Z || k >= KeyCode.Alpha0 && k <= KeyCode.Alpha9 || k == KeyCode.Space)
				Input.Type((shift ? ((char)k).ToString().ToUpper() : ((char)k).ToString()));
		}
		Engine.Step();
		foreach (KeyCode k in keys) Input.SetKey(k, false);
		Engine.Step();
		return "";
	}

	/// <summary>type TEXT: the characters typed in one frame.</summary>
	[Command("type")]
	static string Type(string[] w, string line)
	{
		Input.Type(line.Substring(line.IndexOf("type") + 5));
		Engine.Step();
		return "";
	}

	/// <summary>Each control of the screen terminal (forms, then their children) with its place
	/// and state; the selected units; the clipboard.</summary>
	[Command("show")]
	static string ShowGui(string[] w, string line)
	{
		StringBuilder s = new StringBuilder();
		GLUTerminal t = GLU.screen;
		if (Engine.sceneName != "gui" || t == null) return "";
		foreach (GLUInteractiveTerminal it in Engine.SceneObjects.SelectMany(go => go.GetComponents<GLUInteractiveTerminal>()).Where(it => it.terminal != null))
		{
			if (it.terminal != t) s.AppendLine("terminal on " + it.name + ":");
			foreach (GLUControl c in it.terminal.controls.Concat(it.terminal.modalControls).Distinct())
			{
				ShowControl(s, c, "", it);
				foreach (GLUControl child in c.children) ShowControl(s, child, "  ", it);
			}
		}
		s.AppendLine("focus: " + (t.focusedControl == null ? "" : t.focusedControl.name));
		foreach (GuiUnit u in GameObject.FindGameObjectsWithTag("unit").Select(go => go.GetComponent<GuiUnit>()))
		{
			Vector3 p = Camera.main.WorldToScreenPoint(u.transform.position);
			s.AppendLine(u.name + " at " + (int)p.x + "," + (int)(Screen.height - p.y) + ": health " + u.health + "/" + u.maxHealth);
		}
		s.AppendLine("clipboard: " + GLUClipboardHelper.clipBoard);
		return s.ToString();
	}

	static void ShowControl(StringBuilder s, GLUControl c, string indent, GLUInteractiveTerminal it)
	{
		Vector3 p = c.ParentToWorld(c.offset);
		s.Append(indent + c.name + " (" + c.GetType().Name + ") at " + (int)p.x + "," + (int)p.y + " " + (int)c.width + "x" + (int)c.height);
		if (it.type == GLUTerminalType.gameObject)
		{
			Vector3 m = ScreenPoint(it, p.x + c.width / 2f, p.y + c.height / 2f);
			s.Append(" middle on screen " + (int)m.x + "," + (int)m.y);
		}
		if (!c.visible) s.Append(" hidden");
		if (c is IGLUTextControl) s.Append(" text=\"" + (c as IGLUTextControl).text + "\"");
		if (c is GLUCheckBox) s.Append(" checked=" + (c as GLUCheckBox).pressed);
		if (c is GLUListBox) s.Append(" selected=" + string.Join("|", (c as GLUListBox).selectedItems.Select(i => i.text)));
		if (c is GLUComboControl && (c as GLUComboControl).dropDownControl.visible)
		{
			GLUControl d = (c as GLUComboControl).dropDownControl;
			Vector3 dp = d.ParentToWorld(d.offset);
			s.Append(" open " + (int)dp.x + "," + (int)dp.y + " " + (int)d.width + "x" + (int)d.height);
		}
		if (c is GLUCalendarCombo) s.Append(" date=" + ((c as GLUCalendarCombo).date ?? DateTime.MinValue).ToString("yyyy-MM-dd"));
		if (c is GLUSceneSelector) s.Append(" selection=" + string.Join("|", (c as GLUSceneSelector).selection.Select(u => u.transform.name)));
		if (c is GLUForm && (c as GLUForm).internalCloseButton != null)
		{
			GLUControl b = (c as GLUForm).internalCloseButton;
			Vector3 bp = b.ParentToWorld(b.offset);
			s.Append(" close " + (int)bp.x + "," + (int)bp.y + " " + (int)b.width + "x" + (int)b.height);
		}
		if (c is GLUMessageDialog) s.Append(" result=" + (c as GLUMessageDialog).modalResult);
		s.AppendLine();
	}

	/// <summary>The screen point (from the top left) of a pixel of a terminal drawn on an object:
	/// the point of the object's mesh with that texture coordinate, through the camera.</summary>
	static Vector3 ScreenPoint(GLUInteractiveTerminal it, float x, float y)
	{
		Mesh m = it.GetComponent<MeshFilter>().sharedMesh;
		Vector3 uv = new Vector3(x / it.width, 1 - y / it.height);
		Vector3[] v = m.vertices;
		int[] t = m.triangles;
		for (int i = 0; i + 2 < t.Length; i += 3)
		{
			Vector3 a = m.uv[t[i]], e1 = (Vector3)m.uv[t[i + 1]] - a, e2 = (Vector3)m.uv[t[i + 2]] - a, d = uv - a;
			float det = e1.x * e2.y - e1.y * e2.x, b1 = (d.x * e2.y - d.y * e2.x) / det, b2 = (e1.x * d.y - e1.y * d.x) / det;
			if (b1 < 0 || b2 < 0 || b1 + b2 > 1) continue;
			Vector3 p = Camera.main.WorldToScreenPoint(it.transform.TransformPoint(v[t[i]] + (v[t[i + 1]] - v[t[i]]) * b1 + (v[t[i + 2]] - v[t[i]]) * b2));
			return new Vector3(p.x, Screen.height - p.y, 0);
		}
		return Vector3.zero;
	}
}
