/*
 * Binds DortaviaSceneLoader to Lua via ToLua: Register declares a load method, a New constructor
 * and __tostring, and each callback reads the Lua stack, calls the C# member and returns its
 * pushed-result count, turning exceptions into Lua errors.
 */
using System;
using UnityEngine;
using LuaInterface;

public class DortaviaSceneLoaderWrap
{
	public static void Register(LuaState L)
	{
		// DortaviaDyComponent is named as the base, so scripts can reach members registered for it
		// through a loader.
		L.BeginClass(typeof(DortaviaSceneLoader), typeof(DortaviaDyComponent));
		L.RegFunction("load", load);
		L.RegFunction("New", _CreateDortaviaSceneLoader);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateDortaviaSceneLoader(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			// New accepts no arguments; passing any raises a Lua error instead of constructing a
			// loader.
			if (count == 0)
			{
				DortaviaSceneLoader obj = new DortaviaSceneLoader();
				ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: DortaviaSceneLoader.New");
			}
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int load(IntPtr L)
	{
		try
		{
			// Slot 1 must be the loader itself, as in loader:load(data), and slot 2 a ResTempData.
			ToLua.CheckArgsCount(L, 2);
			DortaviaSceneLoader obj = (DortaviaSceneLoader)ToLua.CheckObject<DortaviaSceneLoader>(L, 1);
			ResTempData arg0 = (ResTempData)ToLua.CheckObject<ResTempData>(L, 2);
			obj.load(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
