/*
 * Makes a scene object clickable as a hidden object and shows a found animation with a line of
 * dialogue beside it. The component disables itself in Awake, and its visibility callbacks turn it
 * on and off. Clicks are matched from press and release raycasts and dispatched as CLICK events.
 * After a find, checkDialogProbability picks the text and records whether this is an HO item, then
 * playAnim starts Play. Play steps the animation and places the text box, and at the end of an HO
 * item's run it hides the item and dispatches TRANSITION_COMPLETE.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Com.Cyvalio.Game.Core;
using Assets.Scripts.Com.Cyvalio.Game.Data;
using Assets.Scripts.Com.Cyvalio.Game.QuestCore;

public class HiddenObjectItem : MonoBehaviour, IEventDisptacher, IClickableItem {

	public const string INSTANCE_NAME = "instance_name";
	public const string GAME_OBJECT	  = "game_object";
	
	EventDispatcher _event_dispatcher;

	bool _is_click_enabled;

	private Ray _temp_ray;
	private Vector3 _mouse_pos;
	private Vector3 _target_pos;
	private GameObject _game_object_on_pressed;
	private GameObject _game_object_on_released;
	private Vector3 _point_on_pressed;
	private Vector3 _point_on_released;
	private bool _is_picked;
	private Vector3 screen_points;
	private float offsetX = 25f, offsetY = 25f;
	SoundManager _snd_mgr;
	
	private Vector3 WorldNamePos;
	private Texture tex;
	private Rect rect;
	Shader shader_outline;
	private float screen_y;
	private int frameCounter=0;
	private Texture[] _anim_texture;
	private Texture _bg_texture;
	private Dictionary<string, DialogueConfig> dialogue_cache;
	private string _dialogue_text;
	private List<KeyValuePair<string, double>> _dialog_probabiity;

	private bool _show_dialogue;
	private bool is_ho_item;
	
	void Awake()
	{
		tag = "Ho_Item";
		_show_dialogue = true;
		shader_outline = Shader.Find("Outlined/Silhouetted Diffuse");
		_bg_texture = Resources.Load("small_container") as Texture;
		BoxCollider _box_collider = gameObject.AddComponent<BoxCollider>();
		float _size_x = _box_collider.size.x + 2f;
		float _size_y = _box_collider.size.y + 2f;
		float _size_z = _box_collider.size.z + 2f;
		dialogue_cache = GameMain.game_resource_cache.dialogue_cache;
		_anim_texture = GameMain.game_resource_cache.ho_found_anim_tex;
		_box_collider.size = new Vector3(_size_x, _size_y, _size_z);
		_event_dispatcher = new EventDispatcher(this);
		_dialog_probabiity = new List<KeyValuePair<string, double>>();
		// The weights are cumulative percentages read by checkDialogProbability; with 100 and 0,
		// every roll lands on SHOW_DIALOG.
		_dialog_probabiity.Add(new KeyValuePair<string, double>("SHOW_DIALOG", 100));
		_dialog_probabiity.Add(new KeyValuePair<string, double>("NO_DIALOG", 0));
		// Starts disabled, so Update and OnGUI do not run until OnBecameVisible turns the
		// component on; an off-screen item takes no clicks and draws nothing.
		enabled = false;
	}
	
	void OnBecameVisible()
	{
		enabled = true;
	}
	
	void OnBecameInvisible()
	{
		enabled = false;
	}

	void Start () {

	}

	void OnGUI()
	{
			if (_is_picked == true && Main.game_data.is_cut_scene_on == false)
			{
				// The animation is drawn as a 100×100 square centred on the screen point cached by
				// Play, and the background box at the rect Play computed.
				GUI.DrawTexture(new Rect(WorldNamePos.x-50, screen_y-50, 100, 100), _anim_texture[frameCounter]);
				GUI.DrawTexture(new Rect(rect.x, rect.y, rect.width, rect.height), _bg_texture);
 				GUI.skin.font = Main.instance.myFont;
				// Centres a 400-wide label on the box: with a 300-wide box and offsetX 25, x is
				// rect.x + (325/2 − 200) = rect.x − 37.5; the 50-high label starts 15 above the
				// box's midline.
				float _label_x = rect.x + ((rect.width + offsetX)/2 - 200);
				float _label_y = rect.y + ((rect.height)/2 - 15);
				GUI.Label(new Rect(_label_x, _label_y, 400, 50), _dialogue_text);
			}
	}

	void Update () {
		if (Main.game_data.is_cut_scene_on == false)
		{
			if (Input.GetMouseButtonDown(0))
			{
				_temp_ray = Main.main_canvas.camera.ScreenPointToRay(Input.mousePosition);
				RaycastHit _temp_hit;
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
				StartCoroutine("Play", 0.05f);
				screen_points = transform.position;
			}
		}
	}
	
	private IEnumerator Play(float delay)
	{
		// The wait is scaled by frame time: at 60 fps, 0.05 × 0.0167 ≈ 0.0008 s, so each run
		// effectively resumes on the next frame.
		yield return new WaitForSeconds(delay * Time.deltaTime);
		if(frameCounter < _anim_texture.Length-1)
		{
			frameCounter++;
			WorldNamePos = Main.main_canvas.camera.WorldToScreenPoint(transform.position);
			screen_y = Screen.height - WorldNamePos.y;
			tex = _anim_texture[frameCounter];
			// Position and box are refreshed only on steps that advance the counter; the box
			// starts at the item's screen point, sized to the background texture, and the rect
			// that FileIO.CheckPointInsideScreen returns for it and the 25-unit offsets is what
			// OnGUI draws.
			rect = FileIO.CheckPointInsideScreen(new Rect(WorldNamePos.x, screen_y, _bg_texture.width, _bg_texture.height), offsetX, offsetY);
		}
		else
		{
			_is_picked = false;
			frameCounter = 0;

			// is_ho_item comes from the last checkDialogProbability call; for other items the
			// object stays visible and enabled, and no event is sent.
			if (is_ho_item)
			{
				enableItemPicked(false);
				Hashtable _arg = new Hashtable();
				_arg["type"] = TRANSITION_TYPE.HO_FOUND_TRANSITION;
				BaseEvent eve = new BaseEvent(CUSTOM_EVENT.TRANSITION_COMPLETE.ToString(), _arg);
				_event_dispatcher.dispatchEvent(eve);
			}
		}
		StopCoroutine("Play");
	}
	
	void customOnMouseDown()
	{
		if (_is_click_enabled == true && Main.game_data.is_scene_loaded == true)
		{
			float _target_distance = Vector3.Distance(Main.main_canvas.getPlayerCurrentPostion(),
			                                          gameObject.GetComponent<Renderer>().bounds.center);
			if(_target_distance <= ConfigConstants.ITEM_CLICKABLE_DISTANCE)
			{
				Hashtable _args = new Hashtable();
				_args[INSTANCE_NAME] = gameObject.name;
				_args[GAME_OBJECT] = this;
				
				BaseEvent _evt = new BaseEvent(INTERFACE_EVENT.CLICK.ToString(), _args);
				_event_dispatcher.dispatchEvent(_evt);
			}
		}
	}

	public void enableItemPicked(bool state)
	{
		gameObject.GetComponent<Renderer>().enabled = state;
		// Disabling the component stops Update and OnGUI, so the item takes no more clicks.
		enabled  = false;
	}
	
	public void setActiveState(bool state)
	{
		_is_click_enabled = state;
	}

	public void playAnim(bool state = true)
	{
		_is_picked = state;
	}

	public void checkDialogProbability(bool is_ho_item = false)
	{
		this.is_ho_item = is_ho_item;
		// Random.Range with int arguments excludes the maximum, so the roll is 0 to 99; a roll of
		// 57 is below the first cumulative weight of 100, so SHOW_DIALOG is taken and the loop
		// stops.
		int _rand = Random.Range(0, 100);
		double _cumulative_probability = 0;
		for (int i=0;i<_dialog_probabiity.Count;i++)
		{
			_cumulative_probability += _dialog_probabiity[i].Value;
			if (_rand < _cumulative_probability)
			{
				string _key = _dialog_probabiity[i].Key;
				if (_key == "SHOW_DIALOG")
				{
					Main.gui_manager.playSFX("SOUND_HO_OBJECT_FOUND", false);
					int _dialogue_id;
					if (is_ho_item)
					{
						// Int ranges exclude the upper bound, so HO items get id 32 or 33 and
						// other items 35 or 36.
						_dialogue_id = Random.Range(32, 34);
					}
					else
					{
						_dialogue_id = Random.Range(35, 37);
					}
					
					string _key_dialogue_str = _dialogue_id.ToString();
					// The dictionary indexer throws KeyNotFoundException if the cache has no entry
					// for the chosen id.
					_dialogue_text = dialogue_cache[_key_dialogue_str].text;
				}
				break;
			}
		}
	}
	
	public void playSound()
	{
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
