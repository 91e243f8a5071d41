/*
 * Holds two process-wide Lua caches keyed by string, one of raw bytes and one of LuaFunction
 * values. A lazily created singleton's RegisterFunc makes sure a LuaScriptMgr exists.
 */
using System.Collections.Generic;
using LuaInterface;

public class DortaviaLuaInit
{
	public static Dictionary<string, byte[]> luacache = new Dictionary<string, byte[]>();
	public static Dictionary<string, LuaFunction> luacacheNew = new Dictionary<string, LuaFunction>();
	static DortaviaLuaInit instance;

	public static DortaviaLuaInit Instance {
		get {
			if (instance == null) {
				instance = new DortaviaLuaInit();
			}
			return instance;
		}
	}

	public void RegisterFunc ()
	{
		// A LuaScriptMgr is created only when LuaScriptMgr.Instance is null, and this method does
		// not keep the new object.
		if (LuaScriptMgr.Instance == null) {
			new LuaScriptMgr();
		}
	}
}
