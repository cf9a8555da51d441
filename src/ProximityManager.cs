using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Assets.Scripts.Com.Game.Manager;





/// <summary>
/// Once a second, checks distances from the player to each object in IGO_List and raises a
/// PROXIMITY_SENSOR event for each.
/// </summary>
public class ProximityManager : MonoBehaviour, IEventDisptacher
{
    public Vector3 item_position;
    public List<GameObject> IGO_List;

    EventDispatcher _event_dispatcher;

    void Awake()
    {
        _event_dispatcher = new EventDispatcher(this);

        // Created in Awake so other components can add objects before Start begins the repeating
        // check.
        IGO_List = new List<GameObject>();
    }

    void Start()
    {
        // The method is found by its string name, so renaming checkPoroximity silently stops the
        // timer.
        InvokeRepeating("checkPoroximity", 1, 1);
    }

    void checkPoroximity()
    {
        float distance;

        for (int i = 0; i < IGO_List.Count; i++)
        {
            // Each object gets its own table and event, so every object's IS_CLOSE and ITEM_GO
            // is reported.
            Hashtable values = new Hashtable();
            item_position = IGO_List[i].transform.position;


            distance = Vector3.Distance(Main.main_canvas.getPlayerCurrentPostion(), item_position);

            // The limit is inclusive: an object exactly at INTERACTIVE_CLICKABLE_DISTANCE counts
            // as close.
            if (distance <= ConfigConstants.INTERACTIVE_CLICKABLE_DISTANCE)
            {
                values["IS_CLOSE"] = true;
            }
            else { values["IS_CLOSE"] = false; }
            values["ITEM_GO"] = IGO_List[i];
            BaseEvent evt = new BaseEvent("PROXIMITY_SENSOR", values);
            _event_dispatcher.dispatchEvent(evt);
        }
    }
    void Update()
    {

    }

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
