/*
 * Sends every ISDKProxy call to a static method of one Java class through Unity's
 * AndroidJavaClass. InitializeHandler must run first, because it creates the shared static handle
 * that the other methods call through.
 */
using UnityEngine;

namespace ElviLix {
	internal class AndroidSDKProxy : ISDKProxy
	{
		private static AndroidJavaClass smAndroid;

		public bool InitializeHandler() {
			// The handle is static, so later instances reuse the class found by the first
			// successful lookup.
			if (smAndroid == null)
				smAndroid = new AndroidJavaClass ("com.GF.framework.SDKProxyManager");
			return smAndroid.CallStatic<bool> ("InitSDKProxy");
		}

		public void FinalizeHandler() {
			smAndroid.CallStatic ("CloseSDKProxy");
		}

		public string Get(string key) {
			return smAndroid.CallStatic<string>("GetSDKValue", key);
		}

		public string Get(string key, string value) {
			return smAndroid.CallStatic< string> ("GetSDKValue", key, value);
		}

		public void Set(string key, string value) {
			smAndroid.CallStatic("SetSDKValue", key, value);
		}

		public void Send(string strJson) {
			smAndroid.CallStatic ("SendToSDKProxy", strJson);
		}
	}
}
