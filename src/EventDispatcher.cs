using UnityEngine;
using System.Collections;

/// <summary>
/// Dispatcher shared by the managers: listeners are kept per event type as a list of wrappers, each
/// with its own handler and optional parameter table, and are called in the order they were added.
/// </summary>
public class EventDispatcher : IEventDisptacher {
	/// <summary>
	/// Event target.
	/// </summary>
	private System.Object _target;
	/// <summary>
	/// The listeners.
	/// </summary>
	private Hashtable _listeners;

	/// <summary>
	/// The _params.
	/// </summary>
	private Hashtable _params; 
	
	/// <summary>
	/// The _id.
	/// </summary>
	private uint _id;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="EventDispatcher"/> class.
	/// </summary>
	/// <param name="target">Target.</param>
	public EventDispatcher(System.Object target) {
		_listeners = new Hashtable();

		_params = new Hashtable();

		_target = target;

		_id = 0u;
	}
	/// <summary>
	/// Adds the event listener. This can also
	/// be used to add a handler or more
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="listener">Listener.</param>
	/// <param name="values">Values.</param>
	public void addEventListener(string type, EventListenerDelegate listener, Hashtable values = null) {
		//search for the item in the has table
		EventListenerDelegate del = _listeners[type] as EventListenerDelegate;
		//make the delegate wrapper
		DelegateWrapper wrapper = new DelegateWrapper();
		//add the new delegate to the existing one
		del += listener;
		//set the wrappers deletae and id
		wrapper._delegate = del;
		// Each wrapper takes the next id, so ids are unique within this dispatcher and only ever
		// increase.
		wrapper._id = _id;
		// The values table given here is handed back to the handler on every dispatch of this
		// type.
		wrapper._params = values;
		//make temp list reference
		System.Collections.Generic.List<DelegateWrapper> temp;
		
		// The first listener for a type creates the list; later ones are appended, so adding the
		// same handler twice makes it run twice.
		if(_listeners[type] == null) {
			//create the list if it doesn't exist
			temp = new System.Collections.Generic.List<DelegateWrapper>();
			//add the new wrapper to the temp list
			temp.Add(wrapper);
		} else {
			//set the TEMP list to the hashtable list
			temp = _listeners[type] as System.Collections.Generic.List<DelegateWrapper>;
			//add the wrapper to the list
			temp.Add(wrapper);
		}
		//update the hashtable at the index with the new list
		_listeners[type] = temp;
		//increment the key
		_id++;
	}

	/// <summary>
	/// Dispatches an event to the listeners in line
	/// </summary>
	/// <param name="evt">Evt.</param>
	public void dispatchEvent(BaseEvent evt) {
		//locals
		DelegateWrapper[] listener_collection;
		
		//get event
		System.Collections.Generic.List<DelegateWrapper> ev_col = _listeners[evt.type] as System.Collections.Generic.List<DelegateWrapper>;
		
		//If collection or array exists
		if(ev_col != null && ev_col.Count > 0) {
			//convert the collection to an array
			//we use an array because the collection 
			//may be altered due to the handlers being destroyed
			//the array is safer and can handle it better
			listener_collection = ev_col.ToArray();
			//fun through the array
			foreach(DelegateWrapper wrapper in listener_collection) {
				//make the refs
				EventListenerDelegate ev_del = wrapper._delegate;
				// May be null when the listener was added without values; handlers must allow for
				// that.
				Hashtable value = wrapper._params;
				//make sure the delegate that we have here is available
				if (ev_del != null) {
					//set the current  target in the basic evnt dispatched
					//This will be used when debugging or listening for which
					//delegate handed the request
					evt.currentTarget = _target;
					
					//make sure that everything dispatches fine
					//if there is an error the error handler
					//will give you the cleanest and most useful
					//error report on what happened and where it
					//occurred AND why. NOTE: This will not report on WHaT
					//Caused the error but END error only
					try {
						//add the parametres or args
						//if none the list will just be empty
						//invoke the delegate
						ev_del(evt, value);
						
					} catch (System.Exception e) {
						//if there is an error it will transcend the entire
						//game and complete stop other events onward so we want to wrap this
						//with a new exception an crash the program
						throw new System.Exception("Error dispatching event " + evt.type + ": " + e.Message +
						                           "::" + e.StackTrace + ":", e);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Clears the listener hash table
	/// </summary>
	public void clearListeners() {
		//clear all the hash tables
		_listeners.Clear();
		// Both tables are emptied, so any listener added before this call never fires again until
		// it is added anew.
		_params.Clear();
	}
	
	/// <summary>
	/// Removes the event listener.
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="listener">Listener.</param>
	public void removeEventListener(string type, EventListenerDelegate listener) {
		//search for the item in the hash table
		System.Collections.Generic.List<DelegateWrapper> ev_col = _listeners[type] as System.Collections.Generic.List<DelegateWrapper>;
		
		//make sure there was no error in the search
		if(ev_col != null) {
			//convert our totals to an array regardless
			//if it is a single or multi hook
			//reason being is so that we can loop and removed
			//without altering the collection (which would cause errors)
			DelegateWrapper[] arry = ev_col.ToArray();
			
			//make sure the total array or list is there
			if(arry != null && arry.Length > 0) {
				//Find and compare the item we plan on deleting
				//by doing so we remove that exact object and clean up HEAP MEM
				foreach(DelegateWrapper wrapper in arry) {
					//Search through the listeners and compare
					if(wrapper._delegate == listener) {
						//If it is a match then remove the item from the array
						//in the collection
						ev_col.Remove(wrapper);
					}
				}
			}
			//if empty, delete the collection and just
			//clear the whole thing to conserve mem
			if(ev_col.Count == 0) {
				// The key is set to null rather than removed, so hasEventListenerAdded reports
				// false once the last listener of a type is gone.
				_listeners[type] = null;
			}
			//null the array for garbage collection
			arry = null;
		}
	}
	
	/// <summary>
	/// Checks to see if there is an active event listener hooked in the system
	/// </summary>
	/// <returns><c>true</c>, if event is already added <c>false</c> otherwise.</returns>
	/// <param name="type">Type.</param>
	public bool hasEventListenerAdded(string type) {
		// True only while at least one listener list for the type is stored; a missing type and an
		// emptied one both give false.
		return _listeners[type] != null;
	}
}
