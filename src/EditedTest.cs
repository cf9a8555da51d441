/*
 * Logs its grandparent's name when enabled or disabled, and from DisplayForensic asks CaseFilesGUI
 * to show the clue inventory.
 */
using UnityEngine;

public class EditedTest : MonoBehaviour
{

    #region Unity Methods
    void OnEnable()
    {
        // Needs both a parent and a grandparent transform, otherwise this throws.
        Debug.Log(transform.parent.transform.parent.name + "is Enabled");
    }

    void OnDisable()
    {
        Debug.Log(transform.parent.transform.parent.name + "is Disabled");
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }


    public void DisplayForensic()
    {
        Debug.Log("CLicked");
        CaseFilesGUI.instance.PickedItems(InventoryTab.ClueInventory);
    }
    #endregion


}
