/*
 * Every instance raycasts on its own each frame from the main canvas camera. A left press records
 * what was hit and where, and a release that hits this same collider less than
 * ConfigConstants.CLICK_RADIUS world units from the press point dispatches CLICK. The listener
 * methods forward to an EventDispatcher made in Awake, so calling them before Awake fails.
 */
using System.Collections;
using UnityEngine;

// Put by InteractiveTwoStateItem on each of its child meshes: a press and release on this mesh within
// CLICK_RADIUS sends INTERFACE_EVENT.CLICK, so a click on a part acts on the whole item.
public class AtomMouseClick : MonoBehaviour, IEventDisptacher
{
	public const string INSTANCE_NAME = "instance_name";
	public const string GAME_OBJECT = "game_object";

	EventDispatcher _event_dispatcher;
	GameObject _game_object_on_pressed;
	Vector3 _point_on_pressed;

	void Awake()
	{
		_event_dispatcher = new EventDispatcher(this);
	}

	void Update()
	{
		RaycastHit hit;
		if (Input.GetMouseButtonDown(0))
		{
			// Cleared on every press, so a press on empty space cannot pair with an earlier hit.
			_game_object_on_pressed = null;
			if (Physics.Raycast(Main.main_canvas.camera.ScreenPointToRay(Input.mousePosition), out hit))
			{
				_game_object_on_pressed = hit.collider.gameObject;
				_point_on_pressed = hit.point;
			}
		}
		// The distance is measured between world-space hit points, not screen pixels.
		if (Input.GetMouseButtonUp(0) && _game_object_on_pressed == gameObject
			&& Physics.Raycast(Main.main_canvas.camera.ScreenPointToRay(Input.mousePosition), out hit)
			&& hit.collider.gameObject == gameObject && Vector3.Distance(_point_on_pressed, hit.point) < ConfigConstants.CLICK_RADIUS)
		{
			Hashtable values = new Hashtable();
			values[INSTANCE_NAME] = gameObject.name;
			// The value under GAME_OBJECT is this component, not its GameObject.
			values[GAME_OBJECT] = this;
			_event_dispatcher.dispatchEvent(new BaseEvent(INTERFACE_EVENT.CLICK.ToString(), values));
		}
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
