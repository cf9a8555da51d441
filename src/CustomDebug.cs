/*
 * Debug helpers that act only when Config's show-log switch is on or the caller passes force_show.
 * The first Log appends each accepted message to the static _message, separated by " |||| ", so
 * the text keeps growing for the life of the process. The dictionary and list helpers build a text
 * with one line per entry.
 */
using UnityEngine;
using System.Collections.Generic;

public static class CustomDebug{

	public static string _message;
	
	public static void Log( object message , bool force_show = false ) 
	{
		Config.RCMode();
		if( Config.isInShowLogMode( ) || force_show )
		{
			// With SHOW_LOG false, only calls with force_show true reach here; message.ToString()
			// is called directly, so a null message throws.
			_message = _message + " |||| "+message.ToString();
		}
	}
	
	public static void Log( object message , Object context , bool force_show = false  ) 
	{
		Config.RCMode();
		if( !Config.isInShowLogMode( ) && force_show  )
		{
		}
	}

	public static void logDictionary<K,V>(Dictionary<K,V> dictionary_to_read , bool force_show = false )
	{
		Config.RCMode();
		if( Config.isInShowLogMode() || force_show)
		{
			string msg = "----------------------------- Reading Dictionary --------------------------------- \n";
			foreach(KeyValuePair<K,V> k_v_p in dictionary_to_read)
			{
				msg += "Key:"+k_v_p.Key+" has value of:"+k_v_p.Value+"\n";
			}
		}
	}

	public static void logList<V>(List<V> list_to_read , bool force_show = false )
	{
		Config.RCMode();
		if( Config.isInShowLogMode() || force_show)
		{
			string msg = "----------------------------- Reading List --------------------------------- \n";
			foreach(V list_value in list_to_read)
			{
				msg += "Value:"+list_value+"\n";
			}
		}
	}
}
