/*
 * Acts as an SDK with no platform behind it. InitializeHandler reports success, both Get overloads
 * return an empty string, Set only logs the pair, and Send parses its JSON just to log the
 * eventName.
 */
using UnityEngine;

namespace ElviLix {
	/// <summary>
	/// 空的SDK
	/// </summary>
	internal class SimpleSDK : ScriptableObject, ISDKProxy
	{
		public static SimpleSDK Load() {
			return new SimpleSDK();
		}

		public bool InitializeHandler() {
			return true;
		}

		public void FinalizeHandler() {
		}

		public string Get(string key) {
			return string.Empty;
		}

		public string Get(string key, string value) {
			return string.Empty;
		}

		public void Set (string key, string value)
		{
			DortaviaDebug.Log("SimpleSDK", "Set key :  " + key + ", value : " + value);
		}

		public void Send(string str) {
			JsonObject jsonMsg = new JsonObject (str);
			string eventName = jsonMsg.GetString("eventName");
			DortaviaDebug.Log ("SimpleSDK", "Send eventName : " + eventName);
		}
	}
}
