/*
 * Reads the game's resources (JSON data, textures, objects) from the Resources folder, and keeps
 * saves as one file per key under persistentDataPath, written and read through Serializer.
 */
using System.IO;
using SimpleJSON;
using UnityEngine;

public static class DataFile
{
	public static string persistentDataPath
	{
		get { return Application.persistentDataPath; }
	}

	static string FilePath(string key)
	{
		return Path.Combine(persistentDataPath, key);
	}

	public static JSONNode LoadResJson(string path)
	{
		TextAsset asset = Resources.Load(path) as TextAsset;
		return asset == null ? null : JSON.Parse(asset.text);
	}

	public static Texture LoadResTexture(string path)
	{
		return Resources.Load(path) as Texture;
	}

	public static GameObject LoadResObj(string path)
	{
		return Resources.Load(path) as GameObject;
	}

	public static void SaveClass<T>(string key, T data) where T : class
	{
		Serializer.Save<T>(FilePath(key), data);
	}

	/// <summary>
	/// Gives null when there is no file for the key; a file that can't be read throws.
	/// </summary>
	public static T LoadClass<T>(string key) where T : class
	{
		if (!Exists(key))
		{
			return null;
		}
		return Serializer.Load<T>(FilePath(key));
	}

	public static bool Exists(string key)
	{
		return File.Exists(FilePath(key));
	}

	public static void DeleteFile(string key)
	{
		File.Delete(FilePath(key));
	}
}
