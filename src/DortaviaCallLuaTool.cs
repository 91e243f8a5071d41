public class DortaviaCallLuaTool
{
	public static object[] callLua (string func, params object[] args)
	{
		if (LuaScriptMgr.Instance == null) {
			return null;
		}
		return LuaScriptMgr.Instance.CallLuaFunction (func, args);
	}

	public static string callLuaReStr (string func, params object[] args)
	{
		object[] r = callLua (func, args);
		return r == null || r.Length == 0 || r [0] == null ? "" : r [0].ToString ();
	}

	public static void removeByIdFromCS (int proxyId)
	{
		if (proxyId > 0) {
			callLua ("LuaDataProxy.removeByIdFromCS", proxyId);
		}
	}

	public static DortaviaSocketReceiveDataProxy callLuaReObject (string func, ByteArray b, string scene, System.Type t)
	{
		object[] r = callLua (func, b, scene);
		return r == null || r.Length == 0 ? null : r [0] as DortaviaSocketReceiveDataProxy;
	}
}
