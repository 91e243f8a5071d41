/*
 * Runs the startup update sequence. After an app-version check, it fetches or reuses a patch
 * manifest, downloads any missing resource packages from a CDN one at a time, verifies and parses
 * them, unpacks the Lua code archive, and then calls loading.enterGame. loadPatches also starts a
 * separate server-list fetch with its own timeout and retry counter. Every network step is
 * asynchronous: each loader gets completion and error listeners, and a 10-second timer sends a
 * stalled request into the same error handler. Fields such as loader, loaderPKG, downNewResBool
 * and the popup ids carry state between these callbacks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ElviLix;
using LuaInterface;
using UnityEngine;

public class Loading1 : DortaviaDyMonoBehaviour
{
	public Loading loading;

	/// <summary>
	/// Remote URL of the package being downloaded. changePKG_CDN rebuilds it when the line
	/// switches, and it is passed to the collection reports for start, CRC and finish events.
	/// </summary>
	private string currdownloadCacheURL = string.Empty;

	private string currdownloadName = string.Empty;

	private string https_str = string.Empty;

	public string appVer = string.Empty;

	private DortaviaLoader loader;

	private DortaviaLoadPKGManager loaderPKG;

	/// <summary>
	/// Number of the incremental package in flight. It is always res_v + 1 when _downAllRes builds
	/// its request, and changePKG_CDN reuses it to rebuild the URL.
	/// </summary>
	private int currdownloadPatchNum;

	/// <summary>
	/// True while the single combined "0_&lt;MaxVersion&gt;" package is downloading, and false for
	/// the per-version chain. Completion, error retry and line switching all branch on it.
	/// </summary>
	private bool downNewResBool;

	/// <summary>
	/// Set once any package download has started. cacheLuaZip then resets the progress bar to 0
	/// before moving it to 0.6.
	/// </summary>
	private bool downPitchBool;

	/// <summary>
	/// Attempt counter for package URLs. At 0 the query string is res_version, so a CDN cache can
	/// serve it; any other value makes the query a random number. _startDownAllRes resets it to 0
	/// for each new package, and the retry handlers set it to 1.
	/// </summary>
	private int __downNewRes_total;

	private ResTempData downNewRes_data;

	private ResTempData loadPatches_data;

	private bool loadPatches_force;

	/// <summary>
	/// Count of failed manifest attempts; onLoadError2 uses it to cap retries before showing the
	/// error dialog.
	/// </summary>
	private int Patches_loadN;

	private int patches_time_n;

	private ResTempData downAllRes_data;

	/// <summary>
	/// Guards cacheZip so package parsing runs once per update pass; _startDownLoadPKg clears it.
	/// </summary>
	private bool _cacheZip;

	private ResTempData loadServerList_data;

	/// <summary>
	/// Server-list retry count. Values 1 to 3 fetch the zip from serverListURL, 4 and 5 fetch JSON
	/// from serverListURL2, and an error at 5 gives up.
	/// </summary>
	private int serverlist_loadn;

	/// <summary>
	/// Set by the first server-list failure. From then on requests use a random query string and
	/// finish in loadServerListEnd22.
	/// </summary>
	private bool force_loadserverList;

	private int serverlist_time_n;

	private DortaviaLoader serverListLoader;

	/// <summary>
	/// Static, so the low-disk warning in _startDownLoadPKg shows at most once per process, not
	/// once per update pass.
	/// </summary>
	private static int showDiskTotal;

	private int currDownloadPkgSize;

	private int progressUploadSetp;

	private int checkDiskFullTotal;

	/// <summary>
	/// Index into httpVersion's CDN list; -1 means no host is chosen yet. getCDN and
	/// forceChangeDomain wrap it back to 0 when the slot is empty. It is static and public, so
	/// forceChangeDomain can be called without an instance.
	/// </summary>
	public static int cdn_index = -1;

	/// <summary>
	/// Each *PopId holds the id of an open dialog, or -1 when none is open. The matching show
	/// method returns early while the id is 0 or more, so repeated failures do not stack the same
	/// dialog.
	/// </summary>
	private int newVersionPopId = -1;

	private int patchesErrorPopId = -1;

	private int noCdnPopId = -1;

	private int badPkgPopId = -1;

	private int downloadErrorPopId = -1;

	private int diskFullPopId = -1;

	private int luaZipErrorPopId = -1;

	private bool showPicRound_ed_bool;

	/// <summary>
	/// Whole seconds at the last progress report. It is reset to 0 at each download start, so the
	/// first progress event is reported at once.
	/// </summary>
	private double nLastPatchReportTime;

	/// <summary>
	/// Counts header-code download errors across every download in the process. Nothing in this
	/// class resets it, so only the first two such errors retry silently.
	/// </summary>
	private static int error13_total;

	/// <summary>
	/// Static queue that receives the completion of the Lua unpack thread and calls afterParserLua.
	/// It is created lazily and cleared there.
	/// </summary>
	public static RequestMessageQueue delDictQueue;

	private UnBytesThread unBytesTh;

	/// <summary>
	/// Chooses between a forced app update, the OBB path in loading.ld4 and the patch flow. When
	/// check_app_version reports a newer app, update_type is "1" and noNeedUpdate is off, only the
	/// update dialog is shown and no patches load.
	/// </summary>
	public void init()
	{
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.init", string.Empty, string.Empty);
		GameReport.gameReportData(StartupContants.check_app_is_need_update.ToString());
		DortaviaLuaIO.gameStartReport(StartupContants.check_app_is_need_update);
		if (Loading.getProgressBool())
		{
			GameMain.Instance().setUILoadingProgress(0.4f, true, 2f);
		}
		appVer = DortaviaCore.packclientVersion.APPVERSION;
		// Without an app version no URL under res_url can be built, so the flow stops here with
		// only a log line.
		if (string.IsNullOrEmpty(appVer))
		{
			DortaviaDebug.LogError("appVer is null");
			return;
		}
		if (DortaviaCore.clientVersion.check_app_version(DortaviaCore.httpVersion))
		{
			if (DortaviaCore.httpVersion.update_type == "1" && !DortaviaCore.noNeedUpdate)
			{
				GameReport.gameReportData(StartupContants.show_fore_update_dialog.ToString());
				DortaviaLuaIO.gameStartReport(StartupContants.show_fore_update_dialog);
				confirmNewVerion();
				return;
			}
		}
		else if (DortaviaCore.packclientVersion != null && !string.IsNullOrEmpty(DortaviaCore.packclientVersion.APPVERSION) && DortaviaCore.packclientVersion.APPVERSION != DortaviaCore.httpVersion.app_version)
		{
			appVer = DortaviaCore.packclientVersion.APPVERSION;
		}
		if (string.IsNullOrEmpty(appVer))
		{
			DortaviaDebug.LogError("appVer is null2");
			return;
		}
		// For builds with isInter above 0, checkOBB 1 on iPhone or 3 on Android hands the rest of
		// startup to loading.ld4 instead of the patch flow.
		if (DortaviaVer.isInter > 0)
		{
			if (ToolUtils.isIphone() && DortaviaVer.checkOBB == 1)
			{
				loading.ld4.init();
				return;
			}
			if (ToolUtils.isAndroid() && DortaviaVer.checkOBB == 3)
			{
				loading.ld4.init();
				return;
			}
		}
		loadPatches();
	}

	/// <summary>
	/// Used as the decline callback of several dialogs. It clears most popup ids before quitting.
	/// </summary>
	public bool quitGame(object obj)
	{
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.quitGame", string.Empty, string.Empty);
		newVersionPopId = -1;
		patchesErrorPopId = -1;
		noCdnPopId = -1;
		diskFullPopId = -1;
		luaZipErrorPopId = -1;
		Application.Quit();
		return true;
	}

	/// <summary>
	/// Shows the forced-update dialog once. OK opens app_download_url and quits through
	/// haveBigVersion; the other button quits. The message appends the server's app_version to
	/// DortaviaLang.s11.
	/// </summary>
	private void confirmNewVerion(params object[] args)
	{
		if (newVersionPopId >= 0)
		{
			return;
		}
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.confirmNewVerion", string.Empty, string.Empty);
		DortaviaConfirmWinData dortaviaConfirmWinData = new DortaviaConfirmWinData();
		dortaviaConfirmWinData.okBtnClickCall = haveBigVersion;
		dortaviaConfirmWinData.noBtnClickCall = quitGame;
		dortaviaConfirmWinData.info = DortaviaLang.s11 + "," + DortaviaCore.httpVersion.app_version;
		dortaviaConfirmWinData.okBtn_label = DortaviaLang.s12;
		dortaviaConfirmWinData.noBtn_label = DortaviaLang.s3;
		openConfirm(dortaviaConfirmWinData);
		newVersionPopId = dortaviaConfirmWinData.popId;
	}

	private bool haveBigVersion(object obj)
	{
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.haveBigVersion", string.Empty, string.Empty);
		newVersionPopId = -1;
		Application.OpenURL(DortaviaCore.httpVersion.app_download_url);
		Application.Quit();
		return true;
	}

	/// <summary>
	/// Entry to the update flow, called from init. It resets the CDN choice, then starts the
	/// server-list fetch and the manifest fetch, which run independently. fromPkg only adds a
	/// progress-bar move to 0.4.
	/// </summary>
	public void loadPatches(bool fromPkg = false)
	{
		Loading4.bIsLoadingExp = false;
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.loadPatches", string.Empty, string.Empty);
		if (fromPkg && Loading.getProgressBool())
		{
			GameMain.Instance().setUILoadingProgress(0.4f, false, 0.5f);
		}
		cdn_index = -1;
		loadServerList();
		loadPatches2();
	}

	/// <summary>
	/// Gets Patches.xml. It reads it from Resources under isTest3, or from the cache when server
	/// and client res_version match and no reload is forced. Otherwise it downloads it from
	/// res_url/appVer. Each download gets a 10-second timer that calls the error handler, so a
	/// stall counts as a failure.
	/// </summary>
	private void loadPatches2()
	{
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.loadPatches2", string.Empty, string.Empty);
		GameReport.gameReportData(StartupContants.before_request_patches_xml.ToString());
		DortaviaLuaIO.gameStartReport(StartupContants.before_request_patches_xml);
		// Cancels a timer left by an earlier attempt so it cannot fire into this one.
		clearSetTimeout(patches_time_n);
		string patchesPath = DortaviaLuaUtil.getCachePath() + "/Patches.xml";
		patchesPath = StringUtils.remove2Line(patchesPath);
		DortaviaDyMonoBehaviour.trace("loadPatches2", DortaviaCore.isTest3, loadPatches_force, DortaviaCore.httpVersion.res_version, DortaviaCore.clientVersion.res_version, Patches_loadN);
		// A logRec of 1 from the server forces a fresh download with a random query string.
		if (DortaviaCore.httpVersion.logRec == 1)
		{
			loadPatches_force = true;
		}
		if (!DortaviaCore.testHotUpdate)
		{
			if (DortaviaCore.isTest3)
			{
				string path = "config/Patches";
				string s = (Resources.Load(path, typeof(TextAsset)) as TextAsset).ToString();
				onLoaderCompleteFromCache(s);
				return;
			}
			// The cached copy is used only when versions match; an empty or missing file falls
			// through to a download.
			if (DortaviaCore.httpVersion.res_version == DortaviaCore.clientVersion.res_version && !loadPatches_force)
			{
				string patchesText = DortaviaIO.LoadFile(patchesPath);
				DortaviaDyMonoBehaviour.trace("loadPatches3", patchesPath);
				if (!string.IsNullOrEmpty(patchesText))
				{
					onLoaderComplete23(patchesText);
					return;
				}
			}
		}
		// Retry cap, checked before any request. It is reached after two failed attempts (see
		// onLoadError2).
		if (Patches_loadN >= 2)
		{
			Patches_loadN = 0;
			showErrorCon1();
			return;
		}
		// Deletes the cached manifest so a failed or partial download cannot be read back as
		// current.
		DortaviaIO.DeleteFile(patchesPath);
		if (loader != null)
		{
			loader.disposeAndDelCache();
		}
		loader = new DortaviaLoader();
		loader.removeAllEventListener();
		loader.addEventListener(DortaviaEventEnum.onCompleteEvent, onLoaderComplete22);
		loader.addEventListener(DortaviaEventEnum.onErrorEvent, onLoadError2);
		string url = DortaviaCore.httpVersion.res_url + "/" + appVer + "/Patches.xml";
		loadPatches_data = DortaviaUITools.createDeleteData();
		// On forced reloads a random query (1 to 9999) bypasses caches. Otherwise res_version is
		// used, so the URL changes only with a new resource version.
		if (loadPatches_force)
		{
			url = DortaviaCore.httpVersion.res_url + "/" + appVer + "/Patches.xml";
			loadPatches_data.url = url + "?" + UnityEngine.Random.Range(1, 10000);
		}
		else
		{
			loadPatches_data.url = url + "?" + DortaviaCore.httpVersion.res_version;
		}
		if (DortaviaCore.isTest2)
		{
			if (ToolUtils.isAndroid())
			{
				loadPatches_data.url = "http://192.168.0.96/APCG_cn_cn/S300019901/HttpRoot/9.9.8/Patches.xml";
			}
			else if (ToolUtils.isIphone())
			{
				loadPatches_data.url = "http://192.168.0.96/APCG_cn_cn/S300019901/HttpRoot/9.9.8/Patches.xml";
			}
			else
			{
				loadPatches_data.url = "http://192.168.0.96/APCG_cn_cn/S300019901/HttpRoot/9.9.8/Patches.xml";
			}
		}
		loadPatches_data.type = U3dObjectEnum.TextAsset_t;
		loadPatches_data.clientURL = patchesPath;
		loadPatches_data.checkURLBool = false;
		// The timer id is kept so the completion and error handlers can cancel it.
		patches_time_n = setTimeout(later_load_patches, 10f, "Loading1");
		loader.load(loadPatches_data);
		GameuiPanel.addReportURL(url);
	}

	/// <summary>
	/// Timeout path. It is handled exactly like a loader error, with a null event so no error
	/// detail is reported.
	/// </summary>
	private void later_load_patches(params object[] args)
	{
		onLoadError2(null);
	}

	/// <summary>
	/// Manifest failure dialog. Retry calls try_loadPatches and the other button quits.
	/// </summary>
	private void showErrorCon1()
	{
		if (patchesErrorPopId >= 0)
		{
			return;
		}
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.showErrorCon1", string.Empty, string.Empty);
		DortaviaConfirmWinData dortaviaConfirmWinData = new DortaviaConfirmWinData();
		dortaviaConfirmWinData.okBtnClickCall = try_loadPatches;
		dortaviaConfirmWinData.noBtnClickCall = quitGame;
		dortaviaConfirmWinData.info = DortaviaLang.s13;
		dortaviaConfirmWinData.okBtn_label = DortaviaLang.s2;
		dortaviaConfirmWinData.noBtn_label = DortaviaLang.s3;
		openConfirm(dortaviaConfirmWinData);
		patchesErrorPopId = dortaviaConfirmWinData.popId;
		DortaviaDyMonoBehaviour.trace("Loading1.showErrorCon1 okBtn_label : ", DortaviaLang.s2, ", noBtn_label : ", DortaviaLang.s3);
	}

	/// <summary>
	/// Handles manifest errors and timeouts. Trace from Patches_loadN 0: the first failure sets it
	/// to 1 and retries. The second sets it to 2 and retries, and loadPatches2 then sees 2, resets
	/// it to 0 and shows the dialog without a third request.
	/// </summary>
	private void onLoadError2(DortaviaEvent evt)
	{
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.onLoadError2", string.Empty, string.Empty);
		// Detailed error reporting needs the event's loader; the timeout path passes null and
		// skips it.
		if (evt != null && evt.target != null)
		{
			DortaviaLoader dortaviaLoader = evt.target as DortaviaLoader;
			if (dortaviaLoader != null)
			{
				DortaviaDyMonoBehaviour.trace("Loading1,onLoadError2", dortaviaLoader.getError());
				if (dortaviaLoader.resData != null)
				{
					string patches_xml_type_id = PatchCollectionContants.patches_xml_type_id;
					string url = loader.url;
					string errorDesc = "patches.xml request error. url : " + loader.url;
					CollectionManager.OnPatchDownloadError(patches_xml_type_id, url, errorDesc);
				}
			}
		}
		if (loader != null)
		{
			loader.disposeAndDelCache();
		}
		// The timer is stopped here too, because an error can arrive before it fires.
		clearSetTimeout(patches_time_n);
		GameReport.gameReportData(StartupContants.load_fail_patches_xml.ToString());
		DortaviaLuaIO.gameStartReport(StartupContants.load_fail_patches_xml);
		DortaviaDyMonoBehaviour.trace("---error---");
		if (Patches_loadN >= 2)
		{
			Patches_loadN = 0;
			showErrorCon1();
		}
		else
		{
			Patches_loadN++;
			try_loadPatches(null);
		}
	}

	/// <summary>
	/// Retry entry, and also the OK callback of showErrorCon1. It clears the dialog id, deletes the
	/// cached manifest and forces a fresh download with a random query.
	/// </summary>
	private bool try_loadPatches(object obj)
	{
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.try_loadPatches", string.Empty, string.Empty);
		CollectionManager.OnPatchDownloadRetry();
		patchesErrorPopId = -1;
		DortaviaIO.DeleteFile(DortaviaLuaUtil.getCachePath() + "/Patches.xml");
		loadPatches_force = true;
		loadPatches2();
		return true;
	}

	/// <summary>
	/// Used for the bundled isTest3 manifest. It records the version through
	/// writeToCacheAfterUpdate2 before parsing, as the download path does.
	/// </summary>
	private void onLoaderCompleteFromCache(string s)
	{
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.onLoaderCompleteFromCache", string.Empty, string.Empty);
		DortaviaCore.clientVersion.writeToCacheAfterUpdate2();
		onLoaderComplete23(s);
	}

	/// <summary>
	/// Download success handler. On a parse failure, checkPatchError has already started a new
	/// attempt, so this method only reports the error. On success the version is recorded and the
	/// text goes to onLoaderComplete23, which parses it again.
	/// </summary>
	private void onLoaderComplete22(DortaviaEvent evt)
	{
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.onLoaderComplete22", string.Empty, string.Empty);
		GameReport.gameReportData(StartupContants.load_succ_patches_xml.ToString());
		DortaviaLuaIO.gameStartReport(StartupContants.load_succ_patches_xml);
		clearSetTimeout(patches_time_n);
		if (!checkPatchError(loader.getText()))
		{
			DortaviaDebug.Log("onLoaderComplete22 error1");
			string patches_xml_type_id = PatchCollectionContants.patches_xml_type_id;
			string url = loader.url;
			string errorDesc = "patches.xml parse error. url : " + loader.url;
			CollectionManager.OnPatchDownloadError(patches_xml_type_id, url, errorDesc);
		}
		else
		{
			if (Loading.getProgressBool())
			{
				GameMain.Instance().setUILoadingProgress(0.5f, true, 0.5f);
			}
			DortaviaCore.clientVersion.writeToCacheAfterUpdate2();
			onLoaderComplete23(loader.getText());
		}
	}

	/// <summary>
	/// Parses text into DortaviaCore.patches, creating it if null. On failure it counts the
	/// attempt, drops the parsed object and cached file, and starts a forced reload before
	/// returning false, so callers only need to stop. Both branches do the same recovery.
	/// </summary>
	private bool checkPatchError(string evt)
	{
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.checkPatchError", string.Empty, string.Empty);
		if (DortaviaCore.patches == null)
		{
			DortaviaCore.patches = new PatchesVO();
			if (!DortaviaCore.patches.parser(evt))
			{
				DortaviaDyMonoBehaviour.trace("loading1 , checkPatchError", evt);
				Patches_loadN++;
				DortaviaCore.patches = null;
				DortaviaIO.DeleteFile(DortaviaLuaUtil.getCachePath() + "/Patches.xml");
				loadPatches_force = true;
				loadPatches2();
				return false;
			}
		}
		else if (!DortaviaCore.patches.parser(evt))
		{
			DortaviaDyMonoBehaviour.trace("loading2 , checkPatchError", evt);
			Patches_loadN++;
			DortaviaCore.patches = null;
			DortaviaIO.DeleteFile(DortaviaLuaUtil.getCachePath() + "/Patches.xml");
			loadPatches_force = true;
			loadPatches2();
			return false;
		}
		return true;
	}

	/// <summary>
	/// Common path once the manifest text is available. MaxVersion 0 means there are no patches, so
	/// the update folder is wiped and the client version is set to 0. If MaxVersion is above 0, at
	/// least res_v, and flag_76 is on, the cached packages are CRC-checked first. The check result
	/// is passed to afterPKg_CRC. Otherwise downloading starts directly.
	/// </summary>
	private void onLoaderComplete23(string evt)
	{
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.onLoaderComplete23", string.Empty, string.Empty);
		if (!checkPatchError(evt))
		{
			DortaviaDebug.Log("onLoaderComplete22 error2");
			return;
		}
		// Thread timeouts stay off until cacheLuaZip turns them back on.
		ThreadManager.checkTimeoutEnabled = false;
		GameReport.gameReportData(StartupContants.parse_succ_patches_xml.ToString());
		DortaviaLuaIO.gameStartReport(StartupContants.parse_succ_patches_xml);
		DortaviaDyMonoBehaviour.trace("+++", DortaviaCore.patches.MaxVersion, DortaviaCore.clientVersion.res_v, ToolUtils.isRelease2());
		if (DortaviaCore.patches.MaxVersion == 0)
		{
			DortaviaIO.DeleteDir(DortaviaLuaUtil.getCachePath() + "/update", false);
			DortaviaCore.clientVersion.writeToCacheAfterUpdate(0, true);
		}
		if (DortaviaCore.patches.MaxVersion >= DortaviaCore.clientVersion.res_v && DortaviaCore.patches.MaxVersion > 0 && !DortaviaCore.noNeedUpdate && DortaviaCore.httpVersion.isOpen(U3dObjectEnum.flag_76))
		{
			loading.setLabelText(DortaviaLang.s14 + "...");
			// flag_68 selects which checker verifies the cached update folder for appVer.
			if (DortaviaCore.httpVersion.isOpen(U3dObjectEnum.flag_68))
			{
				PkgCrcQueue.check(DortaviaServices.cacheFold + "/update/" + appVer);
			}
			else
			{
				ThreadManager.Instance().pkgCRC_check(appVer);
			}
		}
		else
		{
			_startDownLoadPKg();
		}
	}

	/// <summary>
	/// Result of the cached-package CRC check. 0 continues to download or unpack; any other value
	/// shows the bad-package dialog, whose only button clears caches and quits.
	/// </summary>
	public void afterPKg_CRC(int n)
	{
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.afterPKg_CRC", string.Empty, string.Empty);
		if (n == 0)
		{
			_startDownLoadPKg();
			CollectionManager.OnPatchCrcValid(currdownloadCacheURL, "crc success");
		}
		else
		{
			showErrorCon32();
			CollectionManager.OnPatchCrcValid(currdownloadCacheURL, "crc fail");
		}
	}

	/// <summary>
	/// Chooses the download path. Only a strictly newer MaxVersion triggers a download; equal
	/// versions go straight to cacheLuaZip. A client at res_v 0 or below fetches one combined
	/// package named "0_&lt;MaxVersion&gt;". Otherwise the per-version chain starts at res_v + 1.
	/// </summary>
	private void _startDownLoadPKg()
	{
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1._startDownLoadPKg", string.Empty, string.Empty);
		// Re-arms cacheZip for this pass.
		_cacheZip = false;
		if (DortaviaCore.patches.MaxVersion > DortaviaCore.clientVersion.res_v && DortaviaCore.patches.MaxVersion > 0 && !DortaviaCore.noNeedUpdate)
		{
			// One-time free-space warning, skipped on PC. The value from freeDiskSpace is divided
			// twice by 1024 on iPhone or multiplied by 1024 on Android, then compared with 300.
			// The warning does not stop the download.
			if (DortaviaCore.httpVersion.isOpen(U3dObjectEnum.flag_82) && !ToolUtils.isPC() && showDiskTotal == 0)
			{
				showDiskTotal++;
				double num = GameLoading.sdk.freeDiskSpace();
				if (ToolUtils.isIphone())
				{
					num /= 1024.0;
					num /= 1024.0;
					if (num <= 300.0)
					{
						showFreeDisk();
					}
				}
				if (ToolUtils.isAndroid())
				{
					num *= 1024.0;
					if (num <= 300.0)
					{
						showFreeDisk();
					}
				}
			}
			if (Loading.isFirstInstall)
			{
				SDKEventManager.AppflyerTrackSelfDefine("update_1");
			}
			if (DortaviaCore.clientVersion.res_v <= 0)
			{
				downNewRes("0_" + DortaviaCore.patches.MaxVersion);
			}
			else
			{
				downAllRes();
			}
		}
		else
		{
			cacheLuaZip();
		}
	}

	private void showFreeDisk()
	{
		showDiskTotal++;
		DortaviaConfirmWinData dortaviaConfirmWinData = new DortaviaConfirmWinData();
		dortaviaConfirmWinData.info = DortaviaLang.s31;
		dortaviaConfirmWinData.btnType = 1;
		openConfirm(dortaviaConfirmWinData);
	}

	/// <summary>
	/// Returns a host for package URLs. A host pinned by forceChangeDomain wins. Otherwise
	/// cdn_index is reset to 0 when it is unset or points at an empty slot; for example, -1 becomes
	/// 0 and getCDN(0) is returned. An empty result makes callers show the no-CDN dialog.
	/// </summary>
	public string getCDN()
	{
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.getCDN", string.Empty, string.Empty);
		if (!string.IsNullOrEmpty(DortaviaCore.httpVersion.setCDN_url))
		{
			return DortaviaCore.httpVersion.setCDN_url;
		}
		if (cdn_index < 0)
		{
			cdn_index = 0;
		}
		if (string.IsNullOrEmpty(DortaviaCore.httpVersion.getCDN(cdn_index)))
		{
			cdn_index = 0;
		}
		DortaviaDyMonoBehaviour.trace("Loading1.getCDN cdn_index : ", cdn_index);
		return DortaviaCore.httpVersion.getCDN(cdn_index);
	}

	/// <summary>
	/// Moves to the next CDN host and pins it in setCDN_url, wrapping to 0 past the end. Example:
	/// at index 1 with two hosts, index 2 is empty, so it wraps to 0 and host 0 is pinned.
	/// </summary>
	public static void forceChangeDomain()
	{
		cdn_index++;
		if (cdn_index < 0)
		{
			cdn_index = 0;
		}
		if (string.IsNullOrEmpty(DortaviaCore.httpVersion.getCDN(cdn_index)))
		{
			cdn_index = 0;
		}
		DortaviaCore.httpVersion.setCDN_url = DortaviaCore.httpVersion.getCDN(cdn_index);
		DortaviaDyMonoBehaviour.trace("Loading1.forceChangeDomain cdn_index : ", cdn_index, ", url : ", DortaviaCore.httpVersion.setCDN_url);
	}

	/// <summary>
	/// No-CDN dialog with a single button that clears caches and quits through quitGame2.
	/// </summary>
	public void showErrorCon2()
	{
		if (noCdnPopId >= 0)
		{
			return;
		}
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.showErrorCon2", string.Empty, string.Empty);
		DortaviaConfirmWinData dortaviaConfirmWinData = new DortaviaConfirmWinData();
		dortaviaConfirmWinData.okBtnClickCall = quitGame2;
		dortaviaConfirmWinData.info = DortaviaLang.s10;
		dortaviaConfirmWinData.okBtn_label = DortaviaLang.s3;
		dortaviaConfirmWinData.btnType = 1;
		openConfirm(dortaviaConfirmWinData);
		noCdnPopId = dortaviaConfirmWinData.popId;
	}

	/// <summary>
	/// Bad-package dialog, shown for a CRC failure, missing manifest data or a gap in cached
	/// packages. Its button runs quitGame2.
	/// </summary>
	private void showErrorCon32()
	{
		if (badPkgPopId >= 0)
		{
			return;
		}
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.showErrorCon32", string.Empty, string.Empty);
		DortaviaConfirmWinData dortaviaConfirmWinData = new DortaviaConfirmWinData();
		dortaviaConfirmWinData.okBtnClickCall = quitGame2;
		dortaviaConfirmWinData.info = DortaviaLang.s15;
		dortaviaConfirmWinData.okBtn_label = DortaviaLang.s16;
		dortaviaConfirmWinData.btnType = 1;
		openConfirm(dortaviaConfirmWinData);
		badPkgPopId = dortaviaConfirmWinData.popId;
	}

	/// <summary>
	/// Clears all caches through Loading.removeAllCache before quitting, so the next launch starts
	/// without the suspect files.
	/// </summary>
	private bool quitGame2(object obj)
	{
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.quitGame2", string.Empty, string.Empty);
		badPkgPopId = -1;
		Loading.removeAllCache();
		Application.Quit();
		return true;
	}

	/// <summary>
	/// Entry for the combined package. A manifest size of zero skips the download and goes to the
	/// unpack step. On Wi-Fi it downloads at once. Off Wi-Fi, sizes of 10240 or more ask the player
	/// first; smaller ones download directly.
	/// </summary>
	public void downNewRes(string nm)
	{
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.downNewRes", string.Empty, string.Empty);
		if (string.IsNullOrEmpty(getCDN()))
		{
			showErrorCon2();
			return;
		}
		double size = DortaviaCore.patches.getSize(nm);
		if (size == 0.0)
		{
			DortaviaDyMonoBehaviour.trace("pathces is 00000000000000", nm);
			onUnzipAllComplete();
			return;
		}
		if (DortaviaLuaUtil.IsWifi)
		{
			_downNewRes(nm);
			return;
		}
		if (size >= 10240.0)
		{
			openDownloadConfirm(nm, size);
			return;
		}
		_downNewRes(nm);
	}

	/// <summary>
	/// Asks before a large off-Wi-Fi download. Above 1000 the size is divided by 1024 and rounded
	/// to 2 places with label s6, so 20480 shows as 20. Otherwise the raw number shows with s17.
	/// Declining quits the game.
	/// </summary>
	private void openDownloadConfirm(string nm, double kk)
	{
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.openDownloadConfirm", string.Empty, string.Empty);
		GameReport.gameReportData(StartupContants.show_hot_update_dialog.ToString());
		DortaviaLuaIO.gameStartReport(StartupContants.show_hot_update_dialog);
		DortaviaConfirmWinData dortaviaConfirmWinData = new DortaviaConfirmWinData();
		dortaviaConfirmWinData.okBtnClickCall = _downNewRes;
		dortaviaConfirmWinData.okBtnArgs = nm;
		if (kk > 1000.0)
		{
			dortaviaConfirmWinData.info = DortaviaLang.s5 + System.Math.Round(kk / 1024.0, 2) + DortaviaLang.s6;
		}
		else
		{
			dortaviaConfirmWinData.info = DortaviaLang.s5 + kk + DortaviaLang.s17;
		}
		dortaviaConfirmWinData.okBtn_label = DortaviaLang.s12;
		dortaviaConfirmWinData.noBtn_label = DortaviaLang.s3;
		dortaviaConfirmWinData.noBtnClickCall = quitGame;
		openConfirm(dortaviaConfirmWinData);
	}

	/// <summary>
	/// Starts the combined-package download. It is also the dialog and retry callback, so nm
	/// arrives as object. It builds a fresh loaderPKG with all listeners and computes the URL and
	/// the local path under cacheFold/update/appVer. It then checks disk space and loads with the
	/// manifest CRC. Returns false when nm is null or the disk is short.
	/// </summary>
	private bool _downNewRes(object nm)
	{
		if (nm == null)
		{
			showErrorCon2();
			return false;
		}
		if (DortaviaCore.patches == null)
		{
			showErrorCon32();
			return true;
		}
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1._downNewRes", string.Empty, string.Empty);
		// Shows the line-switch button so the player can call changeDomain during the download.
		set_m_btnXianLu_visible(true);
		DortaviaIO.createDirectory(DortaviaServices.cacheFold + "/update");
		downNewResBool = true;
		downPitchBool = true;
		if (loading != null)
		{
			loading.setLabelText(DortaviaLang.s7 + "...", true, string.Empty);
		}
		// Any earlier package loader is shut down before a new one replaces it.
		if (loaderPKG != null)
		{
			loaderPKG.shutDown();
		}
		loaderPKG = new DortaviaLoadPKGManager();
		loaderPKG.removeAllEventListener();
		loaderPKG.addEventListener(DortaviaEventEnum.onProgressEvent, qonLoaderProgress);
		loaderPKG.addEventListener(DortaviaEventEnum.onCompleteEvent, qonAllComplete);
		loaderPKG.addEventListener(DortaviaEventEnum.onErrorEvent, qonLoadError2);
		loaderPKG.addEventListener(DortaviaEventEnum.onCheckCrcProgressEvent, qonCrcLoaderProgress);
		loaderPKG.addEventListener(DortaviaEventEnum.startCrcCheckEvent, onStartCheckCrc);
		loaderPKG.addEventListener(DortaviaEventEnum.OnDownloadCompleteEvent, qonDownloadComplete);
		// open_https must hold an integer; int.Parse throws on anything else.
		if (int.Parse(DortaviaCore.httpVersion.open_https) == 1)
		{
			https_str = "https://";
		}
		else
		{
			https_str = "http://";
		}
		if (!DortaviaCore.IsTest)
		{
			// The first attempt keeps res_version as the query so caches can serve it; retries get
			// a random query.
			if (__downNewRes_total == 0)
			{
				currdownloadCacheURL = https_str + getCDN() + "/" + DortaviaCore.httpVersion.cache_res_url + "/" + appVer + "/" + nm + ".pkg?" + DortaviaCore.httpVersion.res_version;
			}
			else
			{
				currdownloadCacheURL = https_str + getCDN() + "/" + DortaviaCore.httpVersion.cache_res_url + "/" + appVer + "/" + nm + ".pkg?" + UnityEngine.Random.Range(1, 10000);
			}
		}
		else
		{
			currdownloadCacheURL = https_str + getCDN() + "/" + appVer + "/" + nm + ".pkg?" + UnityEngine.Random.Range(1, 10000);
		}
		currDownloadPkgSize = DortaviaCore.patches.getSize(nm.ToString());
		currdownloadName = nm + ".pkg .. " + DortaviaMathUtils.toPKGSize(currDownloadPkgSize);
		// The manifest size is divided by 1024 for the disk check. On false the full-disk dialog
		// is the only way forward, and it quits.
		if (!checkDiskFull((int)(currDownloadPkgSize / 1024f)))
		{
			return false;
		}
		if (loading != null)
		{
			loading.setLabelText(DortaviaLang.s7 + "...(" + currdownloadName + ")");
			loading.setBarValue(0.1f);
		}
		if (DortaviaCore.isTest2)
		{
			if (ToolUtils.isAndroid())
			{
				currdownloadCacheURL = "http://192.168.0.96/APCG_cn_cn/S300019901/HttpRoot/9.9.8/" + nm + ".pkg";
			}
			else if (ToolUtils.isIphone())
			{
				currdownloadCacheURL = "http://192.168.0.96/APCG_cn_cn/S300019901/HttpRoot/9.9.8/" + nm + ".pkg";
			}
			else
			{
				currdownloadCacheURL = "http://192.168.0.96/APCG_cn_cn/S300019901/HttpRoot/9.9.8/" + nm + ".pkg";
			}
		}
		GameReport.gameReportData(StartupContants.start_download_patches.ToString());
		DortaviaLuaIO.gameStartReport(StartupContants.start_download_patches);
		// The local target path is shared through Services.clientUpdatePackURL, and qonAllComplete
		// checks that file's size.
		Services.clientUpdatePackURL = DortaviaServices.cacheFold + "/update/" + appVer + "/" + nm + ".pkg";
		downNewRes_data = DortaviaUITools.createDeleteData();
		downNewRes_data.dataStr = (string)nm;
		downNewRes_data.url = currdownloadCacheURL;
		DortaviaDyMonoBehaviour.trace("downNewRes", __downNewRes_total, downNewRes_data.url);
		downNewRes_data.clientURL = Services.clientUpdatePackURL;
		downNewRes_data.crc = DortaviaCore.patches.getCRC(nm.ToString());
		downNewRes_data.checkURLBool = false;
		// Counted before the load, so any retry after this point uses a random query.
		__downNewRes_total++;
		progressUploadSetp = 0;
		loaderPKG.load(downNewRes_data);
		GameuiPanel.addReportURL(currdownloadCacheURL);
		nLastPatchReportTime = 0.0;
		CollectionManager.OnPatchDownloadStart(nm + ".pkg", currdownloadCacheURL, 1);
		return true;
	}

	/// <summary>
	/// Line-switch action. It runs only while a package loader exists and the line button is
	/// visible. It rebuilds the current URL on the host from getCDN and restarts the loader with
	/// Reset.
	/// </summary>
	public void changeDomain()
	{
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.changeDomain", string.Empty, string.Empty);
		CollectionManager.OnPatchDownloadSwitchLine();
		if (loaderPKG != null && DortaviaUIRoot.Instance().getUILoading().m_btnXianLu.gameObject.activeSelf)
		{
			changePKG_CDN();
			loaderPKG.Reset();
		}
	}

	/// <summary>
	/// Entry for the incremental chain. It sums manifest sizes for versions res_v + 1 to
	/// MaxVersion; res_v 3 and MaxVersion 5 sums packages 4 and 5. A zero total skips to unpacking,
	/// and the Wi-Fi and 10240 rules match downNewRes. A negative res_v is raised to 0 first.
	/// </summary>
	public void downAllRes()
	{
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.downAllRes", string.Empty, string.Empty);
		if (DortaviaCore.clientVersion.res_v == DortaviaCore.patches.MaxVersion)
		{
			onUnzipAllComplete();
			return;
		}
		if (string.IsNullOrEmpty(getCDN()))
		{
			showErrorCon2();
			return;
		}
		if (DortaviaCore.clientVersion.res_v < 0)
		{
			DortaviaCore.clientVersion.res_v = 0;
		}
		double num = 0.0;
		for (int i = DortaviaCore.clientVersion.res_v + 1; i <= DortaviaCore.patches.MaxVersion; i++)
		{
			num += DortaviaCore.patches.getSize(i.ToString());
		}
		if (num == 0.0)
		{
			onUnzipAllComplete();
			return;
		}
		if (DortaviaLuaUtil.IsWifi)
		{
			_downAllRes();
			return;
		}
		if (num >= 10240.0)
		{
			openDownloadConfirm2(num);
			return;
		}
		_downAllRes();
	}

	/// <summary>
	/// Confirm dialog for the chain total. Unlike openDownloadConfirm, it always shows the raw sum
	/// with label s17.
	/// </summary>
	private void openDownloadConfirm2(double size)
	{
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.openDownloadConfirm2", string.Empty, string.Empty);
		DortaviaConfirmWinData dortaviaConfirmWinData = new DortaviaConfirmWinData();
		dortaviaConfirmWinData.okBtnClickCall = _downAllRes;
		dortaviaConfirmWinData.noBtnClickCall = quitGame;
		dortaviaConfirmWinData.info = DortaviaLang.s5 + size + DortaviaLang.s17;
		dortaviaConfirmWinData.okBtn_label = DortaviaLang.s12;
		dortaviaConfirmWinData.noBtn_label = DortaviaLang.s3;
		openConfirm(dortaviaConfirmWinData);
	}

	/// <summary>
	/// Called after each chain package finishes. It repeats the downAllRes checks without the
	/// network prompt and resets the attempt counter, so the next package's first URL uses
	/// res_version. When res_v reaches MaxVersion the chain ends in onUnzipAllComplete.
	/// </summary>
	private void _startDownAllRes()
	{
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1._startDownAllRes", string.Empty, string.Empty);
		if (DortaviaCore.clientVersion.res_v == DortaviaCore.patches.MaxVersion)
		{
			onUnzipAllComplete();
			return;
		}
		if (string.IsNullOrEmpty(getCDN()))
		{
			showErrorCon2();
			return;
		}
		if (DortaviaCore.clientVersion.res_v < 0)
		{
			DortaviaCore.clientVersion.res_v = 0;
		}
		double num = 0.0;
		for (int i = DortaviaCore.clientVersion.res_v + 1; i <= DortaviaCore.patches.MaxVersion; i++)
		{
			num += DortaviaCore.patches.getSize(i.ToString());
		}
		if (num == 0.0)
		{
			onUnzipAllComplete();
		}
		else
		{
			__downNewRes_total = 0;
			_downAllRes();
		}
	}

	/// <summary>
	/// Rebuilds the in-flight package URL with the same rules as the download methods and pushes it
	/// to UpdateManager.instan and the loader's curl object. downNewResBool picks the combined
	/// package, whose name is kept in dataStr, or the chain package currdownloadPatchNum. Does
	/// nothing when no request data exists yet.
	/// </summary>
	private void changePKG_CDN()
	{
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.changePKG_CDN", string.Empty, string.Empty);
		if (downNewResBool)
		{
			if (downNewRes_data == null)
			{
				return;
			}
			string dataStr = downNewRes_data.dataStr;
			if (int.Parse(DortaviaCore.httpVersion.open_https) == 1)
			{
				https_str = "https://";
			}
			else
			{
				https_str = "http://";
			}
			if (!DortaviaCore.IsTest)
			{
				if (__downNewRes_total == 0)
				{
					currdownloadCacheURL = https_str + getCDN() + "/" + DortaviaCore.httpVersion.cache_res_url + "/" + appVer + "/" + dataStr + ".pkg?" + DortaviaCore.httpVersion.res_version;
				}
				else
				{
					currdownloadCacheURL = https_str + getCDN() + "/" + DortaviaCore.httpVersion.cache_res_url + "/" + appVer + "/" + dataStr + ".pkg?" + UnityEngine.Random.Range(1, 10000);
				}
			}
			else
			{
				currdownloadCacheURL = https_str + getCDN() + "/" + appVer + "/" + dataStr + ".pkg?" + UnityEngine.Random.Range(1, 10000);
			}
			if (DortaviaCore.isTest2)
			{
				if (ToolUtils.isAndroid())
				{
					currdownloadCacheURL = "http://192.168.0.96/APCG_cn_cn/S300019901/HttpRoot/9.9.8/" + dataStr + ".pkg";
				}
				else if (ToolUtils.isIphone())
				{
					currdownloadCacheURL = "http://192.168.0.96/APCG_cn_cn/S300019901/HttpRoot/9.9.8/" + dataStr + ".pkg";
				}
				else
				{
					currdownloadCacheURL = "http://192.168.0.96/APCG_cn_cn/S300019901/HttpRoot/9.9.8/" + dataStr + ".pkg";
				}
			}
			downNewRes_data.url = currdownloadCacheURL;
			downNewRes_data.url = StringUtils.remove2Line(downNewRes_data.url);
			if (UpdateManager.instan != null)
			{
				UpdateManager.instan.RemoteUrl = downNewRes_data.url;
			}
			if (loaderPKG != null && loaderPKG.pkgCURL != null)
			{
				loaderPKG.pkgCURL.url = downNewRes_data.url;
			}
		}
		else
		{
			if (downAllRes_data == null)
			{
				return;
			}
			string dataStr2 = downAllRes_data.dataStr;
			if (int.Parse(DortaviaCore.httpVersion.open_https) == 1)
			{
				https_str = "https://";
			}
			else
			{
				https_str = "http://";
			}
			if (!DortaviaCore.IsTest)
			{
				if (__downNewRes_total == 0)
				{
					currdownloadCacheURL = https_str + getCDN() + "/" + DortaviaCore.httpVersion.cache_res_url + "/" + appVer + "/" + currdownloadPatchNum + ".pkg?" + DortaviaCore.httpVersion.res_version;
				}
				else
				{
					currdownloadCacheURL = https_str + getCDN() + "/" + DortaviaCore.httpVersion.cache_res_url + "/" + appVer + "/" + currdownloadPatchNum + ".pkg?" + UnityEngine.Random.Range(1, 10000);
				}
			}
			else
			{
				currdownloadCacheURL = https_str + getCDN() + "/" + appVer + "/" + currdownloadPatchNum + ".pkg?" + UnityEngine.Random.Range(1, 10000);
			}
			if (DortaviaCore.isTest2)
			{
				if (ToolUtils.isAndroid())
				{
					currdownloadCacheURL = "http://192.168.0.96/APCG_cn_cn/S300019901/HttpRoot/9.9.8/" + currdownloadPatchNum + ".pkg";
				}
				else if (ToolUtils.isIphone())
				{
					currdownloadCacheURL = "http://192.168.0.96/APCG_cn_cn/S300019901/HttpRoot/9.9.8/" + currdownloadPatchNum + ".pkg";
				}
				else
				{
					currdownloadCacheURL = "http://192.168.0.96/APCG_cn_cn/S300019901/HttpRoot/9.9.8/" + currdownloadPatchNum + ".pkg";
				}
			}
			downAllRes_data.url = currdownloadCacheURL;
			downAllRes_data.url = StringUtils.remove2Line(downAllRes_data.url);
			if (UpdateManager.instan != null)
			{
				UpdateManager.instan.RemoteUrl = downAllRes_data.url;
			}
			if (loaderPKG != null && loaderPKG.pkgCURL != null)
			{
				loaderPKG.pkgCURL.url = downAllRes_data.url;
			}
			DortaviaLuaIO.gameCustomBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, GameCustomBehaviourContants.beh_changeLine, currdownloadCacheURL, string.Empty, string.Empty);
		}
		nLastPatchReportTime = 0.0;
		CollectionManager.OnPatchDownloadStart(currdownloadCacheURL, currdownloadCacheURL, 1);
	}

	/// <summary>
	/// Toggles the line-switch button; does nothing when the loading UI or its button is absent.
	/// </summary>
	private void set_m_btnXianLu_visible(bool b)
	{
		if (DortaviaUIRoot.Instance().getUILoading() == null)
		{
			return;
		}
		if (DortaviaUIRoot.Instance().getUILoading().m_btnXianLu == null)
		{
			return;
		}
		DortaviaUIRoot.Instance().getUILoading().m_btnXianLu.gameObject.SetActive(b);
	}

	/// <summary>
	/// Downloads the next chain package, numbered res_v + 1, with the same loader setup, URL rules,
	/// disk check and CRC as _downNewRes. The argument is ignored; the number always comes from
	/// res_v. Errors go to qonLoadError.
	/// </summary>
	private bool _downAllRes(object obj = null)
	{
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1._downAllRes", string.Empty, string.Empty);
		set_m_btnXianLu_visible(true);
		DortaviaIO.createDirectory(DortaviaServices.cacheFold + "/update");
		if (DortaviaCore.patches == null)
		{
			showErrorCon32();
			return true;
		}
		downNewResBool = false;
		downPitchBool = true;
		if (loading != null)
		{
			loading.setLabelText(DortaviaLang.s7 + "...", true, string.Empty);
		}
		if (loaderPKG != null)
		{
			loaderPKG.shutDown();
		}
		loaderPKG = new DortaviaLoadPKGManager();
		loaderPKG.removeAllEventListener();
		loaderPKG.addEventListener(DortaviaEventEnum.onProgressEvent, qonLoaderProgress);
		loaderPKG.addEventListener(DortaviaEventEnum.onCompleteEvent, qonAllComplete);
		loaderPKG.addEventListener(DortaviaEventEnum.onErrorEvent, qonLoadError);
		loaderPKG.addEventListener(DortaviaEventEnum.onCheckCrcProgressEvent, qonCrcLoaderProgress);
		loaderPKG.addEventListener(DortaviaEventEnum.startCrcCheckEvent, onStartCheckCrc);
		loaderPKG.addEventListener(DortaviaEventEnum.OnDownloadCompleteEvent, qonDownloadComplete);
		if (DortaviaCore.clientVersion.res_v < 0)
		{
			DortaviaCore.clientVersion.res_v = 0;
		}
		currdownloadPatchNum = DortaviaCore.clientVersion.res_v + 1;
		if (int.Parse(DortaviaCore.httpVersion.open_https) == 1)
		{
			https_str = "https://";
		}
		else
		{
			https_str = "http://";
		}
		if (!DortaviaCore.IsTest)
		{
			if (__downNewRes_total == 0)
			{
				currdownloadCacheURL = https_str + getCDN() + "/" + DortaviaCore.httpVersion.cache_res_url + "/" + appVer + "/" + currdownloadPatchNum + ".pkg?" + DortaviaCore.httpVersion.res_version;
			}
			else
			{
				currdownloadCacheURL = https_str + getCDN() + "/" + DortaviaCore.httpVersion.cache_res_url + "/" + appVer + "/" + currdownloadPatchNum + ".pkg?" + UnityEngine.Random.Range(1, 10000);
			}
		}
		else
		{
			currdownloadCacheURL = https_str + getCDN() + "/" + appVer + "/" + currdownloadPatchNum + ".pkg?" + UnityEngine.Random.Range(1, 10000);
		}
		currDownloadPkgSize = DortaviaCore.patches.getSize(currdownloadPatchNum.ToString());
		currdownloadName = currdownloadPatchNum + ".pkg .. " + DortaviaMathUtils.toPKGSize(currDownloadPkgSize);
		if (!checkDiskFull((int)(currDownloadPkgSize / 1024f)))
		{
			return false;
		}
		if (loading != null)
		{
			loading.setLabelText(DortaviaLang.s7 + "...(" + currdownloadName + ")");
			loading.setBarValue(0.1f);
		}
		if (DortaviaCore.isTest2)
		{
			if (ToolUtils.isAndroid())
			{
				currdownloadCacheURL = "http://192.168.0.96/APCG_cn_cn/S300019901/HttpRoot/9.9.8/" + currdownloadPatchNum + ".pkg";
			}
			else if (ToolUtils.isIphone())
			{
				currdownloadCacheURL = "http://192.168.0.96/APCG_cn_cn/S300019901/HttpRoot/9.9.8/" + currdownloadPatchNum + ".pkg";
			}
			else
			{
				currdownloadCacheURL = "http://192.168.0.96/APCG_cn_cn/S300019901/HttpRoot/9.9.8/" + currdownloadPatchNum + ".pkg";
			}
		}
		GameReport.gameReportData(StartupContants.start_download_patches.ToString());
		DortaviaLuaIO.gameStartReport(StartupContants.start_download_patches);
		Services.clientUpdatePackURL = DortaviaServices.cacheFold + "/update/" + appVer + "/" + currdownloadPatchNum + ".pkg";
		downAllRes_data = DortaviaUITools.createDeleteData();
		downAllRes_data.dataStr = currdownloadPatchNum.ToString();
		downAllRes_data.url = currdownloadCacheURL;
		DortaviaDyMonoBehaviour.trace("downAllRes", downAllRes_data.url);
		downAllRes_data.clientURL = Services.clientUpdatePackURL;
		downAllRes_data.crc = DortaviaCore.patches.getCRC(currdownloadPatchNum.ToString());
		downAllRes_data.checkURLBool = false;
		DortaviaLuaIO.gameCustomBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, GameCustomBehaviourContants.beh_downPKG, currdownloadCacheURL, string.Empty, string.Empty);
		progressUploadSetp = 0;
		__downNewRes_total++;
		loaderPKG.load(downAllRes_data);
		GameuiPanel.addReportURL(currdownloadCacheURL);
		nLastPatchReportTime = 0.0;
		CollectionManager.OnPatchDownloadStart(currdownloadPatchNum + ".pkg", currdownloadCacheURL, 1);
		return true;
	}

	/// <summary>
	/// Returns false and shows the full-disk dialog when scaled free space is at most needm + 200;
	/// needm 50 fails at a scaled free space of 250 or less. The scaling matches _startDownLoadPKg.
	/// Returns true without checking when flag_82 is off or on PC.
	/// </summary>
	public bool checkDiskFull(int needm)
	{
		if (DortaviaCore.httpVersion.isOpen(U3dObjectEnum.flag_82) && !ToolUtils.isPC())
		{
			double num = GameLoading.sdk.freeDiskSpace();
			if (ToolUtils.isIphone())
			{
				num /= 1024.0;
				num /= 1024.0;
				if (num <= (double)(needm + 200))
				{
					showFullDisk();
					return false;
				}
			}
			if (ToolUtils.isAndroid())
			{
				num *= 1024.0;
				if (num <= (double)(needm + 200))
				{
					showFullDisk();
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Full-disk dialog whose single button quits through _showfulldisk_call.
	/// </summary>
	private void showFullDisk()
	{
		checkDiskFullTotal++;
		DortaviaConfirmWinData dortaviaConfirmWinData = new DortaviaConfirmWinData();
		dortaviaConfirmWinData.info = DortaviaLang.s311;
		dortaviaConfirmWinData.okBtnClickCall = _showfulldisk_call;
		dortaviaConfirmWinData.btnType = 1;
		openConfirm(dortaviaConfirmWinData);
	}

	private bool _showfulldisk_call(object obj = null)
	{
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1._showfulldisk_call", string.Empty, string.Empty);
		Application.Quit();
		return true;
	}

	/// <summary>
	/// Reports the start of the post-download CRC check and sets a fixed label.
	/// </summary>
	private void onStartCheckCrc(DortaviaEvent evt)
	{
		CollectionManager.OnPatchCrcValid(currdownloadCacheURL, "start crc valid");
		loading.setLabelText("正在校驗文件,請稍後...");
	}

	/// <summary>
	/// Download progress. evt.data is the speed shown in k/s, evt.data3 the fraction done,
	/// evt.data4 the patch id and evt.data5 the total size. A positive speed also closes a pending
	/// download-error dialog. UI and reporting run in separate try blocks, so a failure in one does
	/// not skip the other.
	/// </summary>
	private void qonLoaderProgress(DortaviaEvent evt)
	{
		if ((int)evt.data >= 0)
		{
			try
			{
				if ((int)evt.data <= 0)
				{
					loading.setLabelText(DortaviaLang.s7 + "...(" + currdownloadName + ")  " + evt.data + "k/s");
				}
				else
				{
					loading.setLabelText(DortaviaLang.s7 + "...(" + currdownloadName + ")  / " + evt.data2 + " / " + evt.data + "k/s");
					if (downloadErrorPopId > -1)
					{
						DortaviaPopupwinManager.Instance().closePopwinByPopId(downloadErrorPopId);
						downloadErrorPopId = -1;
					}
				}
				loading.setBarValue((float)evt.data3);
				DortaviaUIRoot.root.getUILoading().showPicRound();
			}
			catch (Exception ex)
			{
				DortaviaDebug.Log("Loading1.qonLoaderProgress exception. ", ex.ToString());
			}
			try
			{
				DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.qonLoaderProgress", string.Empty, string.Empty);
				string patchId = (string)evt.data4;
				// Example: data 350, data3 0.25 and data5 2048000 give nPatchSize 2000 and
				// strSpeedInfo "350:25:500:2000" (speed, percent, done, total).
				int nPatchSize = (int)((long)evt.data5 / 1024L);
				string strSpeedInfo = evt.data + ":" + Mathf.FloorToInt((float)evt.data3 * 100f) + ":" + (int)((float)nPatchSize * (float)evt.data3) + ":" + nPatchSize;
				// Milliseconds are divided as a long before the conversion, so the time is in
				// whole seconds.
				double totalSeconds = DortaviaTimeUtils.getNowMillisecond() / 1000L;
				// Reports at most once per 10 seconds, and not when the size is 0.
				if (totalSeconds - nLastPatchReportTime >= 10.0 && nPatchSize > 0)
				{
					nLastPatchReportTime = totalSeconds;
					DortaviaDebug.Log("strPatchId : ", patchId, ", nPatchSize : ", nPatchSize, ", strSpeedInfo : ", strSpeedInfo);
					CollectionManager.OnPatchDownloadProgress(patchId, nPatchSize, strSpeedInfo);
				}
			}
			catch (Exception ex2)
			{
				DortaviaDebug.Log("Loading1.qonLoaderProgress exception. ", ex2.ToString());
			}
			progressUploadSetp = 0;
		}
	}

	/// <summary>
	/// CRC progress, with the fraction in evt.data3. Any value above 0 closes the download-error
	/// dialog. Exceptions are swallowed so UI problems cannot stop the check.
	/// </summary>
	private void qonCrcLoaderProgress(DortaviaEvent evt)
	{
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.qonCrcLoaderProgress", string.Empty, string.Empty);
		if ((float)evt.data3 >= 0f)
		{
			try
			{
				loading.setLabelText(DortaviaLang.s77 + "...(" + currdownloadName + ")  / " + evt.data2);
				loading.setBarValue((float)evt.data3);
				if (showPicRound_ed_bool)
				{
					DortaviaUIRoot.root.getUILoading().showPicRound();
				}
				if ((float)evt.data3 > 0f)
				{
					DortaviaPopupwinManager.Instance().closePopwinByPopId(downloadErrorPopId);
					downloadErrorPopId = -1;
				}
			}
			catch (Exception)
			{
			}
		}
	}

	/// <summary>
	/// Download-failure dialog whose retry matches the active path: try_downNewRes for the combined
	/// package, try_qonLoadError for the chain. The failing URL is reported.
	/// </summary>
	private void showErrorCon3(string url = "")
	{
		if (downloadErrorPopId >= 0)
		{
			return;
		}
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.showErrorCon3", string.Empty, string.Empty);
		DortaviaConfirmWinData dortaviaConfirmWinData = new DortaviaConfirmWinData();
		if (downNewResBool)
		{
			dortaviaConfirmWinData.okBtnClickCall = try_downNewRes;
		}
		else
		{
			dortaviaConfirmWinData.okBtnClickCall = try_qonLoadError;
		}
		dortaviaConfirmWinData.info = DortaviaLang.s8;
		dortaviaConfirmWinData.okBtn_label = DortaviaLang.s2;
		dortaviaConfirmWinData.btnType = 1;
		openConfirm(dortaviaConfirmWinData);
		downloadErrorPopId = dortaviaConfirmWinData.popId;
		DortaviaLuaIO.gameCustomBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, GameCustomBehaviourContants.beh_downPKG_error, url, string.Empty, string.Empty);
	}

	/// <summary>
	/// Retries the current chain package with a random query. It needs downAllRes_data from an
	/// earlier _downAllRes call.
	/// </summary>
	private bool try_qonLoadError(object obj = null)
	{
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.try_qonLoadError", string.Empty, string.Empty);
		downloadErrorPopId = -1;
		__downNewRes_total = 1;
		_downAllRes(downAllRes_data.dataStr);
		return true;
	}

	/// <summary>
	/// Retries the combined package on the next CDN host. forceChangeDomain pins a new host, the
	/// line panel is refreshed if visible, and the download restarts with a random query.
	/// </summary>
	private bool try_downNewRes(object obj = null)
	{
		forceChangeDomain();
		if (DortaviaUIRoot.Instance().getUILoading().m_btnXianLu.gameObject.activeSelf)
		{
			DortaviaUIRoot.Instance().getUILoading().RefreshXianLuPanel();
		}
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.try_downNewRes", string.Empty, string.Empty);
		downloadErrorPopId = -1;
		__downNewRes_total = 1;
		_downNewRes(downNewRes_data.dataStr);
		return true;
	}

	/// <summary>
	/// Chain error listener; it gets the same handling as the combined path.
	/// </summary>
	private void qonLoadError(DortaviaEvent evt)
	{
		qonLoadError2(evt);
	}

	/// <summary>
	/// Package error handler. A null event (a tiny file from qonAllComplete) or no code in data3
	/// goes straight to the retry dialog. With a code, the error is reported. A full-disk code
	/// shows the quit dialog, and a header code retries silently for the first two occurrences in
	/// the process. Any other code shows the retry dialog.
	/// </summary>
	private void qonLoadError2(DortaviaEvent evt)
	{
		if (evt == null)
		{
			DortaviaDyMonoBehaviour.trace("download pkg qonLoadError2");
			GameReport.gameReportData(StartupContants.download_fail_patches.ToString());
			DortaviaLuaIO.gameStartReport(StartupContants.download_fail_patches);
			showErrorCon3(loaderPKG.url);
		}
		else if (evt.data3 == null)
		{
			DortaviaDyMonoBehaviour.trace("download pkg qonLoadError2333");
			GameReport.gameReportData(StartupContants.download_fail_patches.ToString());
			DortaviaLuaIO.gameStartReport(StartupContants.download_fail_patches);
			showErrorCon3(loaderPKG.url);
		}
		else
		{
			DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.qonLoadError2", string.Empty, string.Empty);
			if (!string.IsNullOrEmpty(currdownloadCacheURL))
			{
				string nameByURL = StringUtils.getNameByURL(currdownloadCacheURL);
				string url = currdownloadCacheURL;
				string errorDesc = evt.data3.ToString();
				CollectionManager.OnPatchDownloadError(nameByURL, url, errorDesc);
			}
			// Unboxing data3 to int throws if it holds any other type.
			if ((int)evt.data3 == ErrorEnum.error_fullDisk_code)
			{
				GameReport.gameReportData(StartupContants.download_fail_patches_1.ToString());
				DortaviaLuaIO.gameStartReport(StartupContants.download_fail_patches_1);
				showErrorCon1233();
				return;
			}
			if ((int)evt.data3 == ErrorEnum.error_head_code)
			{
				DortaviaDyMonoBehaviour.trace("download pkg err2222333");
				error13_total++;
				if (error13_total <= 2)
				{
					if (downNewResBool)
					{
						try_downNewRes();
					}
					else
					{
						try_qonLoadError();
					}
					return;
				}
			}
			string error = loaderPKG.getError();
			DortaviaDyMonoBehaviour.trace("download pkg err", __downNewRes_total, error);
			GameReport.gameReportData(StartupContants.download_fail_patches.ToString());
			DortaviaLuaIO.gameStartReport(StartupContants.download_fail_patches);
			showErrorCon3(loaderPKG.url);
		}
	}

	/// <summary>
	/// Full-disk dialog for a download error. Its button quits without clearing caches.
	/// </summary>
	private void showErrorCon1233()
	{
		if (diskFullPopId >= 0)
		{
			return;
		}
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.showErrorCon1233", string.Empty, string.Empty);
		DortaviaConfirmWinData dortaviaConfirmWinData = new DortaviaConfirmWinData();
		dortaviaConfirmWinData.okBtnClickCall = quitGame;
		dortaviaConfirmWinData.info = DortaviaLang.s9;
		dortaviaConfirmWinData.okBtn_label = DortaviaLang.s3;
		dortaviaConfirmWinData.btnType = 1;
		openConfirm(dortaviaConfirmWinData);
		diskFullPopId = dortaviaConfirmWinData.popId;
	}

	/// <summary>
	/// Reports the finished transfer, with evt.data5 divided by 1024 as the size. Installation is
	/// handled separately in qonAllComplete.
	/// </summary>
	private void qonDownloadComplete(DortaviaEvent evt)
	{
		string patchId = currdownloadCacheURL;
		int patchSize = (int)((long)evt.data5 / 1024L);
		string url = currdownloadCacheURL;
		CollectionManager.OnPatchDownloadFinish(patchId, patchSize, url);
	}

	/// <summary>
	/// Package finished. A local file under 5 bytes counts as a failed download. Otherwise the
	/// combined package ends the update at once. A chain package records res_v + 1 through
	/// writeToCacheAfterUpdate and calls _startDownAllRes for the next one, so the chain advances
	/// only if that call raises res_v.
	/// </summary>
	private void qonAllComplete(DortaviaEvent evt)
	{
		if (downloadErrorPopId > -1)
		{
			DortaviaPopupwinManager.Instance().closePopwinByPopId(downloadErrorPopId);
			downloadErrorPopId = -1;
		}
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.qonAllComplete", string.Empty, string.Empty);
		long fileSize = DortaviaIO.getFileSize(Services.clientUpdatePackURL);
		if (fileSize < 5)
		{
			if (!downNewResBool)
			{
				qonLoadError(null);
			}
			else
			{
				qonLoadError2(null);
			}
		}
		else
		{
			CollectionManager.OnPatchInstallSuccess();
			if (downNewResBool)
			{
				onUnzipAllComplete();
				return;
			}
			if (DortaviaCore.clientVersion.res_v < 0)
			{
				DortaviaCore.clientVersion.res_v = 0;
			}
			DortaviaCore.clientVersion.writeToCacheAfterUpdate(DortaviaCore.clientVersion.res_v + 1);
			DortaviaUIRoot.Instance().getUILoading().showBB();
			_startDownAllRes();
		}
	}

	/// <summary>
	/// End of the download phase. It hides the line button, records the client version and goes on
	/// to unpack the Lua code.
	/// </summary>
	private void onUnzipAllComplete()
	{
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.onUnzipAllComplete", string.Empty, string.Empty);
		set_m_btnXianLu_visible(false);
		GameReport.gameReportData(StartupContants.download_succ_patches.ToString());
		DortaviaLuaIO.gameStartReport(StartupContants.download_succ_patches);
		DortaviaCore.clientVersion.writeToCacheAfterUpdate();
		cacheLuaZip();
		if (Loading.isFirstInstall)
		{
			SDKEventManager.AppflyerTrackSelfDefine("update_2");
		}
	}

	/// <summary>
	/// Copies lua.zip from DortaviaServices.lua into cacheFold when there is no cached copy. On
	/// success cacheLuaZip runs again and now finds the file.
	/// </summary>
	private void copyLuaZip(params object[] args)
	{
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.copyLuaZip", string.Empty, string.Empty);
		if (loader != null)
		{
			loader.disposeAndDelCache(false);
		}
		loader = new DortaviaLoader();
		loader.removeAllEventListener();
		loader.addEventListener(DortaviaEventEnum.onCompleteEvent, copyLuaZip_end);
		loader.addEventListener(DortaviaEventEnum.onErrorEvent, cacheLuaZipError);
		ResTempData resTempData = DortaviaUITools.createDeleteData();
		resTempData.url = DortaviaServices.lua + "/lua.zip";
		resTempData.clientURL = DortaviaServices.cacheFold + "/lua.zip";
		DortaviaDyMonoBehaviour.trace("解压luazip2222", resTempData.url, resTempData.clientURL);
		loader.load(resTempData);
	}

	private void copyLuaZip_end(DortaviaEvent e)
	{
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.copyLuaZip_end", string.Empty, string.Empty);
		if (loader != null)
		{
			loader.disposeAndDelCache(false);
		}
		cacheLuaZip();
	}

	/// <summary>
	/// Loads the Lua code. Outside release builds without testHotUpdate, the game is entered
	/// directly. Otherwise the cached lua.zip is unpacked into the cache with the shared key,
	/// ending in onLoaderComplete4; a missing zip is first copied by copyLuaZip. Load errors show a
	/// dialog that clears caches and quits.
	/// </summary>
	public void cacheLuaZip()
	{
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.cacheLuaZip", string.Empty, string.Empty);
		if (DortaviaCore.httpVersion.isOpen(U3dObjectEnum.flag_67))
		{
			BuglyAgent.appver = DortaviaCore.packclientVersion.APPVERSION + "." + DortaviaCore.clientVersion.res_v;
		}
		// Re-enables the thread timeouts switched off in onLoaderComplete23.
		ThreadManager.checkTimeoutEnabled = true;
		if (!ToolUtils.isRelease() && !DortaviaCore.testHotUpdate)
		{
			loading.enterGame();
		}
		else if (!DortaviaIO.exitFile(DortaviaServices.cacheFold + "/lua.zip"))
		{
			copyLuaZip();
		}
		else
		{
			DortaviaUIRoot.root.getUILoading().stopPicRound();
			if (DortaviaVer.code_name == "APCG_kr_kr")
			{
				GameMain.Instance().setUILoadingProgress(0f, false, 0.5f);
			}
			// Progress is first reset to 0 when packages were downloaded (or for the kr code
			// name), then animated to 0.6.
			if (downPitchBool)
			{
				GameMain.Instance().setUILoadingProgress(0f, false, 0.5f);
			}
			GameMain.Instance().setUILoadingProgress(0.6f, true, 10f);
			loading.setLabelText(DortaviaLang.s18);
			GameReport.gameReportData(StartupContants.start_load_lua_code.ToString());
			DortaviaLuaIO.gameStartReport(StartupContants.start_load_lua_code);
			DortaviaDyMonoBehaviour.trace("loadLuaZip6666");
			if (loader != null)
			{
				loader.disposeAndDelCache();
			}
			loader = new DortaviaLoader();
			loader.removeAllEventListener();
			loader.addEventListener(DortaviaEventEnum.onCompleteEvent, onLoaderComplete4);
			loader.addEventListener(DortaviaEventEnum.onErrorEvent, cacheLuaZipError);
			ResTempData resTempData = DortaviaUITools.createDeleteData();
			resTempData.url = DortaviaServices.cacheFold + "/lua.zip";
			resTempData.unziptoCache = true;
			resTempData.Password = dortaviaComm.secretKey;
			loader.load(resTempData);
		}
	}

	/// <summary>
	/// Shown only while luaZipErrorPopId is -1. Its button clears caches and quits.
	/// </summary>
	private void cacheLuaZipError(DortaviaEvent e = null)
	{
		if (luaZipErrorPopId >= 0)
		{
			return;
		}
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.cacheLuaZipError", string.Empty, string.Empty);
		GameReport.gameReportData(StartupContants.load_fail_lua_code.ToString());
		DortaviaLuaIO.gameStartReport(StartupContants.load_fail_lua_code);
		DortaviaConfirmWinData dortaviaConfirmWinData = new DortaviaConfirmWinData();
		dortaviaConfirmWinData.okBtnClickCall = quitGame2;
		dortaviaConfirmWinData.info = DortaviaLang.s10;
		dortaviaConfirmWinData.okBtn_label = DortaviaLang.s3;
		dortaviaConfirmWinData.btnType = 1;
		openConfirm(dortaviaConfirmWinData);
		luaZipErrorPopId = dortaviaConfirmWinData.popId;
	}

	/// <summary>
	/// Stores the unpacked Lua table, keyed by name, as LuaFunction or raw bytes depending on
	/// useNewLuaLoader. Outside the non-release shortcut it then moves on to the patch packages
	/// through cacheZip.
	/// </summary>
	private void onLoaderComplete4(DortaviaEvent evt)
	{
		DortaviaDyMonoBehaviour.trace("loadLuaZip222");
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.onLoaderComplete4", string.Empty, string.Empty);
		if (DortaviaCore.useNewLuaLoader)
		{
			DortaviaLuaInit.luacacheNew = (evt.data as ResTempData).data as Dictionary<string, LuaFunction>;
		}
		else
		{
			DortaviaLuaInit.luacache = (evt.data as ResTempData).data as Dictionary<string, byte[]>;
		}
		if (!ToolUtils.isRelease() && !DortaviaCore.testHotUpdate)
		{
			loading.enterGame();
			return;
		}
		GameReport.gameReportData(StartupContants.load_succ_lua_code.ToString());
		DortaviaLuaIO.gameStartReport(StartupContants.load_succ_lua_code);
		DortaviaDyMonoBehaviour.trace("loadLuaZip222", DortaviaLuaInit.luacache.Count, DortaviaLuaInit.luacacheNew.Count);
		cacheZip();
	}

	/// <summary>
	/// Checks the cached packages for appVer against res_v. First it deletes any package newer than
	/// res_v, reading a base name like "0_7.pkg" as 7 and "8.pkg" as 8. It then needs one base
	/// package plus every numbered package from base+1 to res_v; res_v 5 with "0_3.pkg" needs 4.pkg
	/// and 5.pkg. A missing folder or res_v 0 passes. Any gap shows the bad-package dialog and
	/// returns false.
	/// </summary>
	private bool checkPKG2()
	{
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.checkPKG2", string.Empty, string.Empty);
		string text = DortaviaServices.cacheFold + "/update/" + appVer;
		if (!DortaviaIO.exitDir(text))
		{
			return true;
		}
		if (DortaviaCore.clientVersion.res_v == 0)
		{
			return true;
		}
		DirectoryInfo directoryInfo = new DirectoryInfo(text);
		FileInfo[] files = directoryInfo.GetFiles();
		for (int i = 0; i < files.Length; i++)
		{
			FileInfo fileInfo = files[i];
			if (!(fileInfo.Extension == ".pkg"))
			{
				continue;
			}
			if (fileInfo.Name.IndexOf("0_") != -1)
			{
				string[] array = fileInfo.Name.Split('.');
				int num = int.Parse(array[0].Split('_')[1]);
				if (num > DortaviaCore.clientVersion.res_v)
				{
					DortaviaIO.DeleteFile(fileInfo.FullName);
				}
			}
			else
			{
				string[] array2 = fileInfo.Name.Split('.');
				int num2 = int.Parse(array2[0]);
				if (num2 > DortaviaCore.clientVersion.res_v)
				{
					DortaviaIO.DeleteFile(fileInfo.FullName);
				}
			}
		}
		// The folder is listed again because the first pass may have deleted files.
		directoryInfo = new DirectoryInfo(text);
		files = directoryInfo.GetFiles();
		int basePkgVersion = -1;
		FileInfo basePkgFile = null;
		for (int j = 0; j < files.Length; j++)
		{
			FileInfo fileInfo3 = files[j];
			if (!(fileInfo3.Extension == ".pkg"))
			{
				continue;
			}
			// If more than one base file remains, the last one listed wins.
			if (fileInfo3.Name.IndexOf("0_") != -1)
			{
				basePkgFile = fileInfo3;
				string[] array3 = fileInfo3.Name.Split('.');
				basePkgVersion = int.Parse(array3[0].Split('_')[1]);
			}
		}
		if (basePkgFile == null)
		{
			showErrorCon32();
			return false;
		}
		if (basePkgVersion == DortaviaCore.clientVersion.res_v)
		{
			return true;
		}
		for (int k = basePkgVersion + 1; k <= DortaviaCore.clientVersion.res_v; k++)
		{
			if (!DortaviaIO.exitFile(text + "/" + k + ".pkg"))
			{
				showErrorCon32();
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Applies the cached packages. Without an update folder, Lua functions are registered and the
	/// game entered at once. Otherwise checkPKG2 must pass. The base package is parsed first, then
	/// the rest in numeric order, and the Lua bytes go to UnBytesThread, which reports to
	/// afterParserLua when done.
	/// </summary>
	private void cacheZip()
	{
		if (_cacheZip)
		{
			return;
		}
		_cacheZip = true;
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.cacheZip", string.Empty, string.Empty);
		string text = DortaviaServices.cacheFold + "/update/" + appVer;
		if (!DortaviaIO.exitDir(text))
		{
			GameMain.Instance().setUILoadingProgress(0.7f, true, 0.5f);
			DortaviaLuaInit.Instance.RegisterFunc();
			DortaviaDyMonoBehaviour.trace("lua register111,", DortaviaLuaInit.luacache.Count);
			if (downloadErrorPopId > -1)
			{
				DortaviaPopupwinManager.Instance().closePopwinByPopId(downloadErrorPopId);
				downloadErrorPopId = -1;
			}
			loading.enterGame();
			return;
		}
		GameMain.Instance().setUILoadingProgress(0.7f, true, 8f);
		if (!checkPKG2())
		{
			return;
		}
		GameReport.gameReportData(StartupContants.start_parse_patches.ToString());
		DortaviaLuaIO.gameStartReport(StartupContants.start_parse_patches);
		WatchFun.start();
		loading.setLabelText(DortaviaLang.s19 + "...");
		DirectoryInfo directoryInfo = new DirectoryInfo(text);
		FileInfo[] files = directoryInfo.GetFiles();
		List<FileInfo> list = new List<FileInfo>();
		FileInfo fileInfo = null;
		for (int i = 0; i < files.Length; i++)
		{
			FileInfo fileInfo2 = files[i];
			if (!(fileInfo2.Extension == ".pkg"))
			{
				continue;
			}
			if (fileInfo2.Name.IndexOf("0_") != -1)
			{
				fileInfo = fileInfo2;
				continue;
			}
			list.Add(fileInfo2);
		}
		// Compare sorts by number, so 10.pkg follows 9.pkg; a plain string sort would put it
		// first.
		list.Sort(Compare);
		UpdateVerControl.parser(fileInfo, false, false);
		for (int j = 0; j < list.Count; j++)
		{
			UpdateVerControl.parser(list[j]);
		}
		WatchFun.stop("parser pkg");
		GameReport.gameReportData(StartupContants.parse_succ_patches.ToString());
		DortaviaLuaIO.gameStartReport(StartupContants.parse_succ_patches);
		DortaviaLuaIO.gameCustomBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, GameCustomBehaviourContants.beh_start_parserPKG_finish, string.Empty, string.Empty, string.Empty);
		if (DortaviaCore.useNewLuaLoader)
		{
			addLuaCacheNew();
		}
		else
		{
			addLuaCache();
		}
	}

	/// <summary>
	/// Completion from the unpack thread through delDictQueue. It stops and drops the thread and
	/// queue, registers the Lua functions and unloads the loader. It then closes any download-error
	/// dialog and enters the game.
	/// </summary>
	private void afterParserLua(IRequestMessage f, object d)
	{
		if (unBytesTh != null)
		{
			unBytesTh.killThread();
		}
		unBytesTh = null;
		delDictQueue = null;
		DortaviaLuaIO.gameCustomBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, GameCustomBehaviourContants.beh_parserPKG_finish, string.Empty, string.Empty, string.Empty);
		DortaviaLuaInit.Instance.RegisterFunc();
		DortaviaDyMonoBehaviour.trace("lua register2222,", DortaviaLuaInit.luacache.Count);
		if (loader != null)
		{
			loader.unload();
		}
		if (downloadErrorPopId > -1)
		{
			DortaviaPopupwinManager.Instance().closePopwinByPopId(downloadErrorPopId);
			downloadErrorPopId = -1;
		}
		loading.enterGame();
	}

	/// <summary>
	/// Starts the unpack thread with run1 for the byte-array cache. The queue and thread are each
	/// created only if absent, so a second call while one exists starts nothing new.
	/// </summary>
	private void addLuaCache()
	{
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.addLuaCache", string.Empty, string.Empty);
		if (delDictQueue == null)
		{
			delDictQueue = new RequestMessageQueue(this);
			delDictQueue.name = "afterParserLua";
			delDictQueue.queueFun = afterParserLua;
		}
		if (unBytesTh == null)
		{
			unBytesTh = new UnBytesThread();
			unBytesTh.completeCall = delDictQueue;
			unBytesTh.run1();
		}
	}

	/// <summary>
	/// Same as addLuaCache, but starts run2; used when useNewLuaLoader is on.
	/// </summary>
	private void addLuaCacheNew()
	{
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.addLuaCacheNew", string.Empty, string.Empty);
		if (delDictQueue == null)
		{
			delDictQueue = new RequestMessageQueue(this);
			delDictQueue.name = "afterParserLua";
			delDictQueue.queueFun = afterParserLua;
		}
		if (unBytesTh == null)
		{
			unBytesTh = new UnBytesThread();
			unBytesTh.completeCall = delDictQueue;
			unBytesTh.run2();
		}
	}

	/// <summary>
	/// Orders files numerically by the name before the first dot. The names must parse as integers,
	/// which holds because base packages are filtered out before sorting.
	/// </summary>
	private int Compare(FileInfo a, FileInfo b)
	{
		if (a != b && a != null && b != null)
		{
			string[] array = a.Name.Split('.');
			int num = int.Parse(array[0]);
			string[] array2 = b.Name.Split('.');
			int num2 = int.Parse(array2[0]);
			return num.CompareTo(num2);
		}
		return 0;
	}

	/// <summary>
	/// Gets the server list. Bundled config is used under isTest3 or noNeedUpdate, and the cached
	/// JSON when server_list_version matches. Otherwise both cached files are deleted and a
	/// download starts with a 10-second timeout. The first attempt fetches the zip with the version
	/// as query and finishes in loadServerListEnd2. After a failure, requests use random queries
	/// and finish in loadServerListEnd22.
	/// </summary>
	public void loadServerList()
	{
		DortaviaDyMonoBehaviour.trace("loadServerList");
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.loadServerList", string.Empty, string.Empty);
		clearSetTimeout(serverlist_time_n);
		if (DortaviaCore.isTest3 || DortaviaCore.noNeedUpdate)
		{
			string path = "config/server_list";
			string s = (Resources.Load(path, typeof(TextAsset)) as TextAsset).ToString();
			DortaviaCore.clientVersion.writeToCacheAfterUpdate3();
			loadServerListEnd(s);
			return;
		}
		string serverListPath = DortaviaLuaUtil.getCachePath() + "/server_list.json";
		serverListPath = StringUtils.remove2Line(serverListPath);
		if (DortaviaCore.httpVersion.server_list_version == DortaviaCore.clientVersion.server_list_version)
		{
			string serverListText = DortaviaIO.LoadFile(serverListPath);
			if (!string.IsNullOrEmpty(serverListText))
			{
				loadServerListEnd(serverListText);
				return;
			}
		}
		string stalePath = DortaviaLuaUtil.getCachePath() + "/server_list.zip";
		stalePath = StringUtils.remove2Line(stalePath);
		DortaviaIO.DeleteFile(stalePath);
		stalePath = DortaviaLuaUtil.getCachePath() + "/server_list.json";
		stalePath = StringUtils.remove2Line(stalePath);
		DortaviaIO.DeleteFile(stalePath);
		DortaviaLuaIO.gameCustomBehaviourReport(GameCustomBehaviourEventContants.behEvt_downloadServerList, GameCustomBehaviourContants.start_download_server_list, string.Empty, string.Empty, string.Empty);
		if (serverListLoader != null)
		{
			serverListLoader.disposeAndDelCache(false);
		}
		serverListLoader = new DortaviaLoader();
		serverListLoader.removeAllEventListener();
		serverListLoader.addEventListener(DortaviaEventEnum.onErrorEvent, qonLoadError3);
		loadServerList_data = DortaviaUITools.createDeleteData();
		loadServerList_data.type = U3dObjectEnum.TextAsset_t;
		if (force_loadserverList)
		{
			serverListLoader.addEventListener(DortaviaEventEnum.onCompleteEvent, loadServerListEnd22);
			// Retries 1 to 3 fetch the zip from the first URL; later retries fetch JSON from
			// serverListURL2.
			if (serverlist_loadn <= 3)
			{
				loadServerList_data.url = DortaviaServices.serverListURL + "?" + UnityEngine.Random.Range(1, 10000);
				serverListPath = DortaviaLuaUtil.getCachePath() + "/server_list.zip";
				serverListPath = StringUtils.remove2Line(serverListPath);
			}
			else
			{
				loadServerList_data.url = DortaviaServices.serverListURL2 + "?" + UnityEngine.Random.Range(1, 10000);
				serverListPath = DortaviaLuaUtil.getCachePath() + "/server_list.json";
				serverListPath = StringUtils.remove2Line(serverListPath);
			}
			if (DortaviaCore.isTest2)
			{
				if (ToolUtils.isAndroid())
				{
					loadServerList_data.url = "http://static.gamecdn.example/version/APCG_cn_cn/client/apcg_android/1/server_list.json?" + UnityEngine.Random.Range(1, 10000);
				}
				else if (ToolUtils.isIphone())
				{
					loadServerList_data.url = "http://static.gamecdn.example/version/APCG_cn_cn/client/apcg_android/1/server_list.json?" + UnityEngine.Random.Range(1, 10000);
				}
			}
		}
		else
		{
			serverListLoader.addEventListener(DortaviaEventEnum.onCompleteEvent, loadServerListEnd2);
			loadServerList_data.url = DortaviaServices.serverListURL + "?" + DortaviaCore.httpVersion.server_list_version;
			if (DortaviaCore.isTest2)
			{
				if (ToolUtils.isAndroid())
				{
					loadServerList_data.url = "http://static.gamecdn.example/version/APCG_cn_cn/client/apcg_android/1/server_list.zip?" + UnityEngine.Random.Range(1, 10000);
				}
				else if (ToolUtils.isIphone())
				{
					loadServerList_data.url = "http://static.gamecdn.example/version/APCG_cn_cn/client/apcg_android/1/server_list.zip?" + UnityEngine.Random.Range(1, 10000);
				}
			}
			serverListPath = DortaviaLuaUtil.getCachePath() + "/server_list.zip";
			serverListPath = StringUtils.remove2Line(serverListPath);
		}
		loadServerList_data.clientURL = serverListPath;
		serverlist_time_n = setTimeout(later_loadServerList, 10f, "Loading1");
		DortaviaDyMonoBehaviour.trace("loadServerList222", force_loadserverList, loadServerList_data.url, serverListPath);
		serverListLoader.load(loadServerList_data);
		GameuiPanel.addReportURL(loadServerList_data.url);
	}

	/// <summary>
	/// Timeout; handled as a server-list error.
	/// </summary>
	private void later_loadServerList(params object[] args)
	{
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.later_loadServerList", string.Empty, string.Empty);
		qonLoadError3();
	}

	/// <summary>
	/// Zip downloaded; cancels the timer and unzips it.
	/// </summary>
	private void loadServerListEnd2(DortaviaEvent evt)
	{
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.loadServerListEnd2", string.Empty, string.Empty);
		DortaviaDyMonoBehaviour.trace("loadServerList suc11");
		clearSetTimeout(serverlist_time_n);
		unzipServerList();
	}

	/// <summary>
	/// Loads the cached zip with the cache folder as target, where loadServerListEnd3 then expects
	/// server_list.json. No error listener is attached here.
	/// </summary>
	private void unzipServerList()
	{
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.unzipServerList", string.Empty, string.Empty);
		if (serverListLoader != null)
		{
			serverListLoader.disposeAndDelCache(false);
		}
		serverListLoader = new DortaviaLoader();
		serverListLoader.removeAllEventListener();
		serverListLoader.addEventListener(DortaviaEventEnum.onCompleteEvent, loadServerListEnd3);
		loadServerList_data = DortaviaUITools.createDeleteData();
		loadServerList_data.type = U3dObjectEnum.TextAsset_t;
		string url = DortaviaLuaUtil.getCachePath() + "/server_list.zip";
		url = StringUtils.remove2Line(url);
		loadServerList_data.url = url;
		loadServerList_data.clientURL = DortaviaLuaUtil.getCachePath();
		serverListLoader.load(loadServerList_data);
	}

	/// <summary>
	/// Reads server_list.json after unzipping, or directly after a JSON download; a missing file
	/// counts as a failure. The event argument is unused, so callers may pass null.
	/// </summary>
	private void loadServerListEnd3(DortaviaEvent e)
	{
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.loadServerListEnd3", string.Empty, string.Empty);
		string text = DortaviaLuaUtil.getCachePath() + "/server_list.json";
		text = StringUtils.remove2Line(text);
		if (!DortaviaIO.exitFile(text))
		{
			qonLoadError3();
			return;
		}
		if (serverListLoader != null)
		{
			serverListLoader.disposeAndDelCache(false);
		}
		serverListLoader = new DortaviaLoader();
		serverListLoader.removeAllEventListener();
		serverListLoader.addEventListener(DortaviaEventEnum.onCompleteEvent, loadServerListEnd4);
		loadServerList_data = DortaviaUITools.createDeleteData();
		loadServerList_data.type = U3dObjectEnum.TextAsset_t;
		loadServerList_data.url = text;
		serverListLoader.load(loadServerList_data);
	}

	/// <summary>
	/// Empty text counts as a failure; otherwise the version is recorded and the list applied.
	/// </summary>
	private void loadServerListEnd4(DortaviaEvent evt)
	{
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.loadServerListEnd4", string.Empty, string.Empty);
		string text = (evt.target as DortaviaLoader).getText();
		if (string.IsNullOrEmpty(text))
		{
			qonLoadError3();
			return;
		}
		DortaviaLuaIO.gameCustomBehaviourReport(GameCustomBehaviourEventContants.behEvt_downloadServerList, GameCustomBehaviourContants.download_succ_server_list, string.Empty, string.Empty, string.Empty);
		DortaviaCore.clientVersion.writeToCacheAfterUpdate3();
		loadServerListEnd(text);
	}

	/// <summary>
	/// Publishes the list in DortaviaServices.serverListStr and sets loadServerListError to 2. Lua
	/// is notified only once it is initialised. Whitespace-only text counts as a failure.
	/// </summary>
	private void loadServerListEnd(string s)
	{
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.loadServerListEnd", string.Empty, string.Empty);
		clearSetTimeout(serverlist_time_n);
		DortaviaDyMonoBehaviour.trace("serverlist");
		if (string.IsNullOrEmpty(s.Trim()))
		{
			qonLoadError3();
			return;
		}
		DortaviaServices.serverListStr = s;
		DortaviaLuaIO.loadServerListError = 2;
		if (DortaviaEngConfig.luaInit)
		{
			DortaviaCallLuaTool.callLua("GameMMLua.loadServerListEnd", SceneEnum.scene0);
		}
	}

	/// <summary>
	/// Completion for forced retries. Counts 1 to 3 downloaded the zip, which is unzipped; later
	/// counts downloaded JSON, which is read directly.
	/// </summary>
	private void loadServerListEnd22(DortaviaEvent evt)
	{
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.loadServerListEnd22", string.Empty, string.Empty);
		DortaviaDyMonoBehaviour.trace("loadServerList suc22");
		clearSetTimeout(serverlist_time_n);
		if (serverlist_loadn <= 3)
		{
			unzipServerList();
			return;
		}
		loadServerListEnd3(null);
	}

	/// <summary>
	/// Server-list failure, also used for timeouts and empty results. It sets the client version to
	/// "-1" so the cache cannot match, and switches to random queries. It retries until
	/// serverlist_loadn reaches 5; the next failure sets loadServerListError to 3 and sends
	/// loadServerListErrorEvent. Counting from 0, that is six requests.
	/// </summary>
	private void qonLoadError3(DortaviaEvent evt = null)
	{
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.qonLoadError3", string.Empty, string.Empty);
		DortaviaDebug.Log("qonLoadError3,qonLoadError3");
		if (serverListLoader != null)
		{
			serverListLoader.disposeAndDelCache();
		}
		DortaviaLuaIO.gameCustomBehaviourReport(GameCustomBehaviourEventContants.behEvt_downloadServerList, GameCustomBehaviourContants.download_fail_server_list, string.Empty, string.Empty, string.Empty);
		clearSetTimeout(serverlist_time_n);
		DortaviaCore.clientVersion.server_list_version = "-1";
		force_loadserverList = true;
		if (serverlist_loadn >= 5)
		{
			DortaviaLuaIO.loadServerListError = 3;
			sendAppEvent(DortaviaEventEnum.loadServerListErrorEvent);
		}
		else
		{
			serverlist_loadn++;
			loadServerList();
		}
	}

	/// <summary>
	/// Resets the retry count and loads again; forced mode stays on.
	/// </summary>
	private bool try_loadServerList(object obj)
	{
		DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame, "Loading1.try_loadServerList", string.Empty, string.Empty);
		serverlist_loadn = 0;
		loadServerList();
		return true;
	}
}
