/*
 * Abstract Unity component base that makes each subclass supply the event operations of
 * IEventDisptacher plus instanceName and label properties; apart from the two protected backing
 * fields it carries no behaviour of its own.
 */
using UnityEngine;
using System.Collections;

public abstract class DisplayObject : MonoBehaviour ,IEventDisptacher
{

    #region Internal Logic
    protected string _label;
    protected string _instance_name;

    #endregion

    #region Interface Event Dispatcher Implementation
    public abstract void addEventListener(string type, EventListenerDelegate listener, Hashtable values = null);
    public abstract void dispatchEvent(BaseEvent evt);
    public abstract void clearListeners();
    public abstract void removeEventListener(string type, EventListenerDelegate listener);

    #endregion

    #region Setter/Getter

    public abstract string instanceName
    {
        get;
        set;
    }
    public abstract string label
    {
        get;
        set;
    }

    #endregion
}
