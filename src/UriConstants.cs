using UnityEngine;
using System;

/// <summary>
/// All Uri constants used to get config data from xml , json, etc.
/// </summary>
public class UriConstants
{    
    /**All pathes are relative to the app*/
	public const string USER_PROFILE_RESOURCE_PATH = "Asset/Resources/";

    /* Patches are relative to Application.persistentDataPath */
    public const string USER_PROFILE_PATH = "Users";

    
}
