/*
 * Drives startup. start sets up paths and reads the packaged version, plus the cached version
 * unless this is a first install. It then fetches remote version JSON from a rotating list of URLs
 * and retries after each failure. A successful fetch stores httpVersion and the server list URLs,
 * builds a UI root if none exists, and hands off to ld1. enterGame later starts the Lua side. The
 * most recent instance is published through the static field.
 */
using System;
using System.IO;
using LuaInterface;
using UnityEngine;

public class Loading : DortaviaDyMonoBehaviour
{
	public static Loading instance;
	public static bool isFirstInstall;
	private static bool saveDataRead;
	public Loading1 ld1;
	public Loading4 ld4;
	private DortaviaLoader loader;
	private int confIndex;

	public Loading ()
	{
		instance = this;
		ld1 = new Loading1 ();
		ld1.loading = this;
		ld4 = new Loading4 ();
		ld4.loading = this;
	}

	public static bool getProgressBool ()
	{
		return GameMain.Instance () != null;
	}

	public static void removeAllCache ()
	{
		DortaviaIO.DeleteDir (DortaviaServices.cacheFold, false);
	}

	public void start ()
	{
		DortaviaLang.Init ();
		DortaviaServices.cacheFold = DortaviaLuaUtil.getCachePath ();
		DortaviaServices.lua = Application.streamingAssetsPath;
		DortaviaCore.packclientVersion = new VersionListVO (true);
		DortaviaCore.packclientVersion.parser ((Resources.Load ("version", typeof(TextAsset)) as TextAsset).ToString ());
		DortaviaCore.clientVersion = new VersionListVO (false);
		// A missing cached version file marks a first install, and the cached parse below is then
		// skipped.
		isFirstInstall = !File.Exists (VersionListVO.cachePath ());
		DortaviaLuaIO.isFirstInstall = isFirstInstall;
		// Static, so the save data is parsed once per process even when changeServer runs start
		// again.
		if (!saveDataRead) {
			saveDataRead = true;
			GameSaveData.parser1 ();
		}
		if (!isFirstInstall) {
			DortaviaCore.clientVersion.parser (File.ReadAllText (VersionListVO.cachePath ()));
		}
		// If the app version changed since the cache was written, the cached version is replaced
		// by a fresh one that carries only the packaged APPVERSION.
		if (DortaviaCore.clientVersion.APPVERSION != DortaviaCore.packclientVersion.APPVERSION) {
			DortaviaCore.clientVersion = new VersionListVO (false);
			DortaviaCore.clientVersion.APPVERSION = DortaviaCore.packclientVersion.APPVERSION;
		}
		loadHttpVersion ();
	}

	private void loadHttpVersion (params object[] args)
	{
		string[] urls = DortaviaCore.packclientVersion.clientConf_a;
		loader = new DortaviaLoader ();
		loader.addEventListener (DortaviaEventEnum.onCompleteEvent, onHttpVersion);
		loader.addEventListener (DortaviaEventEnum.onErrorEvent, onHttpVersionError);
		ResTempData d = DortaviaUITools.createDeleteData ();
		// Rotates through the configured URLs: with 3 URLs and confIndex 4, urls[1] is used. The
		// random number from 1 to 9999 changes the query on each try. The list must hold at least
		// one URL, since the modulo divides by its length.
		d.url = urls [confIndex % urls.Length] + "?" + UnityEngine.Random.Range (1, 10000);
		d.type = U3dObjectEnum.TextAsset_t;
		d.checkURLBool = false;
		loader.load (d);
	}

	private void onHttpVersionError (DortaviaEvent evt)
	{
		loader.disposeAndDelCache ();
		confIndex++;
		// Each failure moves to the next URL and tries again after 1 second, with no retry limit.
		setTimeout (loadHttpVersion, 1f, "Loading");
	}

	private void onHttpVersion (DortaviaEvent evt)
	{
		VersionListVO v = new VersionListVO (false);
		// JSON that fails to parse counts as a failed download and goes to the next URL.
		if (!v.parserJson (loader.getText ())) {
			onHttpVersionError (evt);
			return;
		}
		loader.disposeAndDelCache ();
		DortaviaCore.httpVersion = v;
		DortaviaCore.useNewLuaLoader = v.new_lua_loader;
		DortaviaServices.serverListURL = v.gam_server_list;
		// Derived from the same path, so list.xml becomes list.json.
		DortaviaServices.serverListURL2 = Path.ChangeExtension (v.gam_server_list, ".json");
		if (DortaviaUIRoot.root == null) {
			GameObject ui = new GameObject ("UI Root", typeof(RectTransform), typeof(Canvas));
			((RectTransform)ui.transform).sizeDelta = new Vector2 (DortaviaUIRoot.c_DesignScreenWidth, DortaviaUIRoot.c_DesignScreenHeight);
			ui.GetComponent<Canvas> ().worldCamera = new GameObject ("UI Camera", typeof(Camera)).GetComponent<Camera> ();
			// Adding DortaviaUIRoot runs its Awake, which sets DortaviaUIRoot.root before ld1
			// starts.
			ui.AddComponent<DortaviaUIRoot> ();
		}
		ld1.init ();
	}

	public void setLabelText (string s, bool b = false, string s2 = "")
	{
		if (DortaviaUIRoot.root != null) {
			// Updates are dropped while no UI root exists.
			DortaviaUIRoot.root.getUILoading ().label = s;
		}
	}

	public void setBarValue (float v, bool b = false)
	{
		if (DortaviaUIRoot.root != null) {
			DortaviaUIRoot.root.getUILoading ().barValue = v;
		}
	}

	public void enterGame ()
	{
		DortaviaLuaInit.Instance.RegisterFunc ();
		// Set only after the functions are registered and before the main Lua module is required.
		DortaviaEngConfig.luaInit = true;
		try {
			// A Lua error here is logged and not rethrown.
			LuaScriptMgr.Instance.lua.DoString ("require 'GameMMLua'", "Loading");
		} catch (LuaException e) {
			DortaviaDebug.LogError ("enterGame", e.Message);
		}
	}
}
