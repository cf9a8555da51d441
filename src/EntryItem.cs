/// <summary>
/// Turns a mouse click on this object's own mesh into a CLICK event. Update raycasts from the main
/// canvas camera when the left button goes down and when it comes up, and counts a click only when
/// both rays hit this object at points closer than ConfigConstants.CLICK_RADIUS. Clicks are ignored
/// during cut scenes and until setActiveState(true) enables them. On a click it switches off the
/// InteractiveTwoStateItem above it, then dispatches the event through the EventDispatcher made in
/// Awake.
/// </summary>
public class EntryItem : UnityEngine.MonoBehaviour, IEventDisptacher, IClickableItem {

	public const string INSTANCE_NAME = "instance_name";
	public const string GAME_OBJECT = "game_object";

	private bool _is_click_enabled = false;
	private EventDispatcher _event_dispatcher;
	private UnityEngine.Ray _temp_ray;
	private UnityEngine.GameObject _game_object_on_pressed;
	private UnityEngine.GameObject _game_object_on_released;
	private UnityEngine.Vector3 _point_on_pressed;
	private UnityEngine.Vector3 _point_on_released;
	private SoundManager _snd_mgr;

	private void Awake() {
		base.tag = "Door_Item";

		// The added MeshCollider is what lets Physics.Raycast in Update hit this object at all.
		if(!base.GetComponent<UnityEngine.MeshCollider>()) {
			base.gameObject.AddComponent<UnityEngine.MeshCollider>();
		}

		// Every IEventDisptacher method forwards to this dispatcher, so listeners can only be
		// added after Awake has run.
		_event_dispatcher = new EventDispatcher(this);
	}

	private void Start() {
	}

	private void Update() {

		if(Main.game_data.is_cut_scene_on) {
			return;
		}
		
		if(_is_click_enabled==false) {
			return;
		}

		// The pressed object and point are kept until the next press, which lets the release on a
		// later frame be compared against them.
		if(UnityEngine.Input.GetMouseButtonDown(0)) {
			_temp_ray = Main.main_canvas.camera.ScreenPointToRay(UnityEngine.Input.mousePosition);

			UnityEngine.RaycastHit ray_hit;
			_game_object_on_pressed = null;
			if(UnityEngine.Physics.Raycast(_temp_ray, out ray_hit)) {
				_game_object_on_pressed = ray_hit.collider.gameObject;
				_point_on_pressed = ray_hit.point;
			}
		}
		
		if(UnityEngine.Input.GetMouseButtonUp(0)) {
			_temp_ray = Main.main_canvas.camera.ScreenPointToRay(UnityEngine.Input.mousePosition);

			UnityEngine.RaycastHit ray_hit;
			_game_object_on_released = null;
			if(UnityEngine.Physics.Raycast(_temp_ray, out ray_hit)) {
				_game_object_on_released = ray_hit.collider.gameObject;
				_point_on_released = ray_hit.point;
			}

			// A press or release that hits nothing clears its object, so an earlier click on this
			// object cannot match again.
			if(_game_object_on_pressed==_game_object_on_released) {
				if(_game_object_on_pressed == this.gameObject) {
					// Example: a press at (0,0,0) and a release at (0.3,0,0.4) are 0.5 apart, so
					// this is a click only if CLICK_RADIUS is above 0.5.
					float dist = UnityEngine.Vector3.Distance(_point_on_pressed, _point_on_released);
					if(dist < ConfigConstants.CLICK_RADIUS) {
						customOnMouseDown();
					}
				}
			}
		}



	}

	private void customOnMouseDown() {
		if(_is_click_enabled) {
			if(Main.game_data.is_scene_loaded) {
				// Both branches call enableMouseClick, so the event is gated only by click
				// enablement and a loaded scene.
				if(Main.game_data.is_police_scene_on==false) { //Check if game is played normally.

					enableMouseClick();
				}
				else {
					enableMouseClick();
				}
			}
		}
	}

	private void enableMouseClick() {
		UnityEngine.Debug.Log("entry double click" + this.gameObject.name);
		System.Collections.Hashtable vars = new System.Collections.Hashtable();
		// Listeners read this object's name under INSTANCE_NAME and this component under
		// GAME_OBJECT.
		vars[INSTANCE_NAME] = this.gameObject.name;
		vars[GAME_OBJECT] = this;

		// An InteractiveTwoStateItem must sit on this object or one of its parents. Without one,
		// two_state_item is null and setActiveState throws before the event is dispatched.
		InteractiveTwoStateItem two_state_item = this.gameObject.GetComponentInParent<InteractiveTwoStateItem>();
		two_state_item.setActiveState(false);

		BaseEvent evt = new BaseEvent(INTERFACE_EVENT.CLICK.ToString(), vars);
		_event_dispatcher.dispatchEvent(evt);
	}

	public void enableItemPicked(bool state) {
		// Only the Renderer is toggled, so the collider stays and the hidden item can still be
		// clicked while clicks are enabled.
		this.gameObject.GetComponent<UnityEngine.Renderer>().enabled = state;
	}

	#region IClickableItem implementation

	public void setActiveState(bool state) {
		// This is the only place _is_click_enabled changes, and it starts false.
		_is_click_enabled = state;
	}

	public void playAnim(bool state) {
	}

	public void playSound() {
	}
	#endregion IClickableItem implementation

	#region IEventDisptacher implementation
	public void addEventListener(string type, EventListenerDelegate listener, System.Collections.Hashtable values = null) {
		_event_dispatcher.addEventListener(type, listener, values);
	}
	
	public void dispatchEvent(BaseEvent evt) {
		_event_dispatcher.dispatchEvent(evt);
	}
	
	public void clearListeners() {
		_event_dispatcher.clearListeners();
	}
	
	public void removeEventListener(string type, EventListenerDelegate listener) {
		_event_dispatcher.removeEventListener(type, listener);
	}

	#endregion
}
