/*
 * Static platform checks built on Application.platform, plus a few helpers. Several checks combine
 * others. isRelease is true when DortaviaCore.forcePC is set or isRelease3 holds. isPhone is
 * isAndroid or isIphone, and isPC covers both editors.
 */
using UnityEngine;
using System;
using System.Text;
using Object = UnityEngine.Object;

public class ToolUtils
{
	public static bool c_isRelease2 = false;

	// iphone / android / windows
	public static bool isRelease3()
	{
		// The Windows player counts as release along with both phone platforms.
		if(isAndroid()){
			return true;
		}else if(isIphone()){
			return true;
		}else if(Application.platform == RuntimePlatform.WindowsPlayer){
			return true;
		}

		return false;
	}

	// 不允许使用debug 面板
	public static bool isRelease2()
	{
        // Always false while c_isRelease2 is off. Otherwise true when DortaviaDebug is disabled or
        // the profiler panel is missing, inactive or disabled.
        if (!c_isRelease2)
        {
            return false;
        }

		if(!DortaviaDebug.enabled)
		{// debug 面板不开
			return true;
		}

		if(ProfilerPanel.profile == null)
		{
			return true;
		}else if(!ProfilerPanel.profile.gameObject.activeSelf)
		{
			return true;
		}else if(!ProfilerPanel.profile.enabled)
		{
			return true;
		}

		return false;
	}

    // forcePC 或 isRelease3
	public static bool isRelease()
	{
		if(DortaviaCore.forcePC)
		{
			return true;
		}

		if(isRelease3()){
			return true;
		}
		return false;
	}

	// 板子上跑的项目
	public static bool isWinPlayer()
	{
		// Also true in the Windows editor, unlike isRelease3.
		if(Application.platform == RuntimePlatform.WindowsPlayer)
		{
			return true;
		}else if(Application.platform == RuntimePlatform.WindowsEditor)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// True in either editor. The last check defers to DortaviaDebug.isEditor.
	/// </summary>
	public static bool isPC()
	{
		if(isWindowEditor()){
			return true;
		}else if(isMacEditor()){
			return true;
		}else if(isEditor()){
			return true;
		}
		return false;
	}

	public static bool isWindowEditor(){
		if(Application.platform == RuntimePlatform.WindowsEditor){
			return true;
		}
		return false;
	}

	public static bool isMacEditor(){
		if(Application.platform == RuntimePlatform.OSXEditor){
			return true;
		}
		return false;
	}

	public static bool isEditor(){
		return DortaviaDebug.isEditor;
	}

	public static bool isPhone(){
		if(isAndroid()){
			return true;
		}else if(isIphone()){
			return true;
		}
		return false;
	}

	public static bool isIphone(){
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			return true;
		}
		return false;
	}
	
	//ipad
	public static bool isIpad(){
		return false;
	}
	
	//Android 
	public static bool isAndroid(){
		if(Application.platform == RuntimePlatform.Android){
			return true;
		}
		return false;
	}
	
	
	public static string GetProjectName()
	{ 
		// Takes the second-to-last segment of dataPath, which ends in /Assets in the editor, so
		// ".../Game/Assets" gives "Game". A path without a slash throws.
		string[] s = Application.dataPath.Split('/');
		
		return s[s.Length - 2];
	}
	
	public static void openURL(string url)
	{
		Application.OpenURL(url);
	}
	
	public static string base64Encode(string value)
	{
		// Encodes the UTF-8 bytes as Base64: "hi" becomes "aGk=".
		var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(value);
		return System.Convert.ToBase64String(plainTextBytes);
	}
}
