/*
 * Makes a scene object a clickable clue. It gives itself a renderer and an enlarged box collider,
 * and it turns a short press-and-release on itself into a CLICK event when clicks are enabled and
 * the player is close enough. It also relays GUI manager events about the clue-found animation to
 * its own listeners. playAnim starts the found sequence through the GUI manager; when a clue-found
 * transition completes for an instance with this object's name, the component re-sends it, hides
 * the object and destroys itself.
 */
using Assets.Scripts.Com.Cyvalio.Game.Core;
using System.Collections;
using UnityEngine;
using Assets.Scripts.Com.Cyvalio.Game.Data.ClueObject;
using Assets.Scripts.Com.Cyvalio.Game.QuestCore;
using Assets.Scripts.Com.Cyvalio.Engine.Gui;

public class ClueItem : MonoBehaviour ,IEventDisptacher ,IClickableItem
{
    private bool _is_click_enabled=false;
    private EventDispatcher _event_dispatcher;
    private Ray _temp_ray;
    private GameObject _game_object_on_pressed;
    private GameObject _game_object_on_released;
    private Vector3 _point_on_pressed;
    private Vector3 _point_on_released;
    private bool _is_picked = false;
    /// <summary>
    /// enableItemPicked keeps an object active when its name equals any entry in this array.
    /// </summary>
    private string[] _do_not_collect = new string[]{""};
	private SoundManager _snd_mgr;
    public const string INSTANCE_NAME = "instance_name";
    public const string GAME_OBJECT= "game_object";
    private string item_id;
	private string instance_name;
	
    void Awake()
    {
        tag = "Clue_Item";
        // A MeshRenderer is added only when one is missing, and an existing BoxCollider is kept as
        // it is.
        MeshRenderer renderer = gameObject.GetComponent<MeshRenderer>();
        if (renderer == null)
        {
            gameObject.AddComponent<MeshRenderer>();
        }
        BoxCollider collider = gameObject.GetComponent<BoxCollider>();
        if (collider == null)
        {
            // Only a newly added collider is grown. Adding 2 to each local axis turns a 1 x 1 x 1
            // box into 3 x 3 x 3 before the object's scale applies, which widens the area a
            // raycast can hit.
            collider =gameObject.AddComponent<BoxCollider>();
            float new_size_x = collider.size.x + 2.0f;
            float new_size_y = collider.size.y + 2.0f;
            float new_size_z = collider.size.z + 2.0f;
            collider.size = new Vector3(new_size_x,new_size_y,new_size_z);
        }
        _event_dispatcher = new EventDispatcher(this);
    }

    /// <summary>
    /// Every ClueItem listens on the GUI manager, so each handler checks the transition type and
    /// that the event's instance matches this object's name; only the matching clue acts. this !=
    /// null uses Unity's check for a destroyed component.
    /// </summary>
    private void onClueFoundAnimComplete(BaseEvent evt, Hashtable values)
    {
        TRANSITION_TYPE type = (TRANSITION_TYPE)(int)evt.arguments["type"];
        
        string instance_name = (string)evt.arguments["instance"];
        if(type == TRANSITION_TYPE.CLUE_FOUND_TRANSITION && this != null && gameObject.name == instance_name)
        {
            // The listener is removed first, so a later transition does not run this again. The
            // event is then re-sent through this clue's own dispatcher, and
            // enableItemPicked(false) hides the object and destroys the component.
            Main.gui_manager.removeEventListener(CUSTOM_EVENT.TRANSITION_COMPLETE.ToString(), onClueFoundAnimComplete);
            Hashtable values_transitioncomplete = new Hashtable();
            values_transitioncomplete["type"] = TRANSITION_TYPE.CLUE_FOUND_TRANSITION;
            BaseEvent temp_evt = new BaseEvent(CUSTOM_EVENT.TRANSITION_COMPLETE.ToString(), values_transitioncomplete);
            _event_dispatcher.dispatchEvent(temp_evt);
            enableItemPicked(false);
        }
    }
    
    void Start()
    {
        Hashtable values = new Hashtable();
        // Stays registered until a matching clue-found transition removes it in
        // onClueFoundAnimComplete.
        Main.gui_manager.addEventListener(CUSTOM_EVENT.TRANSITION_COMPLETE.ToString(), onClueFoundAnimComplete, values);
    }

   
    // Update is called once per frame
    void Update()
    {
        if (!Main.game_data.is_cut_scene_on)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Each ClueItem casts its own ray for every press, and the object it hits is
                // compared with this gameObject below.
                _temp_ray = Main.main_canvas.camera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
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
                _game_object_on_released = null;
                if (Physics.Raycast(_temp_ray, out hit))
                {
                    _game_object_on_released = hit.collider.gameObject;
                    _point_on_released = hit.point;
                }
                // A tap must press and release on this same object. A raycast that misses clears
                // its object, so an earlier tap cannot match again.
                if (_game_object_on_pressed == _game_object_on_released && _game_object_on_pressed == gameObject)
                {
                    float distance_points = Vector3.Distance(_point_on_pressed, _point_on_released);
                    // Press and release hit points are compared in world units; a drag across the
                    // object longer than CLICK_RADIUS does not count as a tap.
                    if (distance_points < ConfigConstants.CLICK_RADIUS)
                    {
                        customOnMouseDown();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Three gates must pass: clicks enabled through setActiveState, the scene loaded, and the
    /// player within ITEM_CLICKABLE_DISTANCE of the object's transform position rather than of the
    /// tapped point.
    /// </summary>
    private void customOnMouseDown()
    {
        if (_is_click_enabled)
        {
            Debug.Log("clue double click" + gameObject.name);
            if (Main.game_data.is_scene_loaded)
            {
                Debug.Log("clue scene loaded success" + gameObject.name);
                float distance = Vector3.Distance(Main.main_canvas.getPlayerCurrentPostion(), gameObject.transform.position);
                Debug.Log("" + distance+"VALUE OF DIST");
                if (distance <= ConfigConstants.ITEM_CLICKABLE_DISTANCE)
                {
                    Debug.Log("clue click success" + gameObject.name);
                    Hashtable values = new Hashtable();
                    values[INSTANCE_NAME] = gameObject.name;
                    values[GAME_OBJECT] = this;
                    BaseEvent evt = new BaseEvent(INTERFACE_EVENT.CLICK.ToString(),values);
                    _event_dispatcher.dispatchEvent(evt);
                }
            }
        }
    }
    /// <summary>
    /// Registered by playAnim. On the first DIALOGUE_COMPLETE of any kind it removes itself, and it
    /// starts the end animation only when that dialogue is a cut-scene dialogue.
    /// </summary>
    private void onInvokeDialogueComplete(BaseEvent evt, Hashtable values)
    {

        DIALOGUE_TYPE endgame_dialogue_type = (DIALOGUE_TYPE)(int)evt.arguments["dialogue_type"];
        if (endgame_dialogue_type == DIALOGUE_TYPE.CUT_SCENE_DIALOGUE)
        {
            Main.gui_manager.onInvokeShowEndAnimation();
        }
        Main.gui_manager.removeEventListener(GUI_EVENT.DIALOGUE_COMPLETE.ToString(), onInvokeDialogueComplete);
    }

    /// <summary>
    /// Sets the active state from the name list, then destroys only this component. The GameObject
    /// stays in the scene, hidden when state is false, but no longer handles taps.
    /// </summary>
    public void enableItemPicked(bool state) 
    {
        if (this != null)
        {
            for (int i = 0; i < _do_not_collect.Length; i++) 
            {
                if (gameObject.name == _do_not_collect[i])
                {
                    gameObject.SetActive(true);
                }
                else
                {
                    gameObject.SetActive(state);
                }
            }
            Destroy(this);
        }
    }

    /// <summary>
    /// Until this is called with true, customOnMouseDown ignores taps.
    /// </summary>
    public void setActiveState(bool state)
    {
        _is_click_enabled = state;
    }
    
    /// <summary>
    /// Adds both listeners, then asks the GUI manager to show the found animation for this object's
    /// name and to open the clue inventory tab.
    /// </summary>
    public void playAnim(bool state = true)  
    {
        _is_picked = state;
        Hashtable values_clue_state = new Hashtable();
        Main.gui_manager.addEventListener(GUI_EVENT.DIALOGUE_COMPLETE.ToString(), onInvokeDialogueComplete, null);
        Main.gui_manager.addEventListener(GUI_EVENT.CHANGE_CLUE_ANIM_STATE.ToString(), onInvokeClueAnimStateComplete, values_clue_state);
        Main.gui_manager.onInvokeShowClueFoundAnim(gameObject.name);
        Main.gui_manager.onInvokeItemPickedCategory(InventoryTab.ClueInventory);
    }

    /// <summary>
    /// This handler does not filter by instance: every clue currently listening relays the state,
    /// each tagging it with its own name and component.
    /// </summary>
    private void onInvokeClueAnimStateComplete(BaseEvent evt, Hashtable values)
    {
       
        CLUE_ANIM_STATE clue_anim_state = (CLUE_ANIM_STATE)(int)evt.arguments["clue_anim_state"];
        Hashtable clue_anim_state_values = new Hashtable();
        clue_anim_state_values[INSTANCE_NAME] = gameObject.name; ;
        clue_anim_state_values[GAME_OBJECT] = this;
        clue_anim_state_values["clue_anim_state"] = clue_anim_state;
        BaseEvent change_clue_state_evt = new BaseEvent(GUI_EVENT.CHANGE_CLUE_ANIM_STATE.ToString(), clue_anim_state_values);
        _event_dispatcher.dispatchEvent(change_clue_state_evt);

    }

    /// <summary>
    /// Detaches the relay added in playAnim; the dialogue and transition listeners are removed by
    /// their own handlers.
    /// </summary>
    public void removeanimstate()
    {
        Main.gui_manager.removeEventListener(GUI_EVENT.CHANGE_CLUE_ANIM_STATE.ToString(), onInvokeClueAnimStateComplete);
    }

    /// <summary>
    /// Stores the item id and logs it.
    /// </summary>
    public void setClueConfig(string itemid ,string instance)
    {
		item_id = itemid;
       CustomDebug.Log("" +itemid +"  **** setClueConfig"+item_id , true);
    }

    public void playSound() {
        
        Main.gui_manager.playSFX("SOUND_CLUE_ITEM_FOUND", false);
    }

    /// <summary>
    /// Listeners added here receive CLICK, TRANSITION_COMPLETE and CHANGE_CLUE_ANIM_STATE from this
    /// clue.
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
}
