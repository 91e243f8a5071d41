// Stands in for tolua's LuaState: one Lua 5.4 state (KeraLua) with tolua-style modules and class tables.
using System;
using System.Collections.Generic;
using System.Text;
using KeraLua;
using NativeFn = KeraLua.LuaFunction;

namespace LuaInterface
{
	public delegate int LuaCSFunction (IntPtr L);

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class MonoPInvokeCallbackAttribute : Attribute
	{
		public MonoPInvokeCallbackAttribute (Type t)
		{
		}
	}

	public class LuaException : Exception
	{
		public LuaException (string msg) : base(msg)
		{
		}
	}

	public class LuaState : IDisposable
	{
		internal static readonly IntPtr Sentinel = new IntPtr(0x70c0a);
		static readonly Dictionary<IntPtr, LuaState> states = new Dictionary<IntPtr, LuaState>();
		static readonly List<Delegate> keepAlive = new List<Delegate>();
		static readonly Dictionary<LuaCSFunction, NativeFn> natives = new Dictionary<LuaCSFunction, NativeFn>();
		static readonly NativeFn gcFn = Collect, agetFn = ArrayGet, asetFn = ArraySet, alenFn = ArrayLen;

		const string Boot = @"
local sentinel, gc, aget, aset, alen = ...
local rawget, rawset, select, error, getmetatable, setmetatable, type, tostring = rawget, rawset, select, error, getmetatable, setmetatable, type, tostring
local GET, SET, BASE = '.get', '.set', '.base'
local function check(...)
	if select('#', ...) > 0 and (...) == sentinel then error(select(2, ...), 2) end
	return ...
end
local function wrap(cf) return function(...) return check(cf(...)) end end
local function index(o, k)
	local c = type(o) == 'table' and o or getmetatable(o)
	while c do
		local v = rawget(c, k)
		if v ~= nil then return v end
		local f = rawget(c, GET)[k]
		if f then return f(o) end
		c = rawget(c, BASE)
	end
end
local function newindex(o, k, v)
	local c = type(o) == 'table' and o or getmetatable(o)
	while c do
		local f = rawget(c, SET)[k]
		if f then return f(o, v) end
		c = rawget(c, BASE)
	end
	if type(o) == 'table' then return rawset(o, k, v) end
	error('field or property ' .. tostring(k) .. ' does not exist', 2)
end
local smt = { __index = index, __newindex = newindex, __call = function(t, ...) return t.New(...) end }
local function newclass()
	return setmetatable({ [GET] = {}, [SET] = {}, __index = index, __newindex = newindex, __gc = gc }, smt)
end
aget, aset, alen = wrap(aget), wrap(aset), wrap(alen)
local amt = { __index = function(o, k) if k == 'Length' then return alen(o) end return aget(o, k) end, __newindex = aset, __len = alen, __gc = gc }
return wrap, newclass, amt, setmetatable({}, { __mode = 'v' })
";

		internal readonly Lua L;
		internal readonly ObjectTranslator translator = new ObjectTranslator();
		internal readonly Dictionary<Type, int> classes = new Dictionary<Type, int>();
		internal int wrapRef, newClassRef, arrayMetaRef, uboxRef;
		int depth;

		public LuaState ()
		{
			L = new Lua(true);
			L.Encoding = Encoding.UTF8;
			states[L.Handle] = this;
			if (L.LoadString(Boot, "=tolua") != LuaStatus.OK) {
				throw new LuaException(L.ToString(-1, false));
			}
			L.PushLightUserData(Sentinel);
			L.PushCFunction(gcFn);
			L.PushCFunction(agetFn);
			L.PushCFunction(asetFn);
			L.PushCFunction(alenFn);
			L.PCall(5, 4, 0);
			uboxRef = L.Ref(LuaRegistry.Index);
			arrayMetaRef = L.Ref(LuaRegistry.Index);
			newClassRef = L.Ref(LuaRegistry.Index);
			wrapRef = L.Ref(LuaRegistry.Index);
		}

		internal static LuaState Get (IntPtr ptr)
		{
			Lua l = Lua.FromIntPtr(ptr);
			LuaState s;
			return l != null && states.TryGetValue(l.MainThread.Handle, out s) ? s : null;
		}

		public void BeginModule (string name)
		{
			if (name == null) {
				L.PushGlobalTable();
			} else {
				L.PushString(name);
				if (L.RawGet(-2) != LuaType.Table) {
					L.Pop(1);
					L.NewTable();
					L.PushString(name);
					L.PushCopy(-2);
					L.RawSet(-4);
				}
			}
			depth++;
		}

		public void EndModule ()
		{
			L.Pop(1);
			depth--;
		}

		public int BeginClass (Type t, Type baseType, string name = null)
		{
			if (depth == 0) {
				throw new LuaException("must call BeginModule first");
			}
			int r = ClassRef(t);
			L.RawGetInteger(LuaRegistry.Index, r);
			if (baseType != null) {
				L.PushString(".base");
				L.RawGetInteger(LuaRegistry.Index, ClassRef(baseType));
				L.RawSet(-3);
			}
			L.PushString(name ?? t.Name);
			L.PushCopy(-2);
			L.RawSet(-4);
			return r;
		}

		public void EndClass ()
		{
			L.Pop(1);
		}

		public void RegFunction (string name, LuaCSFunction f)
		{
			L.PushString(name);
			PushWrapped(f);
			L.RawSet(-3);
		}

		public void RegVar (string name, LuaCSFunction get, LuaCSFunction set)
		{
			RegAccessor(".get", name, get);
			if (set != null) {
				RegAccessor(".set", name, set);
			}
		}

		void RegAccessor (string table, string name, LuaCSFunction f)
		{
			L.PushString(table);
			L.RawGet(-2);
			L.PushString(name);
			PushWrapped(f);
			L.RawSet(-3);
			L.Pop(1);
		}

		internal int ClassRef (Type t)
		{
			int r;
			if (!classes.TryGetValue(t, out r)) {
				L.RawGetInteger(LuaRegistry.Index, newClassRef);
				L.PCall(0, 1, 0);
				r = L.Ref(LuaRegistry.Index);
				classes[t] = r;
			}
			return r;
		}

		internal void PushWrapped (LuaCSFunction f)
		{
			NativeFn nf;
			lock (keepAlive) {
				if (!natives.TryGetValue(f, out nf)) {
					nf = f.Invoke;
					natives[f] = nf;
					keepAlive.Add(nf);
				}
			}
			L.RawGetInteger(LuaRegistry.Index, wrapRef);
			L.PushCFunction(nf);
			L.PCall(1, 1, 0);
		}

		public int LuaGetTop ()
		{
			return L.GetTop();
		}

		public void LuaSetTop (int top)
		{
			L.SetTop(top);
		}

		public int LuaLoadBuffer (byte[] buffer, int size, string name)
		{
			return LuaDLL.luaL_loadbuffer(L.Handle, buffer, size, name);
		}

		public int ToLuaRef ()
		{
			return L.Ref(LuaRegistry.Index);
		}

		public string LuaToString (int index)
		{
			return L.ToString(index, false);
		}

		public LuaFunction GetFunction (int reference)
		{
			return new LuaFunction(reference, this);
		}

		/// <summary>
		/// Each call here refs a new LuaFunction, and a missing name gives null without a message.
		/// tolua returns its cached LuaFunction for the name with one more reference, and logs the
		/// miss.
		/// </summary>
		public LuaFunction GetFunction (string name)
		{
			int r = RefPath(name, LuaType.Function);
			return r == -1 ? null : new LuaFunction(r, this);
		}

		public LuaTable GetTable (string name)
		{
			int r = RefPath(name, LuaType.Table);
			return r == -1 ? null : new LuaTable(r, this);
		}

		int RefPath (string name, LuaType want)
		{
			int top = L.GetTop();
			L.PushGlobalTable();
			foreach (string part in name.Split('.')) {
				if (L.Type(-1) != LuaType.Table) {
					L.SetTop(top);
					return -1;
				}
				L.PushString(part);
				L.RawGet(-2);
				L.Remove(-2);
			}
			if (L.Type(-1) != want) {
				L.SetTop(top);
				return -1;
			}
			int r = L.Ref(LuaRegistry.Index);
			L.SetTop(top);
			return r;
		}

		public object[] DoString (string chunk, string chunkName = "LuaState.cs")
		{
			int top = L.GetTop();
			if (L.LoadString(chunk, chunkName) != LuaStatus.OK) {
				string err = L.ToString(-1, false);
				L.SetTop(top);
				throw new LuaException(err);
			}
			return PCall(top, 0);
		}

		internal object[] PCall (int top, int nargs)
		{
			if (L.PCall(nargs, -1, 0) != LuaStatus.OK) {
				string err = L.ToString(-1, false);
				L.SetTop(top);
				throw new LuaException(err);
			}
			object[] ret = new object[L.GetTop() - top];
			for (int i = 0; i < ret.Length; i++) {
				ret[i] = ToLua.ToVarObject(L.Handle, top + 1 + i);
			}
			L.SetTop(top);
			return ret;
		}

		public void Dispose ()
		{
			if (states.Remove(L.Handle)) {
				L.Close();
			}
		}

		internal bool IsAlive {
			get { return states.ContainsKey(L.Handle); }
		}

		static int Collect (IntPtr ptr)
		{
			try {
				LuaState s = Get(ptr);
				if (s != null) {
					s.translator.Remove(ToLua.HandleAt(Lua.FromIntPtr(ptr), 1));
				}
			} catch (Exception) {
			}
			return 0;
		}

		static int ArrayGet (IntPtr ptr)
		{
			try {
				Array a = (Array)ToLua.ToObject(ptr, 1);
				ToLua.PushObject(ptr, a.GetValue((int)LuaDLL.luaL_checknumber(ptr, 2)));
				return 1;
			} catch (Exception e) {
				return LuaDLL.toluaL_exception(ptr, e);
			}
		}

		static int ArraySet (IntPtr ptr)
		{
			try {
				Array a = (Array)ToLua.ToObject(ptr, 1);
				int i = (int)LuaDLL.luaL_checknumber(ptr, 2);
				a.SetValue(ToLua.ToElement(ptr, 3, a.GetType().GetElementType()), i);
				return 0;
			} catch (Exception e) {
				return LuaDLL.toluaL_exception(ptr, e);
			}
		}

		static int ArrayLen (IntPtr ptr)
		{
			try {
				LuaDLL.lua_pushinteger(ptr, ((Array)ToLua.ToObject(ptr, 1)).Length);
				return 1;
			} catch (Exception e) {
				return LuaDLL.toluaL_exception(ptr, e);
			}
		}
	}
}
