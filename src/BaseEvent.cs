using UnityEngine;
using System.Collections;

/// <summary>
/// Carries an event's type string, an argument table and an optional target object.
/// </summary>
public class BaseEvent
{
    #region Internal Logic
    protected Hashtable _arguments;
    protected string _type;
    protected object _current_target;
    #endregion

    #region Constructor

    public BaseEvent(string type)
    {
        this.type = type;
        if(this._arguments == null)
        {
            _arguments = new Hashtable();
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BaseEvent"/> class.
    /// </summary>
    /// <param name="type">STRING type.</param>
    /// <param name="args">HASHTABLE args.</param>
    public BaseEvent(string type, Hashtable args)
    {
        this.type = type;
        this._arguments = args;
        // After any constructor, arguments is never null, but the setter can still assign null.
        if (this._arguments == null)
        {
            _arguments = new Hashtable();
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BaseEvent"/> class.
    /// </summary>
    /// <param name="type">STRING type.</param>
    /// <param name="args"> HASHTABLE args.</param>
    /// <param name="target">OBJECT target.</param>
    public BaseEvent(string type, Hashtable args, object target)
    {
        this.type = type;
        this._arguments = args;
        this._current_target = target;
        if (this._arguments == null)
        {
            _arguments = new Hashtable();
        }
    }

    #endregion

    #region Setter/Getter
    public Hashtable arguments
    {
        get
        {
            return _arguments;
        }
        set
        {
            _arguments = value;
        }
    }

    public object currentTarget
    {
        get
        {
            return _current_target;
        }
        set
        {
            _current_target = value;
        }
    }

    public string type
    {
        get
        {
            return _type;
        }
        set
        {
            _type = value;
        }
    }

    #endregion

    /// <summary>
    /// Clone this instance. Creates a copy of itself
    /// </summary>
    public BaseEvent Clone()
    {
        // The clone shares the same Hashtable and target, so changes to one event's arguments show
        // in the other.
        return new BaseEvent(_type, _arguments, _current_target);
    }

    /// <summary>
    /// Returns the type and current target as a string.
    /// </summary>
    public override string ToString()
    {
        string to_string_val;

        // A null target prints as the word null. For example, type "Done" gives "Done [ null]".
        if(this._current_target == null)
        {
            to_string_val = "null";
        }
        else
        {
            to_string_val = this._current_target.ToString();
        }

        return _type + " [ " + to_string_val + "]";
    }
}
