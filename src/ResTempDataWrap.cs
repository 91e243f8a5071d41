/*
 * Exposes ResTempData to Lua through ToLua. Register declares the class with a no-argument
 * constructor and five read-write properties. Each callback reads its arguments from the Lua stack
 * and pushes its result back. Every callback turns a thrown exception into a Lua error through
 * toluaL_exception, so no exception escapes the callback.
 */
using System;
using LuaInterface;

public class ResTempDataWrap
{
	/// <summary>
	/// Only url, clientURL, crc, isEXP and checkURLBool are registered here, each paired with its
	/// getter and setter below. Other ResTempData fields stay out of Lua's reach through this
	/// binding.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(ResTempData), typeof(System.Object));
		L.RegFunction("New", _CreateResTempData);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.RegVar("url", get_url, set_url);
		L.RegVar("clientURL", get_clientURL, set_clientURL);
		L.RegVar("crc", get_crc, set_crc);
		L.RegVar("isEXP", get_isEXP, set_isEXP);
		L.RegVar("checkURLBool", get_checkURLBool, set_checkURLBool);
		L.EndClass();
	}

	/// <summary>
	/// Backs ResTempData.New in Lua. As in the Lua C API, the return value is the number of results
	/// pushed: 1 for the new object.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateResTempData(IntPtr L)
	{
		try
		{
			// lua_gettop gives the argument count, and only the empty call is accepted; passing
			// any argument makes New raise an error.
			int count = LuaDLL.lua_gettop(L);

			if (count == 0)
			{
				ResTempData obj = new ResTempData();
				ToLua.PushObject(L, obj);
				return 1;
			}
			return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: ResTempData.New");
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// All four getters share this pattern: stack slot 1 holds the ResTempData, its field is
	/// pushed, and 1 is returned for one result.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_url(IntPtr L)
	{
		// The variable is declared outside the try so the catch still sees what was read from slot
		// 1. If that value is null, the nil-index message is passed along with the exception.
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			// A slot holding some other type fails this cast, and the catch reports it.
			ResTempData obj = (ResTempData)o;
			string ret = obj.url;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index url on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_clientURL(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			ResTempData obj = (ResTempData)o;
			string ret = obj.clientURL;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index clientURL on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_crc(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			ResTempData obj = (ResTempData)o;
			string ret = obj.crc;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index crc on a nil value");
		}
	}

	/// <summary>
	/// Boolean fields are pushed with lua_pushboolean, while string fields use lua_pushstring.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_isEXP(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			ResTempData obj = (ResTempData)o;
			bool ret = obj.isEXP;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index isEXP on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_checkURLBool(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			ResTempData obj = (ResTempData)o;
			bool ret = obj.checkURLBool;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index checkURLBool on a nil value");
		}
	}

	/// <summary>
	/// All four setters share this pattern: slot 1 is the object and slot 2 the new value. They
	/// return 0 because nothing is pushed back.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_url(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			ResTempData obj = (ResTempData)o;
			// The assignment comes after CheckString, so if the check throws, url keeps its old
			// value.
			string arg0 = ToLua.CheckString(L, 2);
			obj.url = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index url on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_clientURL(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			ResTempData obj = (ResTempData)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.clientURL = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index clientURL on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_crc(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			ResTempData obj = (ResTempData)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.crc = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index crc on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_isEXP(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			ResTempData obj = (ResTempData)o;
			// Boolean setters read slot 2 with luaL_checkboolean. The assignment follows the
			// check, so if the check throws, the field is left as it was.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.isEXP = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index isEXP on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_checkURLBool(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			ResTempData obj = (ResTempData)o;
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.checkURLBool = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index checkURLBool on a nil value");
		}
	}
}
