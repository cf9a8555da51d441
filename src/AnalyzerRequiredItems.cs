/*
 * Enables the UILabel on each direct child named "Label"; other children and deeper descendants
 * are not touched.
 */
using Assets.Scripts.Com.Cyvalio.Game;
using Assets.Scripts.Com.Cyvalio.Game.Data;
using UnityEngine;

public class AnalyzerRequiredItems : MonoBehaviour {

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
