/*
 * Holds the per-scene settings that SceneManager builds and caches: a numeric id, names, the
 * mutable room state, current game and background music. It also keeps a list of state and dialog
 * id pairs, the DialogsOnExit type, filled through addDialogsOnExit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



public class DialogsOnExit
{
    private string _state;
    private uint _dialog_id;
    /// <summary>
    /// The dialog id is kept as a uint, so a negative id cannot be stored.
    /// </summary>
    public DialogsOnExit(string room_state, uint dialog_id)
    {
        _state = room_state;
        _dialog_id = dialog_id;
    }

    public string state
    {
        get { return _state; }
        set { _state = value; }
    }

    public int dialog_id
    {
        get
        {
            // The uint goes through its text and Int32.Parse, so a value above int.MaxValue throws
            // OverflowException instead of wrapping; 5u becomes "5" and then 5.
            return Int32.Parse(_dialog_id.ToString());
        }
    }
}


public class SceneConfig
{
    private string _instance_name;
    private string _prefab_name;
    private string _label_name;
    private string _state;
    private string _current_game;    
    private string _bg_music;

    private uint _id;
    private GameObject _scene_prefab;

    /// <summary>
    /// Public field, so other code can replace or edit the list; addDialogsOnExit appends in call
    /// order and keeps duplicates.
    /// </summary>
    public List<DialogsOnExit> _dialogs_on_exit;

    public SceneConfig(uint id, string label, string instance_name, string prefab_name, string room_state, string current_game, string bg_music)
    {
        _dialogs_on_exit = new List<DialogsOnExit>();
        _id = id;
        _instance_name = instance_name;
        _prefab_name = prefab_name;
        _label_name = label;

        if (Config.isInTestingMode() == true)
        {
            _state = room_state;
        }
        else
            _state = room_state;

        _bg_music = bg_music;
        _current_game = current_game;

        addPrefabToList();
    }
    public string instance_name 
	{
		get {
			return _instance_name;
		}
	}
	
	public string prefab_name 
	{
		get {
			return _prefab_name;
		}
	}
	
	public string label_name 
	{
		get {
			return _label_name;
		}
	}

	public string state 
	{
		get {
			return _state;
		}
		set {
			_state = value;
		}
	}

    public string current_game
    {
        get
        {
            return _current_game;
        }
        set
        {
            _current_game = value;
        }
    }

    public string bg_music
    {
        get
        {
            return _bg_music;
        }
        set
        {
            _bg_music = value;
        }
    }

	public GameObject scene_prefab 
	{
		get {
			return _scene_prefab;
		}
	}

    public int id
    {
        get
        {
            // Same text-and-parse conversion as DialogsOnExit.dialog_id, with the same overflow
            // rule.
            return Int32.Parse(_id.ToString());
        }
    }

    #region PRIVATE_FUNCTIONS
    private void addPrefabToList()
    {
    }
    #endregion

    #region PUBLIC_FUNCTIONS
    public void addDialogsOnExit(string room_state, uint dialog_id)
    {
        DialogsOnExit config = new DialogsOnExit(room_state, dialog_id);
        _dialogs_on_exit.Add(config);
    }

    #endregion
}
