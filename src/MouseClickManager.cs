/*
 * Turns a left-button press and release on this object's collider into a CLICK event. OnMouseDown
 * records what a camera ray under the cursor hits. OnMouseUp casts again and calls onClick only
 * when both rays hit this game object and the two hit points lie closer than CLICK_RADIUS. onClick
 * dispatches CLICK with the object's name and this component. Cut scenes block the press, the
 * release and the dispatch. setActive shows or hides the renderer only and leaves the collider
 * alone.
 */
using UnityEngine;
using System.Collections;
using Assets.Scripts.Com.Cyvalio.Game.Data.InventoryObject;

public class MouseClickManager : MonoBehaviour, IEventDisptacher
{
    /// <summary>
    /// Keys into the values of the CLICK event.
    /// </summary>
    public const string INSTANCE_NAME = "instance_name";
    public const string GAME_OBJECT = "game_object";

    private EventDispatcher _event_dispatcher;

    private Vector3 _point_on_pressed;

    private Vector3 _point_on_released;

    private Ray _temp_ray;

    private GameObject _game_object_on_pressed;

    private GameObject _game_object_on_released;

    void Awake()
    {
        _event_dispatcher = new EventDispatcher(this);
    }

    void Start () {
	
	}
	
	void Update () {
    }

    /// <summary>
    /// Unity calls this on a press over this object's collider; the ray is cast again to record the
    /// exact hit point.
    /// </summary>
    void OnMouseDown()
    {
        if (!Main.game_data.is_cut_scene_on)
        {
            if (Input.GetMouseButtonDown(0))
            {
                _temp_ray = Main.main_canvas.camera.ScreenPointToRay(Input.mousePosition);

                RaycastHit hit = new RaycastHit();
                // Cleared first so a press that misses cannot pair with an earlier target.
                _game_object_on_pressed = null;
                if (Physics.Raycast(_temp_ray, out hit))
                {
                    _game_object_on_pressed = hit.collider.gameObject;

                    _point_on_pressed = hit.point;
                }
            }
        }
    }

    void OnMouseUp()
    {
        if (!Main.game_data.is_cut_scene_on)
        {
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

                // For example, a press at (0,0,0) and a release at (0.3,0,0) give 0.3, which
                // counts as a click only when CLICK_RADIUS is above 0.3; a drag across the object
                // counts as no click.
                if (_game_object_on_pressed == _game_object_on_released && _game_object_on_pressed == this.gameObject)
                {
                    float hover_distance = Vector3.Distance(_point_on_pressed, _point_on_released);
                    if (hover_distance < ConfigConstants.CLICK_RADIUS)
                    {
                        onClick();
                    }
                }
            }
        }
    }

    private void onClick()
    {
        // Checked again here because onClick dispatches the event straight away.
        if (!Main.game_data.is_cut_scene_on)
        {
            Hashtable values = new Hashtable();

            values[INSTANCE_NAME] = this.gameObject.name;
            values[GAME_OBJECT] = this;

            BaseEvent evt = new BaseEvent(INTERFACE_EVENT.CLICK.ToString(),
                                          values);


            _event_dispatcher.dispatchEvent(evt);
        }
    }

    public void setActive(bool state){
        // Only the renderer is switched, so the collider and the click handling stay active while
        // the object is hidden.
        gameObject.GetComponent<Renderer>().enabled = state;
    }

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
