/*
 * Holds the text settings for one scene item; the constructor sets them once and getters expose
 * them. Every value, including the lock flag, is kept as a string.
 */
using UnityEngine;

public class SceneItemsConfig {

    private string _id;

    private string _instance_name;

    private string _label;

    private string _category;

    private string _open_sound;

    private string _close_sound;

    private string _switch;

    private string _lock;

    /// <summary>
    /// Initializes a new instance of the <see cref="SceneItemsConfig"/> class.
    /// </summary>
    /// <param name="id">Identifier.</param>
    /// <param name="instance_name">Instance name.</param>
    /// <param name="label">Label.</param>
    /// <param name="category">Category.</param>
    public SceneItemsConfig(string id, 
        string instance_name, 
        string label, 
        string category, 
        string open_snd = "", 
        string close_snd = "", 
        string on_off_switch = "",
        string lock_object = "false") 
    {
        _id = id;
        _instance_name = instance_name;
        _label = label;
        _category = category;
        // If the optional arguments are omitted, the sounds and the switch stay empty strings and
        // the lock is the text "false", so callers compare strings, not booleans.
        _open_sound = open_snd;
        _close_sound = close_snd;
        _switch = on_off_switch;
        _lock = lock_object;
    }

    public string id {
        get { return _id; }
    }

    public string instance_name
    {
        get { return _instance_name; }
    }
    public string label {
        get {return _label; }
    }
    public string category {
        get {return _category; }
    }

    public string open_sound
    {
        get { return _open_sound; }
    }

    public string close_sound
    {
        get { return _close_sound; }
    }

    /// <summary>
    /// The getter is spelled on_off_sitch and returns the on_off_switch constructor value, so
    /// callers must use that spelling.
    /// </summary>
    public string on_off_sitch
    {
        get { return _switch; }
    }

    public string lock_object
    {
        get { return _lock; }
    }
}
