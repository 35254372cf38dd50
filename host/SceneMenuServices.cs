// The menu's free-elixir panel (hidden by the menu's builder once MenuProg has it) and its buttons:
// each carries its label as a child Text, and its click is bound to its method (a greyed-out or
// hidden button's click does nothing).
using UnityEngine;

public static partial class Host
{
	static GameObject MenuServices()
	{
		GameObject panel = new GameObject("tablicaDarmoweZastrz");
		LabelledButton("reklamaElixirPrzycisk", "PokazReklameNagroda").transform.SetParent(panel.transform, false);
		LabelledButton("fejsElixirPrzycisk", "WyslijNaFejsa").transform.SetParent(panel.transform, false);
		return panel;
	}

	/// <summary>A button object with a child Text (its label), its click bound to the method.</summary>
	static GameObject LabelledButton(string name, string method)
	{
		GameObject button = new GameObject(name);
		button.AddComponent<UnityEngine.UI.Button>();
		GameObject label = new GameObject(name + ".Text");
		label.transform.SetParent(button.transform, false);
		label.AddComponent<UnityEngine.UI.Text>();
		Buttons[method] = name;
		return button;
	}
}
