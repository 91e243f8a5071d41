/// <summary>
/// Only logs the given event name through DortaviaDebug.Log under a fixed tag.
/// </summary>
public class SDKEventManager
{
	public static void AppflyerTrackSelfDefine (string eventName)
	{
		DortaviaDebug.Log ("AppsFlyer", eventName);
	}
}
