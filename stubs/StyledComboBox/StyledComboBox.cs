// Stand-in for the StyledComboBox uGUI asset (StyledItem, StyledComboBox): a drop-down list of
// items, each with a Text (hidden while the list is closed). Nothing is drawn; the host fills the list (AddItems) and makes the
// player's choice (SelectedIndex). Only the members the project calls, and AddItems.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>One item of the list: an object with a Text.</summary>
public partial class StyledItem : MonoBehaviour
{
	public Text GetText()
	{
		return GetComponent<Text>();
	}
}

/// <summary>The combo box: its items and which one is chosen.</summary>
public partial class StyledComboBox : StyledItem
{
	public delegate void SelectionChangedHandler(StyledItem item);
	public SelectionChangedHandler OnSelectionChanged;

	private readonly List<StyledItem> items = new List<StyledItem>();
	private int selectedIndex;

	/// <summary>The chosen item's place in the list (0 the first); a choice raises OnSelectionChanged.</summary>
	public int SelectedIndex
	{
		get { return selectedIndex; }
		set { if (value >= 0 && value < items.Count) { selectedIndex = value; if (OnSelectionChanged != null) OnSelectionChanged(SelectedItem); } }
	}

	public StyledItem SelectedItem { get { return selectedIndex < items.Count ? items[selectedIndex] : null; } }

	/// <summary>Adds an item for each entry, showing its text.</summary>
	public void AddItems(params object[] list)
	{
		foreach (object o in list)
		{
			GameObject go = new GameObject(o.ToString());
			go.transform.SetParent(transform, false);
			go.SetActive(false);
			StyledItem item = go.AddComponent<StyledItem>();
			go.AddComponent<Text>().text = o.ToString();
			items.Add(item);
		}
	}
}
