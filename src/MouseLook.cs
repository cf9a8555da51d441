/*
 * Turns a finger drag on the right half of the screen into rotation and draws an on-screen
 * joystick under it. One finger at a time is locked. Its Began touch sets the anchor and the
 * joystick centre. Each Moved frame rotates by the drag since the last frame and then moves the
 * anchor to the current position. An Ended or Canceled phase unlocks the finger and hides the
 * joystick. The joystick shows only after the lock has been held for more than 0.1 seconds, and
 * OnGUI draws it only when no police or cut scene is on and auto-walk is 1. Nothing happens while
 * the game is paused.
 */
using UnityEngine;



[AddComponentMenu("Camera-Control/Mouse Look")]
public class MouseLook : MonoBehaviour {
	public bool _touch_locked;
	public bool draw;
	/// <summary>
	/// -1 means that no finger holds the lock.
	/// </summary>
	private int _locked_finger_id = -1;

	private Vector2 _anchor_position;
	private float _buttonDownPhaseStart=0f;
	private float _doubleClickPhaseStart =0f;
	/// <summary>
	/// The radius in pixels beyond which the drawn icon stops following the finger.
	/// </summary>
	private float zone_limit = 120f;

	private Touch touch;
	public enum RotationAxes { MouseXAndY = 0, MouseX = 1, MouseY = 2 }
	public RotationAxes axes = RotationAxes.MouseXAndY;
	public float sensitivityX = 5F;
	public float sensitivityY = 5F;
		
	public float minimumX = -180F;	
	public float maximumX = 180F;
		
	public float minimumY = -50;
	public float maximumY = 50;
	
	public bool _enable_mouse_look=true;
	/// <summary>
	/// Accumulated pitch, kept between frames so it can be clamped to a signed range. The yaw is
	/// instead read back from the transform on every frame.
	/// </summary>
	private float _rotationX = 0F;
	private float rotationY=0;

	private Vector3 diff;
	/// <summary>
	/// -1 means no hold is in progress. Otherwise it holds the Time.time at which the lock began.
	/// </summary>
	private float _joystickHoldPhaseStart = -1f;
	private Texture joystick_bg_tex;
	private Texture joystick_icon_tex;
	private Vector2 touchBeganCenter;
	private Vector2 joystick_icon_pos;
	private float joystick_icon_y;
	private	float joystick_bg_y;

	void Awake(){
			this.joystick_bg_tex = Resources.Load ("Joystick/up_dow_arrow_bg") as Texture;
			this.joystick_icon_tex = Resources.Load ("Joystick/up_dow_arrow_icon") as Texture;
	}
	void OnGUI ()
			{		
			
			if (this.draw) {
					if (!Main.game_data.is_police_scene_on && !Main.game_data.is_cut_scene_on && Main.game_data.play_auto_walk == 1) {					
							GUI.DrawTexture (new Rect (this.touchBeganCenter.x - this.joystick_bg_tex.width / 2, this.joystick_bg_y - (this.joystick_bg_tex.height / 2), this.joystick_bg_tex.width, this.joystick_bg_tex.height), this.joystick_bg_tex);
							GUI.DrawTexture (new Rect (this.joystick_icon_pos.x - this.joystick_icon_tex.width / 2 + this.touchBeganCenter.x, this.joystick_icon_y - (this.joystick_icon_tex.height / 2) - this.touchBeganCenter.y, this.joystick_icon_tex.width, this.joystick_icon_tex.height), this.joystick_icon_tex);
					}


			}		
	}
	/// <summary>
	/// Places the icon as an offset from the joystick centre, capped at zone_limit. Example: with
	/// the centre at (100,100) and the finger at (400,100), v is (-300,0), (v/120) squared is 6.25,
	/// which is above 1, so v becomes (-120,0) and the icon offset is (120,0).
	/// </summary>
	void OnTouchDown (Vector2 position)
	{
		var v = touchBeganCenter - position;
		var max = (v/zone_limit).sqrMagnitude;
		
		if(max>1) {
			v.Normalize();
			v*=zone_limit;
		}
		
		joystick_icon_pos = -v;
		// OnGUI subtracts touchBeganCenter.y from this, which gives Screen.height minus the
		// finger's capped screen y. That converts the bottom-up touch coordinates into top-down
		// GUI coordinates.
		joystick_icon_y = Screen.height - joystick_icon_pos.y;
	}
	void Update ()
	{
		if(!Assets.Scripts.Com.Cyvalio.Game.Data.GameMain.GAME_PAUSED)
		{
				if(this._enable_mouse_look){
						if(Input.touchCount>0){
								for (int i =0; i<Input.touchCount; i++) {
										this.touch = Input.GetTouch (i);
										if (this.touch.phase == TouchPhase.Ended || this.touch.phase == TouchPhase.Canceled) {
												// Only the locked finger hides the joystick when it
												// ends; another finger lifting leaves it shown.
												if(_touch_locked&&_locked_finger_id==this.touch.fingerId){
														this.draw = false;	
														_joystickHoldPhaseStart=-1;
														_touch_locked=false;
														_locked_finger_id=-1;
												}
										}
										var v = this.touch.position;
										// Only right-half touches start or drive rotation. A
										// locked finger that drifts onto the left half stops
										// rotating, but it is still unlocked when it ends, because
										// that check comes earlier.
										if (v.x > Screen.width / 2f) {				
												if (this.touch.phase == TouchPhase.Began && !_touch_locked) {
														_touch_locked=true;
														_locked_finger_id=this.touch.fingerId;
														// The anchor, the joystick centre and the icon all
														// start at the touch point.
														this.joystick_icon_pos = this.touchBeganCenter = this._anchor_position = this.touch.position;
														this.joystick_icon_y = this.joystick_bg_y = Screen.height - this.touchBeganCenter.y;
														// The icon is drawn as an offset from the centre: zero at first.
														OnTouchDown (this.touch.position);
														// Starts the hold timer that the check at the end of
														// Update compares against 0.1 seconds.
														_joystickHoldPhaseStart=Time.time;
												}
						
	
												// Only Moved phases rotate, so a stationary finger
												// leaves the rotation unchanged.
												if (this.touch.phase == TouchPhase.Moved && _locked_finger_id == this.touch.fingerId) {												
														OnTouchDown (this.touch.position);
														// Example: a 20-pixel horizontal drag at 0.02
														// seconds per frame gives a diff.x of 0.4, and with
														// sensitivityX at 5 that adds 2 degrees of yaw.
														this.diff = ((Vector3)(this.touch.position - this._anchor_position)) * Time.deltaTime;									
						
														// Read the mouse input axis
														switch (axes) {
														case RotationAxes.MouseXAndY:
																// The pitch is kept between minimumY and maximumY
																// and the yaw is scaled by sensitivityX.
																this._rotationX += this.diff.y * this.sensitivityY;//Remember rotations in Euler angles just add them when you want to rotate a piece of geometry
																this._rotationX = Mathf.Clamp (this._rotationX, this.minimumY, this.maximumY);
																var rotationY = transform.localEulerAngles.y + this.diff.x * this.sensitivityX;
																this.transform.localEulerAngles = new Vector3 (-this._rotationX, rotationY, 0);
																break;
														case RotationAxes.MouseX:
																// In police scenes the yaw is applied only when the
																// new angle is strictly between 250 and 360. A step
																// outside that range is dropped, and the previous
																// angle stays.
																var rotationX = transform.localEulerAngles.y + this.diff.x * sensitivityX;							
																if (Main.game_data.is_police_scene_on) {
																		if (rotationX > 250 && rotationX <360) {
																				this.transform.localEulerAngles = new Vector3 (0, rotationX, 0);
																		}
																} else {
																		this.transform.localEulerAngles = new Vector3 (0, rotationX, 0);
																}
																break;
														case RotationAxes.MouseY:
																this._rotationX += this.diff.y * this.sensitivityY;
																this._rotationX = Mathf.Clamp (this._rotationX, this.minimumY, this.maximumY);
																this.transform.localEulerAngles = new Vector3 (-this._rotationX, this.transform.localEulerAngles.y, 0);
																break;
														}					
														// Moving the anchor makes each frame's diff relative
														// to the previous frame rather than to the touch
														// start.
														this._anchor_position = touch.position;
										
				
												}
				
				
										}
								}								
						}else{
									// With no touches at all, the lock and any pending hold are
									// cleared, so the state resets even if no Ended phase was
									// seen.
									this.draw = false;
									_joystickHoldPhaseStart=-1;
									if(_touch_locked){
											_touch_locked=false;
											_locked_finger_id=-1;
									}
						}
				}
				// This runs even when mouse look is disabled, so a hold timer started earlier can
				// still turn the joystick on.
				if (this._joystickHoldPhaseStart != -1 && Time.time - this._joystickHoldPhaseStart > 0.1f) {
							this.draw = true;	
					}
		}		
	}

	/// <summary>
	/// Freezing the rigidbody's rotation stops physics from turning the body, so only the rotation
	/// code above changes it.
	/// </summary>
	void Start ()
		{
			// Make the rigid body not change rotation
			if (GetComponent<Rigidbody>())
				GetComponent<Rigidbody>().freezeRotation = true;
		}
}
