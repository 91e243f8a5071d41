// Stands in for tolua's LuaBaseRef, LuaFunction and LuaTable: registry references into a LuaState.
using System;
using System.Collections;
using KeraLua;

namespace LuaInterface
{
	public abstract class LuaBaseRef : IDisposable
	{
		public int reference = -1;
		public LuaState luaState;

		protected LuaBaseRef (int reference, LuaState state)
		{
			this.reference = reference;
			luaState = state;
		}

		internal void Push (Lua l)
		{
			l.RawGetInteger(LuaRegistry.Index, reference);
		}

		/// <summary>
		/// Here Dispose drops the registry reference at once. tolua counts the references taken by
		/// AddRef and frees the reference only when that count falls to zero.
		/// </summary>
		public void Dispose ()
		{
			if (reference > 0 && luaState.IsAlive) {
				luaState.L.Unref(LuaRegistry.Index, reference);
			}
			reference = -1;
		}

		public void Release ()
		{
			Dispose();
		}
	}

	public class LuaFunction : LuaBaseRef
	{
		public LuaFunction (int reference, LuaState state) : base(reference, state)
		{
		}

		public object[] Call (params object[] args)
		{
			Lua l = luaState.L;
			int top = l.GetTop();
			Push(l);
			int n = args == null ? 0 : args.Length;
			for (int i = 0; i < n; i++) {
				ToLua.PushObject(l.Handle, args[i]);
			}
			return luaState.PCall(top, n);
		}
	}

	public class LuaTable : LuaBaseRef
	{
		public LuaTable (int reference, LuaState state) : base(reference, state)
		{
		}

		public object this[string key] {
			get {
				Lua l = luaState.L;
				Push(l);
				l.PushString(key);
				l.RawGet(-2);
				object o = ToLua.ToVarObject(l.Handle, -1);
				l.Pop(2);
				return o;
			}
			set {
				Lua l = luaState.L;
				Push(l);
				l.PushString(key);
				ToLua.PushObject(l.Handle, value);
				l.RawSet(-3);
				l.Pop(1);
			}
		}

		public ICollection Keys {
			get {
				Lua l = luaState.L;
				ArrayList keys = new ArrayList();
				Push(l);
				l.PushNil();
				while (l.Next(-2)) {
					l.Pop(1);
					keys.Add(ToLua.ToVarObject(l.Handle, -1));
				}
				l.Pop(1);
				return keys;
			}
		}
	}
}
