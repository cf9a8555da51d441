/*
 * A test component whose only working part is event dispatching: Awake creates the dispatcher, and
 * the four listener methods forward to it, while Start, Update, OnGUI and showMap are empty.
 */
using UnityEngine;
using System.Collections;


public class UserInterfaceObjectFortesting : MonoBehaviour, IEventDisptacher
{
    EventDispatcher _event_dispatcher;
    /// <summary>
    /// Creating the dispatcher in Awake lets other objects register listeners from their own Start,
    /// which Unity runs after every Awake in the scene.
    /// </summary>
    void Awake()
    {
        _event_dispatcher = new EventDispatcher(this);
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnGUI()
    {

    }

    public void showMap()
    {

    }



    ////////////////////////////////// EVENT DISPATCHER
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
