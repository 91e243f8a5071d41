/*
 * Provides device and channel queries plus a key-value store kept in a static dictionary. Saved
 * values last only while the process runs, and every SDK instance shares them.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class SDK
{
	public static bool iosSelectImg_flag = false;
	private static Dictionary<string, string> store = new Dictionary<string, string> ();
	public string mac = "02:00:00:00:00:00";
	public string channelCode = "0";

	/// <summary>
	/// Reads the "gameInfo" key through the GameLoading.sdk instance.
	/// </summary>
	public static string getGameInfo ()
	{
		return GameLoading.sdk.GetValueByKeyChain ("gameInfo");
	}

	public static void saveGameInfo (string v)
	{
		GameLoading.sdk.SaveValueByKeyChain ("gameInfo", v);
	}

	public string GetMac ()
	{
		return mac;
	}

	public string GetChannelCode ()
	{
		return channelCode;
	}

	public string GetImei ()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}

	public string GetModel ()
	{
		return SystemInfo.deviceModel;
	}

	public string GetValueByKeyChain (string key)
	{
		string v;
		// A key that was never saved returns an empty string, not null.
		return store.TryGetValue (key, out v) ? v : string.Empty;
	}

	public void SaveValueByKeyChain (string key, string v)
	{
		// Overwrites any earlier value stored under the key.
		store [key] = v;
	}

	public double freeDiskSpace ()
	{
		// Returns the free bytes on the drive that holds the persistent data folder, widened to
		// double.
		return new DriveInfo (Path.GetFullPath (Application.persistentDataPath)).AvailableFreeSpace;
	}
}
