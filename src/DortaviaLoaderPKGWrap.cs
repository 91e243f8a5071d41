/*
 * Exposes DortaviaLoaderPKG to Lua through tolua. Register declares one Lua class with methods, a
 * constructor named New, a tostring hook and two properties, binding each name to a static
 * callback. Each callback below follows the same path: it checks the argument count or reads slot
 * 1 as the instance, converts the remaining stack slots into C# values, calls the matching member,
 * pushes any result, and returns how many values it pushed. Each callback wraps its body in
 * try/catch and turns any exception into a Lua error through toluaL_exception. The delegate fields
 * are state shared by all Register calls and are filled on first use.
 */
using System;
using LuaInterface;
using UnityEngine;

/// <summary>
/// Lua binding for DortaviaLoaderPKG. Each callback reads its arguments from the Lua stack and returns
/// how many results it pushed back.
/// </summary>
public class DortaviaLoaderPKGWrap
{
	/// <summary>
	/// Delegate cache: Register creates each field at most once, and the static field keeps that
	/// delegate referenced while native Lua code may call through it.
	/// </summary>
	private static LuaInterface.LuaCSFunction loadFunction;
	private static LuaInterface.LuaCSFunction stopFunction;
	private static LuaInterface.LuaCSFunction resumeFunction;
	private static LuaInterface.LuaCSFunction pauseFunction;
	private static LuaInterface.LuaCSFunction resetFunction;
	private static LuaInterface.LuaCSFunction isDownloadingFunction;
	private static LuaInterface.LuaCSFunction onUpdatePatchBreakPointDownloadFunction;
	private static LuaInterface.LuaCSFunction onDownloadProgressFunction;
	private static LuaInterface.LuaCSFunction onDownloadFinishFunction;
	private static LuaInterface.LuaCSFunction onDownloadErrorFunction;
	private static LuaInterface.LuaCSFunction getErrorFunction;
	private static LuaInterface.LuaCSFunction onUpdateStopFunction;
	private static LuaInterface.LuaCSFunction onPatchCrcInvalidFunction;
	private static LuaInterface.LuaCSFunction createFunction;
	private static LuaInterface.LuaCSFunction toStringFunction;
	private static LuaInterface.LuaCSFunction getManagerFunction;
	private static LuaInterface.LuaCSFunction setManagerFunction;
	private static LuaInterface.LuaCSFunction getUrlFunction;

	public static void Register(LuaState L)
	{
		// DortaviaDyComponent is given as the base type, so Lua lookups for names not registered here
		// fall back to that type's members.
		L.BeginClass(typeof(DortaviaLoaderPKG), typeof(DortaviaDyComponent), null);
		// The null check means a later Register call, for example on another LuaState, reuses the
		// existing delegate instead of allocating a new one. The same pattern repeats for every
		// entry below.
		if (DortaviaLoaderPKGWrap.loadFunction == null)
		{
			DortaviaLoaderPKGWrap.loadFunction = new LuaCSFunction(DortaviaLoaderPKGWrap.load);
		}
		L.RegFunction("load", DortaviaLoaderPKGWrap.loadFunction);
		if (DortaviaLoaderPKGWrap.stopFunction == null)
		{
			DortaviaLoaderPKGWrap.stopFunction = new LuaCSFunction(DortaviaLoaderPKGWrap.stop);
		}
		L.RegFunction("stop", DortaviaLoaderPKGWrap.stopFunction);
		if (DortaviaLoaderPKGWrap.resumeFunction == null)
		{
			DortaviaLoaderPKGWrap.resumeFunction = new LuaCSFunction(DortaviaLoaderPKGWrap.resume);
		}
		L.RegFunction("resume", DortaviaLoaderPKGWrap.resumeFunction);
		if (DortaviaLoaderPKGWrap.pauseFunction == null)
		{
			DortaviaLoaderPKGWrap.pauseFunction = new LuaCSFunction(DortaviaLoaderPKGWrap.pause);
		}
		L.RegFunction("pause", DortaviaLoaderPKGWrap.pauseFunction);
		if (DortaviaLoaderPKGWrap.resetFunction == null)
		{
			DortaviaLoaderPKGWrap.resetFunction = new LuaCSFunction(DortaviaLoaderPKGWrap.Reset);
		}
		// The string given to RegFunction is the exact Lua name, so Lua must call obj:Reset() with
		// a capital R, unlike the lowercase load, stop, resume and pause.
		L.RegFunction("Reset", DortaviaLoaderPKGWrap.resetFunction);
		if (DortaviaLoaderPKGWrap.isDownloadingFunction == null)
		{
			DortaviaLoaderPKGWrap.isDownloadingFunction = new LuaCSFunction(DortaviaLoaderPKGWrap.isDownloading);
		}
		L.RegFunction("isDownloading", DortaviaLoaderPKGWrap.isDownloadingFunction);
		if (DortaviaLoaderPKGWrap.onUpdatePatchBreakPointDownloadFunction == null)
		{
			DortaviaLoaderPKGWrap.onUpdatePatchBreakPointDownloadFunction = new LuaCSFunction(DortaviaLoaderPKGWrap.OnUpdatePatchBreakPointDownload);
		}
		L.RegFunction("OnUpdatePatchBreakPointDownload", DortaviaLoaderPKGWrap.onUpdatePatchBreakPointDownloadFunction);
		if (DortaviaLoaderPKGWrap.onDownloadProgressFunction == null)
		{
			DortaviaLoaderPKGWrap.onDownloadProgressFunction = new LuaCSFunction(DortaviaLoaderPKGWrap.OnDownloadProgress);
		}
		L.RegFunction("OnDownloadProgress", DortaviaLoaderPKGWrap.onDownloadProgressFunction);
		if (DortaviaLoaderPKGWrap.onDownloadFinishFunction == null)
		{
			DortaviaLoaderPKGWrap.onDownloadFinishFunction = new LuaCSFunction(DortaviaLoaderPKGWrap.OnDownloadFinish);
		}
		L.RegFunction("OnDownloadFinish", DortaviaLoaderPKGWrap.onDownloadFinishFunction);
		if (DortaviaLoaderPKGWrap.onDownloadErrorFunction == null)
		{
			DortaviaLoaderPKGWrap.onDownloadErrorFunction = new LuaCSFunction(DortaviaLoaderPKGWrap.OnDownloadError);
		}
		L.RegFunction("OnDownloadError", DortaviaLoaderPKGWrap.onDownloadErrorFunction);
		if (DortaviaLoaderPKGWrap.getErrorFunction == null)
		{
			DortaviaLoaderPKGWrap.getErrorFunction = new LuaCSFunction(DortaviaLoaderPKGWrap.getError);
		}
		L.RegFunction("getError", DortaviaLoaderPKGWrap.getErrorFunction);
		if (DortaviaLoaderPKGWrap.onUpdateStopFunction == null)
		{
			DortaviaLoaderPKGWrap.onUpdateStopFunction = new LuaCSFunction(DortaviaLoaderPKGWrap.OnUpdateStop);
		}
		L.RegFunction("OnUpdateStop", DortaviaLoaderPKGWrap.onUpdateStopFunction);
		if (DortaviaLoaderPKGWrap.onPatchCrcInvalidFunction == null)
		{
			DortaviaLoaderPKGWrap.onPatchCrcInvalidFunction = new LuaCSFunction(DortaviaLoaderPKGWrap.OnPatchCrcInvalid);
		}
		L.RegFunction("OnPatchCrcInvalid", DortaviaLoaderPKGWrap.onPatchCrcInvalidFunction);
		if (DortaviaLoaderPKGWrap.createFunction == null)
		{
			DortaviaLoaderPKGWrap.createFunction = new LuaCSFunction(DortaviaLoaderPKGWrap._CreateDortaviaLoaderPKG);
		}
		// Lua creates instances with DortaviaLoaderPKG.New(), not through a "ctor" name.
		L.RegFunction("New", DortaviaLoaderPKGWrap.createFunction);
		if (DortaviaLoaderPKGWrap.toStringFunction == null)
		{
			// __tostring has no wrapper in this class, so tostring(obj) in Lua runs the shared
			// ToLua.op_ToString handler.
			DortaviaLoaderPKGWrap.toStringFunction = new LuaCSFunction(ToLua.op_ToString);
		}
		L.RegFunction("__tostring", DortaviaLoaderPKGWrap.toStringFunction);
		if (DortaviaLoaderPKGWrap.getManagerFunction == null)
		{
			DortaviaLoaderPKGWrap.getManagerFunction = new LuaCSFunction(DortaviaLoaderPKGWrap.get_manager);
		}
		// manager gets both a getter and a setter, and RegVar takes them as a pair, so Lua can
		// read and assign it.
		if (DortaviaLoaderPKGWrap.setManagerFunction == null)
		{
			DortaviaLoaderPKGWrap.setManagerFunction = new LuaCSFunction(DortaviaLoaderPKGWrap.set_manager);
		}
		L.RegVar("manager", DortaviaLoaderPKGWrap.getManagerFunction, DortaviaLoaderPKGWrap.setManagerFunction);
		if (DortaviaLoaderPKGWrap.getUrlFunction == null)
		{
			DortaviaLoaderPKGWrap.getUrlFunction = new LuaCSFunction(DortaviaLoaderPKGWrap.get_url);
		}
		// url is registered with a getter only, and the null setter leaves no C# path for Lua to
		// assign it.
		L.RegVar("url", DortaviaLoaderPKGWrap.getUrlFunction, null);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateDortaviaLoaderPKG(IntPtr L)
	{
		int result;
		try
		{
			// lua_gettop returns the number of arguments passed to New. New() yields 0 and
			// constructs an instance, while New(x) yields 1 and raises the error.
			int num = LuaDLL.lua_gettop(L);
			if (num == 0)
			{
				DortaviaLoaderPKG o = new DortaviaLoaderPKG();
				// PushObject places the new instance on the Lua stack, and the return of 1 tells
				// Lua there is one result.
				ToLua.PushObject(L, o);
				result = 1;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to ctor method: DortaviaLoaderPKG.New");
			}
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int load(IntPtr L)
	{
		int result;
		try
		{
			// The count includes the instance itself, so obj:load(res) in Lua is two arguments.
			// Any other count raises a Lua error.
			ToLua.CheckArgsCount(L, 2);
			DortaviaLoaderPKG dortaviaLoaderPKG = (DortaviaLoaderPKG)ToLua.CheckObject<DortaviaLoaderPKG>(L, 1);
			// Slot 2 must hold a ResTempData, and CheckObject raises a Lua error for any other
			// type.
			ResTempData tmpRes = (ResTempData)ToLua.CheckObject<ResTempData>(L, 2);
			dortaviaLoaderPKG.load(tmpRes);
			// Zero means no values go back to Lua, which matches the void call.
			result = 0;
		}
		catch (Exception e)
		{
			// Any exception from the argument checks or from the loader itself is converted here
			// into a Lua error. The value it returns is handed back to the Lua runtime.
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int stop(IntPtr L)
	{
		int result;
		try
		{
			// Only the instance is expected, so obj:stop() passes this check and obj:stop(1) fails
			// it.
			ToLua.CheckArgsCount(L, 1);
			DortaviaLoaderPKG dortaviaLoaderPKG = (DortaviaLoaderPKG)ToLua.CheckObject<DortaviaLoaderPKG>(L, 1);
			dortaviaLoaderPKG.stop();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int resume(IntPtr L)
	{
		int result;
		try
		{
			// resume, pause, Reset and OnUpdateStop share this one-argument shape, where the only
			// slot is the receiver.
			ToLua.CheckArgsCount(L, 1);
			DortaviaLoaderPKG dortaviaLoaderPKG = (DortaviaLoaderPKG)ToLua.CheckObject<DortaviaLoaderPKG>(L, 1);
			dortaviaLoaderPKG.resume();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int pause(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			DortaviaLoaderPKG dortaviaLoaderPKG = (DortaviaLoaderPKG)ToLua.CheckObject<DortaviaLoaderPKG>(L, 1);
			dortaviaLoaderPKG.pause();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Reset(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			DortaviaLoaderPKG dortaviaLoaderPKG = (DortaviaLoaderPKG)ToLua.CheckObject<DortaviaLoaderPKG>(L, 1);
			dortaviaLoaderPKG.Reset();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int isDownloading(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			DortaviaLoaderPKG dortaviaLoaderPKG = (DortaviaLoaderPKG)ToLua.CheckObject<DortaviaLoaderPKG>(L, 1);
			// The C# bool becomes a Lua boolean, and the return of 1 tells Lua that a single value
			// is on the stack.
			bool value = dortaviaLoaderPKG.isDownloading();
			LuaDLL.lua_pushboolean(L, value);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnUpdatePatchBreakPointDownload(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			DortaviaLoaderPKG dortaviaLoaderPKG = (DortaviaLoaderPKG)ToLua.CheckObject<DortaviaLoaderPKG>(L, 1);
			// Slot 2 is read as the URL string and passed unchanged to the instance method.
			string tmpUrl = ToLua.CheckString(L, 2);
			dortaviaLoaderPKG.OnUpdatePatchBreakPointDownload(tmpUrl);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnDownloadProgress(IntPtr L)
	{
		int result;
		try
		{
			// Five slots are expected: the instance, then the URL, total size, current length and
			// speed, in that order. A call such as obj:OnDownloadProgress(u, 100, 40, 8) matches.
			ToLua.CheckArgsCount(L, 5);
			DortaviaLoaderPKG dortaviaLoaderPKG = (DortaviaLoaderPKG)ToLua.CheckObject<DortaviaLoaderPKG>(L, 1);
			string tmpUrl = ToLua.CheckString(L, 2);
			// The three numeric arguments are read as 64-bit integers through tolua_checkint64, so
			// sizes above the int range reach the instance without being narrowed.
			long tmpSize = LuaDLL.tolua_checkint64(L, 3);
			long nowLength = LuaDLL.tolua_checkint64(L, 4);
			long nowSpeed = LuaDLL.tolua_checkint64(L, 5);
			dortaviaLoaderPKG.OnDownloadProgress(tmpUrl, tmpSize, nowLength, nowSpeed);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnDownloadFinish(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			DortaviaLoaderPKG dortaviaLoaderPKG = (DortaviaLoaderPKG)ToLua.CheckObject<DortaviaLoaderPKG>(L, 1);
			// As in the other URL callbacks, slot 2 is the URL string passed to the instance.
			string url = ToLua.CheckString(L, 2);
			dortaviaLoaderPKG.OnDownloadFinish(url);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnDownloadError(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			DortaviaLoaderPKG dortaviaLoaderPKG = (DortaviaLoaderPKG)ToLua.CheckObject<DortaviaLoaderPKG>(L, 1);
			// luaL_checknumber yields a double, and the cast truncates toward zero, so 3.7 from
			// Lua arrives as 3 and -2.5 as -2.
			int num = (int)LuaDLL.luaL_checknumber(L, 2);
			dortaviaLoaderPKG.OnDownloadError(num);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int getError(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			DortaviaLoaderPKG dortaviaLoaderPKG = (DortaviaLoaderPKG)ToLua.CheckObject<DortaviaLoaderPKG>(L, 1);
			string str = dortaviaLoaderPKG.getError();
			// The string from getError is pushed as the single return value.
			LuaDLL.lua_pushstring(L, str);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnUpdateStop(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			DortaviaLoaderPKG dortaviaLoaderPKG = (DortaviaLoaderPKG)ToLua.CheckObject<DortaviaLoaderPKG>(L, 1);
			// This calls the member OnUpdateStop, not stop, even though both bindings take only
			// the instance.
			dortaviaLoaderPKG.OnUpdateStop();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnPatchCrcInvalid(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			DortaviaLoaderPKG dortaviaLoaderPKG = (DortaviaLoaderPKG)ToLua.CheckObject<DortaviaLoaderPKG>(L, 1);
			// Slot 2 carries the name that is passed on to OnPatchCrcInvalid.
			string name = ToLua.CheckString(L, 2);
			dortaviaLoaderPKG.OnPatchCrcInvalid(name);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_manager(IntPtr L)
	{
		// obj is declared outside the try so the catch can pass whatever was read from slot 1 to
		// toluaL_exception along with the property's message.
		object obj = null;
		int result;
		try
		{
			// Unlike CheckObject in the methods above, ToObject does no type check. A nil receiver
			// gives null, and the member access then throws, which the catch reports with this
			// message. A receiver of another type fails at the cast instead.
			obj = ToLua.ToObject(L, 1);
			DortaviaLoaderPKG dortaviaLoaderPKG = (DortaviaLoaderPKG)obj;
			DortaviaLoadPKGManager manager = dortaviaLoaderPKG.manager;
			// The manager reference is pushed as the one return value.
			ToLua.PushObject(L, manager);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index manager on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_url(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			DortaviaLoaderPKG dortaviaLoaderPKG = (DortaviaLoaderPKG)obj;
			// url is read fresh on every property access and pushed as a Lua string.
			string url = dortaviaLoaderPKG.url;
			LuaDLL.lua_pushstring(L, url);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index url on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_manager(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			// Slot 1 is the instance whose field is assigned, and it is read the same unchecked
			// way as in the getters.
			obj = ToLua.ToObject(L, 1);
			DortaviaLoaderPKG dortaviaLoaderPKG = (DortaviaLoaderPKG)obj;
			// The value being assigned sits at index 2 and must be a DortaviaLoadPKGManager. Any
			// other type raises a Lua error before the field is touched.
			DortaviaLoadPKGManager manager = (DortaviaLoadPKGManager)ToLua.CheckObject<DortaviaLoadPKGManager>(L, 2);
			// The assignment runs only after both reads succeed, so a failed read leaves the
			// current manager unchanged.
			dortaviaLoaderPKG.manager = manager;
			result = 0;
		}
		catch (Exception e)
		{
			// The setter reuses the getter's message, so a failure here is reported as an indexing
			// error on manager.
			result = LuaDLL.toluaL_exception(L, e, obj, "attempt to index manager on a nil value");
		}
		return result;
	}
}
