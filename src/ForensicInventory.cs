/*
 * Fills a grid of forensic slots from the player's FORENSIC inventory category each time the
 * object is enabled. First every slot's labels are set to gray and every count to "0". Then, for
 * each owned item, the slot named "Forensic_<id>" is unlocked, its label and count are written,
 * and its GlowAnim child is collected. CheckCount then locks and grays the slots whose count is
 * zero and unlocks the others, GlowAnimation(false) hides the collected glows, and the box
 * collider is resized to fit the description label.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Com.Cyvalio.Game.Data;
using Assets.Scripts.Com.Cyvalio.Game.Data.InventoryObject;
using UnityEngine;

public class ForensicInventory : MonoBehaviour
{
	public GameObject Description;

	public List<GameObject> ForensicGlowAnim;

	public List<GameObject> countBoxes;

	private void OnEnable()
	{
		// Rebuilt on each enable so glow objects from an earlier pass are not collected twice.
		ForensicGlowAnim = new List<GameObject>();
		InventoryCategory category = GameMain.player_data.player_inventory.getCategory(ITEM_CATEGORY.FORENSIC);
		Dictionary<string, Assets.Scripts.Com.Game.Data.InventoryObject.InventoryItem> items = new Dictionary<string, Assets.Scripts.Com.Game.Data.InventoryObject.InventoryItem>();
		items = new Dictionary<string, Assets.Scripts.Com.Game.Data.InventoryObject.InventoryItem>();
		// Reset pass: every grandchild of every slot is expected to carry a UILabel, because each
		// one is recolored.
		foreach (Transform slot in base.transform)
		{
			foreach (Transform slotChild in slot)
			{
				foreach (Transform grandchild in slotChild)
				{
					grandchild.gameObject.GetComponent<UILabel>().color = new Color(0.655f, 0.655f, 0.655f);
					if (grandchild.gameObject.name == "count")
					{
						grandchild.gameObject.GetComponent<UILabel>().text = "0";
					}
				}
			}
		}
		// The assignment inside the condition replaces items with the category's inventory; when
		// the category or its inventory is null, the fill is skipped and every count stays "0".
		if (category != null && (items = category.inventory) != null)
		{
			foreach (KeyValuePair<string, Assets.Scripts.Com.Game.Data.InventoryObject.InventoryItem> ownedItem in items)
			{
				foreach (Transform slot in base.transform)
				{
					GameObject slotObject = slot.gameObject;
					// A slot matches when its name splits on '_' into "Forensic" and the item id;
					// for example, "Forensic_12" matches id "12".
					if (slotObject.name.Split('_')[0] == "Forensic" && slotObject.name.Split('_')[1] == ownedItem.Value.item.id)
					{
						string spriteName = slot.gameObject.GetComponent<UISprite>().spriteName;
						// Strips a trailing "_lock" from the slot sprite by dropping the last five
						// characters, so "slot_lock" becomes "slot".
						if (spriteName.Substring(spriteName.Length - 4, 4) == "lock")
						{
							slot.gameObject.GetComponent<UISprite>().spriteName = spriteName.Substring(0, spriteName.Length - 5);
						}
						foreach (Transform slotChild in slot)
						{
							if (slotChild.gameObject.name == "Label")
							{
								slotChild.gameObject.GetComponent<UILabel>().text = ownedItem.Value.item.label;
							}
							if (slotChild.gameObject.name == "Sprite")
							{
								foreach (Transform spriteChild in slotChild)
								{
									if (spriteChild.gameObject.name == "count")
									{
										spriteChild.gameObject.GetComponent<UILabel>().text = ownedItem.Value.count.ToString();
									}
								}
							}
							if (slotChild.gameObject.name == "GlowAnim")
							{
								ForensicGlowAnim.Add(slotChild.gameObject);
							}
						}
					}
				}
			}
		}
		CheckCount();
		GlowAnimation(false);
		// The collider's height is set to the description label's height, and its center is moved
		// down by half of that so the box hangs below the pivot; a label 200 high gives center y
		// -100.
		GetComponent<BoxCollider>().size = new Vector3(GetComponent<BoxCollider>().size.x, Description.GetComponent<UILabel>().localSize.y, GetComponent<BoxCollider>().size.z);
		GetComponent<BoxCollider>().center = new Vector3(GetComponent<BoxCollider>().center.x, (0f - GetComponent<BoxCollider>().size.y) / 2f, GetComponent<BoxCollider>().center.z);
	}

	/// <summary>
	/// For each count label in countBoxes, the parent holds the icon sprite and the grandparent
	/// holds the slot sprite. A count of "0" or "00" appends "_lock" and "_gray" unless they are
	/// already present, so repeated calls don't stack suffixes. Any other count removes those
	/// five-character suffixes, so "icon_gray" becomes "icon".
	/// </summary>
	private void CheckCount()
	{
		foreach (GameObject countBox in countBoxes)
		{
			string count = countBox.GetComponent<UILabel>().text;
			string iconSprite = countBox.transform.parent.gameObject.GetComponent<UISprite>().spriteName;
			string slotSprite = countBox.transform.parent.parent.gameObject.GetComponent<UISprite>().spriteName;
			if (count == "00" || count == "0")
			{
				if (slotSprite.Split('_')[slotSprite.Split('_').Length - 1] != "lock")
				{
					slotSprite += "_lock";
				}
				if (iconSprite.Split('_')[iconSprite.Split('_').Length - 1] != "gray")
				{
					iconSprite += "_gray";
				}
				countBox.transform.parent.parent.gameObject.GetComponent<UISprite>().spriteName = slotSprite;
				countBox.transform.parent.gameObject.GetComponent<UISprite>().spriteName = iconSprite;
				continue;
			}
			if (slotSprite.Split('_')[slotSprite.Split('_').Length - 1] == "lock")
			{
				slotSprite = slotSprite.Trim().Remove(slotSprite.Length - 5);
			}
			if (iconSprite.Split('_')[iconSprite.Split('_').Length - 1] == "gray")
			{
				iconSprite = iconSprite.Trim().Remove(iconSprite.Length - 5);
			}
			countBox.transform.parent.parent.gameObject.GetComponent<UISprite>().spriteName = slotSprite;
			countBox.transform.parent.gameObject.GetComponent<UISprite>().spriteName = iconSprite;
		}
	}

	/// <summary>
	/// Switches the sprite and sprite animation of every glow object collected in OnEnable; it does
	/// nothing when none were collected.
	/// </summary>
	public void GlowAnimation(bool enable)
	{
		if (ForensicGlowAnim != null && ForensicGlowAnim.Count > 0)
		{
			foreach (GameObject item in ForensicGlowAnim)
			{
				item.GetComponent<UISprite>().enabled = enable;
				item.GetComponent<UISpriteAnimation>().enabled = enable;
			}
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
