/*
 * Owns the Lua state. The constructor binds the wrappers and adds a require searcher that serves
 * chunks from DortaviaLuaInit's caches. It also offers a guarded way to call global Lua functions
 * and a Destroy that disposes the state. The most recent instance is published through the static
 * field.
 */
using System;
using LuaInterface;
using UnityEngine;

public class LuaScriptMgr
{
	public static LuaScriptMgr Instance;
	public LuaState lua;

	public LuaScriptMgr ()
	{
		Instance = this;
		lua = new LuaState();
		LuaBinder.Bind(lua);
		lua.BeginModule(null);
		lua.BeginModule("package");
		lua.RegFunction("cacheLoader", CacheLoader);
		lua.EndModule();
		lua.EndModule();
		// Position 2 puts the cache searcher after the preload searcher and ahead of the standard
		// file searchers.
		lua.DoString("table.insert(package.searchers, 2, package.cacheLoader)");
	}

	public LuaState getLuaStateNew ()
	{
		return lua;
	}

	public object[] CallLuaFunction (string name, params object[] args)
	{
		// A missing function returns null, and so does a call that throws, so callers cannot tell
		// the two apart.
		LuaFunction f = lua.GetFunction(name);
		if (f == null) {
			return null;
		}
		try {
			return f.Call(args);
		} catch (LuaException e) {
			Debug.LogError(e.Message);
			return null;
		} finally {
			// Runs on both the success and the error path, so the function reference is always
			// released.
			f.Dispose();
		}
	}

	public void Destroy ()
	{
		lua.Dispose();
		// The lua field still points to the disposed state afterwards.
		Instance = null;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CacheLoader (IntPtr L)
	{
		try {
			string name = ToLua.CheckString(L, 1);
			LuaFunction f;
			byte[] b;
			// Precompiled functions in luacacheNew win over raw chunks in luacache.
			if (DortaviaLuaInit.luacacheNew != null && DortaviaLuaInit.luacacheNew.TryGetValue(name, out f)) {
				ToLua.Push(L, f);
			} else if (DortaviaLuaInit.luacache != null && DortaviaLuaInit.luacache.TryGetValue(name, out b)) {
				// Compiles the cached bytes into a function on the stack, and a compile error
				// becomes a Lua error carrying its message.
				if (LuaDLL.luaL_loadbuffer(L, b, b.Length, name) != 0) {
					return LuaDLL.luaL_throw(L, LuaDLL.lua_tostring(L, -1));
				}
			} else {
				// Returning a string tells require that this searcher has nothing, and that text
				// is added to its not-found message.
				LuaDLL.lua_pushstring(L, "\n\tno cached chunk '" + name + "'");
			}
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
