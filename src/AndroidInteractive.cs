/*
 * Answers device queries with the SDK's MAC address and Unity's device model and OS string. It
 * also returns a network type code mapped from Unity's reachability.
 */
using UnityEngine;

public class AndroidInteractive : MonoBehaviour
{
	public string getMacAddress ()
	{
		return GameLoading.sdk.GetMac ();
	}

	public string model ()
	{
		return SystemInfo.deviceModel;
	}

	public string version ()
	{
		return SystemInfo.operatingSystem;
	}

	public int getNetWorkType ()
	{
		if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) {
			return SystemEnv.NETWORKTYPE_WIFI;
		}
		if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) {
			return SystemEnv.NETWORKTYPE_3G;
		}
		// No reachability at all gives the invalid code.
		return SystemEnv.NETWORKTYPE_INVALID;
	}
}
