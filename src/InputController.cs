using UnityEngine;

/// <summary>
/// Drives the player's CharacterController from the left half of the screen; only one finger at a
/// time owns the joystick, tracked by _locked_finger_id.
/// </summary>
public class InputController : MonoBehaviour
{
	public bool _touch_locked;

	public bool draw;

	private int _locked_finger_id = -1;

	[System.NonSerialized] public const float MAX_PIXELS_TO_MOVE_CHARACTER = 80f;

	[System.NonSerialized] public const float MULTIPLIER = 100f;

	//The speed of our moving player
	public const float CHARACTER_MAX_SPEED = 2.5f;

	private float distance;

	private float zone_limit = 120f;

	private Vector2 touchBeganCenter;

	private Vector2 touchMoveCenter;

	private Vector2 joystick_icon_pos;

	private Vector2 strafeCenter;

	private Vector2 movementCenter;

	private MovementStates moveState;

	private StrafeStates strafeState;

	private Touch touch;

	private float characterSpeed;

	private CharacterController characterController;

	private Vector3 displaced_vector;

	private float _auto_walk_val;

	private float joystick_icon_y;

	private float joystick_bg_y;

	private float _joystickHoldPhaseStart = -1;

	private Texture joystick_bg_tex;

	private Texture joystick_icon_tex;

	private SoundManager _snd_mgr;

	private bool _play_walk_sfx;

	private bool playStepsOnce;

	private bool _rotate_around;


	void Awake ()
	{
		this.characterController = base.GetComponent<CharacterController> ();
		this.joystick_bg_tex = Resources.Load ("Joystick/rig_lef_arrow_bg") as Texture;
		this.joystick_icon_tex = Resources.Load ("Joystick/rig_lef_arrow_icon") as Texture;
	}

	void Start ()
	{
		this._auto_walk_val = 0;
	}

	public void enableCharacterMotor (bool val)
	{
	}

	public void setPlayerPosition (Vector3 position)
	{
		base.transform.position = position;
	}

	//OnTouchDown assumes we are only dealing with finger down and dragging
	//around, which means that we are here only once we have touches.count>0
	void OnTouchDown (Vector2 position)
	{
		var v = touchBeganCenter - position;
		var max = (v/zone_limit).sqrMagnitude;

		if(max>1) {
			v.Normalize();
			v*=zone_limit;
		}

		joystick_icon_pos = -v;
		// The flip from touch coordinates (origin at the bottom) to GUI coordinates (origin at the
		// top) happens here, so OnGUI must use joystick_icon_y as it is and not flip it again.
		joystick_icon_y = Screen.height - joystick_icon_pos.y;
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

	void Update ()
	{
		if(!Assets.Scripts.Com.Cyvalio.Game.Data.GameMain.GAME_PAUSED)		
		{	
			//We intiate our movement vector
			var movementVector = Vector3.zero;	
			// A play_auto_walk value of 0 means a scripted walk forward: speed grows by 0.2 per
			// second until it reaches 0.8, which takes about 4 seconds. After that control goes to
			// touch input (value 1) and the scene is told the cinematic is over.
			if (Main.game_data.play_auto_walk == 0) {				
					if (this._auto_walk_val < 0.8f) {
							this._auto_walk_val += 0.2f * Time.deltaTime;
							movementVector = new Vector3 (0, 0, this._auto_walk_val);						
					} else {
							Main.game_data.play_auto_walk = 1;	
							this._auto_walk_val = 0;
							Main.main_canvas.enablePlayerController (true, true, true, true);
							Main.scene_manager.onCinematicComplete ();
							Main.scene_manager.current_scene.closeEntrySetExit ();
						}
			
			} else if (Main.game_data.play_auto_walk == 1) {
					if (Input.touchCount > 0) {
							for (int i =0; i<Input.touchCount; i++) {
									this.touch = Input.GetTouch (i);
									if (this.touch.phase == TouchPhase.Ended || this.touch.phase == TouchPhase.Canceled) {
											// Only the finger that owns the joystick can release
											// it, so lifting a second finger leaves the joystick
											// held.
											if (_touch_locked && _locked_finger_id == this.touch.fingerId) {
													this.draw = false;
													_touch_locked = false;
													_locked_finger_id = -1;
													_joystickHoldPhaseStart = -1;
											}
									}		
		
									var v = this.touch.position;
									// Only touches on the left half steer movement; MouseLook
									// takes the right half.
									if (v.x < Screen.width / 2f) {				
											// A new touch takes the joystick only if no finger
											// holds it yet.
											if (this.touch.phase == TouchPhase.Began && !_touch_locked) {
													_touch_locked = true;
													_locked_finger_id = this.touch.fingerId;

													//Get the first touch position as starting point
													this.touchBeganCenter = this.touch.position;
													//We have not calculated movement yet so the current movement state is nothing.
													this.moveState = MovementStates.NO_MOVEMENT;
													this.strafeState = StrafeStates.NO_STRAFE;
													this.joystick_icon_pos = this.touchBeganCenter;
													this.joystick_icon_y = this.joystick_bg_y = Screen.height - this.touchBeganCenter.y;
													// The hold start time delays drawing the joystick
													// until the touch has lasted 0.1 s (see the end of
													// Update).
													_joystickHoldPhaseStart = Time.time;
											} if (this.touch.phase == TouchPhase.Moved && _locked_finger_id == this.touch.fingerId || this.touch.phase == TouchPhase.Stationary && _locked_finger_id == this.touch.fingerId) {	
															if (!this.playStepsOnce) {	
																		this.playStepsOnce = true;
															}
			
															var tempcenter = this.touch.position - this.touchBeganCenter;
															this.distance = tempcenter.magnitude;
															// Keeps the division below from dividing by zero
															// when the finger has not moved from where it
															// started.
															if (this.distance == 0) {
																	this.distance = 1;
															}
															var direction = tempcenter / this.distance;

															//initialize any change required on the character
															movementVector = Vector3.zero;
				
															OnTouchDown (this.touch.position);
				
															//Am I moving or am I trying to stay in place
															//Am I moving forward/backwards? (that is, up/down direction).
															//This is the same logic for strafing, except that the strafe is left or right
															//WARNING: Do not rely on Mathf.Sign nor Mathf.Epsilon as they either don't work or aren't correct when floats are zero
															if (this.distance >= MAX_PIXELS_TO_MOVE_CHARACTER) {	
																	// Each axis moves at full value (+1 or -1) only when
																	// its part of the unit direction is at least 0.5. A
																	// diagonal drag around 45 degrees (about 0.71 on
																	// each axis) moves forward and strafes at the same
																	// time.
																	if (direction.y >= 0.5f || direction.y <= -0.5f) {
																			movementVector.z = direction.y / Mathf.Abs (direction.y);
																			// The sign of z is cast to the MovementStates enum,
																			// so its values must match -1 and 1.
																			this.moveState = (MovementStates)(int)movementVector.z;
																	}
				
																	//Am I strafing? Calculate the strafe	
																	if (direction.x >= 0.5f || direction.x <= -0.5f) {
																			movementVector.x = direction.x / Mathf.Abs (direction.x);
																			this.strafeState = (StrafeStates)(int)movementVector.x;
																	}
			
															} 
															if (this.distance < MAX_PIXELS_TO_MOVE_CHARACTER && this.strafeState != StrafeStates.NO_STRAFE) {
																	movementVector.x = 0;
																	this.strafeState = StrafeStates.NO_STRAFE;

															}
															//Determine the movement vector now that we have all the information
															//The speed of our player depends on how far we wander our finger away from the starting point
															this.characterSpeed = this.distance / MULTIPLIER;
															//we clamp the speed to our chossing
															this.characterSpeed = Mathf.Clamp (this.characterSpeed, 0, CHARACTER_MAX_SPEED);
															//Modulate the movement vector by the speed
															movementVector *= this.characterSpeed;
													
													}		
											// Another finger lifting while one still holds the joystick leaves it shown.
											if ((this.touch.phase == TouchPhase.Ended || this.touch.phase == TouchPhase.Canceled) && !_touch_locked) {	
													this.playStepsOnce = false;
													this.draw = false;	
													_joystickHoldPhaseStart = -1;										
											}
									}
							}
					} else {
							this.draw = false;
							_joystickHoldPhaseStart=-1;
							if(_touch_locked){
									_touch_locked=false;
									_locked_finger_id=-1;
							}
					}
			}

			//Remember rotations in Quaternion to add them we have to multiply them
			//if you want to rotate your character from the input controller, please use this next line
			displaced_vector = (transform.rotation * movementVector) * Time.deltaTime;

			//While we move our character we want to sort have it affected by the gravity
			this.displaced_vector.y -= 0.98f;//Yes, we want that it affectes more than it should because the normal one is too little.


			this.characterController.Move (displaced_vector);
			// A value of -1 means no hold is in progress.
			if (this._joystickHoldPhaseStart != -1 && Time.time - this._joystickHoldPhaseStart > 0.1f) {
					this.draw = true;							
			}
		}
	}
}
