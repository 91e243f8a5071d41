/*
 * Exposes three DortaviaDyMonoBehaviour methods to Lua through tolua: adding a listener by numeric
 * callback id, removing all listeners for a name, and dispatching an event. Each binding checks
 * the exact argument count, with self in slot 1. Any exception becomes a Lua error.
 */
using System;
using LuaInterface;

public class DortaviaDyMonoBehaviourWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(DortaviaDyMonoBehaviour), typeof(System.Object));
		L.RegFunction("addEventListener", addEventListener);
		L.RegFunction("removeAllEventListener", removeAllEventListener);
		L.RegFunction("dispatchEvent", dispatchEvent);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int addEventListener(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 4);
			DortaviaDyMonoBehaviour obj = (DortaviaDyMonoBehaviour)ToLua.CheckObject<DortaviaDyMonoBehaviour>(L, 1);
			string arg0 = ToLua.CheckString(L, 2);
			// The callback arrives as a Lua number and is truncated to an int id, which selects
			// the int overload of addEventListener.
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 3);
			string arg2 = ToLua.CheckString(L, 4);
			obj.addEventListener(arg0, arg1, arg2);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int removeAllEventListener(IntPtr L)
	{
		try
		{
			// Lua must pass the event name, so the C# default of an empty name is never used from
			// here.
			ToLua.CheckArgsCount(L, 2);
			DortaviaDyMonoBehaviour obj = (DortaviaDyMonoBehaviour)ToLua.CheckObject<DortaviaDyMonoBehaviour>(L, 1);
			string arg0 = ToLua.CheckString(L, 2);
			obj.removeAllEventListener(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int dispatchEvent(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			DortaviaDyMonoBehaviour obj = (DortaviaDyMonoBehaviour)ToLua.CheckObject<DortaviaDyMonoBehaviour>(L, 1);
			DortaviaEvent arg0 = (DortaviaEvent)ToLua.CheckObject<DortaviaEvent>(L, 2);
			obj.dispatchEvent(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
