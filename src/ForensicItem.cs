/*
 * Makes a scene object clickable as a forensic item and plays its found animation. Update treats a
 * mouse press and release as a click only when both raycasts hit this object close together.
 * customOnMouseDown then checks the enable flag, the scene state and the player's distance, and
 * dispatches a CLICK event carrying the object name and this component. After playAnim(true),
 * Update starts Play each frame, Play steps the frame that OnGUI draws, and after the last frame
 * enableItemPicked hides the item and hands control to the GUI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Com.Cyvalio.Game.Data;

public class ForensicItem : MonoBehaviour , IEventDisptacher, IClickableItem
{

	public const string INSTANCE_NAME 	= "instance_name";
	public const string GAME_OBJECT		= "game_object";

	bool _is_click_enabled;
	
	EventDispatcher _event_dispatcher;
	private Ray _temp_ray;
	private GameObject _game_object_on_pressed;
	private GameObject _game_object_on_released;
	private Vector3 _point_on_pressed;
	private Vector3 _point_on_released;
	private bool _is_picked;
	private bool _is_moving;
	private Vector3 _org_position;
	private Vector3 _screen_center_point;
	private Vector3 _world_center_point;
	private Vector3 _screen_tablet_point;
	private Vector3 _world_tablet_point;
	private Vector3 screen_points;
	
	private SoundManager _snd_mgr;
	private int frameCounter = 0;
	private Texture[] _anim_texture;
	
	void Awake()
	{
		tag = "Forensic_Item";
		_is_picked = false;
		_org_position = gameObject.transform.position;
		string _name_str = gameObject.name;
		// Substring needs the name to be at least 10 characters long; a shorter name makes Awake
		// throw.
		_name_str = _name_str.Substring(0, _name_str.Length - 10);
		// Reads the static cache created in GameMain.Awake, so a GameMain must have woken first.
		_anim_texture = GameMain.game_resource_cache.forensic_found_anim_tex;

		_screen_center_point = new Vector3((float)Screen.width/2f, (float)Screen.height/2f, 0);
		_screen_tablet_point = new Vector3(404.8f, 75.7f, 0);
		screen_points = new Vector3(0,0,0);
		// A BoxCollider added this way fits the mesh bounds, then each axis grows by 2, so 1×1×1
		// becomes 3×3×3: a one-unit margin per side that makes the item easier to hit.
		BoxCollider _box_collider = gameObject.AddComponent<BoxCollider>();
		float _size_x = _box_collider.size.x + 2f;
		float _size_y = _box_collider.size.y + 2f;
		float _size_z = _box_collider.size.z + 2f;
		frameCounter=0;
		_box_collider.size = new Vector3(_size_x, _size_y, _size_z);

		_event_dispatcher = new EventDispatcher(this);
	}

	void Start () {}
	
	void Update()
	{
		if (Main.game_data.is_cut_scene_on == false)
		{
			if (Input.GetMouseButtonDown(0))
			{
				_temp_ray = Main.main_canvas.camera.ScreenPointToRay(Input.mousePosition);
				RaycastHit _temp_hit;
				// A press that hits nothing clears the pressed object, so an earlier press cannot
				// pair with a later release.
				_game_object_on_pressed = null;
				if (Physics.Raycast(_temp_ray, out _temp_hit))
				{
					_game_object_on_pressed = _temp_hit.collider.gameObject;
					_point_on_pressed = _temp_hit.point;
				}
			}
			if (Input.GetMouseButtonUp(0))
			{
				_temp_ray = Main.main_canvas.camera.ScreenPointToRay(Input.mousePosition);
				RaycastHit _temp_hit;
				_game_object_on_released = null;
				if (Physics.Raycast(_temp_ray, out _temp_hit))
				{
					_game_object_on_released = _temp_hit.collider.gameObject;
					_point_on_released = _temp_hit.point;
				}
				// A click needs the press and the release to land on this same collider, with hit
				// points less than CLICK_RADIUS apart; a drag onto, off or across the item is
				// ignored.
				if (_game_object_on_pressed == _game_object_on_released)
				{
					if (_game_object_on_pressed == gameObject)
					{
						float _distance = Vector3.Distance(_point_on_pressed, _point_on_released);
						if (_distance < ConfigConstants.CLICK_RADIUS)
						{
							customOnMouseDown();
						}
					}
				}
			}
			if (_is_picked == true)
			{
				// Started again every frame while picked; each run waits the delay and moves
				// frameCounter one step, and its StopCoroutine call stops every coroutine named
				// Play on this component.
				StartCoroutine("Play", 0.01f);
				screen_points = transform.position;
			}
		}
	}
	
	private IEnumerator Play(float delay)
	{
		yield return new WaitForSeconds(delay);
		// With 8 textures the counter climbs from 0 to 7; on the next run 7 is not below 7, so it
		// resets to 0, clears the picked flag and hides the item.
		if(frameCounter < _anim_texture.Length-1)
		{
			frameCounter++;
		}
		else
		{
			frameCounter = 0;
			_is_picked = false;
			enableItemPicked(false);
		}
		StopCoroutine("Play");
	}

	void customOnMouseDown()
	{
		if (_is_click_enabled == true && Main.game_data.is_scene_loaded == true)
		{
			Debug.Log("forensic double click" + gameObject.name);
			float _target_distance = Vector3.Distance(Main.main_canvas.getPlayerCurrentPostion(),
			                                          gameObject.GetComponent<Renderer>().bounds.center);
			if(_target_distance <= ConfigConstants.ITEM_CLICKABLE_DISTANCE)
			{
				_world_center_point = Main.main_canvas.camera.ScreenToWorldPoint(_screen_center_point);
				screen_points = Main.main_canvas.camera.WorldToScreenPoint(this.transform.position);
				Hashtable _args = new Hashtable();
				_args[INSTANCE_NAME] = gameObject.name;
				_args[GAME_OBJECT] = this;
				
				BaseEvent _evt = new BaseEvent(INTERFACE_EVENT.CLICK.ToString(), _args);
				_event_dispatcher.dispatchEvent(_evt);
			}
		}
	}

	void OnGUI()
	{
		if (_is_picked == true && Main.game_data.is_cut_scene_on == false)
			{
				var _pos = Main.main_canvas.camera.WorldToScreenPoint(transform.position);
				// GUI y grows downward while screen y grows upward, so on a 1080-pixel screen a
				// point at y=300 is drawn at 780, with the texture centred on it.
				float _screen_y = Screen.height - _pos.y;
				Texture tex = _anim_texture[frameCounter];
				GUI.DrawTexture(new Rect(_pos.x-tex.width/2, _screen_y-tex.height/2, tex.width, tex.height), _anim_texture[frameCounter]);
			}
	}
	
	public void stopLerping()
	{
		_is_picked = false;
		// CancelInvoke cancels only Invoke calls on this component; coroutines keep running.
		CancelInvoke();
	}
	
	public void stopMoving()
	{
		_screen_tablet_point = new Vector3(1344.8f, 44.100006f, 0);
		_world_tablet_point = Main.main_canvas.camera.ScreenToWorldPoint(_screen_tablet_point);
		_is_moving = false;
		CancelInvoke();
	}

	public void enableItemPicked(bool state)
	{
		Main.main_canvas.enablePlayerController(false,false,false,false);
		// Turns the cut-scene flag on, which stops Update and OnGUI input and drawing in every
		// item that checks it until something clears the flag.
		Main.game_data.is_cut_scene_on = true;
		Main.gui_manager.onInvokeItemPickedCategory(InventoryTab.ForensicItems);
		gameObject.GetComponent<Renderer>().enabled = state;
		// Drops the last 7 characters of the object name to get the id passed to the found
		// animation; the name must be at least 7 characters long.
		string _case_id_str = gameObject.name.Substring(0, gameObject.name.Length-7);
		Main.gui_manager.onInvokeShowForesicFoundAnim(_case_id_str);
	}

	public void setActiveState(bool state)
	{
		_is_click_enabled = state;
	}

	public void playAnim(bool state)
	{
		_is_picked = state;
	}
	
	public void playSound()
	{
		Main.gui_manager.playSFX("SOUND_FORENSIC_ITEM_FOUND", false);
	}
	
	/*
	 * IEVENT DISPATCH INTERFACE IMPLEMENTATION
	 */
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
