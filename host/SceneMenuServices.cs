// The menu's free-elixir buttons: each carries its label as a child Text, and its click is bound to
// its method (a greyed-out button's click does nothing).
using UnityEngine;

public static partial class Host
{
	static void MenuServices()
	{
		LabelledButton("reklamaElixirPrzycisk", "PokazReklameNagroda");
		LabelledButton("fejsElixirPrzycisk", "WyslijNaFejsa");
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
