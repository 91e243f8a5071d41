/// <summary>
/// Static string slots for cache folder, Lua and server-list settings.
/// </summary>
public class DortaviaServices
{
	public static string cacheFold;
	public static string lua;
	public static string serverListURL;
	public static string serverListURL2;
	public static string serverListStr;
}
