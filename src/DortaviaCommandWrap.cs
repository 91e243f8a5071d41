/// <summary>
/// Exposes DortaviaCommand to Lua scripts through the ToLua binding layer. Register maps each
/// Lua-visible name to a static callback. Each callback checks the argument count and types on the
/// Lua stack, then calls the matching DortaviaCommand member. It pushes any return value and
/// returns how many values it left on the stack for Lua. Any .NET exception is caught and turned
/// into a Lua error, so the failure reaches the calling script instead of escaping through the
/// native callback.
/// </summary>
public class DortaviaCommandWrap
{
	/// <summary>
	/// Every RegFunction call must sit between BeginClass and EndClass to land on this class; "New"
	/// maps to the constructor wrapper and "__tostring" to ToLua's generic string conversion.
	/// </summary>
	public static void Register(LuaInterface.LuaState L)
	{
		// Naming DortaviaDyMonoBehaviour as the base lets scripts also reach the members registered
		// for that type.
		L.BeginClass(typeof(DortaviaCommand), typeof(DortaviaDyMonoBehaviour));
		L.RegFunction("receiveDataFromSocketEvent", receiveDataFromSocketEvent);
		L.RegFunction("registerCommand", registerCommand);
		L.RegFunction("registerCommandLua", registerCommandLua);
		L.RegFunction("getEvent", getEvent);
		L.RegFunction("getCommandSign", getCommandSign);
		L.RegFunction("registerEventCommand", registerEventCommand);
		L.RegFunction("execute", execute);
		L.RegFunction("New", _CreateDortaviaCommand);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int _CreateDortaviaCommand(System.IntPtr L)
	{
		try
		{
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			// Only the zero-argument form is accepted, so DortaviaCommand.New(x) raises a Lua
			// error instead of ignoring the extra argument.
			if (count == 0)
			{
				DortaviaCommand obj = new DortaviaCommand();
				LuaInterface.ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: DortaviaCommand.New");
			}
		}
		catch (System.Exception e)
		{
			// The exception is converted into a Lua error on L; the returned value is what the
			// callback hands back to the Lua runtime.
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int receiveDataFromSocketEvent(System.IntPtr L)
	{
		try
		{
			// Instance methods expect self at stack index 1, so scripts call them with colon
			// syntax; here three slots are required, and a wrong count throws into the catch
			// below.
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			DortaviaCommand obj = (DortaviaCommand)LuaInterface.ToLua.CheckObject<DortaviaCommand>(L, 1);
			Notification arg0 = (Notification)LuaInterface.ToLua.CheckObject<Notification>(L, 2);
			System.Boolean arg1 = LuaInterface.LuaDLL.luaL_checkboolean(L, 3);
			obj.receiveDataFromSocketEvent(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int registerCommand(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			DortaviaCommand obj = (DortaviaCommand)LuaInterface.ToLua.CheckObject<DortaviaCommand>(L, 1);
			DortaviaCommand arg0 = (DortaviaCommand)LuaInterface.ToLua.CheckObject<DortaviaCommand>(L, 2);
			obj.registerCommand(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int registerCommandLua(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			DortaviaCommand obj = (DortaviaCommand)LuaInterface.ToLua.CheckObject<DortaviaCommand>(L, 1);
			// Index 2 must be a Lua table and index 3 a string; a type mismatch throws before
			// registerCommandLua runs.
			LuaInterface.LuaTable arg0 = LuaInterface.ToLua.CheckLuaTable(L, 2);
			System.String arg1 = LuaInterface.ToLua.CheckString(L, 3);
			obj.registerCommandLua(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int getEvent(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			DortaviaCommand obj = (DortaviaCommand)LuaInterface.ToLua.CheckObject<DortaviaCommand>(L, 1);
			var ret = obj.getEvent();
			// Returning 1 tells Lua that one value, this pushed string, is the call's result.
			LuaInterface.LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int getCommandSign(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			DortaviaCommand obj = (DortaviaCommand)LuaInterface.ToLua.CheckObject<DortaviaCommand>(L, 1);
			var ret = obj.getCommandSign();
			LuaInterface.LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int registerEventCommand(System.IntPtr L)
	{
		try
		{
			// registerEventCommand is static, so there is no self: slot 1 is the string and slot 2
			// the command, and scripts call it with dot syntax.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 1);
			DortaviaCommand arg1 = (DortaviaCommand)LuaInterface.ToLua.CheckObject<DortaviaCommand>(L, 2);
			DortaviaCommand.registerEventCommand(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int execute(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			DortaviaCommand obj = (DortaviaCommand)LuaInterface.ToLua.CheckObject<DortaviaCommand>(L, 1);
			DortaviaEvent arg0 = (DortaviaEvent)LuaInterface.ToLua.CheckObject<DortaviaEvent>(L, 2);
			// Returning 0 means the call gives Lua no results.
			obj.execute(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
