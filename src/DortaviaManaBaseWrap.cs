/*
 * Exposes DortaviaManaBase to Lua as a subclass of DortaviaDyMonoBehaviour, with a New constructor
 * served by _CreateDortaviaManaBase and a string conversion.
 */
using System;
using LuaInterface;
using UnityEngine;

public class DortaviaManaBaseWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(DortaviaManaBase), typeof(DortaviaDyMonoBehaviour), null);
		L.RegFunction("New", new LuaCSFunction(_CreateDortaviaManaBase));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateDortaviaManaBase(IntPtr L)
	{
		try
		{
			int num = LuaDLL.lua_gettop(L);
			// New takes no arguments; passing any raises a Lua error instead of creating an
			// object.
			if (num == 0)
			{
				DortaviaManaBase obj = new DortaviaManaBase();
				ToLua.PushObject(L, obj);
				return 1;
			}
			return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: DortaviaManaBase.New");
		}
		catch (Exception e)
		{
			// A managed exception is reported to Lua as an error.
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
