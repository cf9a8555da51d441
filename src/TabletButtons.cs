using UnityEngine;

// On each tab button of the tablet ("Clue Button", "Forensic Button", "Log Button"): a click opens its tab,
// and when the tablet opens after an item was picked, the tab of that item opens by itself.
public class TabletButtons : MonoBehaviour
{
	public static bool ForensicPicked;

	public InventoryTab tab;

	void OnEnable()
	{
		CaseFilesGUI gui = CaseFilesGUI.instance;
		if (gui != null && gui.picked && tab == (ForensicPicked ? InventoryTab.ForensicItems : InventoryTab.ClueInventory))
		{
			gui.picked = false;
			gui.openInventoryTab(tab);
		}
	}

	void OnClick()
	{
		CaseFilesGUI.instance.openInventoryTab(tab);
	}
}
