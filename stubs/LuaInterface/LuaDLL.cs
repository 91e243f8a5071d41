// Stands in for tolua's LuaDLL: the stack calls the wrappers make, over KeraLua. Errors are thrown as LuaException or returned as a sentinel, never raised with longjmp.
using System;
using KeraLua;

namespace LuaInterface
{
	public static class LuaDLL
	{
		public static int lua_gettop (IntPtr L)
		{
			return Lua.FromIntPtr(L).GetTop();
		}

		public static void lua_pushstring (IntPtr L, string s)
		{
			Lua l = Lua.FromIntPtr(L);
			if (s == null) {
				l.PushNil();
			} else {
				l.PushString(s);
			}
		}

		public static void lua_pushboolean (IntPtr L, bool b)
		{
			Lua.FromIntPtr(L).PushBoolean(b);
		}

		public static void lua_pushinteger (IntPtr L, long n)
		{
			Lua.FromIntPtr(L).PushInteger(n);
		}

		public static void lua_pushnumber (IntPtr L, double n)
		{
			Lua l = Lua.FromIntPtr(L);
			// This stub pushes whole numbers within the long range as Lua integers, so 3.0 arrives
			// as 3, whereas the real lua_pushnumber always pushes a float number.
			if (n == Math.Floor(n) && n >= long.MinValue && n < long.MaxValue) {
				l.PushInteger((long)n);
			} else {
				l.PushNumber(n);
			}
		}

		public static string lua_tostring (IntPtr L, int idx)
		{
			return Lua.FromIntPtr(L).ToString(idx, false);
		}

		public static int luaL_loadbuffer (IntPtr L, byte[] buff, int size, string name)
		{
			byte[] b = buff;
			if (size != buff.Length) {
				b = new byte[size];
				Array.Copy(buff, b, size);
			}
			return (int)Lua.FromIntPtr(L).LoadBuffer(b, name);
		}

		public static double luaL_checknumber (IntPtr L, int idx)
		{
			Lua l = Lua.FromIntPtr(L);
			if (!l.IsNumber(idx)) {
				throw ToLua.ArgError(l, idx, "number");
			}
			return l.ToNumber(idx);
		}

		public static bool luaL_checkboolean (IntPtr L, int idx)
		{
			Lua l = Lua.FromIntPtr(L);
			if (l.Type(idx) != LuaType.Boolean) {
				throw ToLua.ArgError(l, idx, "boolean");
			}
			return l.ToBoolean(idx);
		}

		public static long tolua_checkint64 (IntPtr L, int idx)
		{
			Lua l = Lua.FromIntPtr(L);
			if (l.IsInteger(idx)) {
				return l.ToInteger(idx);
			}
			return (long)luaL_checknumber(L, idx);
		}

		public static int luaL_throw (IntPtr L, string msg)
		{
			throw new LuaException(msg);
		}

		public static int toluaL_exception (IntPtr L, Exception e, object o = null, string msg = null)
		{
			if ((o != null && !o.Equals(null)) || msg == null) {
				msg = e.Message;
			}
			Lua l = Lua.FromIntPtr(L);
			l.SetTop(0);
			l.PushLightUserData(LuaState.Sentinel);
			l.PushString(msg);
			return 2;
		}
	}
}
