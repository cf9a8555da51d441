using System;
using System.Collections.Generic;
using Assets.Scripts.Com.Cyvalio.Game.Data;
using Assets.Scripts.Com.Cyvalio.Game.Data.InventoryObject;
using UnityEngine;

/// <summary>
/// Refreshes the forensic tool grid on enable: every slot is reset to grey with a zero count, then
/// slots for owned items are unlocked and filled.
/// </summary>
public class ForensicInventory : MonoBehaviour
{
	public GameObject Description;

	public List<GameObject> ForensicGlowAnim;

	public List<GameObject> countBoxes;

	private void OnEnable()
	{
		// Rebuilt on each enable so glow objects from an earlier pass are not kept.
		ForensicGlowAnim = new List<GameObject>();
		InventoryCategory category = GameMain.player_data.player_inventory.getCategory(ITEM_CATEGORY.FORENSIC);
		Dictionary<string, Assets.Scripts.Com.Game.Data.InventoryObject.InventoryItem> dictionary = new Dictionary<string, Assets.Scripts.Com.Game.Data.InventoryObject.InventoryItem>();
		dictionary = new Dictionary<string, Assets.Scripts.Com.Game.Data.InventoryObject.InventoryItem>();
		foreach (Transform item in base.transform)
		{
			foreach (Transform item2 in item)
			{
				foreach (Transform item3 in item2)
				{
					// Every grandchild label is greyed first, owned or not.
					item3.gameObject.GetComponent<UILabel>().color = new Color(0.655f, 0.655f, 0.655f);
					if (item3.gameObject.name == "count")
					{
						item3.gameObject.GetComponent<UILabel>().text = "0";
					}
				}
			}
		}
		if (category != null && (dictionary = category.inventory) != null)
		{
			foreach (KeyValuePair<string, Assets.Scripts.Com.Game.Data.InventoryObject.InventoryItem> item4 in dictionary)
			{
				foreach (Transform item5 in base.transform)
				{
					GameObject obj = item5.gameObject;
					// Slot objects are matched by name in the form "Forensic_<item id>"; a slot
					// name with no underscore would throw here.
					if (obj.name.Split('_')[0] == "Forensic" && obj.name.Split('_')[1] == item4.Value.item.id)
					{
						string spriteName = item5.gameObject.GetComponent<UISprite>().spriteName;
						// A trailing "lock" is taken as the suffix "_lock", so five characters are
						// cut, underscore included.
						if (spriteName.Substring(spriteName.Length - 4, 4) == "lock")
						{
							item5.gameObject.GetComponent<UISprite>().spriteName = spriteName.Substring(0, spriteName.Length - 5);
						}
						foreach (Transform item6 in item5)
						{
							if (item6.gameObject.name == "Label")
							{
								item6.gameObject.GetComponent<UILabel>().text = item4.Value.item.label;
							}
							if (item6.gameObject.name == "Sprite")
							{
								foreach (Transform item7 in item6)
								{
									if (item7.gameObject.name == "count")
									{
										item7.gameObject.GetComponent<UILabel>().text = item4.Value.count.ToString();
									}
								}
							}
							if (item6.gameObject.name == "GlowAnim")
							{
								ForensicGlowAnim.Add(item6.gameObject);
							}
						}
					}
				}
			}
		}
		// Must run after the counts are written, because it decides lock and grey state from the
		// count label text alone.
		CheckCount();
		GlowAnimation(false);
		// Sizes the collider to the description text height and hangs it downward from the top
		// edge, e.g. a height of 200 puts the center at -100.
		GetComponent<BoxCollider>().size = new Vector3(GetComponent<BoxCollider>().size.x, Description.GetComponent<UILabel>().localSize.y, GetComponent<BoxCollider>().size.z);
		GetComponent<BoxCollider>().center = new Vector3(GetComponent<BoxCollider>().center.x, (0f - GetComponent<BoxCollider>().size.y) / 2f, GetComponent<BoxCollider>().center.z);
	}

	private void CheckCount()
	{
		foreach (GameObject countBox in countBoxes)
		{
			string text = countBox.GetComponent<UILabel>().text;
			string text2 = countBox.transform.parent.gameObject.GetComponent<UISprite>().spriteName;
			string text3 = countBox.transform.parent.parent.gameObject.GetComponent<UISprite>().spriteName;
			// A count of "0" or "00" locks the slot and greys its icon; the suffix is only added
			// when not already present, so repeated runs do not stack it.
			if (text == "00" || text == "0")
			{
				if (text3.Split('_')[text3.Split('_').Length - 1] != "lock")
				{
					text3 += "_lock";
				}
				if (text2.Split('_')[text2.Split('_').Length - 1] != "gray")
				{
					text2 += "_gray";
				}
				countBox.transform.parent.parent.gameObject.GetComponent<UISprite>().spriteName = text3;
				countBox.transform.parent.gameObject.GetComponent<UISprite>().spriteName = text2;
				continue;
			}
			if (text3.Split('_')[text3.Split('_').Length - 1] == "lock")
			{
				// Strips the five-character "_lock" or "_gray" suffix once the count is non-zero.
				text3 = text3.Trim().Remove(text3.Length - 5);
			}
			if (text2.Split('_')[text2.Split('_').Length - 1] == "gray")
			{
				text2 = text2.Trim().Remove(text2.Length - 5);
			}
			countBox.transform.parent.parent.gameObject.GetComponent<UISprite>().spriteName = text3;
			countBox.transform.parent.gameObject.GetComponent<UISprite>().spriteName = text2;
		}
	}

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
