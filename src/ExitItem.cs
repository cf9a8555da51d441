/*
 * Makes a door object clickable. Each frame, while no cut scene is on and clicks are enabled, it
 * casts a ray from the main canvas camera on left mouse press and release. It counts a click only
 * when both rays hit this object at points closer together than CLICK_RADIUS. A counted click
 * dispatches INTERFACE_EVENT.CLICK with the object's name and this component, provided a scene is
 * loaded. Awake tags the object and adds a MeshCollider if none exists, so the rays have something
 * to hit.
 */
using System;
using System.Collections;
using UnityEngine;
using Assets.Scripts.Com.Cyvalio.Game.Data;

public class ExitItem : MonoBehaviour, IEventDisptacher, IClickableItem
{
    /// <summary>
    /// Keys into the click event's values table; listeners read the object's name and this
    /// component under them.
    /// </summary>
    public const String INSTANCE_NAME = "instance_name";
    public const String GAME_OBJECT = "game_object";

    private EventDispatcher _event_dispatcher;
    private Ray _temp_ray; //holds the Ray values.
    private GameObject _game_object_on_pressed;
    private GameObject _game_object_on_released;
    /// <summary>
    /// Hit points of the last press and release, in world units; their distance decides whether a
    /// press and release form a click.
    /// </summary>
    private Vector3 _point_on_pressed = Vector3.zero;
    private Vector3 _point_on_released = Vector3.zero;
    private bool _is_click_enabled = true;
  

    void Awake()
    {
        
        tag = "Door_Item";
        if (!GetComponent<MeshCollider>())
        {
            // Without a collider, Physics.Raycast could never return this object, so no click
            // would be detected.
            gameObject.AddComponent<MeshCollider>();
        }
        _event_dispatcher = new EventDispatcher(this);
    }
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        if (!Main.game_data.is_cut_scene_on && _is_click_enabled)
        {
            if (Input.GetMouseButtonDown(0))
            {
                _temp_ray = Main.main_canvas.camera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                _game_object_on_pressed = null;
                if(Physics.Raycast(_temp_ray,out hit))
                {
                    _game_object_on_pressed = hit.collider.gameObject;
                    _point_on_pressed = hit.point;
                }
            }

            if (Input.GetMouseButtonUp(0))
            {
                _temp_ray = Main.main_canvas.camera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                // A press or release that hits nothing clears its object, so an earlier click on
                // this door cannot match again.
                _game_object_on_released = null;
                if(Physics.Raycast(_temp_ray,out hit))
                {
                    _game_object_on_released = hit.collider.gameObject;
                    _point_on_released = hit.point;
                }

                // Both rays must hit this very object, so a drag that starts on another object and
                // ends here does not count. For example, press and release points 0.3 apart fire
                // only when CLICK_RADIUS is greater than 0.3.
                if (_game_object_on_pressed == _game_object_on_released && _game_object_on_pressed == gameObject)
                {
                    float distance = (Vector3.Distance(_point_on_pressed, _point_on_released));
                    if (distance < ConfigConstants.CLICK_RADIUS)
                    {
                        customOnMouseDown();
                    }
                }

            }
        }
	}


    private void customOnMouseDown()
    {
       if(_is_click_enabled && Main.game_data.is_scene_loaded)
       {
            // Both branches dispatch the same click event, so is_police_scene_on does not change
            // the outcome here.
            if(!Main.game_data.is_police_scene_on)
            {
                enableMouseClick();
            }
            else
            {
                enableMouseClick();
            }
        }
    }

    

    private void enableMouseClick()
    {
        // Builds the values table and dispatches CLICK through the owned dispatcher to the
        // listeners registered for that type.
        Hashtable values =  new Hashtable();
        values[INSTANCE_NAME] = gameObject.name;
        values[GAME_OBJECT] = this;
        BaseEvent evt = new BaseEvent(INTERFACE_EVENT.CLICK.ToString(),values);
        _event_dispatcher.dispatchEvent(evt);
    }
    public void enableItemPicked(bool state)
    {
        // Only the Renderer is toggled; the collider stays, so a hidden door can still be hit by
        // the click rays.
        gameObject.GetComponent<Renderer>().enabled = state;
    }

    public void setActiveState(bool state)
    {
        // Read both in Update and before dispatch; false stops click detection altogether.
        _is_click_enabled = state;
    }

    public void playAnim(bool state)
    {
     
    }

    public void playSound()
    {

    }

    /******************************************/
    #region IEventDispatcher Implementation
    /******************************************/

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
    #endregion
}
