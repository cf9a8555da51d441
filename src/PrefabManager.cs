using UnityEngine;
using System.Collections;

/// <summary>
/// Manager that exposes its own EventDispatcher, forwarding every listener call to it.
/// </summary>
public class PrefabManager : MonoBehaviour, IEventDisptacher {
    /// <summary>
    /// The event dispatcher.
    /// </summary>
    private EventDispatcher _event_dispatcher;

    /// <summary>
    /// Initializes a new instance of the <see cref="PrefabManager"/> class.
    /// </summary>
    public PrefabManager() {
		
    }
    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake() {
        // Created in Awake; any listener call made before Awake would hit a null dispatcher.
        _event_dispatcher = new EventDispatcher(this);
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start () {
	
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update () {
    }

    /// <summary>
    /// Adds the event listener.
    /// </summary>
    /// <param name="type">Type.</param>
    /// <param name="listener">Listener.</param>
    /// <param name="values">Values.</param>
    public void addEventListener(string type, EventListenerDelegate listener, Hashtable values = null) {
        _event_dispatcher.addEventListener(type, listener, values);
    }

    /// <summary>
    /// Dispatchs an event.
    /// </summary>
    /// <param name="evt">Evt.</param>
    public void dispatchEvent(BaseEvent evt) {
        _event_dispatcher.dispatchEvent(evt);
    }

    /// <summary>
    /// Clears the listeners.
    /// </summary>
    public void clearListeners() {
        _event_dispatcher.clearListeners();
    }

    /// <summary>
    /// Removes the event listener.
    /// </summary>
    /// <param name="type">Type.</param>
    /// <param name="listener">Listener.</param>
    public void removeEventListener(string type, EventListenerDelegate listener) {
        _event_dispatcher.removeEventListener(type, listener);
    }
}
