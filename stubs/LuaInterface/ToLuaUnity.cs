// Stands in for tolua's Vector2 conversions: a Vector2 travels as a plain Lua table {x=, y=}.
using System;
using KeraLua;
using UnityEngine;

namespace LuaInterface
{
	public static partial class ToLua
	{
		public static void Push (IntPtr L, Vector2 v)
		{
			Lua l = Lua.FromIntPtr(L);
			l.CreateTable(0, 2);
			l.PushString("x");
			LuaDLL.lua_pushnumber(L, v.x);
			l.RawSet(-3);
			l.PushString("y");
			LuaDLL.lua_pushnumber(L, v.y);
			l.RawSet(-3);
		}

		public static Vector2 ToVector2 (IntPtr L, int idx)
		{
			Lua l = Lua.FromIntPtr(L);
			idx = l.AbsIndex(idx);
			if (l.Type(idx) != LuaType.Table) {
				throw ArgError(l, idx, "Vector2");
			}
			l.PushString("x");
			l.RawGet(idx);
			l.PushString("y");
			l.RawGet(idx);
			Vector2 v = new Vector2((float)l.ToNumber(-2), (float)l.ToNumber(-1));
			l.Pop(2);
			return v;
		}
	}
}
