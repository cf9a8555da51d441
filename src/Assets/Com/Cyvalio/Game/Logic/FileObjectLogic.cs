/*
 * Unlocks a map location when this object is clicked, and passes listener registration, event
 * dispatch and listener clearing to an EventDispatcher created in Awake, so the event methods only
 * work once Awake has run.
 */
using UnityEngine;
using System.Collections;
using Assets.Scripts.Com.Cyvalio.Game.Data;
namespace Assets.Com.Cyvalio.Game.Logic
{
	public class FileObjectLogic : MonoBehaviour, IEventDisptacher
	{
		
		private EventDispatcher _event_dispatcher;
		// Use this for initialization
		void Awake () {
			_event_dispatcher = new EventDispatcher(this);
		}
		
		void Start () {
			
		}
		void Update()
		{
		}
		
		void OnMouseUp()
		{
			// OnMouseUp only runs when the press also began on this object's collider; the
			// location id is a fixed string.
			GameMain.player_data.unlockLocationOnMap("2");
		}
		
		public void addEventListener(string type,EventListenerDelegate listener, System.Collections.Hashtable values = null) {
			_event_dispatcher.addEventListener(type, listener, values);
		}
		public void dispatchEvent(BaseEvent evt) {
			_event_dispatcher.dispatchEvent(evt);
		}
		public void clearListeners() {
			_event_dispatcher.clearListeners();
		}
		public void removeEventListener(string type, EventListenerDelegate listener) {
			_event_dispatcher.removeEventListener(type, listener);
		}
		
	}
}
