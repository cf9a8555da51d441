/*
 * Fixed switches for logging, game-debug and testing modes, read through static methods, plus a
 * shared, changeable file extension string.
 */
using UnityEngine;

public class Config{
	 
	private const bool SHOW_LOG = false;
	private const bool GAME_DEBUG = true;
	private const bool TESTING_MODE = false;
	private const bool RC = false;
	public static string file_ext = ".xml";

	
	public static bool isInTestingMode( ) {
		return TESTING_MODE ;
	}
	
	public static bool isInShowLogMode( ) {
		return SHOW_LOG ;
	}
	
	public static bool isInGameDebugMode() {
		return GAME_DEBUG ;
	}

	public static void RCMode(){
		
	}
}
