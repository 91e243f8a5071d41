/// <summary>
/// Gates each report call on a flag string in DortaviaCore.httpVersion. The call goes to
/// DortaviaDebug.loadLog only when that flag is on, and each report kind has its own flag.
/// </summary>
public class DortaviaLuaIO
{
	public static bool isFirstInstall = false;
	public static int loadServerListError;

	/// <summary>
	/// A flag is on only when it is exactly "1". Null counts as off, and so does a missing
	/// httpVersion (through the ?. operator), as does any other text such as "true".
	/// </summary>
	private static bool on (string flag)
	{
		return flag == "1";
	}

	public static void gameStartReport (int step)
	{
		if (on (DortaviaCore.httpVersion?.report_start)) {
			DortaviaDebug.loadLog ("start", step);
		}
	}

	public static void gameFullBehaviourReport (string evt, string step, string a, string b)
	{
		if (on (DortaviaCore.httpVersion?.report_fullcollect)) {
			DortaviaDebug.loadLog (evt, step, a, b);
		}
	}

	public static void gameCustomBehaviourReport (string evt, string beh, string url, string a, string b)
	{
		if (on (DortaviaCore.httpVersion?.report_page_event)) {
			DortaviaDebug.loadLog (evt, beh, url, a, b);
		}
	}

	public static void gameNetworkExceptionReport (string kind, string msg, string url)
	{
		if (on (DortaviaCore.httpVersion?.report_exception)) {
			DortaviaDebug.loadLog (kind, msg, url);
		}
	}
}
