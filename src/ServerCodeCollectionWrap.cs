/*
 * Registers ServerCodeCollection with Lua as a subclass of DortaviaDyMonoBehaviour. It exposes two
 * static functions that forward a Lua table and a string to the matching ServerCodeCollection
 * methods.
 */
using System;
using LuaInterface;

public class ServerCodeCollectionWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(ServerCodeCollection), typeof(DortaviaDyMonoBehaviour));
		L.RegFunction("addServerInterfaceLua", addServerInterfaceLua);
		L.RegFunction("addParserServerCodeLua", addParserServerCodeLua);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int addServerInterfaceLua(IntPtr L)
	{
		try
		{
			// Exactly two arguments are expected, a table in slot 1 and a string in slot 2, and
			// they are checked before the forward call.
			ToLua.CheckArgsCount(L, 2);
			LuaTable arg0 = ToLua.CheckLuaTable(L, 1);
			string arg1 = ToLua.CheckString(L, 2);
			ServerCodeCollection.addServerInterfaceLua(arg0, arg1);
			// Returns 0 because nothing is pushed back to Lua.
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int addParserServerCodeLua(IntPtr L)
	{
		try
		{
			// Uses the same argument checks as addServerInterfaceLua.
			ToLua.CheckArgsCount(L, 2);
			LuaTable arg0 = ToLua.CheckLuaTable(L, 1);
			string arg1 = ToLua.CheckString(L, 2);
			ServerCodeCollection.addParserServerCodeLua(arg0, arg1);
			return 0;
		}
		catch(Exception e)
		{
			// Any exception, including a failed argument check, becomes a Lua error here.
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
