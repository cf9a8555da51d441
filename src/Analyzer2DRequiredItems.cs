/*
 * Switches on the UILabel of each direct child named "Label"; other children and deeper
 * descendants are left alone.
 */
using Assets.Scripts.Com.Cyvalio.Game;
using Assets.Scripts.Com.Cyvalio.Game.Data;
using UnityEngine;

public class Analyzer2DRequiredItems : MonoBehaviour {

    public void ActivateLabel()
    {
        foreach (Transform child in this.transform)
        {
			if (child.gameObject.name == "Label")
            {
				child.gameObject.GetComponent<UILabel>().enabled = true;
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
