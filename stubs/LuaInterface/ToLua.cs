// Stands in for tolua's ToLua: argument checks and pushes between C# and the Lua stack.
using System;
using System.Runtime.InteropServices;
using KeraLua;

namespace LuaInterface
{
	public static partial class ToLua
	{
		internal static LuaException ArgError (Lua l, int idx, string expected)
		{
			object o = l.Type(idx) == LuaType.UserData ? ToObject(l.Handle, idx) : null;
			string got = o != null ? o.GetType().Name : l.TypeName(l.Type(idx));
			return new LuaException(string.Format("bad argument #{0} ({1} expected, got {2})", idx, expected, got));
		}

		public static void CheckArgsCount (IntPtr L, int count)
		{
			int n = LuaDLL.lua_gettop(L);
			if (n != count) {
				throw new LuaException(string.Format("no overload for method takes '{0}' arguments", n));
			}
		}

		internal static int HandleAt (Lua l, int idx)
		{
			if (l.Type(idx) != LuaType.UserData || l.RawLen(idx) != 4) {
				return -1;
			}
			return Marshal.ReadInt32(l.ToUserData(idx));
		}

		public static object ToObject (IntPtr L, int idx)
		{
			Lua l = Lua.FromIntPtr(L);
			int h = HandleAt(l, idx);
			return h < 0 ? null : LuaState.Get(L).translator.Get(h);
		}

		public static object ToVarObject (IntPtr L, int idx)
		{
			Lua l = Lua.FromIntPtr(L);
			switch (l.Type(idx)) {
			case LuaType.Boolean:
				return l.ToBoolean(idx);
			case LuaType.Number:
				return l.ToNumber(idx);
			case LuaType.String:
				return l.ToString(idx, false);
			case LuaType.Table:
				l.PushCopy(idx);
				return new LuaTable(l.Ref(LuaRegistry.Index), LuaState.Get(L));
			case LuaType.Function:
				l.PushCopy(idx);
				return new LuaFunction(l.Ref(LuaRegistry.Index), LuaState.Get(L));
			case LuaType.UserData:
				return ToObject(L, idx);
			}
			return null;
		}

		public static object CheckObject<T> (IntPtr L, int idx) where T : class
		{
			return CheckObject(L, idx, typeof(T));
		}

		public static object CheckObject (IntPtr L, int idx, Type t)
		{
			Lua l = Lua.FromIntPtr(L);
			if (l.IsNoneOrNil(idx)) {
				return null;
			}
			if (t.IsEnum && l.IsNumber(idx)) {
				return Enum.ToObject(t, (long)l.ToNumber(idx));
			}
			object o = ToObject(L, idx);
			if (o != null && t.IsInstanceOfType(o)) {
				return o;
			}
			throw ArgError(l, idx, t.Name);
		}

		public static string CheckString (IntPtr L, int idx)
		{
			Lua l = Lua.FromIntPtr(L);
			if (l.IsNoneOrNil(idx)) {
				return null;
			}
			if (!l.IsStringOrNumber(idx)) {
				throw ArgError(l, idx, "string");
			}
			return l.ToString(idx, false);
		}

		internal static object ToElement (IntPtr L, int idx, Type t)
		{
			if (t == typeof(string)) {
				return CheckString(L, idx);
			}
			if (t.IsPrimitive && t != typeof(bool)) {
				return Convert.ChangeType(LuaDLL.luaL_checknumber(L, idx), t);
			}
			if (t == typeof(bool)) {
				return LuaDLL.luaL_checkboolean(L, idx);
			}
			return CheckObject(L, idx, t);
		}

		static Array CheckArray (IntPtr L, int idx, Type t)
		{
			Lua l = Lua.FromIntPtr(L);
			idx = l.AbsIndex(idx);
			if (l.IsNoneOrNil(idx)) {
				return null;
			}
			if (l.Type(idx) == LuaType.Table) {
				int n = (int)l.RawLen(idx);
				Array a = Array.CreateInstance(t, n);
				for (int i = 0; i < n; i++) {
					l.RawGetInteger(idx, i + 1);
					a.SetValue(ToElement(L, -1, t), i);
					l.Pop(1);
				}
				return a;
			}
			object o = ToObject(L, idx);
			if (o != null && o.GetType() == t.MakeArrayType()) {
				return (Array)o;
			}
			throw ArgError(l, idx, t.Name + "[]");
		}

		public static string[] CheckStringArray (IntPtr L, int idx)
		{
			return (string[])CheckArray(L, idx, typeof(string));
		}

		public static T[] CheckObjectArray<T> (IntPtr L, int idx) where T : class
		{
			return (T[])CheckArray(L, idx, typeof(T));
		}

		public static T[] CheckNumberArray<T> (IntPtr L, int idx) where T : struct
		{
			return (T[])CheckArray(L, idx, typeof(T));
		}

		public static LuaTable CheckLuaTable (IntPtr L, int idx)
		{
			Lua l = Lua.FromIntPtr(L);
			if (l.IsNoneOrNil(idx)) {
				return null;
			}
			if (l.Type(idx) != LuaType.Table) {
				throw ArgError(l, idx, "table");
			}
			return (LuaTable)ToVarObject(L, idx);
		}

		public static void Push (IntPtr L, object o)
		{
			PushObject(L, o);
		}

		public static void Push (IntPtr L, Array a)
		{
			PushObject(L, a);
		}

		public static void Push (IntPtr L, Enum e)
		{
			PushObject(L, e);
		}

		public static void PushObject (IntPtr L, object o)
		{
			Lua l = Lua.FromIntPtr(L);
			if (o == null) {
				l.PushNil();
			} else if (o is string) {
				l.PushString((string)o);
			} else if (o is bool) {
				l.PushBoolean((bool)o);
			} else if (o is Enum) {
				// Enums go to Lua as plain integers in this stub, whereas tolua pushes an enum as
				// a userdata object.
				l.PushInteger(Convert.ToInt64(o));
			} else if (o is float || o is double || o is decimal) {
				LuaDLL.lua_pushnumber(L, Convert.ToDouble(o));
			} else if (o.GetType().IsPrimitive) {
				l.PushInteger(Convert.ToInt64(o));
			} else if (o is LuaBaseRef) {
				((LuaBaseRef)o).Push(l);
			} else {
				PushUserData(l, LuaState.Get(L), o);
			}
		}

		static void PushUserData (Lua l, LuaState s, object o)
		{
			int h;
			l.RawGetInteger(LuaRegistry.Index, s.uboxRef);
			if (s.translator.TryGetHandle(o, out h)) {
				if (l.RawGetInteger(-1, h) == LuaType.UserData) {
					l.Remove(-2);
					return;
				}
				l.Pop(1);
			}
			h = s.translator.Add(o);
			Marshal.WriteInt32(l.NewUserData(4), h);
			if (o is Array) {
				l.RawGetInteger(LuaRegistry.Index, s.arrayMetaRef);
			} else {
				Type t = o.GetType();
				while (t != null && !s.classes.ContainsKey(t)) {
					t = t.BaseType;
				}
				l.RawGetInteger(LuaRegistry.Index, s.ClassRef(t ?? typeof(object)));
			}
			l.SetMetaTable(-2);
			l.PushCopy(-1);
			l.RawSetInteger(-3, h);
			l.Remove(-2);
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int op_ToString (IntPtr L)
		{
			try {
				object o = ToObject(L, 1);
				LuaDLL.lua_pushstring(L, o == null ? null : o.ToString());
				return 1;
			} catch (Exception e) {
				return LuaDLL.toluaL_exception(L, e);
			}
		}
	}
}
