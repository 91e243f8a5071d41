/*
 * Routes log calls to Unity's Debug, joining arguments with spaces and writing null ones as
 * "null". Log, LogWarning and their loadLog and profileLog aliases obey enabled, and forceLog
 * obeys forceLogEnabled. Errors and failed asserts are always logged.
 */
using System.Text;
using UnityEngine;

public class DortaviaDebug
{
	public static bool enabled = true;
	public static bool isEditor = false;
	public static bool forceLogEnabled = true;

	public static string join (object[] args)
	{
		StringBuilder sb = new StringBuilder ();
		for (int i = 0; i < args.Length; i++) {
			if (i > 0) {
				sb.Append (" ");
			}
			sb.Append (args [i] == null ? "null" : args [i].ToString ());
		}
		return sb.ToString ();
	}

	public static void Log (params object[] args)
	{
		if (enabled) {
			Debug.Log (join (args));
		}
	}

	public static void LogWarning (params object[] args)
	{
		if (enabled) {
			Debug.LogWarning (join (args));
		}
	}

	public static void LogError (params object[] args)
	{
		Debug.LogError (join (args));
	}

	public static void loadLog (params object[] args)
	{
		// The args array is passed on as the params array itself, not wrapped inside another one.
		Log (args);
	}

	public static void profileLog (params object[] args)
	{
		Log (args);
	}

	public static void forceLog (params object[] args)
	{
		if (forceLogEnabled) {
			Debug.Log (join (args));
		}
	}

	public static void Assert (bool condition, string msg)
	{
		if (!condition) {
			Debug.LogError (msg);
		}
	}
}
