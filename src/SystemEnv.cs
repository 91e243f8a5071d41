/*
 * A component kept across scenes. On Android, Start adds an AndroidInteractive component and
 * stores it in a static field. The static getters forward to that field, and return an empty
 * string or -1 on other platforms or before Start. getSystemInfo builds a newline-joined report
 * from Unity's SystemInfo and Screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/*
    设备 
    <uses-permission android:name="android.permission.READ_PHONE_STATE" />
 */

/**
 *  系统
 */

public class SystemEnv : MonoBehaviour
{
	private static AndroidInteractive android ;

	/// <summary>
	/// Left at 0. getNetWorkType reports -1, not this value, when no Android helper exists.
	/// </summary>
	public static int NETWORKTYPE_INVALID;   // 未知 
	public static int NETWORKTYPE_2G = 2;
	public static int NETWORKTYPE_3G = 3;
	public static int NETWORKTYPE_WIFI = 4;

	void Awake()
	{
		// Keeping the whole GameObject also keeps the AndroidInteractive added in Start alive
		// across scene loads.
		UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
	}

	void Start(){
		if(ToolUtils.isAndroid()){
			// The field is static, so on Android every getter uses the component from the last
			// SystemEnv to start.
			android = this.gameObject.AddComponent<AndroidInteractive>();
			
		}else if(ToolUtils.isIphone())
		{
			
		}
	}

	public static string getMacAddress()
	{
		if(android !=null)
		{
			return android.getMacAddress();
		}

		return string.Empty;
	}

	public static string model(){
		if(android !=null)
		{
			return android.model();
		}
		return string.Empty;
	}
	public static string version(){
		if(android !=null)
		{
			return android.version();
		}
		return string.Empty;
	}
	public static int getNetWorkType(){
		if(android !=null)
		{
			return android.getNetWorkType();
		}

		return -1;// 无网络类型
	}

	public static string getSystemInfo(){
		
		List<string>  ls = new List<string>();
		ls.Add("operatingSystem:"+SystemInfo.operatingSystem);
		ls.Add("processorType:"+SystemInfo.processorType);
		ls.Add("processorCount:"+SystemInfo.processorCount);
		ls.Add("systemMemorySize:"+SystemInfo.systemMemorySize);
		ls.Add("deviceName:"+SystemInfo.deviceName);
		ls.Add("npotSupport:"+SystemInfo.npotSupport);
		
		ls.Add("deviceModel:"+SystemInfo.deviceModel);
		ls.Add("graphicsMemorySize:"+SystemInfo.graphicsMemorySize);
		ls.Add("graphicsDeviceName:"+SystemInfo.graphicsDeviceName);
		ls.Add("graphicsShaderLevel:"+SystemInfo.graphicsShaderLevel);
		ls.Add("graphicsDeviceVendor:"+SystemInfo.graphicsDeviceVendor);
		ls.Add("graphicsDeviceID:"+SystemInfo.graphicsDeviceID);
		ls.Add("graphicsDeviceVersion:"+SystemInfo.graphicsDeviceVersion);
		
		ls.Add("deviceUniqueIdentifier:"+SystemInfo.deviceUniqueIdentifier);
		ls.Add("deviceType:"+SystemInfo.deviceType);
		ls.Add("screen:w="+Screen.width+",h="+Screen.height);
		
		return string.Join("\n",ls.ToArray());
	}

}
