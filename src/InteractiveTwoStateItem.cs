/*
 * Makes a scene object clickable and switches it between OPEN and CLOSE animator states. Clicks
 * arrive two ways: its own Update raycasts the left-button press and release and calls onClick
 * when both hit this object, and Start gives qualifying child meshes an AtomMouseClick whose CLICK
 * events reach onAtomClickDetected. onClick needs setActiveState(true) and the player within
 * INTERACTIVE_CLICKABLE_DISTANCE; then, when animate_door is set, it flips is_state_open and plays
 * the matching state and sound. It always ends by dispatching CLICK with the object's name, this
 * component and the open flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InteractiveTwoStateItem : MonoBehaviour, IEventDisptacher,IClickableItem
{
    /// <summary>
    /// Keys into the values of the CLICK event that onClick dispatches.
    /// </summary>
    public const string INSTANCE_NAME = "instance_name";
    public const string GAME_OBJECT = "game_object";

	private EventDispatcher _event_dispatcher;
	
	private Animator animated_item;
	
	/// <summary>
	/// Starts false, so every click is ignored until setActiveState(true) is called.
	/// </summary>
	private bool _is_click_enabled;
	
	/// <summary>
	/// Seeded from the Animator by checkDefaultState and flipped on each accepted click while
	/// animate_door is set.
	/// </summary>
	private bool is_state_open;
	
	/// <summary>
	/// Set per mesh child in Start; it is true when the child carries one of the item tags, which
	/// keeps that child from forwarding clicks.
	/// </summary>
	private bool is_same;
	
	/// <summary>
	/// Filled by setSounds; onClick skips playback when the chosen one is the empty string.
	/// </summary>
	private string _open_sound;
	private string _close_sound;
	
	private SoundManager _snd_mgr;
	
	/// <summary>
	/// Name of the last state passed to setAnimationState; it stays null until an Animator has
	/// played one.
	/// </summary>
	private string _animation_value;

    private Ray _temp_ray;

    /// <summary>
    /// Objects hit by the ray at press and at release; a click needs both to be this game object.
    /// </summary>
    private GameObject _game_object_on_pressed;

    private GameObject _game_object_on_released;

    private Vector3 _point_on_pressed;

    private Vector3 _point_on_released;

    private bool _is_anim_playing;

    private bool _is_picked;

    /// <summary>
    /// Index into _anim_texture that Play advances.
    /// </summary>
    private int frameCounter;

    private Vector3 screen_points;

    /// <summary>
    /// Set in the inspector; when false, clicks still dispatch CLICK but never toggle the state,
    /// animation or sound.
    /// </summary>
    public bool animate_door;
	
	private Texture[] _anim_texture;

    void Awake ()
	{
        // Unity raycasts only hit colliders, so one is added to let the press and release rays
        // find this object.
        if (gameObject.GetComponent<MeshCollider>() == null)
        {
                gameObject.AddComponent<MeshCollider>();
        }
		screen_points = new Vector3(0,0,0);
        _anim_texture = Assets.Scripts.Com.Cyvalio.Game.Data.GameMain.game_resource_cache.interactive_anim_tex;
		_snd_mgr = gameObject.AddComponent<SoundManager>();
        _event_dispatcher = new EventDispatcher(this);
    }
	
	/// <summary>
	/// Waits delay seconds, then moves frameCounter on by one; at the last index it wraps to 0 and
	/// clears _is_picked, e.g. with 4 textures the index runs 0, 1, 2, 3 and then 0.
	/// </summary>
	private IEnumerator Play(float delay)
    {
        yield return new WaitForSeconds(delay);
        if (frameCounter < _anim_texture.Length-1)
            frameCounter++;
        else
        {
            frameCounter = 0;
            _is_picked = false;
        }

        StopCoroutine("Play");
    }

    private void onAtomClickDetected(BaseEvent evt, Hashtable values)
    {
        // Child clicks are dropped while the scene is loading or a cut scene runs.
        if (Main.game_data.is_scene_loaded && !Main.game_data.is_cut_scene_on)
        {
            onClick();
        }
    }

    private void onClick()
    {
        if (_is_click_enabled)
        {
            // Distance is measured from the mesh's bounds centre when a MeshRenderer exists,
            // otherwise from the transform's pivot.
            MeshRenderer mesh = gameObject.GetComponent<MeshRenderer>();
            Vector3 position;
            if (mesh != null)
            {
                position = gameObject.GetComponent<Renderer>().bounds.center;
            }
            else
            {
                position = gameObject.transform.position;
            }
            float distance = Vector3.Distance(Main.main_canvas.getPlayerCurrentPostion(), position);
            if (distance <= ConfigConstants.INTERACTIVE_CLICKABLE_DISTANCE)
            {
                // The Animator and collider are switched back on in case something disabled them,
                // so the state change below can play.
                if (gameObject.GetComponent<Animator>() != null && !gameObject.GetComponent<Animator>().enabled)
                    gameObject.GetComponent<Animator>().enabled = true;
                if (gameObject.GetComponent<MeshCollider>() != null)
                    gameObject.GetComponent<MeshCollider>().enabled = true;
                if (animate_door)
                {
                    is_state_open = !is_state_open;
                    if (is_state_open)
                    {
                        setAnimationState(INTERACTIVE_STATES.OPEN);
                        if (_open_sound != string.Empty)
                        {
                            _snd_mgr.playSounds(_open_sound, false);
                        }
                    }
                    else
                    {
                        setAnimationState(INTERACTIVE_STATES.CLOSE);
                        if (_close_sound != string.Empty)
                        {
                            _snd_mgr.playSounds(_close_sound, false);
                        }
                    }
                }

                Hashtable values = new Hashtable();
                values[INSTANCE_NAME] = this.gameObject.name;
                values[GAME_OBJECT] = this;
                // Holds the state after the toggle, or the unchanged state when animate_door is
                // false.
                values["state"] = is_state_open;

                BaseEvent evt = new BaseEvent(INTERFACE_EVENT.CLICK.ToString(), values);

                _event_dispatcher.dispatchEvent(evt);
            }
        }
    }
	
    void Start () {
        // Every child with a MeshRenderer and none of the Ho_Item, Clue_Item or Forensic_Item tags
        // gets an AtomMouseClick wired to onAtomClickDetected, plus a collider so its raycast can
        // hit. Children with those tags handle their own clicks.
        tag = "Interactive_Item";
        bool is_hover_attached = false;
        if(transform.childCount > 0 )
        {
            for(var index=0; index <transform.childCount; index++)
            {
                Transform transf = transform.GetChild(index);
                is_hover_attached = false;
                if(transf.GetComponent<MeshRenderer>()!= null)
                {
                    is_same = false;
                    switch(transf.tag)
                    {
                    // Each of these cases compares the child's tag with the tag it just matched,
                    // so they always give true.
                    case "Ho_Item":
                        is_same = transf.CompareTag("Ho_Item");
                        break;
                    case "Clue_Item":
                        is_same = transf.CompareTag("Clue_Item");
                        break;
                    case "Forensic_Item":
                        is_same = transf.CompareTag("Forensic_Item");
                        break;
                    case "Door_Item":
                        // is_same stays false, so a Door_Item child forwards its clicks like an
                        // untagged one.
                        break;
                    }

                    if(!is_same)
                    {
                        if(!is_hover_attached)
                        {
                            AtomMouseClick unit_item = transf.gameObject.AddComponent<AtomMouseClick>();
                            unit_item.addEventListener(INTERFACE_EVENT.CLICK.ToString(),onAtomClickDetected);
                            if(transf.gameObject.GetComponent<MeshCollider>()==null)
                                transf.gameObject.AddComponent<MeshCollider>();
                        }
                    }
                }
            }
            // is_same holds only the last mesh child's result, which decides whether the parent
            // itself gets a collider.
            if(is_same)
            {
                if(gameObject.GetComponent<MeshCollider>() == null)
                {
                    gameObject.AddComponent<MeshCollider>();
                }
            }
        }
        else
        {
            if(gameObject.GetComponent<MeshCollider>() == null)
                gameObject.AddComponent<MeshCollider>();
        }
        // Runs after the children are wired so is_state_open reflects the Animator's starting
        // state before any click.
        checkDefaultState();
    }

	void OnMouseUp()
    {
        
    }
    void Update()
    {
        if (!Main.game_data.is_cut_scene_on)
        {
            // Every instance casts its own ray on each press and release, so one click is tested
            // by all of them; only the one whose collider was hit on both calls onClick.
            if (Input.GetMouseButtonDown(0))
            {
                _temp_ray = Main.main_canvas.camera.ScreenPointToRay(Input.mousePosition);

                RaycastHit hit;
                // Cleared first so a press that hits nothing cannot pair with an earlier target.
                _game_object_on_pressed = null;
                if (Physics.Raycast(_temp_ray, out hit))
                {
                    _game_object_on_pressed = hit.collider.gameObject;
                    _point_on_pressed = hit.point;
                }
            }

        if (Input.GetMouseButtonUp(0))
        {
            _temp_ray = Main.main_canvas.camera.ScreenPointToRay(Input.mousePosition);

            RaycastHit hit;
            // If the release ray hits nothing, the release target is cleared, so an earlier click
            // cannot match again.
            _game_object_on_released = null;
            if (Physics.Raycast(_temp_ray, out hit))
            {
                _game_object_on_released = hit.collider.gameObject;
                _point_on_released = hit.point;
            }

            // Hits on child colliders are other game objects and never match here; those clicks
            // come through AtomMouseClick instead.
            if (_game_object_on_pressed == _game_object_on_released && _game_object_on_pressed == this.gameObject)
            {
                onClick();
            }
            }
        }
    }
	
	public void setActiveState(bool state){
		_is_click_enabled = state;
	}
	// Changes the animation state of the object to the given value
    public void setAnimationState(INTERACTIVE_STATES anim_val)
    {
        // The Animator is looked up on each call; without one nothing plays and _animation_value
        // keeps its old value. The enum's name is hashed, so OPEN plays the state named "OPEN".
        animated_item = gameObject.GetComponent<Animator>();
        if (animated_item != null)
        {
            string anim_val_str = anim_val.ToString();
            _animation_value = anim_val_str;
            animated_item.Play(Animator.StringToHash(anim_val_str));
        }
    }
	/// <summary>
	/// Reads layer 0 only; any state other than "OPEN" counts as closed, and with no Animator the
	/// flag keeps its default of false.
	/// </summary>
	private void checkDefaultState(){
		animated_item = gameObject.GetComponent<Animator>();
		if(animated_item!=null){
			if(animated_item.GetCurrentAnimatorStateInfo(0).IsName("OPEN")){
				is_state_open = true;
			}else{
				is_state_open=false;
			}
		}
	}
	/// <summary>
	/// Checks the status of the animation currently playing.
	/// </summary>
	/// <returns><c>true</c> if animation is still playing. <c>false</c> otherwise.</returns>
	/// <param name="state">Name of the animation state to check.</param>
	public bool checkStatus(string state){
		// Starts at true, so a layer-0 state other than the one named also reports playing. For
		// the named state, normalizedTime 0.5 gives true and 0.98 gives false. Relies on
		// animated_item having been set by checkDefaultState or setAnimationState.
		_is_anim_playing = true;
		if(animated_item.GetCurrentAnimatorStateInfo(0).IsName(state)){
			if(animated_item.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.97f){
				_is_anim_playing = true;
			}else{
				_is_anim_playing = false;
			}
		}
		return _is_anim_playing;
	}
	
	public string getCurrentAnimatorState(){
		return _animation_value;
	}

    /// <summary>
    /// Listeners are held by the dispatcher built in Awake, so they can be added only after Awake
    /// has run.
    /// </summary>
    public void addEventListener(string type, EventListenerDelegate listener, Hashtable values = null)
    {
        _event_dispatcher.addEventListener(type, listener, values);
    }

    public void dispatchEvent(BaseEvent evt)
    {
        _event_dispatcher.dispatchEvent(evt);
    }

    public void clearListeners()
    {
        _event_dispatcher.clearListeners();
    }

    public void removeEventListener(string type, EventListenerDelegate listener)
    {
        _event_dispatcher.removeEventListener(type, listener);
    }
	
	public void setSounds(string open_sound,string close_sound){
		_open_sound = open_sound;
		_close_sound = close_sound;
		}

    public void enableItemPicked(bool state)
    {
    }


    public void playAnim(bool state)
    {
    }


    public void playSound()
    {
    }
}
