/*
 * Fills the child slots of this object with the clue items from the player's inventory, one page
 * at a time. OnEnable resets the start index to 0. NextPage and PreviousPage move it by 8, keeping
 * it between 0 and 16, and redraw.
 */
using UnityEngine;
using Assets.Scripts.Com.Cyvalio.Game.Data;
using Assets.Scripts.Com.Cyvalio.Game.Data.InventoryObject;
using Assets.Scripts.Com.Game.Data.InventoryObject;
using System.Collections.Generic;
using Assets.Scripts.Com.Cyvalio.Game.Data.ClueObject;

public class ClueInventory : MonoBehaviour {
	int fromIndex;
	void OnEnable()
	{
        fromIndex = 0;
		GetClueItems (fromIndex);
	}

	/// <summary>
	/// Walks the items in dictionary order. Items before from_index hide their slot. Later items
	/// show their slot, with the item's label on each child label and its instance_name as the
	/// sprite. The slot is count modulo the slot count; with 8 slots and from_index 8, items 8 to
	/// 15 land in slots 0 to 7 and the loop stops after slot 7.
	/// </summary>
	void GetClueItems(int from_index){

        InventoryCategory category = GameMain.player_data.player_inventory.getCategory(ITEM_CATEGORY.CLUE);
		if(category != null){
            Dictionary<string, InventoryItem> items = category.inventory;

            List<GameObject> itemImages = new List<GameObject>();
			foreach (Transform t in transform) {
				itemImages.Add(t.gameObject);
			}

            int count = 0;
			if(items != null){
                foreach (KeyValuePair<string, InventoryItem> item in items)
                {
                    if (count >= from_index)
                    {
                        itemImages[count % itemImages.Count].SetActive(true);
                        foreach (Transform t in itemImages[count % itemImages.Count].transform)
                        {
                            t.GetComponent<UILabel>().text = item.Value.item.label;
                        }

                        itemImages[count % itemImages.Count].GetComponent<UISprite>().spriteName = item.Value.item.instance_name;
                        if ((count % itemImages.Count) == (itemImages.Count - 1))
                            break;

                    }
                    else
                    {
                        itemImages[count % itemImages.Count].SetActive(false);
                    }
                    count += 1;
                }
            }
		}
	}

    public void NextPage()
    {
        if (fromIndex >= 16)
            return;
        fromIndex += 8;
        GetClueItems(fromIndex);
    }
    public void PreviousPage()
    {
        if (fromIndex <= 0)
            return;
        fromIndex -= 8;
        GetClueItems(fromIndex);
    }
	
	void Start () {

	}
	
	void Update () {
	
	}
}
