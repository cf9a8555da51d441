using System.Collections.Generic;
using System.IO;
using UnityEngine;

// Profile files live in persistentDataPath/Users/<subFolder>/<name><ext>; the folder is made on the first save.
public static class FileIO
{
	public static string generateUrlFromUserStreamingAssets(string fileName, string folder, string ext)
	{
		return Path.Combine(Application.persistentDataPath, folder, fileName + ext);
	}

	public static bool fileExistsInUserStreamingAssets(string fileName, string folder, string ext)
	{
		return File.Exists(generateUrlFromUserStreamingAssets(fileName, folder, ext));
	}

	public static string loadXmlDataFromUserProfile(string fileName, string subFolder, string ext)
	{
		return File.ReadAllText(generateUrlFromUserStreamingAssets(fileName, Path.Combine(UriConstants.USER_PROFILE_PATH, subFolder), ext));
	}

	public static void saveFileToUserProfile(string text, string fileName, string subFolder, string ext)
	{
		string path = generateUrlFromUserStreamingAssets(fileName, Path.Combine(UriConstants.USER_PROFILE_PATH, subFolder), ext);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, text);
	}

	// Shallow copy: callers may add or remove entries without touching the original.
	public static Dictionary<K, V> CloneDictionary<K, V>(Dictionary<K, V> source)
	{
		return new Dictionary<K, V>(source);
	}

	// Moves the rect by the offsets, then keeps it whole inside the screen.
	public static Rect CheckPointInsideScreen(Rect rect, float offsetX, float offsetY)
	{
		float x = Mathf.Clamp(rect.x + offsetX, 0, Mathf.Max(0, Screen.width - rect.width));
		float y = Mathf.Clamp(rect.y + offsetY, 0, Mathf.Max(0, Screen.height - rect.height));
		return new Rect(x, y, rect.width, rect.height);
	}
}
