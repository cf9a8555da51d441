/*
 * Sets up and holds the scene's first-person player, its tagged camera and pools of
 * pre-instantiated forensic and location prefabs, and forwards event registration and dispatch to
 * an owned EventDispatcher. Awake records this component as the static instance, creates the
 * dispatcher and both empty pools and fills the prefab name arrays. Start then instantiates the
 * player, finds the camera, records both original poses and fills the forensic pool. The location
 * pool is filled only when generateLocationPool is called, and callers reach everything through
 * the static canvas accessor, so they depend on Awake and Start having run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Com.Cyvalio.Game.Data;

public class MainCanvas : MonoBehaviour
{
    #region Internal Logic
    /// <summary>
    /// Set in Awake; if several MainCanvas components exist, canvas returns whichever ran Awake
    /// last.
    /// </summary>
    static MainCanvas _instance;
    /// <summary>
    /// Replaced on each createSceneObject call, so it refers only to the latest GameContent
    /// instance.
    /// </summary>
    static GameObject _game_content;
    static GameObject _first_person_controller;

    /// <summary>
    /// Captured once in setFpsCamera and restored by resetCamera and resetPlayer.
    /// </summary>
    Quaternion _camera_org_rotation;
    Vector3 _camera_org_position;
    Quaternion _player_org_rotation;
    Vector3 _player_org_position;

    MouseLook _camera_mouse_look;
    MouseLook _player_mouse_look;
    GameObject _player_prefab;
    Camera _camera;
    InputController _player_controller;
    EventDispatcher _event_dispatcher;

    /// <summary>
    /// Zero until the spawn setters run; the getters return these stored values, not the player's
    /// current transform.
    /// </summary>
    Vector3 _spawn_pos;
    Vector3 _spawn_rot;
    Vector3 _min_angle;

    /// <summary>
    /// Keyed by prefab name, so each name can appear in a pool only once.
    /// </summary>
    Dictionary<string, ForensicPoolConfig> _forensic_list_pool;
    Dictionary<string, LocationPoolConfig> _location_list_pool;

    string[] forensic_prefab_names;
    string[] location_prefab_names;

    GameObject temp_go;
    #endregion

    #region Setter/Getter
    public static MainCanvas canvas
    {
        get
        {
            return _instance;
        }
    }
    public Camera camera
    {
        get
        {
            return _camera;
        }
    }
    public MouseLook camera_mouse_look
    {
        get
        {
            return _camera_mouse_look;
        }
    }

    public MouseLook player_mouse_look
    {
        get
        {
            return _player_mouse_look;
        }
    }
    public GameObject player
    {
        get
        {
            return _player_prefab;
        }
    }

    public Dictionary<string, ForensicPoolConfig> forensic_list_pool
    {
        get
        {
            return _forensic_list_pool;
        }
    }

    public static GameObject game_content
    {
        get
        {
            return _game_content;
        }

    }

    public InputController player_controller
    {
        get
        {
            return _player_controller;
        }

    }
    #endregion


    #region Unity Methods
    /// <summary>
    /// Runs before Start, so the dispatcher and empty pools exist before onInit fills the forensic
    /// pool.
    /// </summary>
    void Awake()
    {
        _first_person_controller = null;
        _instance = this;
        this._event_dispatcher = new EventDispatcher(this);

        _forensic_list_pool = new Dictionary<string, ForensicPoolConfig>();
        _location_list_pool = new Dictionary<string, LocationPoolConfig>();

        // list forensic prefabs
        forensic_prefab_names = new string[]
        {
            "FR_Beaker",
            "FR_ClearTape",
            "FR_Glows",
            "FR_Magnifying_Glass",
            "FR_Thermometer"
        };

        // list location prefabs
        location_prefab_names = new string[]
        {
            "Pre_Police_Scene",
            "Pre_Maria_Scene",
            "Pre_Dante_Scene",
            "Pre_Elise_Scene",
            "Pre_Hospital_Scene",
            "Pre_Principal_Scene"
        };

    }

    void Start()
    {
        onInit();
    }

    // Update is called once per frame
    void Update()
    {
    }

    #endregion


    #region Public Methods

    // initialize necessary objects
    void onInit()
    {
        setFpsCamera();

        generateForensicPool();
    }

    public Vector3 getPlayerCurrentPostion()
    {
        return _player_prefab.transform.position;
    }

    public void enableCameraBobbing(bool state)
    {
    }

    public Vector3 getPlayerRotation()
    {
        return _player_prefab.transform.eulerAngles;
    }

    public void lookUPStraight()
    {
        // The components (0,0,0,1) form the identity rotation, so the camera faces world forward
        // with no pitch, yaw or roll.
        Quaternion i_rot = new Quaternion(0.0f,0.0f,0.0f,1.0f);
        _camera.transform.rotation = i_rot;
    }

    // search and recreate fps camera 
    void setFpsCamera()
    {
        Object pre_player = Resources.Load("PrefabData/Player", typeof(GameObject));

        _player_prefab = Instantiate(pre_player) as GameObject;

        // FindGameObjectWithTag returns null when no active object carries the Canvas_Camera tag,
        // and GetComponent would then throw, so that camera must be active at Start.
        _camera         = GameObject.FindGameObjectWithTag("Canvas_Camera").GetComponent<Camera>();
        

        // Taken before any camera animation runs, so resetCamera returns to the camera's starting
        // pose.
        this._camera_org_rotation = _camera.transform.rotation;
        this._camera_org_position = _camera.transform.position;

        this._camera_mouse_look = _camera.GetComponent<MouseLook>();
        this._player_mouse_look = this._player_prefab.GetComponent<MouseLook>();

        this._player_controller = this._player_prefab.GetComponent<InputController>();

        // InputController sits on the player instance, so this reads the pose the player prefab
        // spawned with.
        _player_org_rotation = this._player_controller.transform.rotation;
        _player_org_position = this._player_controller.transform.position;
    }

    // enable or disable player movement and mouse look / view controls
    public void enablePlayerController(bool is_movement_enable, bool can_look_around = false, bool can_look_up_down = false, bool can_bob = false)
    {

        // Only the controller component is toggled; the player GameObject itself stays active.
        this._player_controller.enabled = is_movement_enable;

        _min_angle = _camera_mouse_look.gameObject.transform.eulerAngles;

        // Look flags change only while suspect_guilty_id is NONE; otherwise both keep their
        // earlier state. can_look_around drives the camera's MouseLook and can_look_up_down the
        // player's.
        if (GameMain.player_data.suspect_guilty_id == "NONE")
        {
            _camera_mouse_look._enable_mouse_look = can_look_around;

            _player_mouse_look._enable_mouse_look = can_look_up_down;
        }

    }

    // set fps camera initial position ( from animated camera) based from its previous position 
    public void setPlayerinitialPosition(Vector3 pos)
    {
        // Goes through InputController.setPlayerPosition, whereas setPlayerSpawnPosition writes
        // the transform directly and records the value.
        _player_controller.setPlayerPosition(pos);
    }

    // set spawn point of player, as per zone trigger
    public void setPlayerSpawnPosition(Vector3 pos)
    {
        _spawn_pos = pos;
        // Applied at once and also stored, so getPlayerSpawnPosition keeps returning this value
        // after the player moves.
        _player_prefab.transform.position = _spawn_pos;
    }

    public Vector3 getPlayerSpawnPosition()
    {
        return _spawn_pos;
    }

    // set spawn rotation of player, as per zone trigger
    public void setPlayerSpawnRotation(Vector3 rot)
    {
        _spawn_rot = rot;
        _player_prefab.transform.eulerAngles = _spawn_rot;
    }

    public Vector3 getPlayerSpawnRotation()
    {
        return _spawn_rot;
    }

    //reset camera to previously available rotation and position, for camera animation. 
    public void resetCamera()
    {
        this._camera.transform.rotation = this._camera_org_rotation;
        this._camera.transform.position = this._camera_org_position;
    }

    // to reset player rotation and position after serious case. Returns player to original position
    public void resetPlayer()
    {
        this._player_controller.transform.rotation =
            this._player_org_rotation;

        this._player_controller.transform.position =
            this._player_org_position;
    }

    // to enable or disable player
    public void enablePlayer(bool is_active)
    {
        // Skipped before setFpsCamera has created the player; the draw flags are set before the
        // object is activated or deactivated.
        if (_player_prefab != null)
        {
            _player_controller.draw = is_active;
            player_mouse_look.draw = is_active;
            _player_prefab.SetActive(is_active);
        }
    }

    // create Attribute Sibling ( simple object replacement)
    public GameObject createSceneObject()
    {
        
        // Each call instantiates a new GameContent under this canvas and repoints the static
        // field; earlier instances stay in the scene.
        _game_content = Instantiate(Resources.Load("PrefabData/EmptyPrefab/GameContent", typeof(GameObject))) as GameObject;
        _game_content.transform.parent = this.gameObject.transform;

        return _game_content;
    }

    // to enable player after scene has completely played ( OBSOLETE )
    public void cutScenePlayed()
    {
        Hashtable arg = new Hashtable();

        // The argument table is empty, so listeners get only the CUT_SCENE_COMPLETE type string.
        BaseEvent evt = new BaseEvent(CUSTOM_EVENT.CUT_SCENE_COMPLETE.ToString(), arg);

        this._event_dispatcher.dispatchEvent(evt);
    }

    // create pool of forensic in prefab format
    public void generateForensicPool()
    {
        // The fixed count 5 indexes forensic_prefab_names directly; each copy gets a ForensicItem
        // and is hidden at once, so FR_Beaker, for example, is stored under key FR_Beaker as an
        // inactive instance.
        for (int i = 0; i < 5; i++)
        {
            GameObject prefab = Resources.Load("PrefabData/ForensicItemPrefab/" + forensic_prefab_names[i]) as GameObject;

            GameObject temp = (GameObject)Instantiate(prefab);
            ForensicItem tempForensic = temp.AddComponent<ForensicItem>();

            this.resetForensicPoolValues(temp);

            ForensicPoolConfig config = new ForensicPoolConfig();
            config.instance_name = forensic_prefab_names[i];
            config.forensic_go = temp;

            // Dictionary.Add throws ArgumentException on a duplicate key, so a second call fails
            // at the first name.
            this._forensic_list_pool.Add(forensic_prefab_names[i], config);
        }
    }

    // remove forensic pool from scene
    public void deSpawnForensicPool()
    {
        for (int i = 0; i < 5; i++)
        {
            string forensic_name = forensic_prefab_names[i];

            // The indexer throws KeyNotFoundException if the forensic pool has not been generated.
            ForensicPoolConfig config = forensic_list_pool[forensic_name];

            // Reparents each item back under the canvas before hiding it.
            config.forensic_go.transform.parent = this.gameObject.transform;

            this.resetForensicPoolValues(config.forensic_go);
        }
    }

    // create pool of location
    public void generateLocationPool()
    {
        // The fixed count 6 indexes location_prefab_names; onInit does not call this, so the
        // location pool stays empty until a caller does.
        for (int i = 0; i < 6; i++)
        {
            GameObject prefab = Resources.Load("PrefabData/ScenePrefab/" + location_prefab_names[i]) as GameObject;

            GameObject temp = (GameObject)Instantiate(prefab);

            // Starts inactive so no location shows until a caller activates it.
            temp.SetActive(false);

            LocationPoolConfig config = new LocationPoolConfig();
            config.instance_name = location_prefab_names[i];
            config.location_go = temp;

            this._location_list_pool.Add(location_prefab_names[i], config);
        }
    }

    // get location object from a specific list
    public GameObject getLocationObject(string name)
    {
        // Reset on each call, so an unknown name, or a lookup before generateLocationPool, returns
        // null instead of an earlier hit.
        temp_go = null;
        if(_location_list_pool.ContainsKey(name))
        {
            temp_go = this._location_list_pool[name].location_go;
        }

        return temp_go;
    }

    /// <summary>
    /// These four forward to the dispatcher created in Awake, so calling them before Awake hits a
    /// null dispatcher.
    /// </summary>
    public void addEventListener(string type, EventListenerDelegate listener, Hashtable values = null)
    {
        this._event_dispatcher.addEventListener(type, listener, values);
    }

    public void dispatchEvent(BaseEvent evt)
    {
        this._event_dispatcher.dispatchEvent(evt);
    }

    public void clearListeners()
    {
        this._event_dispatcher.clearListeners();
    }

    public void removeEventListener(string type, EventListenerDelegate listener)
    {
        this._event_dispatcher.removeEventListener(type, listener);
    }

    // re-activate pool of forensics
    public void resetForensicPoolValues(GameObject go, bool val = false)
    {
        // The root object must have a Renderer; the default false hides both the renderer and the
        // object, true shows both.
        go.GetComponent<Renderer>().enabled = val;
        go.SetActive(val);
    }
    #endregion

}
