/*
 * Drives one location button on the map screen. On enable it sets the notification icon and the
 * location animation from the clue manager, scene cache and location cache. Each frame it raycasts
 * the first touch, and a hit on the icon opens a popup beside it. The popup is filled with the
 * location name and a dialogue line, then fades briefly and hides itself when the fade finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Assets.Scripts.Com.Cyvalio.Game.Core;
using Assets.Scripts.Com.Cyvalio.Game.Data;
using ClueObject = Assets.Scripts.Com.Cyvalio.Game.Data.ClueObject;

public class MapScreenPopup : MonoBehaviour
{

	public string instanceName;
	public string locationName;
	public GameObject icon;
    public GameObject popUp;
	public GameObject _lock;
	public GameObject locationAnim;
	public GameObject UIcamera;
    public bool rightSidePopup;
	public ROOM_STATE roomState; 
	private TweenAlpha tween_alpha;

	/// <summary>
	/// OnIconClicked fetches a TweenAlpha from popUp, so one is added here if missing.
	/// </summary>
	void Start () {

		if(popUp.GetComponent<TweenAlpha>() == null)
		{
			tween_alpha = popUp.AddComponent<TweenAlpha>();
		}
	}

	void OnEnable()
	{

		// The police station shows its icon only while some clue is waiting to be analyzed; other
		// locations go by their scene state.
		if(transform.name == "Police Station Button")
		{

			if(GameMain.clue_manager.getToBeAanalyzedCount(ClueObject.ANALYZE_STATE.WAITING_TO_BE_ANALYZED) > 0)
			{
				icon.SetActive(true);
			}
			else
			{
				icon.SetActive(false);
			}
		}
		else
		{

			if(Main.scene_manager.scene_cache != null)
			{
				
				Dictionary<int, SceneConfig> sceneCache = Main.scene_manager.scene_cache;
				// Each scene whose instance_name matches sets the icon, so with several matches
				// the last one wins; with none the icon keeps its previous state.
				foreach(var scene in sceneCache)
				{
					if(scene.Value.instance_name == instanceName)
					{
						if(scene.Value.state == ROOM_STATE.FIND_CLUE_ITEMS.ToString())
						{
							icon.SetActive(true);
						}
						else
						{
							icon.SetActive(false);
						}
					}
				}
			}
		
			if(GameMain.player_data.location_cache.ContainsKey(instanceName))
			    
			{
			CustomDebug.Log ("Before  Unlocked ............... State"+GameMain.player_data.location_cache [instanceName].state+instanceName);
				// An unlocked room plays the ripple animation; any other state freezes the sprite
				// on frame namePrefix + "_16", e.g. "ripple_16" for a prefix of "ripple".
				if(GameMain.player_data.location_cache [instanceName].state == ROOM_STATE.ROOM_UNLOCKED.ToString())
				{
					CustomDebug.Log ("Unlocked ............... State"+GameMain.player_data.location_cache [instanceName].state+instanceName);
					locationAnim.GetComponent<UISprite>().enabled = true;
					locationAnim.GetComponent<UISpriteAnimation>().enabled = true;
				}
				else
				{
					locationAnim.GetComponent<UISprite> ().spriteName = locationAnim.GetComponent<UISpriteAnimation> ().namePrefix + "_16";
					locationAnim.GetComponent<UISpriteAnimation>().enabled = false;
				}
			}
		}

	}

    // Update is called once per frame
		void Update ()
		{

				if (!this.gameObject.activeSelf) {
						return;
				}

				// Only the first touch, and only in its Began phase, is tested; the icon needs a
				// collider for the raycast to hit it.
				if (Input.touchCount > 0) {

						if (Input.GetTouch (0).phase == TouchPhase.Began) {
				
								Ray ray = UIcamera.GetComponent<Camera> ().ScreenPointToRay (new Vector3 (Input.GetTouch (0).position.x, Input.GetTouch (0).position.y, 0));
								RaycastHit hit; 
								if (Physics.Raycast (ray, out hit)) {
										GameObject recipient = hit.collider.gameObject;
										if (recipient == icon) {
												OnIconClicked ();
										} else { return; }
								}
						}
				}
		}
	public void OnIconClicked ()
		{

				popUp.SetActive (true);
				Debug.Log (icon.transform.position + " : " + popUp.transform.position);

				if (rightSidePopup) {
						// Shifts the popup 1.2 world units right of the icon, then 50 local units
						// down; the else branch shifts it left instead.
						popUp.transform.position = new Vector3 (icon.transform.position.x + 1.2F, icon.transform.position.y, icon.transform.position.z);
						popUp.transform.localPosition = new Vector3 (popUp.transform.localPosition.x, popUp.transform.localPosition.y - 50, popUp.transform.localPosition.z);
				} else {
						popUp.transform.position = new Vector3 (icon.transform.position.x - 1.2F, icon.transform.position.y, icon.transform.position.z);
						popUp.transform.localPosition = new Vector3 (popUp.transform.localPosition.x, popUp.transform.localPosition.y - 50, popUp.transform.localPosition.z);
				}

				foreach (Transform child in popUp.transform) {

						if (child.name == "Location") {
								child.gameObject.GetComponent<UILabel> ().text = locationName;
						}
						if (child.name == "Text") { 
								// The police station and all other locations read different
								// dialogue keys, and both keys must exist in the cache.
								Dictionary<string,DialogueConfig> dialogueCache = GameMain.game_resource_cache.dialogue_cache;
								if (transform.gameObject.name == "Police Station Button") {
										child.gameObject.GetComponent<UILabel> ().text = dialogueCache ["120"].text;
								} else {
										child.gameObject.GetComponent<UILabel> ().text = dialogueCache ["119"].text;
								}
						}

				}

				// Fades from 0.9 to full opacity over two seconds.
				TweenAlpha tweenAlpha = popUp.gameObject.GetComponent<TweenAlpha> ();
				tweenAlpha.from = 0.9f;
				tweenAlpha.to = 1;
				tweenAlpha.duration = 2;

				tweenAlpha.PlayForward ();

				// When the fade finishes, OnPopupClicked hides the popup, so it closes about two
				// seconds after opening.
				tweenAlpha.AddOnFinished (new EventDelegate (this, "OnPopupClicked"));

		}

    public void OnPopupClicked ()
		{

				// Resetting makes the next PlayForward start again from 0.9.
				popUp.GetComponent<TweenAlpha> ().ResetToBeginning ();
				if (popUp.activeSelf) {
						popUp.SetActive (false);
				}
		}



}
