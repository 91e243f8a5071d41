/// <summary>
/// Binds DortaviaLoadPKGManager to Lua for tolua. Methods expect the manager in stack slot 1, and
/// properties are exposed as getter and setter pairs through RegVar.
/// </summary>
public class DortaviaLoadPKGManagerWrap
{
	/// <summary>
	/// Each delegate is created on the first Register call and then kept in a static field. Holding
	/// the reference stops the garbage collector from freeing a delegate that native Lua code still
	/// calls through. Later Register calls reuse the cached instance.
	/// </summary>
	static LuaInterface.LuaCSFunction loadFunction;
	static LuaInterface.LuaCSFunction shutDownFunction;
	static LuaInterface.LuaCSFunction stopFunction;
	static LuaInterface.LuaCSFunction resumeFunction;
	static LuaInterface.LuaCSFunction pauseFunction;
	static LuaInterface.LuaCSFunction resetFunction;
	static LuaInterface.LuaCSFunction isDownloadingFunction;
	static LuaInterface.LuaCSFunction getErrorFunction;
	static LuaInterface.LuaCSFunction createFunction;
	static LuaInterface.LuaCSFunction toStringFunction;
	static LuaInterface.LuaCSFunction getUserCURLFunction;
	static LuaInterface.LuaCSFunction setUserCURLFunction;
	static LuaInterface.LuaCSFunction getPkgLoaderFunction;
	static LuaInterface.LuaCSFunction setPkgLoaderFunction;
	static LuaInterface.LuaCSFunction getPkgCURLFunction;
	static LuaInterface.LuaCSFunction setPkgCURLFunction;
	/// <summary>
	/// Only a getter is cached for url, because the property is registered without a setter.
	/// </summary>
	static LuaInterface.LuaCSFunction getUrlFunction;
	/// <summary>
	/// Every RegFunction and RegVar call must run between BeginClass and EndClass so the names go
	/// into the DortaviaLoadPKGManager class table. Lua lookups are case sensitive, so scripts call
	/// obj:load(...) but obj:Reset(), exactly as the strings below spell them.
	/// </summary>
	public static void Register(LuaInterface.LuaState L)
	{
		// DortaviaLoadPKGManager is registered with DortaviaDyComponent as its base, so scripts reach
		// the base's registered members through the same object.
		L.BeginClass(typeof(DortaviaLoadPKGManager), typeof(DortaviaDyComponent), null);
		if (DortaviaLoadPKGManagerWrap.loadFunction == null)
		{
			DortaviaLoadPKGManagerWrap.loadFunction = new LuaInterface.LuaCSFunction(DortaviaLoadPKGManagerWrap.load);
		}
		L.RegFunction("load", DortaviaLoadPKGManagerWrap.loadFunction);
		if (DortaviaLoadPKGManagerWrap.shutDownFunction == null)
		{
			DortaviaLoadPKGManagerWrap.shutDownFunction = new LuaInterface.LuaCSFunction(DortaviaLoadPKGManagerWrap.shutDown);
		}
		L.RegFunction("shutDown", DortaviaLoadPKGManagerWrap.shutDownFunction);
		if (DortaviaLoadPKGManagerWrap.stopFunction == null)
		{
			DortaviaLoadPKGManagerWrap.stopFunction = new LuaInterface.LuaCSFunction(DortaviaLoadPKGManagerWrap.stop);
		}
		L.RegFunction("stop", DortaviaLoadPKGManagerWrap.stopFunction);
		if (DortaviaLoadPKGManagerWrap.resumeFunction == null)
		{
			DortaviaLoadPKGManagerWrap.resumeFunction = new LuaInterface.LuaCSFunction(DortaviaLoadPKGManagerWrap.resume);
		}
		L.RegFunction("resume", DortaviaLoadPKGManagerWrap.resumeFunction);
		if (DortaviaLoadPKGManagerWrap.pauseFunction == null)
		{
			DortaviaLoadPKGManagerWrap.pauseFunction = new LuaInterface.LuaCSFunction(DortaviaLoadPKGManagerWrap.pause);
		}
		L.RegFunction("pause", DortaviaLoadPKGManagerWrap.pauseFunction);
		if (DortaviaLoadPKGManagerWrap.resetFunction == null)
		{
			DortaviaLoadPKGManagerWrap.resetFunction = new LuaInterface.LuaCSFunction(DortaviaLoadPKGManagerWrap.Reset);
		}
		// Unlike the other method names, the Lua name here is capitalized, "Reset".
		L.RegFunction("Reset", DortaviaLoadPKGManagerWrap.resetFunction);
		if (DortaviaLoadPKGManagerWrap.isDownloadingFunction == null)
		{
			DortaviaLoadPKGManagerWrap.isDownloadingFunction = new LuaInterface.LuaCSFunction(DortaviaLoadPKGManagerWrap.isDownloading);
		}
		L.RegFunction("isDownloading", DortaviaLoadPKGManagerWrap.isDownloadingFunction);
		if (DortaviaLoadPKGManagerWrap.getErrorFunction == null)
		{
			DortaviaLoadPKGManagerWrap.getErrorFunction = new LuaInterface.LuaCSFunction(DortaviaLoadPKGManagerWrap.getError);
		}
		L.RegFunction("getError", DortaviaLoadPKGManagerWrap.getErrorFunction);
		if (DortaviaLoadPKGManagerWrap.createFunction == null)
		{
			DortaviaLoadPKGManagerWrap.createFunction = new LuaInterface.LuaCSFunction(DortaviaLoadPKGManagerWrap._CreateDortaviaLoadPKGManager);
		}
		// "New" is the constructor name scripts call, as in DortaviaLoadPKGManager.New().
		L.RegFunction("New", DortaviaLoadPKGManagerWrap.createFunction);
		if (DortaviaLoadPKGManagerWrap.toStringFunction == null)
		{
			DortaviaLoadPKGManagerWrap.toStringFunction = new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString);
		}
		// Routes tostring(obj) in Lua to tolua's shared op_ToString handler instead of a wrapper
		// defined in this class.
		L.RegFunction("__tostring", DortaviaLoadPKGManagerWrap.toStringFunction);
		if (DortaviaLoadPKGManagerWrap.getUserCURLFunction == null)
		{
			DortaviaLoadPKGManagerWrap.getUserCURLFunction = new LuaInterface.LuaCSFunction(DortaviaLoadPKGManagerWrap.get_userCURL);
		}
		if (DortaviaLoadPKGManagerWrap.setUserCURLFunction == null)
		{
			DortaviaLoadPKGManagerWrap.setUserCURLFunction = new LuaInterface.LuaCSFunction(DortaviaLoadPKGManagerWrap.set_userCURL);
		}
		// userCURL is read and written through a static member of DortaviaLoadPKGManager, so every
		// instance shares one value.
		L.RegVar("userCURL", DortaviaLoadPKGManagerWrap.getUserCURLFunction, DortaviaLoadPKGManagerWrap.setUserCURLFunction);
		if (DortaviaLoadPKGManagerWrap.getPkgLoaderFunction == null)
		{
			DortaviaLoadPKGManagerWrap.getPkgLoaderFunction = new LuaInterface.LuaCSFunction(DortaviaLoadPKGManagerWrap.get_pkgLoader);
		}
		if (DortaviaLoadPKGManagerWrap.setPkgLoaderFunction == null)
		{
			DortaviaLoadPKGManagerWrap.setPkgLoaderFunction = new LuaInterface.LuaCSFunction(DortaviaLoadPKGManagerWrap.set_pkgLoader);
		}
		L.RegVar("pkgLoader", DortaviaLoadPKGManagerWrap.getPkgLoaderFunction, DortaviaLoadPKGManagerWrap.setPkgLoaderFunction);
		if (DortaviaLoadPKGManagerWrap.getPkgCURLFunction == null)
		{
			DortaviaLoadPKGManagerWrap.getPkgCURLFunction = new LuaInterface.LuaCSFunction(DortaviaLoadPKGManagerWrap.get_pkgCURL);
		}
		if (DortaviaLoadPKGManagerWrap.setPkgCURLFunction == null)
		{
			DortaviaLoadPKGManagerWrap.setPkgCURLFunction = new LuaInterface.LuaCSFunction(DortaviaLoadPKGManagerWrap.set_pkgCURL);
		}
		L.RegVar("pkgCURL", DortaviaLoadPKGManagerWrap.getPkgCURLFunction, DortaviaLoadPKGManagerWrap.setPkgCURLFunction);
		if (DortaviaLoadPKGManagerWrap.getUrlFunction == null)
		{
			DortaviaLoadPKGManagerWrap.getUrlFunction = new LuaInterface.LuaCSFunction(DortaviaLoadPKGManagerWrap.get_url);
		}
		// A null setter makes url read-only from Lua, so only get_url is wired.
		L.RegVar("url", DortaviaLoadPKGManagerWrap.getUrlFunction, null);
		L.EndClass();
	}

	/// <summary>
	/// Builds a manager only when the stack is empty. With zero values it pushes the new object and
	/// returns 1, the number of results. With one or more arguments it raises a Lua error naming
	/// the constructor.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int _CreateDortaviaLoadPKGManager(System.IntPtr L)
	{
		int result;
		try
		{
			int num = LuaInterface.LuaDLL.lua_gettop(L);
			if (num == 0)
			{
				DortaviaLoadPKGManager o = new DortaviaLoadPKGManager();
				LuaInterface.ToLua.PushObject(L, o);
				result = 1;
			}
			else
			{
				result = LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: DortaviaLoadPKGManager.New");
			}
		}
		catch (System.Exception e)
		{
			// Each wrapper turns a managed exception into a Lua error through toluaL_exception
			// instead of letting it cross into native code, and returns whatever that call gives.
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Needs exactly two stack values: the manager in slot 1 and a ResTempData in slot 2. The count
	/// and type checks raise a Lua error before load runs. The wrapper returns 0 because nothing is
	/// pushed.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int load(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			DortaviaLoadPKGManager dortaviaLoadPKGManager = (DortaviaLoadPKGManager)LuaInterface.ToLua.CheckObject<DortaviaLoadPKGManager>(L, 1);
			ResTempData d = (ResTempData)LuaInterface.ToLua.CheckObject<ResTempData>(L, 2);
			dortaviaLoadPKGManager.load(d);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Needs exactly one stack value, the manager itself, so scripts must write obj:shutDown(). A
	/// dot call with no self passes zero values and fails the count check.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int shutDown(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			DortaviaLoadPKGManager dortaviaLoadPKGManager = (DortaviaLoadPKGManager)LuaInterface.ToLua.CheckObject<DortaviaLoadPKGManager>(L, 1);
			dortaviaLoadPKGManager.shutDown();
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Uses the same one-argument shape as shutDown: the manager in slot 1 and no results pushed.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int stop(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			DortaviaLoadPKGManager dortaviaLoadPKGManager = (DortaviaLoadPKGManager)LuaInterface.ToLua.CheckObject<DortaviaLoadPKGManager>(L, 1);
			dortaviaLoadPKGManager.stop();
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Like stop, it checks for a single manager argument, forwards the call and returns 0.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int resume(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			DortaviaLoadPKGManager dortaviaLoadPKGManager = (DortaviaLoadPKGManager)LuaInterface.ToLua.CheckObject<DortaviaLoadPKGManager>(L, 1);
			dortaviaLoadPKGManager.resume();
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Uses the same one-argument pattern, so the manager in slot 1 is the only input.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int pause(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			DortaviaLoadPKGManager dortaviaLoadPKGManager = (DortaviaLoadPKGManager)LuaInterface.ToLua.CheckObject<DortaviaLoadPKGManager>(L, 1);
			dortaviaLoadPKGManager.pause();
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Registered as "Reset". It follows the one-argument pattern and returns 0 results.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int Reset(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			DortaviaLoadPKGManager dortaviaLoadPKGManager = (DortaviaLoadPKGManager)LuaInterface.ToLua.CheckObject<DortaviaLoadPKGManager>(L, 1);
			dortaviaLoadPKGManager.Reset();
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Pushes the manager's boolean answer and returns 1 because one value is left on the stack.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int isDownloading(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			DortaviaLoadPKGManager dortaviaLoadPKGManager = (DortaviaLoadPKGManager)LuaInterface.ToLua.CheckObject<DortaviaLoadPKGManager>(L, 1);
			bool b = dortaviaLoadPKGManager.isDownloading();
			LuaInterface.LuaDLL.lua_pushboolean(L, b);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Forwards getError's string as the single result.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int getError(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			DortaviaLoadPKGManager dortaviaLoadPKGManager = (DortaviaLoadPKGManager)LuaInterface.ToLua.CheckObject<DortaviaLoadPKGManager>(L, 1);
			string s = dortaviaLoadPKGManager.getError();
			LuaInterface.LuaDLL.lua_pushstring(L, s);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Reads the static value and never looks at the stack, so the object the script indexed has no
	/// effect on the result.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_userCURL(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.LuaDLL.lua_pushboolean(L, DortaviaLoadPKGManager.userCURL);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Uses ToObject instead of CheckObject. obj is declared before the try so the catch can pass
	/// it to toluaL_exception with the nil-index message.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_pkgLoader(System.IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			// If slot 1 held nil, obj is null and the cast still succeeds. Reading pkgLoader then
			// throws, and the catch reports the "attempt to index pkgLoader on a nil value"
			// message.
			obj = LuaInterface.ToLua.ToObject(L, 1);
			DortaviaLoadPKGManager dortaviaLoadPKGManager = (DortaviaLoadPKGManager)obj;
			DortaviaLoaderPKG o = dortaviaLoadPKGManager.pkgLoader;
			LuaInterface.ToLua.PushObject(L, o);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, obj, "attempt to index pkgLoader on a nil value");
		}
		return result;
	}

	/// <summary>
	/// Follows the get_pkgLoader pattern: the instance comes from slot 1 via ToObject, and the
	/// current pkgCURL object is pushed as one result.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_pkgCURL(System.IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			DortaviaLoadPKGManager dortaviaLoadPKGManager = (DortaviaLoadPKGManager)obj;
			DortaviaLoaderPKGCURL o = dortaviaLoadPKGManager.pkgCURL;
			LuaInterface.ToLua.PushObject(L, o);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, obj, "attempt to index pkgCURL on a nil value");
		}
		return result;
	}

	/// <summary>
	/// Uses the same nil-aware getter pattern but pushes the url string with lua_pushstring instead
	/// of an object.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_url(System.IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			DortaviaLoadPKGManager dortaviaLoadPKGManager = (DortaviaLoadPKGManager)obj;
			string str = dortaviaLoadPKGManager.url;
			LuaInterface.LuaDLL.lua_pushstring(L, str);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, obj, "attempt to index url on a nil value");
		}
		return result;
	}

	/// <summary>
	/// A property assignment puts the target in slot 1 and the new value in slot 2. Only slot 2 is
	/// read, because the value is stored on the type and not on the instance.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_userCURL(System.IntPtr L)
	{
		int result;
		try
		{
			bool boolean = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			DortaviaLoadPKGManager.userCURL = boolean;
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Slot 2 is type-checked as a DortaviaLoaderPKG before the assignment. If the check throws,
	/// the catch runs and the field keeps its old value.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_pkgLoader(System.IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			DortaviaLoadPKGManager dortaviaLoadPKGManager = (DortaviaLoadPKGManager)obj;
			DortaviaLoaderPKG pkgLoader = (DortaviaLoaderPKG)LuaInterface.ToLua.CheckObject<DortaviaLoaderPKG>(L, 2);
			dortaviaLoadPKGManager.pkgLoader = pkgLoader;
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, obj, "attempt to index pkgLoader on a nil value");
		}
		return result;
	}

	/// <summary>
	/// Uses the same pattern as set_pkgLoader: the instance comes from slot 1, and slot 2 must pass
	/// CheckObject as a DortaviaLoaderPKGCURL before it is stored.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_pkgCURL(System.IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			DortaviaLoadPKGManager dortaviaLoadPKGManager = (DortaviaLoadPKGManager)obj;
			DortaviaLoaderPKGCURL pkgCURL = (DortaviaLoaderPKGCURL)LuaInterface.ToLua.CheckObject<DortaviaLoaderPKGCURL>(L, 2);
			dortaviaLoadPKGManager.pkgCURL = pkgCURL;
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e, obj, "attempt to index pkgCURL on a nil value");
		}
		return result;
	}
}
