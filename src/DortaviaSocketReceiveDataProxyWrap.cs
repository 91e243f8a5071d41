/*
 * Exposes DortaviaSocketReceiveDataProxy to Lua through ToLua. Register declares the class with
 * DisposeData as its base and binds each C# stub under a Lua name. Every stub checks the argument
 * count, takes the proxy from stack slot 1, calls the matching method and pushes its result. The
 * stub returns the number of values it pushed. Exceptions are caught and turned into Lua errors by
 * toluaL_exception, so they never unwind through native Lua frames.
 */
using System;
using LuaInterface;

public class DortaviaSocketReceiveDataProxyWrap
{
	public static void Register(LuaState L)
	{
		// BeginClass and EndClass bracket the registrations. The strings given to RegFunction are
		// the names Lua code calls.
		L.BeginClass(typeof(DortaviaSocketReceiveDataProxy), typeof(DisposeData));
		L.RegFunction("setByteArray", setByteArray);
		L.RegFunction("getMsgHead", getMsgHead);
		L.RegFunction("getMsgBack", getMsgBack);
		L.RegFunction("getErrorCode", getErrorCode);
		L.RegFunction("isErrorCode", isErrorCode);
		L.RegFunction("bytesAvailable", bytesAvailable);
		L.RegFunction("addShortData", addShortData);
		L.RegFunction("addMutableString", addMutableString);
		L.RegFunction("addIntData", addIntData);
		L.RegFunction("addLongData", addLongData);
		L.RegFunction("addFloatData", addFloatData);
		L.RegFunction("addDoubleData", addDoubleData);
		L.RegFunction("addByteData", addByteData);
		L.RegFunction("addByteData2", addByteData2);
		L.RegFunction("getItemData", getItemData);
		// New maps to the constructor stub, and __tostring makes tostring(proxy) use the object's
		// ToString.
		L.RegFunction("New", _CreateDortaviaSocketReceiveDataProxy);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.EndClass();
	}

	/// <summary>
	/// This attribute lets ahead-of-time compiled platforms call the static method from native Lua
	/// code. Every stub in the class carries it.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateDortaviaSocketReceiveDataProxy(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			// Only a call with no arguments is accepted. proxy.New() pushes a fresh proxy and
			// returns 1 value.
			if (count == 0)
			{
				DortaviaSocketReceiveDataProxy obj = new DortaviaSocketReceiveDataProxy();
				ToLua.PushObject(L, obj);
				return 1;
			}
			// Any other argument count is reported to Lua as an error naming the constructor.
			return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: DortaviaSocketReceiveDataProxy.New");
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int setByteArray(IntPtr L)
	{
		try
		{
			// Expects the proxy and a ByteArray. CheckObject raises a Lua error when a slot holds
			// the wrong type. The stub returns 0 because nothing is pushed back.
			ToLua.CheckArgsCount(L, 2);
			DortaviaSocketReceiveDataProxy obj = (DortaviaSocketReceiveDataProxy)ToLua.CheckObject<DortaviaSocketReceiveDataProxy>(L, 1);
			ByteArray arg0 = (ByteArray)ToLua.CheckObject<ByteArray>(L, 2);
			obj.setByteArray(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int getMsgHead(IntPtr L)
	{
		try
		{
			// Called as proxy:getMsgHead(), so self is the only argument. The short result is
			// pushed as a Lua integer.
			ToLua.CheckArgsCount(L, 1);
			DortaviaSocketReceiveDataProxy obj = (DortaviaSocketReceiveDataProxy)ToLua.CheckObject<DortaviaSocketReceiveDataProxy>(L, 1);
			short o = obj.getMsgHead();
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int getMsgBack(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			DortaviaSocketReceiveDataProxy obj = (DortaviaSocketReceiveDataProxy)ToLua.CheckObject<DortaviaSocketReceiveDataProxy>(L, 1);
			// Same pattern as getMsgHead, pushing getMsgBack's short.
			short o = obj.getMsgBack();
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int getErrorCode(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			DortaviaSocketReceiveDataProxy obj = (DortaviaSocketReceiveDataProxy)ToLua.CheckObject<DortaviaSocketReceiveDataProxy>(L, 1);
			// getErrorCode's short is pushed as a Lua integer.
			short o = obj.getErrorCode();
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int isErrorCode(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			DortaviaSocketReceiveDataProxy obj = (DortaviaSocketReceiveDataProxy)ToLua.CheckObject<DortaviaSocketReceiveDataProxy>(L, 1);
			// The result is pushed as a Lua boolean, not a number.
			bool o = obj.isErrorCode();
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int bytesAvailable(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			DortaviaSocketReceiveDataProxy obj = (DortaviaSocketReceiveDataProxy)ToLua.CheckObject<DortaviaSocketReceiveDataProxy>(L, 1);
			// Pushes the int count reported by bytesAvailable.
			int o = obj.bytesAvailable();
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int addShortData(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			DortaviaSocketReceiveDataProxy obj = (DortaviaSocketReceiveDataProxy)ToLua.CheckObject<DortaviaSocketReceiveDataProxy>(L, 1);
			// Pushes the short that addShortData returns. The stubs from here through addByteData2
			// differ only in the method called and the push function used.
			short o = obj.addShortData();
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int addMutableString(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			DortaviaSocketReceiveDataProxy obj = (DortaviaSocketReceiveDataProxy)ToLua.CheckObject<DortaviaSocketReceiveDataProxy>(L, 1);
			// The string result is pushed with lua_pushstring.
			string o = obj.addMutableString();
			LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int addIntData(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			DortaviaSocketReceiveDataProxy obj = (DortaviaSocketReceiveDataProxy)ToLua.CheckObject<DortaviaSocketReceiveDataProxy>(L, 1);
			// The int result is pushed as a Lua integer.
			int o = obj.addIntData();
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int addLongData(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			DortaviaSocketReceiveDataProxy obj = (DortaviaSocketReceiveDataProxy)ToLua.CheckObject<DortaviaSocketReceiveDataProxy>(L, 1);
			// The long goes through lua_pushinteger, like the smaller integer types.
			long o = obj.addLongData();
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int addFloatData(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			DortaviaSocketReceiveDataProxy obj = (DortaviaSocketReceiveDataProxy)ToLua.CheckObject<DortaviaSocketReceiveDataProxy>(L, 1);
			// Floats use lua_pushnumber, so Lua receives a number rather than an integer.
			float o = obj.addFloatData();
			LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int addDoubleData(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			DortaviaSocketReceiveDataProxy obj = (DortaviaSocketReceiveDataProxy)ToLua.CheckObject<DortaviaSocketReceiveDataProxy>(L, 1);
			// The double is pushed as a Lua number through lua_pushnumber.
			double o = obj.addDoubleData();
			LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int addByteData(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			DortaviaSocketReceiveDataProxy obj = (DortaviaSocketReceiveDataProxy)ToLua.CheckObject<DortaviaSocketReceiveDataProxy>(L, 1);
			// The byte arrives in Lua as an integer from 0 to 255.
			byte o = obj.addByteData();
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int addByteData2(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			DortaviaSocketReceiveDataProxy obj = (DortaviaSocketReceiveDataProxy)ToLua.CheckObject<DortaviaSocketReceiveDataProxy>(L, 1);
			// Same as addByteData, but the value comes from addByteData2.
			byte o = obj.addByteData2();
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int getItemData(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			DortaviaSocketReceiveDataProxy obj = (DortaviaSocketReceiveDataProxy)ToLua.CheckObject<DortaviaSocketReceiveDataProxy>(L, 1);
			// The index comes from luaL_checknumber, which raises a Lua error for a non-number.
			// The int cast truncates it, so 2.7 becomes 2.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			object o = obj.getItemData(arg0);
			// ToLua.Push chooses the Lua form from the object's runtime type, since getItemData
			// returns a plain object.
			ToLua.Push(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
