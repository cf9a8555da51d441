/*
 * Finds six location buttons among its children by name and locks or unlocks them on request. A
 * dictionary keyed by case records which cases are locked. Locking shows the lock sprite and
 * disables the button's UIButtons. Unlocking runs a coroutine that plays the lock-break animation,
 * re-enables the buttons and reports to CaseFilesGUI. PlayRippleAnimations then starts ripple
 * effects on unlocked, unvisited locations. OnEnable must run before the other methods, since it
 * fills the fields and creates the dictionary.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Com.Cyvalio.Game.Core;
using Assets.Scripts.Com.Cyvalio.Game.Data;

/// <summary>
/// Locking is for keeping track of different cases, unlock and lock each case.
/// </summary>
public class Locking : MonoBehaviour {

	/// <summary>
	/// Initializes the game objects from scene.
	/// </summary>
	private GameObject _police_station, _marias_house, _elises_house,_dantes_shop, _school, _hospital;
    /// <summary>
    /// A key's presence marks the case as locked; the stored value is always 1 and is never read.
    /// </summary>
    private Dictionary<CaseName, int> _caseStates;

	/// <summary>
	/// Holds the five location buttons without the police station, which is the only set
	/// PlayRippleAnimations walks.
	/// </summary>
	List<GameObject> loctns;


	/// <summary>
	/// Matching is on exact child names; a renamed child leaves its field null.
	/// </summary>
	void OnEnable(){

		//Find all game objects from scenes on enabling
	    foreach (Transform child in this.transform) {
			switch (child.gameObject.name) {
				case "Police Station Button" :
					_police_station = child.gameObject;
					break;
				case "Maria's House Button":
					_marias_house = child.gameObject;
					break;
				case "Elise's House Button":
					_elises_house = child.gameObject;
					break;
				case "Dante's Shop Button":
					_dantes_shop = child.gameObject;
					break;
				case "School Button":
					_school = child.gameObject;
					break;
				case "Hospital Button":
					_hospital = child.gameObject;
					break;
			}
		}

		// Recreated on every enable, so recorded lock states are cleared each time the object is
		// re-enabled.
		_caseStates = new Dictionary<CaseName, int>();

		//this list keep a track of buttons which needs locking animations to scene
		loctns = new List<GameObject>();
		loctns.Add(_marias_house);
		loctns.Add(_dantes_shop);
	    loctns.Add(_elises_house);
		loctns.Add(_hospital);
		loctns.Add(_school);

	}

	//Invoke this function to player ripple animations on locations buttons
	public void PlayRippleAnimations(){

		//This cache keep a track of location of each case 
		Dictionary<string, LocationConfig> locs = GameMain.player_data.location_cache;
		for (int i = 0; i < loctns.Count; i++) {
			if(!isLocked(loctns[i].name))
			{
				foreach (Transform child in loctns[i].transform) {
				// The cache key is the CaseName text, e.g. "Maria's House Button" maps to
				// marias_house and then the key "marias_house"; a missing key throws
				// KeyNotFoundException.
				if ((child.gameObject.name == "location unlock") && locs[(getCaseName(loctns[i].name)).ToString()].state!= ROOM_STATE.ENTERED_ROOM.ToString()) {
					child.gameObject.GetComponent<UISpriteAnimation> ().enabled = true;
					}
				}
			}
		}
	}

    /// <summary>
    /// Shows the "location unlock" ripple, starts the "lock" child's break animation and waits for
    /// it to finish. It then re-enables the buttons and reports the unlock to CaseFilesGUI.
    /// </summary>
    private IEnumerator unlockingAnimation(GameObject caseObject) {
        UISpriteAnimation locationUnlock = null, 
		                  lockBreak = null;

        foreach (Transform child in caseObject.transform) {
					
			//code snippet for location with ripple animations
			if(child.gameObject.GetComponent<UISprite>() != null && (child.gameObject.name == "location unlock") )
			{
				UISprite locationSprite = child.gameObject.GetComponent<UISprite>();
				locationUnlock = child.gameObject.GetComponent<UISpriteAnimation>();
				locationSprite.enabled = true;
				locationUnlock.enabled = true;

			}
			//Code snippet for lock animation sprite  container
			if(child.gameObject.GetComponent<UISprite>() != null && (child.gameObject.name == "lock") )
			{
				UISprite lockSprite = child.gameObject.GetComponent<UISprite>();
				lockBreak = child.gameObject.GetComponent<UISpriteAnimation>();
			}
        }

        lockBreak.enabled = true;

		// Yielding any plain value waits one frame, so this polls once per frame until the
		// animation stops.
		while (lockBreak.isPlaying) {
						yield return !lockBreak.isPlaying;
				}
		

				// Each UIButton ends up enabled, undoing the isEnabled = false set when the case
				// was locked.
				foreach (UIButton buttons in caseObject.GetComponents<UIButton>()) {
						buttons.isEnabled = false;
						buttons.isEnabled = true;
				}
        CaseFilesGUI.instance.MapLockAnim(LockAnimation.Unlocked, caseObject.transform.name, getCaseName(caseObject.transform.name));
    }

	public void unlockCase(CaseName caseName, bool lockCase) {

		//Game_Object which we need to lock/unlock
		GameObject caseObject = null;

		// Calls arriving before OnEnable has run are ignored.
		if (_caseStates == null) {
						return;
				}

		//Find the game_object on the base of caseName e.g Maria's House
		switch (caseName) {

			case CaseName.police_station :
				caseObject = _police_station;
				break;
			case CaseName.marias_house :
				caseObject = _marias_house;
				
				break;
			case CaseName.elises_house :
				caseObject = _elises_house;
				
				break;
			case CaseName.dantes_shop :
				caseObject = _dantes_shop;
			
				break;
			case CaseName.school :
				caseObject = _school;
				
				break;
			case CaseName.hospital :
				caseObject = _hospital;
				
				break;

		}
		
		//do animations on caseObject
		if (caseObject != null) {

						// With lockCase false, the lock sprite is shown and isEnabled takes the
						// false value, disabling every button.
						if (!lockCase) {
								foreach (Transform child in caseObject.transform) {
										if (child.gameObject.GetComponent<UISprite> () != null && (child.gameObject.name == "lock")) {
												UISprite lockSprite = child.gameObject.GetComponent<UISprite> ();
												lockSprite.enabled = true;
										}
								}
								foreach (UIButton buttons in caseObject.GetComponents<UIButton>()) {
										buttons.isEnabled = lockCase;
								}
						} else {
								StartCoroutine (unlockingAnimation (caseObject));
						}
				}

		// Unlocking removes the record and locking adds it only once, so repeated locks leave a
		// single entry.
		if (lockCase) {
						_caseStates.Remove (caseName);
				} else {
						int value;
						bool exists = _caseStates.TryGetValue (caseName, out value);
						if (!exists) {
								_caseStates.Add (caseName, 1);
						}
				}




	}

	/// <summary>
	/// Takes a button name, not a CaseName; an unknown name maps to CaseName.None.
	/// </summary>
	public bool isLocked(string caseName)
	{

		int value;
		bool isExist = _caseStates.TryGetValue(getCaseName(caseName), out value);

		return isExist;
	}

	//Helper function
	private CaseName getCaseName(string caseName){


		// Reverse of the name matching in OnEnable; both must change together.
		switch (caseName) {

		case "Police Station Button":
			return CaseName.police_station;			
		case "Maria's House Button":
			return CaseName.marias_house;

		case "Elise's House Button":
			return CaseName.elises_house;
	
		case "Dante's Shop Button":
			return CaseName.dantes_shop;


		case "School Button":
			return CaseName.school;


		case "Hospital Button":
			return CaseName.hospital;

		default:
			return CaseName.None;

		}

	}

	void Start () {
	
	}

	void Update () {

	}
}
