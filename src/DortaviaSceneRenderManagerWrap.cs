/*
 * Binds DortaviaSceneRenderManager to Lua via ToLua: Register maps four instance methods, a
 * two-argument New constructor, __tostring and eleven fields to static callbacks. Method callbacks
 * check the argument count and types, call the C# method and push nothing. Field access from Lua
 * goes through one getter/setter pair per field, which reads or replaces that field on the C#
 * object. Every callback catches exceptions and hands them to toluaL_exception so they surface as
 * Lua errors. Register must run on a LuaState before scripts use the type.
 */
using System;
using UnityEngine;
using LuaInterface;

public class DortaviaSceneRenderManagerWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(DortaviaSceneRenderManager), typeof(System.Object));
		L.RegFunction("refreshRenderLevel", refreshRenderLevel);
		L.RegFunction("setFuncTexLightMap", setFuncTexLightMap);
		L.RegFunction("resetNormalMap", resetNormalMap);
		L.RegFunction("setFuncLerpValue", setFuncLerpValue);
		L.RegFunction("New", _CreateDortaviaSceneRenderManager);
		L.RegFunction("__tostring", ToLua.op_ToString);
		// Each RegVar pairs a getter with a setter, so reading manager.m_SceneAssets in Lua calls
		// get_m_SceneAssets and assigning to it calls set_m_SceneAssets; the Lua-visible name is
		// the string given here.
		L.RegVar("m_SceneAssets", get_m_SceneAssets, set_m_SceneAssets);
		L.RegVar("m_PrefabLightmapData", get_m_PrefabLightmapData, set_m_PrefabLightmapData);
		L.RegVar("m_meshRenders", get_m_meshRenders, set_m_meshRenders);
		L.RegVar("m_skinnedMeshRenders", get_m_skinnedMeshRenders, set_m_skinnedMeshRenders);
		L.RegVar("m_materialFirsts", get_m_materialFirsts, set_m_materialFirsts);
		L.RegVar("m_materials", get_m_materials, set_m_materials);
		L.RegVar("m_materialAlphaBlends", get_m_materialAlphaBlends, set_m_materialAlphaBlends);
		L.RegVar("m_materialRoles", get_m_materialRoles, set_m_materialRoles);
		L.RegVar("m_funIDFirsts", get_m_funIDFirsts, set_m_funIDFirsts);
		L.RegVar("m_funIDs", get_m_funIDs, set_m_funIDs);
		L.RegVar("m_funIDAlphaBlends", get_m_funIDAlphaBlends, set_m_funIDAlphaBlends);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateDortaviaSceneRenderManager(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			// Exactly two arguments are accepted, SceneAssets then PrefabLightmapData in that
			// order; any other count raises a Lua error naming the constructor, and a wrong type
			// at either slot fails inside CheckObject.
			if (count == 2)
			{
				SceneAssets arg0 = (SceneAssets)ToLua.CheckObject<SceneAssets>(L, 1);
				PrefabLightmapData arg1 = (PrefabLightmapData)ToLua.CheckObject<PrefabLightmapData>(L, 2);
				DortaviaSceneRenderManager obj = new DortaviaSceneRenderManager(arg0, arg1);
				// Returning 1 tells Lua that one value, the new manager, is the result of New.
				ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: DortaviaSceneRenderManager.New");
			}
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int refreshRenderLevel(IntPtr L)
	{
		try
		{
			// Only the manager itself is expected, so scripts call manager:refreshRenderLevel()
			// with nothing else; returning 0 gives Lua no results.
			ToLua.CheckArgsCount(L, 1);
			DortaviaSceneRenderManager obj = (DortaviaSceneRenderManager)ToLua.CheckObject<DortaviaSceneRenderManager>(L, 1);
			obj.refreshRenderLevel();
			return 0;
		}
		catch(Exception e)
		{
			// An exception thrown by refreshRenderLevel itself is also caught here and becomes a
			// Lua error, so a script can wrap the call in pcall.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int setFuncTexLightMap(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			DortaviaSceneRenderManager obj = (DortaviaSceneRenderManager)ToLua.CheckObject<DortaviaSceneRenderManager>(L, 1);
			// luaL_checknumber yields a double, and the cast to Int32 drops the fraction toward
			// zero, so 2.9 from Lua passes 2 and -1.5 passes -1; a non-number argument raises a
			// Lua error before the method runs.
			System.Int32 arg0 = (System.Int32)LuaDLL.luaL_checknumber(L, 2);
			obj.setFuncTexLightMap(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int resetNormalMap(IntPtr L)
	{
		try
		{
			// Same single-argument shape as refreshRenderLevel: only the manager.
			ToLua.CheckArgsCount(L, 1);
			DortaviaSceneRenderManager obj = (DortaviaSceneRenderManager)ToLua.CheckObject<DortaviaSceneRenderManager>(L, 1);
			obj.resetNormalMap();
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int setFuncLerpValue(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			DortaviaSceneRenderManager obj = (DortaviaSceneRenderManager)ToLua.CheckObject<DortaviaSceneRenderManager>(L, 1);
			// The double from Lua is narrowed to float, so the value is rounded to float
			// precision; 0.1, for example, arrives as roughly 0.10000000149.
			System.Single arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.setFuncLerpValue(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_m_SceneAssets(IntPtr L)
	{
		// o is declared before the try so the catch can pass whatever was read from slot 1,
		// possibly null, to toluaL_exception together with the nil-index message.
		object o = null;

		try
		{
			// ToObject does no type check: a wrong object in slot 1 fails at the cast below, and
			// nil gives null so the field read throws; both end in the catch.
			o = ToLua.ToObject(L, 1);
			DortaviaSceneRenderManager obj = (DortaviaSceneRenderManager)o;
			SceneAssets ret = obj.m_SceneAssets;
			// Returns 1 because exactly one value, the field's current SceneAssets, is pushed.
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index m_SceneAssets on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_m_PrefabLightmapData(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			DortaviaSceneRenderManager obj = (DortaviaSceneRenderManager)o;
			PrefabLightmapData ret = obj.m_PrefabLightmapData;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index m_PrefabLightmapData on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_m_meshRenders(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			DortaviaSceneRenderManager obj = (DortaviaSceneRenderManager)o;
			MeshRenderer[] ret = obj.m_meshRenders;
			// The whole array is pushed as one value with a single Push call; no
			// element-by-element conversion happens in this getter.
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index m_meshRenders on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_m_skinnedMeshRenders(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			DortaviaSceneRenderManager obj = (DortaviaSceneRenderManager)o;
			SkinnedMeshRenderer[] ret = obj.m_skinnedMeshRenders;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index m_skinnedMeshRenders on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_m_materialFirsts(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			DortaviaSceneRenderManager obj = (DortaviaSceneRenderManager)o;
			Material[] ret = obj.m_materialFirsts;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index m_materialFirsts on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_m_materials(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			DortaviaSceneRenderManager obj = (DortaviaSceneRenderManager)o;
			Material[] ret = obj.m_materials;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index m_materials on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_m_materialAlphaBlends(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			DortaviaSceneRenderManager obj = (DortaviaSceneRenderManager)o;
			Material[] ret = obj.m_materialAlphaBlends;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index m_materialAlphaBlends on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_m_materialRoles(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			DortaviaSceneRenderManager obj = (DortaviaSceneRenderManager)o;
			Material[] ret = obj.m_materialRoles;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index m_materialRoles on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_m_funIDFirsts(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			DortaviaSceneRenderManager obj = (DortaviaSceneRenderManager)o;
			// The funID fields are float[] rather than Material[], so these getters push number
			// arrays and their setters convert with CheckNumberArray instead of CheckObjectArray.
			float[] ret = obj.m_funIDFirsts;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index m_funIDFirsts on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_m_funIDs(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			DortaviaSceneRenderManager obj = (DortaviaSceneRenderManager)o;
			// The field is read afresh on every call, so a value assigned through set_m_funIDs is
			// what the next read returns.
			float[] ret = obj.m_funIDs;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index m_funIDs on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_m_funIDAlphaBlends(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			DortaviaSceneRenderManager obj = (DortaviaSceneRenderManager)o;
			float[] ret = obj.m_funIDAlphaBlends;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index m_funIDAlphaBlends on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_m_SceneAssets(IntPtr L)
	{
		object o = null;

		try
		{
			// Setters follow the getter pattern: slot 1 is the manager, slot 2 the new value, and
			// 0 is returned because an assignment yields nothing to Lua.
			o = ToLua.ToObject(L, 1);
			DortaviaSceneRenderManager obj = (DortaviaSceneRenderManager)o;
			// CheckObject rejects a wrong type in slot 2 with an error before the field is
			// touched, so a failed assignment leaves the old SceneAssets in place.
			SceneAssets arg0 = (SceneAssets)ToLua.CheckObject<SceneAssets>(L, 2);
			obj.m_SceneAssets = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index m_SceneAssets on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_m_PrefabLightmapData(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			DortaviaSceneRenderManager obj = (DortaviaSceneRenderManager)o;
			PrefabLightmapData arg0 = (PrefabLightmapData)ToLua.CheckObject<PrefabLightmapData>(L, 2);
			obj.m_PrefabLightmapData = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index m_PrefabLightmapData on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_m_meshRenders(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			DortaviaSceneRenderManager obj = (DortaviaSceneRenderManager)o;
			// CheckObjectArray converts the Lua value in slot 2 into a MeshRenderer[] and the
			// field is replaced as a whole; there is no per-element update here.
			MeshRenderer[] arg0 = ToLua.CheckObjectArray<MeshRenderer>(L, 2);
			obj.m_meshRenders = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index m_meshRenders on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_m_skinnedMeshRenders(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			DortaviaSceneRenderManager obj = (DortaviaSceneRenderManager)o;
			SkinnedMeshRenderer[] arg0 = ToLua.CheckObjectArray<SkinnedMeshRenderer>(L, 2);
			obj.m_skinnedMeshRenders = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index m_skinnedMeshRenders on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_m_materialFirsts(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			DortaviaSceneRenderManager obj = (DortaviaSceneRenderManager)o;
			// All four Material[] setters share this code path; only the target field differs, and
			// each replaces the array reference wholesale.
			Material[] arg0 = ToLua.CheckObjectArray<Material>(L, 2);
			obj.m_materialFirsts = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index m_materialFirsts on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_m_materials(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			DortaviaSceneRenderManager obj = (DortaviaSceneRenderManager)o;
			Material[] arg0 = ToLua.CheckObjectArray<Material>(L, 2);
			obj.m_materials = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index m_materials on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_m_materialAlphaBlends(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			DortaviaSceneRenderManager obj = (DortaviaSceneRenderManager)o;
			Material[] arg0 = ToLua.CheckObjectArray<Material>(L, 2);
			obj.m_materialAlphaBlends = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index m_materialAlphaBlends on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_m_materialRoles(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			DortaviaSceneRenderManager obj = (DortaviaSceneRenderManager)o;
			Material[] arg0 = ToLua.CheckObjectArray<Material>(L, 2);
			obj.m_materialRoles = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index m_materialRoles on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_m_funIDFirsts(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			DortaviaSceneRenderManager obj = (DortaviaSceneRenderManager)o;
			// CheckNumberArray<float> expects numbers in slot 2 and produces a float[]; as in
			// setFuncLerpValue, each double from Lua is narrowed to float.
			float[] arg0 = ToLua.CheckNumberArray<float>(L, 2);
			obj.m_funIDFirsts = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index m_funIDFirsts on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_m_funIDs(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			DortaviaSceneRenderManager obj = (DortaviaSceneRenderManager)o;
			float[] arg0 = ToLua.CheckNumberArray<float>(L, 2);
			obj.m_funIDs = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index m_funIDs on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_m_funIDAlphaBlends(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			DortaviaSceneRenderManager obj = (DortaviaSceneRenderManager)o;
			float[] arg0 = ToLua.CheckNumberArray<float>(L, 2);
			obj.m_funIDAlphaBlends = arg0;
			return 0;
		}
		catch(Exception e)
		{
			// Assignments use the same nil-index message as the getter, so errors from reading and
			// writing this field read alike.
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index m_funIDAlphaBlends on a nil value");
		}
	}
}
