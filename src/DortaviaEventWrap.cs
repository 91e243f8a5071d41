/*
 * Registers DortaviaEvent with tolua so Lua can create events and fetch one with getCurrEvent. Lua
 * can also read the name, sign, target and data through data8 fields. Each field gets a getter and
 * no setter, so Lua sees them as read-only. All getters share one helper that reads the event from
 * stack slot 1 and pushes the chosen field.
 */
using System;
using LuaInterface;

public class DortaviaEventWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(DortaviaEvent), typeof(System.Object));
		L.RegFunction("getCurrEvent", getCurrEvent);
		L.RegFunction("New", _CreateDortaviaEvent);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.RegVar("name", get_name, null);
		L.RegVar("data", get_data, null);
		L.RegVar("data2", get_data2, null);
		L.RegVar("sign", get_sign, null);
		L.RegVar("data3", get_data3, null);
		L.RegVar("data4", get_data4, null);
		L.RegVar("data5", get_data5, null);
		L.RegVar("data6", get_data6, null);
		L.RegVar("data7", get_data7, null);
		L.RegVar("data8", get_data8, null);
		L.RegVar("target", get_target, null);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateDortaviaEvent(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			// Accepts a name alone or a name plus one data value; any other count raises a Lua
			// error naming the constructor.
			if (count == 1 || count == 2)
			{
				string arg0 = ToLua.CheckString(L, 1);
				// Slot 2 becomes the event's data, converted from whatever Lua value it holds.
				DortaviaEvent obj = new DortaviaEvent(arg0, ToLua.ToVarObject(L, 2));
				ToLua.PushObject(L, obj);
				return 1;
			}
			return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: DortaviaEvent.New");
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int getCurrEvent(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			// The Lua number is truncated to an int before the lookup.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
			ToLua.PushObject(L, DortaviaEvent.getCurrEvent(arg0));
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// On failure the Lua error carries the indexed object and the text "attempt to index
	/// &lt;field&gt; on a nil value".
	/// </summary>
	static int get(IntPtr L, Func<DortaviaEvent, object> f, string name)
	{
		object o = null;

		try
		{
			// Slot 1 is cast to DortaviaEvent, so any other type throws and takes the same error
			// path.
			o = ToLua.ToObject(L, 1);
			ToLua.PushObject(L, f((DortaviaEvent)o));
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index " + name + " on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_name(IntPtr L)
	{
		// Each getter only names its field; reading, pushing and error handling happen in get.
		return get(L, e => e.name, "name");
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_data(IntPtr L)
	{
		return get(L, e => e.data, "data");
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_data2(IntPtr L)
	{
		return get(L, e => e.data2, "data2");
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_sign(IntPtr L)
	{
		return get(L, e => e.sign, "sign");
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_data3(IntPtr L)
	{
		return get(L, e => e.data3, "data3");
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_data4(IntPtr L)
	{
		return get(L, e => e.data4, "data4");
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_data5(IntPtr L)
	{
		return get(L, e => e.data5, "data5");
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_data6(IntPtr L)
	{
		return get(L, e => e.data6, "data6");
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_data7(IntPtr L)
	{
		return get(L, e => e.data7, "data7");
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_data8(IntPtr L)
	{
		return get(L, e => e.data8, "data8");
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_target(IntPtr L)
	{
		return get(L, e => e.target, "target");
	}
}
