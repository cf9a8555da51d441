/*
 * Drives the analyzer's left panel, which pages through the player's unlocked locations in unlock
 * order and shows the clue buttons for the current one. countTab indexes loc_unlocked_in_order and
 * selects the title and item sub-category, while sceneNumber selects the visible tab. OnEnable
 * rebuilds the tab and button lists and raises countTab and sceneNumber by one. It then calls
 * PopulatePreviousClues, which lowers both again, so the net change is zero and the panel reopens
 * where it was. Each page change updates the arrow sprites, reloads the buttons from the clue
 * inventory, marks printed clues through EnableCompletedImage and sets init on the Analyzer of the
 * "Analyzer" object.
 */
using System.Collections.Generic;
using Assets.Scripts.Com.Cyvalio.Game;
using Assets.Scripts.Com.Cyvalio.Game.Data;
using Assets.Scripts.Com.Cyvalio.Game.Data.ClueObject;
using Assets.Scripts.Com.Cyvalio.Game.Data.InventoryObject;
using UnityEngine;
using ClueObject = Assets.Scripts.Com.Cyvalio.Game.Data.ClueObject;

public class AnalyzerLeftPanel : MonoBehaviour
{
	/// <summary>
	/// Every direct child except location and Tabs, in transform order, used as the clue slots.
	/// </summary>
	private List<GameObject> clueButtons;
	public int sceneNumber = 5;

    /// <summary>
    /// Read-only view of countTab, the current position in loc_unlocked_in_order.
    /// </summary>
    public int currentTabIndex
    {
        get{ return countTab; }
    }

    /// <summary>
    /// Starts at 1 and never stays below 1, because PopulatePreviousClues undoes its decrement when
    /// the result reaches 0. Index 1 is therefore the first page shown, and the entry at index 0 is
    /// never displayed.
    /// </summary>
    private int countTab = 1;
    public UILabel sceneName;
    public GameObject tabs;
    public UIButton left;
    public UIButton right;
    private List<GameObject> tabsList;

    public static string ResultDesc;
    public UILabel resultDesc;
    /// <summary>
    /// Saved sceneNumber: set to 4 in Awake and written by OnDisable. OnEnable reads it as tabIndex
    /// + 1 so that the backward step lands back on it.
    /// </summary>
    public int tabIndex;

    void Awake()
	{
        tabIndex = 4;
    }
    
    public void OnEnable()
    {
        // Raised here and lowered again by PopulatePreviousClues below, so countTab is unchanged
        // across a disable and enable.
        countTab++;
        
        tabsList = new List<GameObject>();
        foreach (Transform child in tabs.transform)
        {
            tabsList.Add(child.gameObject);
        }

        sceneNumber = tabIndex + 1;

        clueButtons = new List<GameObject>();
        foreach (Transform child in this.transform)
        {
            // Any other child added under this panel becomes a clue slot.
            if (child.gameObject.name != "location" && child.gameObject.name != "Tabs")
            {
                clueButtons.Add(child.gameObject);
            }
        }
        
        // Switched on first, so PopulatePreviousClues can switch it off again if the current page
        // is the last unlocked location.
        right.GetComponent<UIButton>().enabled = true;

        PopulatePreviousClues();
        EnableCompletedImage();
    }

	void OnDisable()
	{
		// Saving sceneNumber lets the next OnEnable restore the same tab.
		tabIndex = sceneNumber;
	}

    /// <summary>
    /// Looks up the clue by parsed id; the last match wins, and the first clue is used if none
    /// match. Returns true only when the text of its config state equals CLUE_PRINTED. int.Parse
    /// throws on a non-numeric id.
    /// </summary>
    private bool Printed(string id)
    {
        int index = 0;
        for (int i = 0; i < GameMain.clue_manager.clue_list.Count; i++)
        {
            Clue cl = GameMain.clue_manager.clue_list[i];

            if (int.Parse(cl.config.id) == int.Parse(id))
            {
                index = i;
            }
        }

        Clue clue = GameMain.clue_manager.clue_list[index];
        if (clue.config.state.ToString() == ClueObject.ANALYZE_STATE.CLUE_PRINTED.ToString())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Uses the same lookup, but the result depends only on the first analyze requirement: true
    /// when its upper-cased state is CLUE_ANALYZED, false otherwise or when there are none.
    /// </summary>
    private bool Analyzed(string id)
    {
        int index = 0;
        for (int i = 0; i < GameMain.clue_manager.clue_list.Count; i++)
        {
            Clue cl = GameMain.clue_manager.clue_list[i];

            if (int.Parse(cl.config.id) == int.Parse(id))
            {
                index = i;
            }
        }

        Clue clue = GameMain.clue_manager.clue_list[index];
        var requirements = clue.config.required_items_to_analyze;

        foreach (var item in requirements)
        {
            if (item.Value.clue_state.ToUpper() == ClueObject.ANALYZE_STATE.CLUE_ANALYZED.ToString())
            {
                return true;
            }
            return false;
        }

        return false;
    }

    /// <summary>
    /// True when no analyze requirement is still WAITING_TO_BE_ANALYZED, including when the clue
    /// has none. The found key only serves to tell the two cases apart.
    /// </summary>
    private bool Completed(string id)
    {
        string key = string.Empty;

        int index = 0;
        for (int i = 0; i < GameMain.clue_manager.clue_list.Count; i++)
        {
            Clue cl = GameMain.clue_manager.clue_list[i];

            if (int.Parse(cl.config.id) == int.Parse(id))
            {
                index = i;
            }
        }

        Clue clue = GameMain.clue_manager.clue_list[index];
        var requirements = clue.config.required_items_to_analyze;

        foreach (var item in requirements)
        {
            if (item.Value.clue_state.ToUpper() == ClueObject.ANALYZE_STATE.WAITING_TO_BE_ANALYZED.ToString())
            {
                key = item.Key;
                break;
            }
        }

        if (key == string.Empty)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// For each active clue button, takes the clue id as the text before the first underscore of
    /// its sprite name (12_inactive gives 12), then looks two levels down for the first child named
    /// Completed. For printed clues its sprite is shown and the labels under it get the coloured
    /// Analyzed text. For other clues the sprite is hidden and the labels are emptied.
    /// </summary>
    public void EnableCompletedImage()
    {
        foreach (var child in clueButtons)
        {
            if (child.activeSelf == true)
            {
                if (Printed(child.GetComponent<UISprite>().spriteName.Split('_')[0]) == true)
                {
                    foreach (Transform clueButtonChild in child.transform)
                    {
                        foreach (Transform grandChild in clueButtonChild)
                        {
                            if (grandChild.name == "Completed")
                            {
                                // Each child of Completed must carry a UILabel. supportEncoding
                                // lets NGUI apply the bracketed colour markup instead of printing
                                // it.
                                foreach (var sprite in grandChild)
                                {
                                    ((Transform)sprite).GetComponent<UILabel>().supportEncoding = true;
                                    ((Transform)sprite).GetComponent<UILabel>().text = "[EA00FF]Analyzed[-]";
                                }

                                grandChild.GetComponent<UISprite>().enabled = true;
                                
                                // Only the first Completed under each child is handled.
                                break;
                            }
                        }
                    }
                }
                else
                {
                    foreach (Transform clueButtonChild in child.transform)
                    {
                        foreach (Transform grandChild in clueButtonChild)
                        {
                            if (grandChild.name == "Completed")
                            {
                                foreach (var sprite in grandChild)
                                {
                                    ((Transform)sprite).GetComponent<UILabel>().text = string.Empty;
                                }
                                grandChild.GetComponent<UISprite>().enabled = false;
                                
                                break;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Moves one page back through loc_unlocked_in_order. From page 1 it restores countTab and
    /// returns with nothing else changed.
    /// </summary>
    public void PopulatePreviousClues()
    {
		var unlockedLocs = GameMain.player_data.loc_unlocked_in_order;

		countTab--;
		if (countTab <= 0) 
		{
			countTab++;
			return;
		}
		
		sceneNumber--;

		// Page 1 is the first page shown, so the left arrow is disabled and its sprite swapped to
		// the locked variant.
		if (countTab == 1) 
		{
			left.enabled = false;
			// The new name keeps the first two underscore-separated parts of the current name and
			// adds a suffix, e.g. x_y_active becomes x_y_locked. The name needs at least two
			// parts.
			left.GetComponent<UISprite>().spriteName = left.GetComponent<UISprite>().spriteName.Split ('_')[0] + "_" + left.GetComponent<UISprite>().spriteName.Split ('_')[1] + "_locked";
		}

		// The right arrow locks when this page is the last unlocked location, e.g. at countTab 3
		// with four unlocked locations. Otherwise a disabled right arrow is re-enabled and its
		// active sprite restored.
		if (countTab == unlockedLocs.Count -1) 
		{
			right.enabled = false;
			right.GetComponent<UISprite>().spriteName = right.GetComponent<UISprite>().spriteName.Split ('_')[0] + "_" + right.GetComponent<UISprite>().spriteName.Split ('_')[1] + "_locked";
		} else if (right.enabled == false) {
			right.enabled = true;
			right.GetComponent<UISprite>().spriteName = right.GetComponent<UISprite>().spriteName.Split ('_')[0] + "_" + right.GetComponent<UISprite>().spriteName.Split ('_')[1] + "_active";
			right.GetComponent<UIButton>().normalSprite = right.GetComponent<UISprite>().spriteName.Split ('_')[0] + "_" + right.GetComponent<UISprite>().spriteName.Split ('_')[1] + "_active";
		}
		SwitchTabs();
		sceneName.text = GetSceneName();
		int itemCount = 0;
		int clueCount = 0;

		InventoryCategory clueCategory = GameMain.player_data.player_inventory.getCategory(ITEM_CATEGORY.CLUE);
		if (clueCategory != null)
		{
			var invDict = clueCategory.inventory;
			if (invDict != null)
			{
				foreach (var inv_item in invDict)
				{
					// Resetting here only clears the Completed labels; EnableCompletedImage sets
					// the Completed sprite later.
					if (itemCount < 6)
					{
						clueButtons[itemCount].SetActive(false);

						foreach (Transform child in clueButtons[itemCount].transform)
						{
							foreach (Transform grandChild in child)
							{
								if (grandChild.gameObject.name == "Completed")
								{
									foreach (var sprite in grandChild)
									{
										((Transform)sprite).GetComponent<UILabel>().text = string.Empty;
									}
								}
							}

						}
					}
					// Matches on the item sub-category mapped from the current location, not on
					// sceneNumber. Matches fill slots from 0.
					if (GameMain.game_resource_cache.item_cache[inv_item.Value.item.id].item_sub_category == GetItemSubCat())
					{
						clueButtons[clueCount].SetActive(true);
						clueButtons[clueCount].GetComponent<UIButton>().normalSprite = inv_item.Value.item.id + "_inactive";
						clueButtons[clueCount].GetComponent<UIButton>().disabledSprite = inv_item.Value.item.id + "_inactive";
						clueButtons[clueCount].GetComponent<UIButton>().hoverSprite = inv_item.Value.item.id + "_active";
						clueButtons[clueCount].GetComponent<UIButton>().pressedSprite = inv_item.Value.item.id + "_active";
						clueCount++;
					}

					itemCount++;
				}
			}
		}
		// Runs after the slots are filled, so it sees which buttons are now active.
		EnableCompletedImage();
		GameObject.Find("Analyzer").GetComponent<Analyzer>().init = true;

	}
    /// <summary>
    /// Moves one page forward only if the raised countTab is still a valid index into
    /// loc_unlocked_in_order. It then updates the arrows, tab, title and slots as the backward step
    /// does.
    /// </summary>
    public void PopulateNextClues()
	{
		var unlockedLocs = GameMain.player_data.loc_unlocked_in_order;

		countTab++;
		if (countTab >= unlockedLocs.Count) 
		{
			return;
		}
		
		sceneNumber++;

		if (countTab == unlockedLocs.Count -1) 
		{
			right.enabled = false;
			right.GetComponent<UISprite>().spriteName = right.GetComponent<UISprite>().spriteName.Split ('_')[0] + "_" + right.GetComponent<UISprite>().spriteName.Split ('_')[1] + "_locked";
		}

		// A forward move always leaves a page behind, so a disabled left arrow is re-enabled with
		// its active sprite.
		if (left.enabled == false)
		{
			left.enabled = true;
			left.GetComponent<UISprite>().spriteName = left.GetComponent<UISprite>().spriteName.Split ('_')[0] + "_" + left.GetComponent<UISprite>().spriteName.Split ('_')[1] + "_active";
			left.GetComponent<UIButton>().normalSprite = left.GetComponent<UISprite>().spriteName.Split ('_')[0] + "_" + left.GetComponent<UISprite>().spriteName.Split ('_')[1] + "_active";
		}

		SwitchTabs();
		sceneName.text = GetSceneName();
		int itemCount = 0;
		int clueCount = 0;

        InventoryCategory clueCategory = GameMain.player_data.player_inventory.getCategory(ITEM_CATEGORY.CLUE);
        if (clueCategory != null)
        {
            var invDict = clueCategory.inventory;
            if (invDict != null)
            {
                foreach (var inv_item in invDict)
                {
                    if (itemCount < 6)
                    {
                        clueButtons[itemCount].SetActive(false);

                        foreach (Transform child in clueButtons[itemCount].transform)
                        {
                            foreach (Transform grandChild in child)
                            {
                                if (grandChild.gameObject.name == "Completed")
                                {
                                    foreach (var sprite in grandChild)
                                    {
                                        ((Transform)sprite).GetComponent<UILabel>().text = string.Empty;
                                    }
                                }
                            }

                        }
                    }

                    if (GameMain.game_resource_cache.item_cache[inv_item.Value.item.id].item_sub_category == GetItemSubCat())
                    {
                        clueButtons[clueCount].SetActive(true);
                        clueButtons[clueCount].GetComponent<UIButton>().normalSprite = inv_item.Value.item.id + "_inactive";
                        clueButtons[clueCount].GetComponent<UIButton>().disabledSprite = inv_item.Value.item.id + "_inactive";
                        clueButtons[clueCount].GetComponent<UIButton>().hoverSprite = inv_item.Value.item.id + "_active";
                        clueButtons[clueCount].GetComponent<UIButton>().pressedSprite = inv_item.Value.item.id + "_active";

                        // Shown buttons get Completed written into their Completed labels.
                        // EnableCompletedImage below then rewrites these labels for each active
                        // button.
                        foreach (Transform child in clueButtons[clueCount].transform)
                        {
                            foreach (Transform grandChild in child)
                            {
                                if (grandChild.gameObject.name == "Completed")
                                {
                                    foreach (var sprite in grandChild)
                                    {
                                        ((Transform)sprite).GetComponent<UILabel>().text = "Completed";
                                    }
                                }
                            }
                        }
                        clueCount++;
                    }

                    itemCount++;
                }
            }
        }
        EnableCompletedImage();
        GameObject.Find("Analyzer").GetComponent<Analyzer>().init = true;
    }


    /// <summary>
    /// Hides every tab and shows the one at sceneNumber - 4, so scene 4 maps to tab 0. The check
    /// skips a destroyed tab object but does not guard the index.
    /// </summary>
    private void SwitchTabs()
    {
        for (int i = 0; i < tabsList.Count; i++)
        {
            tabsList[i].SetActive(false);
        }

        if (tabsList[sceneNumber - 4] != null)
        {
            tabsList[sceneNumber - 4].SetActive(true);
        }
    }

    /// <summary>
    /// Gives a title based on the location number at position countTab in unlock order. Values 2 to
    /// 6 have titles; anything else gives an empty string.
    /// </summary>
    private string GetSceneName()
	{
		switch (GameMain.player_data.loc_unlocked_in_order[countTab])
        {
            case 2:
                {
                    return "Maria's house";
                }
            case 3:
                {
                    return "Dante's Shop";
                }
            case 4:
                {
                    return "Elise's house";
                }
            case 5:
                {
                    return "Hospital";
                }
            case 6:
                {
                    return "School";
                }

            default:
                {
                    return string.Empty;
                }
        }
    }

    /// <summary>
    /// Maps the same location number to the item sub-category used to filter clues. Values outside
    /// 2 to 6 fall back to WORDS_NOT_CLEAR.
    /// </summary>
    private ITEM_SUB_CATEGORY GetItemSubCat()
    {
		switch (GameMain.player_data.loc_unlocked_in_order[countTab])
        {
				case 2:
				{
					return ITEM_SUB_CATEGORY.MARIA_SCENE;
				}
				case 3:
				{
					return ITEM_SUB_CATEGORY.DANTE_SCENE;
				}
				case 4:
				{
					return ITEM_SUB_CATEGORY.ELISE_SCENE;
				}
				case 5:
				{
					return ITEM_SUB_CATEGORY.HOSPITAL_SCENE;
				}
				case 6:
				{
					return ITEM_SUB_CATEGORY.PRINCIPAL_SCENE;
				}

			default:
                {
                    return ITEM_SUB_CATEGORY.WORDS_NOT_CLEAR;
                }
        }
    }

    void Start()
    {
    }

    void Update()
    {
    }
}
