/*
 * Signature of every event listener: the event plus a hashtable of extra values.
 */
using System.Collections;

public delegate void EventListenerDelegate(BaseEvent evt, Hashtable values);
