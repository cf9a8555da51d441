/*
 * Drives a left-hand panel that pages through scenes numbered 4 to 8. Each scene shows one tab, a
 * title and up to six clue buttons. OnEnable collects the tab objects, sets scene 5, then steps
 * back once, so the panel opens on scene 4 if that location was entered. Each step first checks
 * the location cache, where scene n is looked up under CaseName value n - 3. It then updates the
 * arrows, swaps the visible tab, reloads the clue buttons from the player's clue inventory and
 * sets init on the Analyzer2D of the "Analyzer2D169" object.
 */
using System.Collections.Generic;
using Assets.Scripts.Com.Cyvalio.Game.Data;
using Assets.Scripts.Com.Cyvalio.Game.Data.ClueObject;
using Assets.Scripts.Com.Cyvalio.Game.Data.InventoryObject;
using Assets.Scripts.Com.Game.Data.InventoryObject;
using UnityEngine;
using ClueObject = Assets.Scripts.Com.Cyvalio.Game.Data.ClueObject;

public class Analyzer2DLeftPanel : MonoBehaviour
{
    /// <summary>
    /// Slots filled in order with the current scene's clues. The refresh loops reset indices 0 to
    /// 5, so the list needs at least six entries.
    /// </summary>
    public List<GameObject> clueButtons;
    /// <summary>
    /// The paging code treats 4 and 8 as its ends. SwitchTabs shows tab sceneNumber - 4 and
    /// GetSceneName titles it.
    /// </summary>
    public int sceneNumber = 5;
    public UILabel sceneName;
    public GameObject tabs;
    public UIButton left;
    public UIButton right;
    /// <summary>
    /// Direct children of tabs in transform order; index 0 is scene 4's tab.
    /// </summary>
    private List<GameObject> tabsList;

    void OnEnable()
    {
        // Rebuilt on every enable, so the list matches the current children of tabs.
        tabsList = new List<GameObject>();
        foreach (Transform child in tabs.transform)
        {
            tabsList.Add(child.gameObject);
        }

        // Reset to 5 so the backward step below lands on scene 4 (5 - 1 = 4), checked under
        // CaseName value 1.
        sceneNumber = 5;
        PopulatePreviousClues();
    }

    /// <summary>
    /// Finds the clue whose parsed id equals id; the last match wins, and index stays 0 (the first
    /// clue) if none match. Returns true when none of that clue's analyze requirements is still
    /// WAITING_TO_BE_ANALYZED, including when it has none. int.Parse throws on a non-numeric id.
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
            // The stored state is upper-cased before it is compared with the enum name, so a
            // lower-case state text still matches.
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
    /// Steps back one scene only if the target location has state ENTERED_ROOM, then refreshes the
    /// arrows, tab, title and clue buttons. If the check fails, nothing changes.
    /// </summary>
    public void PopulatePreviousClues()
    {
        bool isEntered = false;
        var dictionary = GameMain.player_data.location_cache;
        foreach (var item in dictionary)
        {
            // From scene 6 this looks for the key of CaseName value 2, which is scene 5.
            if (((CaseName)(sceneNumber - 1 - 3)).ToString() == item.Key)
            {
                if (item.Value.state == ROOM_STATE.ENTERED_ROOM.ToString())
                {
                    isEntered = true;
                }
            }       
        }

        if (!isEntered)
            return;

        // Moved only after the check, so a refused step leaves sceneNumber untouched.
        sceneNumber--;

        // Scene 4 is the first page, so the left arrow is switched off there and the right one
        // on. Any other scene re-enables both arrows.
        if (sceneNumber == 4)
        {
            left.enabled = false;
            right.enabled = true;
        }
        else
        {
            if (!left.enabled)
            {
                left.enabled = true;
            }
            if (!right.enabled)
            {
                right.enabled = true;
            }
        }

        // Must follow the decrement, because SwitchTabs and GetSceneName both read the new
        // sceneNumber.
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
                    // Only the first six inventory entries reset a slot: the button is hidden and
                    // its Completed sprite is switched off.
                    if (itemCount < 6)
                    {
                        clueButtons[itemCount].SetActive(false);

                        foreach (Transform child in clueButtons[itemCount].transform)
                        {
                            if (child.gameObject.name == "Completed")
                            {
                                child.gameObject.GetComponent<UISprite>().enabled = false;
                            }
                        }
                    }

                    // The item's sub-category, cast to int, is compared with sceneNumber, so scene
                    // 5 shows items whose sub-category value is 5. Matches fill slots from 0.
                    // Since clueCount never exceeds itemCount, a slot is reset no later than the
                    // iteration that fills it, so a reset never hides a button shown in this pass.
                    if ((int)GameMain.game_resource_cache.item_cache[inv_item.Value.item.id].item_sub_category == sceneNumber)
                    {
                        clueButtons[clueCount].SetActive(true);
                        // Sprite names come from the item id: id_inactive for normal and disabled,
                        // id_active for hover and pressed, e.g. id 12 gives 12_inactive and
                        // 12_active.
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
        // Tells the Analyzer2D found on "Analyzer2D169" to refresh.
        GameObject.Find("Analyzer2D169").GetComponent<Analyzer2D>().init = true;
    }

    /// <summary>
    /// Forward counterpart of PopulatePreviousClues. From scene 4 it checks CaseName value 2 and
    /// moves to scene 5 only if that location was entered.
    /// </summary>
    public void PopulateNextClues()
    {
        bool isEntered = false;
        var dictionary = GameMain.player_data.location_cache;
        foreach (var item in dictionary)
        {
            if (((CaseName)(sceneNumber + 1 - 3)).ToString() == item.Key)
            {
                if (item.Value.state == ROOM_STATE.ENTERED_ROOM.ToString())
                {
                    isEntered = true;
                }
            } 
        }

        if (!isEntered)
            return;

        sceneNumber++;

        // At scene 8 only the right arrow is switched off; the left arrow keeps its current state.
        if (sceneNumber == 8)
        {
            right.enabled = false;
        }
        else
        {
            if (!right.enabled)
            {
                right.enabled = true;
            }
            if (!left.enabled)
            {
                left.enabled = true;
            }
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
                            if (child.gameObject.name == "Completed")
                            {
                                child.gameObject.GetComponent<UISprite>().enabled = false;
                            }
                        }
                    }

                    if ((int)GameMain.game_resource_cache.item_cache[inv_item.Value.item.id].item_sub_category == sceneNumber)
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
        // Like the backward step, this refreshes the Analyzer2D found on "Analyzer2D169".
        GameObject.Find("Analyzer2D169").GetComponent<Analyzer2D>().init = true;
    }


    /// <summary>
    /// Hides every tab and shows the one at sceneNumber - 4, e.g. scene 7 shows index 3. Scenes 4
    /// to 8 therefore need five tab children.
    /// </summary>
    private void SwitchTabs()
    {
        for (int i = 0; i < tabsList.Count; i++)
        {
            tabsList[i].SetActive(false);
        }

        tabsList[sceneNumber - 4].SetActive(true);
    }


    /// <summary>
    /// Gives titles for scenes 4 to 8; any other number gives an empty title.
    /// </summary>
    private string GetSceneName()
    {
        switch (sceneNumber)
        {
            case 4:
                {
                    return "Maria's house";
                }
            case 5:
                {
                    return "Dante's Shop";
                }
            case 6:
                {
                    return "Elise's house";
                }
            case 7:
                {
                    return "Hospital";
                }
            case 8:
                {
                    return "School";
                }

            default:
                {
                    return string.Empty;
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
