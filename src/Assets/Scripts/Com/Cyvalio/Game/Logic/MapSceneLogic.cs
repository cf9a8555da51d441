/*
 * A Unity component that implements IEventDisptacher by forwarding every listener and dispatch
 * call to an EventDispatcher it creates in Awake. Its lifecycle and room-entry methods are empty.
 */
using UnityEngine;
using System.Collections;
using Assets.Scripts.Com.Cyvalio.Engine.Gui;

namespace Assets.Scripts.Com.Cyvalio.Game.Logic
{
	public class MapSceneLogic : MonoBehaviour, IEventDisptacher
	{
		EventDispatcher _event_dispatcher;

		public MapSceneLogic ()
		{
		}

		void Awake()
		{
			// The dispatcher is created in Awake, so any forwarding method called before Awake has
			// run throws a NullReferenceException.
			_event_dispatcher = new EventDispatcher(this);
		}

		// Use this for initialization
		void Start ()
		{
		}
	
		// Update is called once per frame
		void Update ()
		{

		}

		public void onEnteringRoom( string room_id )
		{	
		}



		#region IEventDisptacher implementation

		public void addEventListener (string type, EventListenerDelegate listener, Hashtable values=null)
		{
			_event_dispatcher.addEventListener( type, listener, values );
		}
		
		public void dispatchEvent (BaseEvent evt)
		{
			_event_dispatcher.dispatchEvent( evt );
		}
		
		public void clearListeners ()
		{
			_event_dispatcher.clearListeners();
		}
		
		public void removeEventListener (string type, EventListenerDelegate listener)
		{
			_event_dispatcher.removeEventListener( type, listener );
		}
		
		#endregion
		
	}
}
