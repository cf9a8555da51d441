using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Com.Cyvalio.Game.Data;
using Assets.Scripts.Com.Cyvalio.Game.Data.InventoryObject;

// On the "Forensic Found" GUI object (active from the start, so instance exists): for each queued forensic
// item, one after another, shows its label and plays the forensic-found frames on its UITexture, then
// reports CaseFilesGUI.ForensicEndAnim.
public class ForensicFound : MonoBehaviour
{
	public static ForensicFound instance;

	public List<string> forensicItemNames = new List<string>();
	public float frameTime = 0.05f;

	bool _playing;

	void Awake()
	{
		instance = this;
	}

	void Update()
	{
		if (!_playing && forensicItemNames.Count > 0)
			StartCoroutine(Play(forensicItemNames[0]));
	}

	IEnumerator Play(string item_name)
	{
		_playing = true;
		UILabel label = transform.Find("Label").GetComponent<UILabel>();
		label.text = item_name;
		foreach (Item item in GameMain.game_resource_cache.item_cache.Values)
		{
			if (item.instance_name == item_name)
				label.text = item.label;
		}
		UITexture frame = GetComponent<UITexture>();
		frame.enabled = true;
		foreach (Texture tex in GameMain.game_resource_cache.forensic_found_anim_tex)
		{
			frame.mainTexture = tex;
			yield return new WaitForSeconds(frameTime);
		}
		frame.enabled = false;
		label.text = string.Empty;
		forensicItemNames.RemoveAt(0);
		_playing = false;
		CaseFilesGUI.instance.ForensicEndAnim(FORENSIC_FOUND_ANIMATION_STATE.FORENSIC_END);
	}
}
