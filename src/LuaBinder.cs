/*
 * Registers the C# wrapper types with a Lua state. Most go in the global module, and one goes in a
 * nested UnityEngine.EventSystems module.
 */
using LuaInterface;

public static class LuaBinder
{
	public static void Bind (LuaState L)
	{
		L.BeginModule(null);
		DortaviaDyMonoBehaviourWrap.Register(L);
		// Declares DortaviaDyComponent to Lua with DortaviaDyMonoBehaviour as its base and adds no
		// members of its own.
		L.BeginClass(typeof(DortaviaDyComponent), typeof(DortaviaDyMonoBehaviour));
		L.EndClass();
		DortaviaEventWrap.Register(L);
		VersionListVOWrap.Register(L);
		DortaviaLoadPKGManagerWrap.Register(L);
		DortaviaLoaderPKGWrap.Register(L);
		DortaviaSceneRenderManagerWrap.Register(L);
		DortaviaCommandWrap.Register(L);
		DortaviaManaBaseWrap.Register(L);
		DortaviaSceneLoaderWrap.Register(L);
		ServerCodeCollectionWrap.Register(L);
		DortaviaSocketReceiveDataProxyWrap.Register(L);
		ResTempDataWrap.Register(L);
		L.BeginModule("UnityEngine");
		L.BeginModule("EventSystems");
		UnityEngine_EventSystems_AxisEventDataWrap.Register(L);
		L.EndModule();
		L.EndModule();
		// Three EndModule calls close the two nested modules and the global module opened at the
		// start.
		L.EndModule();
	}
}
