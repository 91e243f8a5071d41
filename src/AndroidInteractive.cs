using System.Net.NetworkInformation;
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
		return NetworkInterface.GetIsNetworkAvailable () ? SystemEnv.NETWORKTYPE_WIFI : SystemEnv.NETWORKTYPE_INVALID;
	}
}
