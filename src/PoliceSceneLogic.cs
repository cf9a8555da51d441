/*
 * Runs the police station scene. Awake sets the nameplate, attaches click and animation components
 * to named scene objects, and sets up the camera, HUD and clues for the config state. After that,
 * notice board clicks and GUI ANIM_STATE_CHANGED events both go through goToAnimationState. That
 * method toggles the zoom, completes a step, or starts a door turn that Update advances each
 * frame. Each finished step is reported to the current scene by onAnimComplete. In the ANALYZE
 * state, exit clicks remove the GUI listeners and fade out to delete the scene.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Com.Cyvalio.Engine.Gui;
using Assets.Scripts.Com.Cyvalio.Game.Core;
using Assets.Scripts.Cyvalio.Engine.Core.System.Command;

public class PoliceSceneLogic : Attachable
{
	private bool _begin_zoom = false;
	private bool _look_at_door;
	private bool _is_zoomed_in;
	private int _is_once_opened = 0;
	private int _is_once_closed = 0;
	private Vector3 _init_position;
	private Vector3 _init_rotation;
	private float _init_fov;
	private Vector3 WorldNamePos;
	private float screen_y;
	private string ANALYZER_UI = "PL_Board 1";
	private SceneConfig config;
	private Vector3 _to_position;
	private Vector3 _to_rotation;
	private float _to_fov;
	private float smooth = 4.0f;
	private bool _is_notice_board_on = true;
	private Vector3 _end_postion;
	private Vector3 _end_rotation;
	private float _end_fov;
	/// <summary>
	/// _current_anim_state picks what goToAnimationState does next. _saved_anim_state keeps the
	/// step that just finished, because onAnimComplete may reset the current state before it
	/// reports.
	/// </summary>
	private ANALYZER_ANIM_STATE _current_anim_state;
	private ANALYZER_ANIM_STATE _saved_anim_state;
	private InteractiveTwoStateItem _animated_board;
	private InteractiveTwoStateItem _police_door;
	private Dictionary<string,ExitItem> _exit_item_list;
	
	/// <summary>
	/// Stays null if the entrance door already had an InteractiveTwoStateItem at load, because
	/// addComponentItem assigns the field only when it adds the component.
	/// </summary>
	public InteractiveTwoStateItem police_door 
	{
		get { return _police_door; }
	}

	void Awake()
	{
		Main.gui_manager.stopSFXBG( "SOUND_MENUBG" );
		GameObject nameplate = GameObject.Find("nameplate");
	    TextMesh textMesh = nameplate.GetComponent<TextMesh>();
        textMesh.text = Assets.Scripts.Com.Cyvalio.Game.Data.GameMain.player_data.user_name;

		Main.game_data.is_police_scene_on = true;
		// config must be set before addComponentItem runs, since that method reads config.state to
		// choose the door's starting animation.
		config = Main.scene_manager.current_scene.scene_config;
		
		_exit_item_list = new Dictionary<string, ExitItem>();
		
		Main.scene_manager.current_scene.checkingSceneProgress(80);

		// The pose is captured before any zoom, so enableZoomIn_old zooms back out to where the
		// player spawned.
		_init_position = Main.main_canvas.getPlayerCurrentPostion();
		_init_rotation = Main.main_canvas.getPlayerRotation();
		_init_fov = Main.main_canvas.camera.fieldOfView;


		_end_postion = new Vector3(-1f, 1.18f, -0.23f);
		_end_rotation = new Vector3(0f, -90f, 0f);
		_end_fov = 28f;

		// This runs before the state branch, so components, listeners and the initial
		// ZOOM_IN_TO_NOTICE_BOARD state are in place before the HUD or dialogue starts.
		addComponentItem();

		if( config.state == ROOM_STATE.ANALYZE.ToString() )
		{
			
			Main.gui_manager.playSFXBG( config.bg_music, true );
			
			Main.game_data.case_paper_investigated = true;

			Main.main_canvas.camera_mouse_look.minimumY = -7f;
			Main.main_canvas.enablePlayer( true );
			
			if( !Main.game_data.is_cut_scene_on )
			{ 
				
				Main.main_canvas.enablePlayerController( false, true, true, false );
				Main.gui_manager.showUIScreen( Screens.HUD, true, true );
			}

			Main.gui_manager.addEventListener( GUI_EVENT.DIALOGUE_COMPLETE.ToString(), onInvokeDialogueComplete );

			// A suspect id other than NONE keeps the 3D clues hidden. The same test in
			// onAnimComplete shows the warrant instead of the notice board.
			if(Assets.Scripts.Com.Cyvalio.Game.Data.GameMain.player_data.suspect_guilty_id != "NONE")
			{
				Main.gui_manager.onInvokeHideClues3D();
			}
			else
			{
				Main.gui_manager.onInvokeShowClues3D();
			}
		}
		else if( config.state == ROOM_STATE.SHOW_DIALOG.ToString() )
		{	
			Main.game_data.case_paper_investigated = true;

			Main.main_canvas.enablePlayer( true );
			Main.main_canvas.enablePlayerController( false, true, true, false );

			Main.game_data.showDialogue( config.current_game );
		}
			
		// The case paper always gets a MeshCollider. Outside POLICE_INTRO its click manager is
		// switched off; in POLICE_INTRO the collider is disabled instead.
		GameObject casePaperGO = GameObject.Find("PL_CasePaper"); 
		if( !casePaperGO.GetComponent<MeshCollider>() )
		    casePaperGO.AddComponent<MeshCollider>();
		if(config.state != ROOM_STATE.POLICE_INTRO.ToString())
		{
			MouseClickManager mouseClickManager = casePaperGO.GetComponent<MouseClickManager>();
			mouseClickManager.setActive( false );
		}
		else
		{
			GameObject meshColliderGo = GameObject.Find("PL_CasePaper"); 
			meshColliderGo.GetComponent<MeshCollider>().enabled = false;
		}
		Main.gui_manager.onInvokeFadeToClear( CommandFactory.generateCommand( COMMAND.EMPTY ) );

		// Sets the spawn yaw to -90, which is where the door turn in Update starts.
		Main.main_canvas.setPlayerSpawnRotation( _end_rotation );
	}
	
	// Use this for initialization
	void Start()
	{
		GameObject casePaperGO = GameObject.Find("PL_CasePaper");
		casePaperGO.GetComponent<Renderer>().enabled = true;

		// Start runs after Awake, so in ANALYZE the paper is left visible with both its collider
		// and its click manager off.
		if( config.state == ROOM_STATE.ANALYZE.ToString() )
		{
			MeshCollider meshCollider = casePaperGO.GetComponent<MeshCollider>();
			if( meshCollider)
			    meshCollider.enabled = false;
		}
	}

	private void onInvokeDialogueComplete( BaseEvent evt, Hashtable values )
	{
		// Unboxing throws if dialogue_type is missing or holds another type. The only case, FIRST,
		// takes no action.
		DIALOGUE_TYPE key = (DIALOGUE_TYPE)evt.arguments[ "dialogue_type" ];

		switch( key )
		{
		case DIALOGUE_TYPE.FIRST:
			break;
		}
	}
	
	private void onAnimStateChanged( BaseEvent evt, Hashtable values )
	{	
		_current_anim_state = (ANALYZER_ANIM_STATE) evt.arguments[ "anim_name" ];
	
		goToAnimationState();
	}
	
	private void goToAnimationState()
	{
		// Both notice board states toggle the zoom. NOTICE_BOARD_TO_ANALYZER only completes the
		// step. ZOOM_OUT_TO_DOOR starts the turn that Update finishes.
		switch( _current_anim_state )
		{
		case ANALYZER_ANIM_STATE.ZOOM_IN_TO_NOTICE_BOARD:
			_animated_board.setAnimationState( INTERACTIVE_STATES.IDLE );
			enableZoomIn();
			break;
		case ANALYZER_ANIM_STATE.NOTICE_BOARD_TO_ZOOM_OUT:
			enableZoomIn();
			break;
		case ANALYZER_ANIM_STATE.NOTICE_BOARD_TO_ANALYZER:
			onAnimComplete();
			break; 
		case ANALYZER_ANIM_STATE.ZOOM_OUT_TO_DOOR:
			enableLookintAtDoor();
			break;
		}
		
	}
	
	private void onAnimComplete()
	{
		// The state is saved first because the NOTICE_BOARD_TO_ZOOM_OUT case resets the current
		// state, and the final report must name the step that actually finished.
		_saved_anim_state = _current_anim_state;

		switch( _current_anim_state )
		{
		case ANALYZER_ANIM_STATE.ZOOM_IN_TO_NOTICE_BOARD:
			CustomDebug.Log( "onAnimComplete is called: " + _current_anim_state, true );

			Main.gui_manager.onInvokeHideClues3D();			
			Debug.Log("ON POLICE SCENE LOGIC ENABLING BUTTONS");

			Main.gui_manager.onInvokeEnableLeverButtons();
			Main.gui_manager.showUIScreen( Screens.Lever, true, true );
			if(Assets.Scripts.Com.Cyvalio.Game.Data.GameMain.player_data.suspect_guilty_id != "NONE")
			{
				Main.gui_manager.showUIScreen( Screens.Warrant, true, true );
				Main.gui_manager.hideUIScreen( Screens.Lever );
			}
			else
			{
				Main.gui_manager.showUIScreen( Screens.NoticeBoard, true, true );
			}
			break;
		case ANALYZER_ANIM_STATE.NOTICE_BOARD_TO_ZOOM_OUT:
			
			GameObject casePaperGO = GameObject.Find("PL_CasePaper");
			casePaperGO.GetComponent<Renderer>().enabled = true;
			
			Main.game_data.is_cut_scene_on = false;			
			Main.gui_manager.onInvokeShowClues3D();
			// Sets up the next board click to zoom in again.
			_current_anim_state = ANALYZER_ANIM_STATE.ZOOM_IN_TO_NOTICE_BOARD;
			break;
		case ANALYZER_ANIM_STATE.ZOOM_OUT_TO_DOOR:
			break;
		}
		
		// Every call ends with this report, including ZOOM_OUT_TO_DOOR and
		// NOTICE_BOARD_TO_ANALYZER, which change nothing else here.
		Hashtable values = new Hashtable();
		values[ "anim_state" ] = _saved_anim_state;
		
		Main.scene_manager.current_scene.onAnalyzerAnimState( values );
	}

	void Update()
	{
		// Adds one unit of yaw per frame until it reaches -5. Starting from -90 this takes 85
		// frames, so the speed depends on frame rate. On the stopping frame the rotation is
		// written back unchanged.
		if( _look_at_door )
		{
			Vector3 rot = Main.main_canvas.getPlayerSpawnRotation();
			float turnTo = rot.y;

			if(turnTo < -5)
			{
				turnTo++;
			}
			else
			{
				stopLookingAtTheDoor();
			}

			Vector3 doorLookAt = new Vector3(rot.x, turnTo, rot.z);
			Main.main_canvas.setPlayerSpawnRotation(doorLookAt);
		}
	}
	
	private void addComponentItem() 
	{
		Dictionary<string,SceneItemsConfig> tempList = Main.scene_manager.current_scene.scene_items_cache;
		foreach (KeyValuePair<string,SceneItemsConfig> entry in tempList)
		{	
			SceneItemsConfig sc =  entry.Value;
			// Enum.Parse throws on a category string that names no ItemsCategory member.
			ItemsCategory itemCat = (ItemsCategory)Enum.Parse( typeof(ItemsCategory), sc.category );
			string itemName = sc.instance_name;
			GameObject item= GameObject.Find(itemName);
			
			if( itemCat == ItemsCategory.INTERACTIVE_ITEM )
			{

			}
			else if( itemCat == ItemsCategory.EXIT_ITEM )
			{
				if( !item.GetComponent<ExitItem>() )
				{
					ExitItem exitItem = item.AddComponent<ExitItem>();
					exitItem.addEventListener( INTERFACE_EVENT.CLICK.ToString(), onExitItemClickedHandler );
					
					// Duplicate names are kept out of the dictionary because Add would throw on
					// them. The click listener above is attached either way.
					if( _exit_item_list.ContainsKey( sc.instance_name ) )
					{
						continue;
					}
					
					_exit_item_list.Add( sc.instance_name, exitItem );
					
					
				}
			}
		}





		GameObject analyserGO = GameObject.Find("PL_Analyser"); 
		if( !analyserGO.GetComponent<InteractiveTwoStateItem>() )
		{
			_animated_board = analyserGO.AddComponent<InteractiveTwoStateItem>();
			_animated_board.setAnimationState( INTERACTIVE_STATES.IDLE );
			_animated_board.setActiveState( false );
		}

		GameObject entranceDoorGO = GameObject.Find( "PL_EntranceDoor" ); 
		if( !entranceDoorGO.GetComponent<InteractiveTwoStateItem>() )
		{
			_police_door = entranceDoorGO.AddComponent<InteractiveTwoStateItem>();

			// The door starts open in POLICE_INTRO and idle in every other state, and is set
			// inactive in both cases.
			if(config.state == ROOM_STATE.POLICE_INTRO.ToString())
				_police_door.setAnimationState( INTERACTIVE_STATES.OPEN );
			else
				_police_door.setAnimationState( INTERACTIVE_STATES.IDLE );

			_police_door.setActiveState( false );
		}

		GameObject animatedNoticeBoardGO = GameObject.Find( ANALYZER_UI ); 
		// This check guards the whole block, so the GUI ANIM_STATE_CHANGED listener is registered
		// only once per board object.
		if( !animatedNoticeBoardGO.GetComponent<MouseClickManager>() )
		{	
			MeshCollider meshCollider = animatedNoticeBoardGO.AddComponent<MeshCollider>();
			MouseClickManager mouseClickManager = animatedNoticeBoardGO.gameObject.AddComponent<MouseClickManager>();
			
			mouseClickManager.addEventListener( INTERFACE_EVENT.CLICK.ToString(), onItemClicked );
		
			Main.gui_manager.addEventListener( GUI_EVENT.ANIM_STATE_CHANGED.ToString(), onAnimStateChanged );
		}




		Main.scene_manager.current_scene.checkingSceneProgress(100);
		Main.game_data.is_scene_loaded = true;

		_current_anim_state = ANALYZER_ANIM_STATE.ZOOM_IN_TO_NOTICE_BOARD;
	}

	private void onExitItemClickedHandler( BaseEvent evt, Hashtable values )
	{
		Main.instance.createSprite.RemoveArrow();

		// Outside ANALYZE, an exit click only removes the arrow. In ANALYZE, both GUI listeners
		// added by this component are removed before fading out with DELETE_SCENE for this scene.
		if( config.state == ROOM_STATE.ANALYZE.ToString() )
		{	
			Main.gui_manager.removeEventListener( GUI_EVENT.ANIM_STATE_CHANGED.ToString(), onAnimStateChanged );
			Main.gui_manager.removeEventListener( GUI_EVENT.DIALOGUE_COMPLETE.ToString(), onInvokeDialogueComplete );

			Main.gui_manager.onInvokeFadeToBlack( CommandFactory.generateCommand( COMMAND.DELETE_SCENE, Main.scene_manager.current_scene.scene_config.instance_name ) );
		}
	}
	
	private void onItemClicked( BaseEvent evt, Hashtable values )
	{
		CustomDebug.Log( "onItemClicked******", true );

		// Zooming in leaves is_cut_scene_on true, so further board clicks are ignored until a GUI
		// ANIM_STATE_CHANGED event, which skips this check, moves the state on.
		if( !Main.game_data.is_cut_scene_on )
		{ 
			goToAnimationState();
		}
	}
	
	private void enableZoomIn()
	{	
		// Toggles the direction and completes at once with no tween. The two middle controller
		// flags are on only when zoomed out; starting from false, the first call zooms in and
		// turns them off.
		_is_zoomed_in = !_is_zoomed_in;
		
		Main.game_data.is_cut_scene_on = true;
		
		Main.main_canvas.enablePlayerController( false, !_is_zoomed_in, !_is_zoomed_in, false );
		
		onAnimComplete();
	}

	private void enableZoomIn_old()
	{	
		_is_zoomed_in = !_is_zoomed_in;
		
		_begin_zoom = true;
		
		Main.game_data.is_cut_scene_on = true;
		
		// Zooming in levels the camera pitch, keeps yaw and roll, and targets the board close-up.
		// Zooming out targets the captured start position and field of view but leaves the
		// rotation target unchanged.
		if( _is_zoomed_in )
		{ 
			Main.main_canvas.enablePlayerController( false, false, false, false );
			
			Main.main_canvas.camera.transform.eulerAngles = new Vector3( 0, Main.main_canvas.camera.transform.eulerAngles.y, Main.main_canvas.camera.transform.eulerAngles.z );
			
			_to_position = _end_postion;
			_to_rotation = _end_rotation;
			_to_fov = _end_fov;
		}
		else
		{
			_to_position = _init_position;
			_to_fov = _init_fov;
		}
		
		Invoke( "stopZoomTween", 1 );
	}
	
	private void stopZoomTween()
	{	
		Main.main_canvas.enablePlayerController( false, !_is_zoomed_in, !_is_zoomed_in, false );
		_begin_zoom = false;
		
		onAnimComplete();
		
		// Cancels every pending Invoke on this component, not only stopZoomTween.
		CancelInvoke();
	}

	private void enableLookintAtDoor()
	{
		_current_anim_state = ANALYZER_ANIM_STATE.ZOOM_OUT_TO_DOOR;
		// This only sets the flag. Update does the turning and calls stopLookingAtTheDoor once the
		// yaw reaches -5.
		_look_at_door = true;
	}

	private void stopLookingAtTheDoor()
	{
		_look_at_door = false;
		// Turns all controller flags off and ends the cut scene before ZOOM_OUT_TO_DOOR is
		// reported.
		Main.main_canvas.enablePlayerController( false, false, false, false );
		Main.game_data.is_cut_scene_on = false;

		onAnimComplete();

		CancelInvoke();
	}
	
	private void onInteractiveItemClickedHandler( BaseEvent evt, Hashtable values )
	{
	}
}
