/*
 * Plays sound effects through one AudioSource that Awake adds to this object. Callers choose each
 * sound with a string key, and it is loaded from Resources under Media/Sfx. Start subscribes to
 * the GUI volume-change event, whose handler stores the new volume in the player data and applies
 * it to the source once playSounds has cached it. playSounds reapplies the stored volume on every
 * play, so a change made before any sound played still takes effect. stopSounds halts whatever is
 * playing, and FadeAudio is a separate coroutine that ramps the volume of any given source.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Com.Cyvalio.Game.Data;
using Assets.Scripts.Com.Cyvalio.Engine.Gui;

public class SoundManager: MonoBehaviour {

	/// <summary>
	/// Stays null until the first playSounds call fetches it, so volume changes and stopSounds
	/// before then do not touch the source.
	/// </summary>
	private AudioSource _sfx_audio_source;
	private GameObject aud_src;
	private static Dictionary<string , int> cp ;

	public SoundManager() {
	}
	/// <summary>
	/// Awake runs before Start, so the component exists before any volume event or playSounds call
	/// and can be found with GetComponent.
	/// </summary>
	void Awake () {
		this.gameObject.AddComponent<AudioSource>();
	}
	// Use this for initialization
	void Start () {
		// Subscribes with the enum member's name as the event key; the handler expects the event
		// arguments to hold the new volume under "volume".
		Main.gui_manager.addEventListener(GUI_EVENT.VOLUME_CHANGE.ToString(), onInvokeVolumeChangeComplete, null);
	}

	private void onInvokeVolumeChangeComplete(BaseEvent evt, System.Collections.Hashtable values){
		// If the stored value is boxed, it must be exactly a float: a boxed double or int makes
		// this cast throw.
		float volume = (float)evt.arguments ["volume"];
		// Stored before the null check, so the next playSounds call applies it even when no source
		// has been cached yet.
		GameMain.player_data.game_volume = volume;
		if (_sfx_audio_source != null) {
			_sfx_audio_source.volume = volume;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Run as a coroutine (StartCoroutine): the volume takes one step a frame, so it fades over
	/// timer seconds of game time.
	/// </summary>
	public IEnumerator FadeAudio(float timer , Fade fadeType , AudioSource src)
	{
		// Fade.In ramps from 0 to 1 and any other value from 1 to 0; these are absolute levels,
		// not a scaling of the source's current volume.
		float start = fadeType == Fade.In ? 0.0f : 1.0f;
		float end = fadeType == Fade.In ? 1.0f : 0.0f;
		float i = 0.0f;
		// Example: a timer of 2 gives a step of 0.5, so at 60 frames per second i grows by about
		// 0.0083 a frame and passes 1 after about 120 frames.
		float step = 1.0f / timer;
		
		// While Time.deltaTime is 0 (for example, while paused), i does not grow and the fade
		// waits, a frame at a time, until the game runs again.
		while (i <= 1.0f){
			i += step * Time.deltaTime;
			if (src != null) {
				// Mathf.Lerp clamps its factor to 0..1, so on the last frame, when i overshoots 1,
				// the volume lands exactly on the end value. A null or destroyed source is
				// skipped, but the loop still runs to its end.
				src.volume = Mathf.Lerp(start, end, i);
			}
			yield return null;
		}		
	}

	/// <summary>
	/// Loads the clip for a key through Resources.Load on every call, with no caching, and plays it
	/// on the one shared source, so a sound already playing is cut off. A key that matches no case
	/// leaves sound null and changes nothing.
	/// </summary>
	public void playSounds(string type , bool loop = false)
	{
		if (_sfx_audio_source == null) {
			_sfx_audio_source = this.gameObject.GetComponent<AudioSource>();
		}
		AudioClip sound = null;
		
		// Keys must match exactly, including case. Several keys load the same file, so changing a
		// path affects only that one case label.
		switch (type) {
			case "SOUND_OBJECT_PICK" :
				sound = (AudioClip)Resources.Load ("Media/Sfx/object_pick" , typeof(AudioClip));
				break;
			case "SOUND_DOOR_CLOSE" :
				sound = (AudioClip)Resources.Load ("Media/Sfx/door_close" , typeof(AudioClip));
				break;
			case "SOUND_DOOR_OPEN" :
				sound = (AudioClip)Resources.Load ("Media/Sfx/door_open" , typeof(AudioClip));
				break;
			case "SOUND_FOOTSTEPS":
				sound = (AudioClip)Resources.Load ("Media/Sfx/footsteps" , typeof(AudioClip));
				break;
			case "SOUND_SIREN":
				sound = (AudioClip)Resources.Load ("Media/Sfx/Siren" , typeof(AudioClip));
				break;
			case "SOUND_MENUBG":
				sound = (AudioClip)Resources.Load ("Media/Sfx/Crime Mystery and the Adventures Remix" , typeof(AudioClip));
				break;
			case "SOUND_PAPERFILES":
				sound = (AudioClip)Resources.Load ("Media/Sfx/Paper files" , typeof(AudioClip));
				break;
			case "SOUND_LOC_UNLOCK":
				sound = (AudioClip)Resources.Load ("Media/Sfx/Location_Unlock" , typeof(AudioClip));
				break;
			case"SOUND_LOC_SELECTION":
				sound = (AudioClip)Resources.Load ("Media/Sfx/Location_selection" , typeof(AudioClip));
				break;
			case "SOUND_MARIA_MUSIC":
				sound = (AudioClip)Resources.Load ("Media/Sfx/MaraisHouseBG" , typeof(AudioClip));
				break;
			case "SOUND_DANTE_MUSIC":
				sound = (AudioClip)Resources.Load ("Media/Sfx/DantesShop" , typeof(AudioClip));
				break;
			case "SOUND_ELLISE_MUSIC":
				sound = (AudioClip)Resources.Load ("Media/Sfx/EliseHouse" , typeof(AudioClip));
				break;
			case "SOUND_HOSPITAL_MUSIC":
				sound = (AudioClip)Resources.Load ("Media/Sfx/hospitalroom" , typeof(AudioClip));
				break;
			case "SOUND_SCHOOL_MUSIC":
				sound = (AudioClip)Resources.Load ("Media/Sfx/SchoolBG" , typeof(AudioClip));
				break;
			case "SOUND_POLICE_MUSIC":
				sound = (AudioClip)Resources.Load ("Media/Sfx/PoliceSTNamb" , typeof(AudioClip));
				break;
			case"SOUND_CAMERA":
				sound = (AudioClip)Resources.Load ("Media/Sfx/camera polaroid" , typeof(AudioClip));
				break;
			case "SOUND_MMFRIDGE_OPEN" :
				sound = (AudioClip)Resources.Load ("Media/Sfx/maria fridge open" , typeof(AudioClip));
				break;
			case "SOUND_MMFRIDGE_CLOSE" :
				sound = (AudioClip)Resources.Load ("Media/Sfx/maria fridge close" , typeof(AudioClip));
				break;
			case "SOUND_DRAWER_OPEN" :
				sound = (AudioClip)Resources.Load ("Media/Sfx/drawer opening" , typeof(AudioClip));
				break;
			case "SOUND_DRAWER_OPEN_KITCHEN" :
				sound = (AudioClip)Resources.Load ("Media/Sfx/drawer opening" , typeof(AudioClip));
				break;
			case "SOUND_WOODEN_DRAWER_CLOSE":
				sound = (AudioClip)Resources.Load("Media/Sfx/Wooden Drawer Close", typeof(AudioClip));
				break;
			case "SOUND_DRAWER_CLOSE" :
				sound = (AudioClip)Resources.Load ("Media/Sfx/drawer close" , typeof(AudioClip));
				break;
			case "SOUND_HO_OBJECT_FOUND":
				sound = (AudioClip)Resources.Load("Media/Sfx/HO object pick up", typeof(AudioClip));
				break;
			case "SOUND_WRONG_HO_OBJECT_FOUND":
				sound = (AudioClip)Resources.Load("Media/Sfx/", typeof(AudioClip));
				break;
			case "SOUND_FORENSIC_ITEM_FOUND":
				sound = (AudioClip)Resources.Load("Media/Sfx/Forensic Object Pick Button", typeof(AudioClip));
				break;
			case "SOUND_CLUE_ITEM_FOUND":
				sound = (AudioClip)Resources.Load("Media/Sfx/camera polaroid", typeof(AudioClip));
				break;
			case "SOUND_GAME_START":
				sound = (AudioClip)Resources.Load("Media/Sfx/Gunshot Sound Positive", typeof(AudioClip));
				break;
			case "SOUND_THUMB_SCAN":
				sound = (AudioClip)Resources.Load("Media/Sfx/Fingerprint Scan", typeof(AudioClip));
				break;
			case "SOUND_CLUE_ZOOM":
				sound = (AudioClip)Resources.Load("Media/Sfx/Playing Cards Swipe", typeof(AudioClip));
				break;
			case "SOUND_TYPEWRITER":
				sound = (AudioClip)Resources.Load("Media/Sfx/Typewriter", typeof(AudioClip));
				break;
			case "SOUND_ANALYZER_BUTTON":
				sound = (AudioClip)Resources.Load("Media/Sfx/Analyser Tap Button", typeof(AudioClip));
				break;
			case "SOUND_CUBE_BUTTON":
				sound = (AudioClip)Resources.Load("Media/Sfx/3D world button sound", typeof(AudioClip));
				break;
			case "SOUND_ANALYZE_COMPLETE":
				sound = (AudioClip)Resources.Load("Media/Sfx/Analyse Complete", typeof(AudioClip));
				break;
			case "SOUND_CREDITS":
				sound = (AudioClip)Resources.Load("Media/Sfx/Gunshot Sound Positive", typeof(AudioClip));
				break;
			case "SOUND_SETTINGS":
				sound = (AudioClip)Resources.Load("Media/Sfx/Gunshot Sound Positive", typeof(AudioClip));
				break;
			case "SOUND_SHARE":
				sound = (AudioClip)Resources.Load("Media/Sfx/Gunshot Sound Positive", typeof(AudioClip));
				break;
			case "SOUND_YES_NO_BUTTON":
				sound = (AudioClip)Resources.Load("Media/Sfx/Gunshot Sound Positive", typeof(AudioClip));
				break;
			case "SOUND_CLOSE_BUTTON":
				sound = (AudioClip)Resources.Load("Media/Sfx/Negative Button", typeof(AudioClip));
				break;
			case "SOUND_INVALID_SUSPECT_FOUND":
				sound = (AudioClip)Resources.Load("Media/Sfx/Invalid Suspect Sound", typeof(AudioClip));
				break;
			case "SOUND_CORRECT_SUSPECT_FOUND":
				sound = (AudioClip)Resources.Load("Media/Sfx/Jailed Sound", typeof(AudioClip));
				break;
			case "SOUND_GENERATE_WARRANT":
				sound = (AudioClip)Resources.Load("Media/Sfx/Gunshot Sound Positive", typeof(AudioClip));
				break;
			case "SOUND_CASE_SOLVED":
				sound = (AudioClip)Resources.Load("Media/Sfx/Newspaper Dropped On Table", typeof(AudioClip));
				break;
			case "SOUND_WOODEN_CABINET_OPEN":
				sound = (AudioClip)Resources.Load("Media/Sfx/Wooden Cabinet Open_Close", typeof(AudioClip));
				break;
			case "SOUND_WOODEN_CABINET_CLOSE":
				sound = (AudioClip)Resources.Load("Media/Sfx/Wooden Cabinet Open_Close", typeof(AudioClip));
				break;
			case "SOUND_WOODEN_DRAWER_OPEN":
				sound = (AudioClip)Resources.Load("Media/Sfx/Wooden Drawer Open", typeof(AudioClip));
				break;
			case "SOUND_DUSTBIN":
				sound = (AudioClip)Resources.Load("Media/Sfx/Dustbin Lid", typeof(AudioClip));
				break;
			case "SOUND_SWITCH_ON_OFF":
				sound = (AudioClip)Resources.Load("Media/Sfx/Switch On_Off", typeof(AudioClip));
				break;
			case "SOUND_PP_CASEFILE_INVESTIGATE_BUTTON":
				sound = (AudioClip)Resources.Load("Media/Sfx/Paper Opening", typeof(AudioClip));
				break;
			case "SOUND_MM_WOODEN_DOOR_OPEN":
				sound = (AudioClip)Resources.Load("Media/Sfx/Wooden Door Opening", typeof(AudioClip));
				break;
			case "SOUND_MM_WOODEN_DOOT_CLOSE":
				sound = (AudioClip)Resources.Load("Media/Sfx/Wooden Door Opening", typeof(AudioClip));
				break;
			case "SOUND_DD_ENTRANCE_PLASTIC_DOOR":
				sound = (AudioClip)Resources.Load("Media/Sfx/Dante Door Open", typeof(AudioClip));
				break;
			case "SOUND_HH_STEEL_DOOR_OPEN":
				sound = (AudioClip)Resources.Load("Media/Sfx/Hospital Steel Door Open", typeof(AudioClip));
				break;
			case "SOUND_HH_STEEL_DOOR_CLOSE":
				sound = (AudioClip)Resources.Load("Media/Sfx/Hospital Steel Door Open", typeof(AudioClip));
				break;
			case "SOUND_FLICKERING_TUBE_LIGHT":
				sound = (AudioClip)Resources.Load("Media/Sfx/Flickering Tube Light", typeof(AudioClip));
				break;
			case "SOUND_MM_KITCHEN_OVEN_OPEN":
				sound = (AudioClip)Resources.Load("Media/Sfx/Microwave Open", typeof(AudioClip));
				break;
			case "SOUND_MM_KITCHEN_OVEN_CLOSE":
				sound = (AudioClip)Resources.Load("Media/Sfx/Microwave Close", typeof(AudioClip));
				break;
		}
		// Resources.Load returns null when no AudioClip exists at the path, so a failed load skips
		// playback and leaves the current sound untouched.
		if (sound != null) {
			_sfx_audio_source.clip = sound;
			_sfx_audio_source.Play ();
			// Setting loop after Play still applies to the clip now playing, and taking the volume
			// from the player data makes each new sound follow the latest setting.
			_sfx_audio_source.loop = loop;
			_sfx_audio_source.volume = GameMain.player_data.game_volume;
		}
	}

	/// <summary>
	/// Stops whatever the shared source is playing, whatever type is passed. Clearing the clip
	/// means the source has nothing to resume until playSounds assigns a new one.
	/// </summary>
	public void stopSounds(string type)
	{
		if (_sfx_audio_source != null) {
			_sfx_audio_source.Stop();
			_sfx_audio_source.clip = null;
		}
	}
}
