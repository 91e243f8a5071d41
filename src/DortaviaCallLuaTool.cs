/*
 * Calls a named global Lua function through LuaScriptMgr and converts its first result. With no
 * LuaScriptMgr instance every call yields null, false, "" or 0.
 */
using System;

public static class DortaviaCallLuaTool
{
	public static object[] callLua (string func, params object[] args)
	{
		if (LuaScriptMgr.Instance == null) {
			return null;
		}
		return LuaScriptMgr.Instance.CallLuaFunction(func, args);
	}

	static object call (string func, object[] args)
	{
		object[] r = callLua(func, args);
		return r != null && r.Length > 0 ? r[0] : null;
	}

	public static bool callLuaReBool (string func, params object[] args)
	{
		object r = call(func, args);
		return r is bool && (bool)r;
	}

	public static string callLuaReStr (string func, params object[] args)
	{
		object r = call(func, args);
		return r == null ? "" : r.ToString();
	}

	public static int callLuaReInt (string func, params object[] args)
	{
		object r = call(func, args);
		// Only a double first result is converted, truncating toward zero, so 3.9 gives 3; any
		// other type gives 0. The float and long variants follow the same rule.
		return r is double ? (int)(double)r : 0;
	}

	public static float callLuaReFloat (string func, params object[] args)
	{
		object r = call(func, args);
		return r is double ? (float)(double)r : 0;
	}

	public static long callLuaReLong (string func, params object[] args)
	{
		object r = call(func, args);
		return r is double ? (long)(double)r : 0;
	}

	public static void removeByIdFromCS (int id)
	{
		// Ids of zero or less are not sent to Lua.
		if (id > 0) {
			callLua("LuaDataProxy.removeByIdFromCS", id);
		}
	}

	/// <summary>
	/// Passes the buffer and scene to Lua and keeps the first result only if it is a
	/// DortaviaSocketReceiveDataProxy.
	/// </summary>
	public static DortaviaSocketReceiveDataProxy callLuaReObject (string func, ByteArray b, string scene, System.Type t)
	{
		object[] r = callLua(func, b, scene);
		return r == null || r.Length == 0 ? null : r[0] as DortaviaSocketReceiveDataProxy;
	}
}
