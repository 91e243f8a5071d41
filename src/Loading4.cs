/*
 * Fetches and verifies an expansion package, exp.pkg, that is kept in a cache folder named after
 * the app version. init begins with start_checkCrc: when the file already exists it is MD5-hashed
 * in a coroutine (or the check is skipped on a flag) and compared to pkgCrc. A match goes through
 * endCheck2, which records the version and loads patches; a missing or mismatched file goes
 * through endCheck1 to downNewRes. The download path may ask the player to confirm, builds a CDN
 * URL and hands a request record to a DortaviaLoadPKGManager, whose progress, error, CRC and
 * completion events come back to the q-prefixed handlers. loadEndBool and the two popup ids are
 * shared state that stop retries and error popups from repeating.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
public class Loading4 : DortaviaDyMonoBehaviour
{
	public Loading loading;
	/// <summary>
	/// Static flag that init sets to true; nothing in this class clears it.
	/// </summary>
	public static bool bIsLoadingExp;
	private DortaviaLoader loader;
	private DortaviaLoadPKGManager loaderPKG;
	/// <summary>
	/// Goes up once when a new loader is created, and try_downNewRes sets it back to 1; it is only
	/// read in trace output.
	/// </summary>
	private int __downNewRes_total;
    private string currdownloadCacheURL;
	private string currdownloadName;
	/// <summary>
	/// Request record built once, together with the loader; on later attempts only its url is
	/// rewritten.
	/// </summary>
	private ResTempData downNewRes_data;
	/// <summary>
	/// Set once the package is verified or fully downloaded; after that try_downNewRes returns at
	/// once, and start_checkCrc leaves the bar value alone.
	/// </summary>
	private bool loadEndBool;
	private int progressUploadSetp;
	private float progressFreshTime = 1f;
	/// <summary>
	/// Moved forward in qonLoaderProgress only when a remaining-time text exists and either it is
	/// still 0 or more than progressFreshTime seconds have passed.
	/// </summary>
	private float preFreshTime;
	private bool showPicRound_ed_bool;
    /// <summary>
    /// -1 means no download-error popup is open. showErrorCon3 stores the popup id here so that
    /// only one is shown. Download progress, CRC progress and completion each close that popup and
    /// reset the id.
    /// </summary>
    private int downloadErrorPopId = -1;
    /// <summary>
    /// Same -1 sentinel for the disk-full popup; nothing here resets it, so that popup opens at
    /// most once for each instance.
    /// </summary>
    private int diskFullPopId = -1;
	/// <summary>
	/// Real time of the last speed report. pkgSizeDelta adds up the byte deltas received between
	/// reports.
	/// </summary>
	private float nLastPatchReportTime = 0;
	private int pkgDownSize = 0;
	private int pkgSizeDelta = 0;
	/// <summary>
	/// Static count of header errors across all attempts. The first two start a retry with no
	/// popup; from the third on, the retry popup is shown. Nothing here resets it.
	/// </summary>
	private static int error13_total = 0;
	public void init()
	{
		Loading4.bIsLoadingExp = true;
		Loading1.cdn_index = -1;
		start_checkCrc ();
	}
	public void downNewRes()
	{
        DortaviaLuaIO.gameFullBehaviourReport(ElviLix.GameCustomBehaviourEventContants.behEvt_enterGame, "Loading4.downNewRes", string.Empty, string.Empty);
		// An empty or null CDN host leads to showErrorCon2 instead of a download.
		if (string.IsNullOrEmpty(getCDN()))
		{
			loading.ld1.showErrorCon2();
		} else
		{
			openDownloadConfirm();
			return;
		}
	}

	string getCDN()
	{
		return this.loading.ld1.getCDN();
	}

	private void openDownloadConfirm()
	{
		// The folder is keyed by APPVERSION. When it does not exist yet, the whole exp folder is
		// deleted first, so packages left for other versions are removed before the new folder is
		// created.
		string folder_path_exp = DortaviaServices.cacheFold + "/exp/" + DortaviaCore.packclientVersion.APPVERSION;
		if (!DortaviaIO.exitDir (folder_path_exp)) 
		{
			DortaviaIO.DeleteDir (DortaviaServices.cacheFold + "/exp/", false);
		}
		DortaviaIO.createDirectory (folder_path_exp);
        DortaviaLuaIO.gameFullBehaviourReport(ElviLix.GameCustomBehaviourEventContants.behEvt_enterGame, "Loading4.openDownloadConfirm", string.Empty, string.Empty);

		// With flag_101 open, the player confirms the size first. pkgSize is parsed as an integer,
		// divided by 1024 and rounded to two places, so "51200" shows 50. Choosing no quits the
		// game.
		if (DortaviaCore.httpVersion.isOpen(U3dObjectEnum.flag_101))
		{
			DortaviaConfirmWinData custd = new DortaviaConfirmWinData();
			custd.okBtnClickCall = _downNewRes;
			custd.info = DortaviaLang.s5 + System.Math.Round(Int32.Parse(DortaviaCore.packclientVersion.pkgSize) / 1024f, 2) + DortaviaLang.s6;
			custd.okBtn_label = DortaviaLang.s39;
			custd.noBtn_label = DortaviaLang.s21;
			custd.noBtnClickCall = loading.ld1.quitGame;
			this.openConfirm(custd);
		} else
		{
			_downNewRes ();
		}
	}

    void updateCurrDownloadExpUrl()
    {
        string prefix_url;
        // "1" selects https and any other number selects http; Int32.Parse throws on text that is
        // not a number.
        if (Int32.Parse(DortaviaCore.httpVersion.open_https) == 1)
        {
            prefix_url = "https://";
        }
        else
        {
            prefix_url = "http://";
        }
        if (DortaviaCore.IsTest == false)
        {
            // Built as host/cache_res_url/APPVERSION/exp.pkg plus a 14-digit local timestamp
            // query, so the URL differs on every attempt. When IsTest is true this branch is
            // skipped and the previous value is kept.
            currdownloadCacheURL = prefix_url + getCDN() + "/" + DortaviaCore.httpVersion.cache_res_url + "/" + DortaviaCore.packclientVersion.APPVERSION + "/" + "exp.pkg" + "?v=" + DateTime.Now.ToString("yyyyMMddHHmmss", System.Globalization.DateTimeFormatInfo.InvariantInfo);
        }
        // Every platform branch assigns the same fixed URL, and this overrides whatever was built
        // above.
        if (DortaviaCore.isTest2)
        {
            if (ToolUtils.isAndroid())
            {
                currdownloadCacheURL = "http://203.0.113.96/APCG_cn_cn/S300019901/HttpRoot/9.9.8/exp.pkg";
            }
            else if (ToolUtils.isIphone())
            {
                currdownloadCacheURL = "http://203.0.113.96/APCG_cn_cn/S300019901/HttpRoot/9.9.8/exp.pkg";
            }
            else
            {
                currdownloadCacheURL = "http://203.0.113.96/APCG_cn_cn/S300019901/HttpRoot/9.9.8/exp.pkg";
            }
        }
        currdownloadCacheURL = StringUtils.remove2Line(currdownloadCacheURL);
    }

	/// <summary>
	/// Used as the confirm OK callback, by retries and by changeDomain; its argument is ignored. It
	/// returns false only when the disk check fails; the caller gets no other result.
	/// </summary>
	private bool _downNewRes(System.Object nm2 = null)
	{
        DortaviaLuaIO.gameFullBehaviourReport(ElviLix.GameCustomBehaviourEventContants.behEvt_enterGame, "Loading4._downNewRes1", string.Empty, string.Empty);
		DortaviaUIRoot.Instance().getUILoading().m_btnXianLu.gameObject.SetActive(true);
		DortaviaIO.createDirectory(DortaviaServices.cacheFold + "/exp/"+DortaviaCore.packclientVersion.APPVERSION);
		progressUploadSetp = 0;
		loadEndBool = false;
		currdownloadName = "exp.pkg";
		// The disk check uses the same unit as the confirm text: pkgSize divided by 1024,
		// truncated to an int.
		if(!loading.ld1.checkDiskFull( (int) (Int32.Parse(DortaviaCore.packclientVersion.pkgSize) / 1024f) )){
            DortaviaLuaIO.gameFullBehaviourReport(ElviLix.GameCustomBehaviourEventContants.behEvt_enterGame, "Loading4._downNewRes2", string.Empty, string.Empty);
			return false;
		}
		loading.setLabelText(DortaviaLang.s7 + "...("+currdownloadName+")", false, "");
		if (Loading.getProgressBool ()) {
			loading.setBarValue (0.1f, false);
		}

        updateCurrDownloadExpUrl();

        ElviLix.CollectionManager.OnPatchDownloadStart("exp.pkg", currdownloadCacheURL, 2);

        // On later attempts the same loader is kept: the new URL is copied into the request
        // record, the update manager and the loader's curl object, and then Reset is called
        // instead of load. The listeners from the first creation stay registered.
        if (loaderPKG != null) {
            downNewRes_data.url = currdownloadCacheURL;
			if(ElviLix.UpdateManager.instan != null)
			{
				ElviLix.UpdateManager.instan.RemoteUrl = currdownloadCacheURL;
			}
			if (loaderPKG.pkgCURL != null) {
				loaderPKG.pkgCURL.url = downNewRes_data.url;
			}
			loaderPKG.Reset ();
		} else {
			loaderPKG = new DortaviaLoadPKGManager ();
			// Clears any listeners before adding the six handlers, so each event is wired once.
			loaderPKG.removeAllEventListener ();
			loaderPKG.addEventListener (DortaviaEventEnum.onProgressEvent, qonLoaderProgress, "");
			loaderPKG.addEventListener (DortaviaEventEnum.onCompleteEvent, qonAllComplete, "");
			loaderPKG.addEventListener (DortaviaEventEnum.onErrorEvent, qonLoadError2, "");
			loaderPKG.addEventListener (DortaviaEventEnum.onCheckCrcProgressEvent, qonCrcLoaderProgress, "");
			loaderPKG.addEventListener (DortaviaEventEnum.startCrcCheckEvent, onStartCheckCrc, "");
			loaderPKG.addEventListener (DortaviaEventEnum.OnDownloadCompleteEvent, qonDownloadComplete, "");
			// qonAllComplete later reads the size of the file at this path to judge the download.
			Services.clientUpdatePackURL = getLocalPath ();
			downNewRes_data = DortaviaUITools.createDeleteData ();
            downNewRes_data.url = currdownloadCacheURL;
			trace ("downNewRes", __downNewRes_total, downNewRes_data.url);
			downNewRes_data.clientURL = Services.clientUpdatePackURL;
			// The expected checksum is the same pkgCrc value that CheckCrc compares against.
			downNewRes_data.crc = DortaviaCore.packclientVersion.pkgCrc;
			downNewRes_data.checkURLBool = false;
			downNewRes_data.isEXP = true;
            GameReport.gameReportDataByDefault("81", "");
			DortaviaLuaIO.gameStartReport (ElviLix.StartupContants.expPkg_start_load);
            DortaviaLuaIO.gameCustomBehaviourReport(ElviLix.GameCustomBehaviourEventContants.behEvt_enterGame, ElviLix.GameCustomBehaviourContants.beh_downPKG, currdownloadCacheURL, string.Empty, string.Empty);
			SDKEventManager.AppflyerTrackSelfDefine ("update_exp_start");
            DortaviaLuaIO.gameFullBehaviourReport(ElviLix.GameCustomBehaviourEventContants.behEvt_enterGame, "Loading4._downNewRes3", string.Empty, string.Empty);
			// Resets the speed-report counters before the first load, so its first report starts
			// from zero.
			resetPkgDown (); //重置记录
			__downNewRes_total++;
			loaderPKG.load (downNewRes_data);
		}
		return true;
	}

	private void onStartCheckCrc(DortaviaEvent evt)
	{
		loading.setLabelText (DortaviaLang.s203, false, "");
	}

	private void resetPkgDown()
	{
		nLastPatchReportTime = 0;
		pkgDownSize = 0;
		pkgSizeDelta = 0;
	}
	
	/// <summary>
	/// evt.data holds the speed, data3 the fraction done from 0 to 1, and data6 the seconds left as
	/// a long. For example, 125 s becomes minute 2, second 5; more than 3600 s shows a fixed text.
	/// </summary>
	private void qonLoaderProgress (DortaviaEvent evt) {
		int speed = (int)evt.data;
		string percent = (int)((float)evt.data3 * 100) + "%";
		string remainTimeInfo = "";
		if (evt.data6 != null) {
			long time = (long)evt.data6;
			int timePer = System.Convert.ToInt32(time);
			if (timePer > 3600) {
				remainTimeInfo = DortaviaLang.s703 + DortaviaLang.s700;
			} else {
				if (timePer >= 60) {
					int minute = timePer / 60;
					int second = timePer - minute * 60;
					remainTimeInfo = DortaviaLang.s703 + minute + DortaviaLang.s701 + second + DortaviaLang.s702;
				} else {
					remainTimeInfo = DortaviaLang.s703  + timePer + DortaviaLang.s702;
				}
			}
		}
		// A negative speed ignores the event: no label, bar or report.
		if (speed >= 0) {
			try {
				float gotime = DortaviaTimeUtils.getRealTime () - preFreshTime;
				if (!string.IsNullOrEmpty(remainTimeInfo)) {
					if (preFreshTime == 0 || gotime > progressFreshTime) {
						preFreshTime = DortaviaTimeUtils.getRealTime ();
					}
				}

				// This code name always shows the speed in k/s. Other code names show only the
				// percent while the speed is 0, and the percent plus remaining time otherwise.
				if (DortaviaVer.code_name == "APCG_kr_kr") {
					loading.setLabelText (DortaviaLang.s7 + "...("+currdownloadName+")  / " + percent + " / " + speed + "k"+"/s", false, "");
				} else {
					if (speed <= 0) {
						loading.setLabelText (DortaviaLang.s7 + "...("+currdownloadName+")  " + percent, false, "");
					} else {
						loading.setLabelText (DortaviaLang.s7 + "...("+currdownloadName+")  / " + percent + " / " + remainTimeInfo, false, "");
					}
				}
				// A positive speed means data is arriving again, so an open retry popup is closed.
				if (speed > 0 && downloadErrorPopId > -1) {
					DortaviaPopupwinManager.Instance ().closePopwinByPopId (downloadErrorPopId);
					downloadErrorPopId = -1;
				}
				loading.setBarValue ((float)evt.data3, false);
				DortaviaUIRoot.root.getUILoading ().showPicRound ();
				DortaviaUIRoot.root.getUILoading ().playBGSound ();
			} catch (Exception e) {
				DortaviaDebug.Log ("Loading1.qonLoaderProgress exception. ", e.ToString ());
			}
			try {
				string patchId = (string)evt.data4;
				int nPatchSize = (int)evt.data5;
				int nDownSize = (int)evt.data7;
				int nDeltaSize = (int)evt.data8;
				float fCurTime = DortaviaTimeUtils.getRealTime ();
				// Reports at most once per 60 s of real time. Deltas add up in between, and the
				// rate is their sum over 60: 1,200,000 gives 20000. At 0.456 done that yields
				// "20000:45:downloaded:total". The sum is then cleared.
				if (fCurTime - nLastPatchReportTime >= 60 && nPatchSize > 0 && nDownSize > 0) {
					pkgSizeDelta += nDeltaSize;
					float fDownRate = System.Convert.ToSingle (pkgSizeDelta) / 60;
					
					string strSpeedInfo = System.Math.Round(fDownRate) + ":" + Mathf.FloorToInt((float)evt.data3 * 100) + ":" + nDownSize + ":" + nPatchSize;
					nLastPatchReportTime = fCurTime;
					pkgDownSize = nDownSize;
					DortaviaDebug.Log ("strPatchId : ", patchId, ", nPatchSize : ", nPatchSize, ", strSpeedInfo : ", strSpeedInfo);
					ElviLix.CollectionManager.OnPatchDownloadProgress (patchId, nPatchSize, strSpeedInfo);
	                GameReport.gameReportDataByDefault("82", evt.data2.ToString());
					DortaviaLuaIO.gameStartReport (ElviLix.StartupContants.expPkg_load_progress);
	                DortaviaLuaIO.gameFullBehaviourReport(ElviLix.GameCustomBehaviourEventContants.behEvt_enterGame, "Loading4.qonLoaderProgress", string.Empty, strSpeedInfo);
					pkgSizeDelta = 0;
				} else if (nDeltaSize > 0) {
					pkgSizeDelta += nDeltaSize;
				}
			} catch (Exception e) {
				DortaviaDebug.Log ("Loading4.qonLoaderProgress exception. ", e.ToString ());
			}
			progressUploadSetp = 0;
		}

	}
	
	/// <summary>
	/// The error code is in evt.data3. Full disk opens the quit-only popup. The first two header
	/// errors retry at once. A CRC error adds its own reports, and then, like every other error,
	/// opens the retry popup.
	/// </summary>
	private void qonLoadError2(DortaviaEvent evt) {
        DortaviaLuaIO.gameFullBehaviourReport(ElviLix.GameCustomBehaviourEventContants.behEvt_enterGame, "Loading4.qonLoadError2", string.Empty, string.Empty);
		if ( (evt != null) && (this.loaderPKG != null))
		{
			trace ("Loading4,qonLoadError2", this.loaderPKG.getError ());
			string file_url = loaderPKG.url;
			string message = loaderPKG.getError ();
			DortaviaLuaIO.gameNetworkExceptionReport (ElviLix.NetBehaviourExceptionContants.net_cdn_request, message, file_url);
			ElviLix.CollectionManager.OnPatchDownloadError (file_url, file_url, message);
		}
		if ( (int)evt.data3 == ErrorEnum.error_fullDisk_code)
		{
			GameReport.gameReportDataByDefault("83", "");
			DortaviaLuaIO.gameStartReport(ElviLix.StartupContants.expPkg_load_error);
			this.showErrorCon1233();
		} else
		{
			if ((int)evt.data3 == ErrorEnum.error_head_code)
			{
				trace ("download pkg2 err2222333");
				error13_total++;
				if (error13_total <= 2) {
					this.try_downNewRes(null);
					return;
				}
			}
			string error = this.loaderPKG.getError();
			if((int) evt.data3 == ErrorEnum.error_crc_code)
			{
				ElviLix.CollectionManager.OnPatchCrcValidFail (error, true);
				GameReport.gameReportDataByDefault("85", "");
				DortaviaLuaIO.gameStartReport(ElviLix.StartupContants.expPkg_crc_error);
			}
			trace ("download44 pkg err", __downNewRes_total, error);
			this.showErrorCon3 (loaderPKG.url);
		}
	}
	
	/// <summary>
	/// Called both by loader events and directly by CheckCrc. A negative data3 is ignored. UI
	/// exceptions are swallowed, so a UI failure does not stop the hashing loop that calls this
	/// method.
	/// </summary>
	private void qonCrcLoaderProgress(DortaviaEvent evt)
	{
        DortaviaLuaIO.gameFullBehaviourReport(ElviLix.GameCustomBehaviourEventContants.behEvt_enterGame, "Loading4.qonCrcLoaderProgress", string.Empty, string.Empty);
		float p = (float)evt.data3;
		if (p >= 0)
		{
			try {
				loading.setLabelText (DortaviaLang.s77 + "(" + currdownloadName + ")  / " + evt.data2, false, "");
				loading.setBarValue (p, false);
				DortaviaUIRoot.root.getUILoading ().showPicRound ();
				DortaviaUIRoot.root.getUILoading ().playBGSound ();
				if (downloadErrorPopId > -1) {
					DortaviaPopupwinManager.Instance ().closePopwinByPopId (downloadErrorPopId);
					downloadErrorPopId = -1;
				}
			} catch (Exception) {
			}
		}
	}
	
	/// <summary>
	/// The popup's OK starts try_downNewRes. Its id is stored so that repeated errors do not stack
	/// popups.
	/// </summary>
	private void showErrorCon3 ( string url = "")
	{
		if (downloadErrorPopId >= 0) { // 如果已经开了错误框， 就不在开了。避免多次error，多次调用这个方法。
			return;
		}
        DortaviaLuaIO.gameFullBehaviourReport(ElviLix.GameCustomBehaviourEventContants.behEvt_enterGame, "Loading4.showErrorCon3", string.Empty, string.Empty);
		DortaviaConfirmWinData data = new DortaviaConfirmWinData ();
		data.okBtnClickCall = try_downNewRes;
		data.info = DortaviaLang.s8;
		data.okBtn_label = DortaviaLang.s2;
		data.btnType = 1;
		openConfirm (data);
		downloadErrorPopId = data.popId;
		trace ("Loading4.showErrorCon3 confirmWin_n5 : ", downloadErrorPopId);
        DortaviaLuaIO.gameCustomBehaviourReport(ElviLix.GameCustomBehaviourEventContants.behEvt_enterGame, ElviLix.GameCustomBehaviourContants.beh_downPKG_error, url, string.Empty, string.Empty);
	}
	
	/// <summary>
	/// Does nothing once loading has ended. Otherwise it forces a domain change before downloading
	/// again, so the retry uses the new CDN host from getCDN. It also clears the popup id so a
	/// later failure can show the popup again.
	/// </summary>
	private bool try_downNewRes (System.Object obj = null)
	{
		if (this.loadEndBool) {
			return true;
		}
		ElviLix.CollectionManager.OnPatchDownloadRetry ();
		Loading1.forceChangeDomain ();
		if (DortaviaUIRoot.Instance ().getUILoading ().m_btnXianLu.gameObject.activeSelf) {
			DortaviaUIRoot.Instance ().getUILoading ().RefreshXianLuPanel ();
		}
        DortaviaLuaIO.gameFullBehaviourReport(ElviLix.GameCustomBehaviourEventContants.behEvt_enterGame, "Loading4.try_downNewRes", string.Empty, string.Empty);
		downloadErrorPopId = -1;
		__downNewRes_total = 1;
		this._downNewRes("");
		return true;
	}
	
	/// <summary>
	/// Disk-full popup; its only button quits the game.
	/// </summary>
	private void showErrorCon1233()
	{
		if (diskFullPopId >= 0) {
			return;
		}
        DortaviaLuaIO.gameFullBehaviourReport(ElviLix.GameCustomBehaviourEventContants.behEvt_enterGame, "Loading4.showErrorCon1233", string.Empty, string.Empty);
		DortaviaConfirmWinData data = new DortaviaConfirmWinData();
		data.okBtnClickCall = loading.ld1.quitGame;
		data.info = DortaviaLang.s9;
		data.okBtn_label = DortaviaLang.s3;
		data.btnType = 1;
		this.openConfirm(data);
		this.diskFullPopId = data.popId;
	}

	/// <summary>
	/// data5 is divided by 1024 as an integer before reporting, so 1,536,000 is reported as 1500.
	/// </summary>
	void qonDownloadComplete(DortaviaEvent evt)
	{
		string strDownURL = currdownloadCacheURL;
		string strChangeUrl = currdownloadCacheURL;
		long nFileSize = (long)evt.data5;
		ElviLix.CollectionManager.OnPatchDownloadFinish(strDownURL, nFileSize / 1024, strChangeUrl);
	}
	
	/// <summary>
	/// A downloaded file of fewer than 5 bytes counts as failed: the retry popup opens and
	/// loadEndBool stays false. Otherwise it ends the same way as endCheck2: it writes the version
	/// cache, parses the package path and loads patches.
	/// </summary>
	private void qonAllComplete(DortaviaEvent evt)
	{
        DortaviaLuaIO.gameFullBehaviourReport(ElviLix.GameCustomBehaviourEventContants.behEvt_enterGame, "Loading4.qonAllComplete", string.Empty, string.Empty);
		long fileSize = DortaviaIO.getFileSize (Services.clientUpdatePackURL);
		if(fileSize < 5)//下载到本地的文件不正常
		{
            showErrorCon3("file down size not correct");
			return;
		}
		loadEndBool = true;
		if (downloadErrorPopId > -1) {
			DortaviaPopupwinManager.Instance().closePopwinByPopId(downloadErrorPopId);
			downloadErrorPopId = -1;
		}
        SDKEventManager.AppflyerTrackSelfDefine ("update_exp_end");
        GameReport.gameReportDataByDefault("84", "");
		DortaviaLuaIO.gameStartReport (ElviLix.StartupContants.expPkg_load_complete);
		OnPatchInstallSuccess ();
		DortaviaCore.clientVersion.writeToCacheAfterUpdate4 ();
		UpdateVerControl.parserPath (getLocalPath(), true, false);
		loading.ld1.loadPatches (true);
	}
	
	private System.IO.FileStream m_CurrentStream;
	/// <summary>
	/// A missing file goes straight to a download. The hash runs when flag_102 is open or
	/// exp_crc_checked is 0. In any other case the file counts as verified, and endCheck2 runs
	/// after a 0.1 s timeout.
	/// </summary>
	private void start_checkCrc()
	{
        DortaviaLuaIO.gameFullBehaviourReport(ElviLix.GameCustomBehaviourEventContants.behEvt_enterGame, "Loading4.start_checkCrc", string.Empty, string.Empty);
		if (! File.Exists ( getLocalPath() ) ) {
			endCheck1();
			return;
		}
		if (!loadEndBool) {
			loading.setBarValue (0.1f, false);
		}
		loading.setLabelText (DortaviaLang.s204, true, "");

		if (DortaviaCore.httpVersion.isOpen(U3dObjectEnum.flag_102) || DortaviaCore.clientVersion.exp_crc_checked == 0) {
			currdownloadName = "exp.pkg";
			task = new Task(CheckCrc(getLocalPath()),true);
		} else {
			GameReport.gameReportDataByDefault("86", "");
			DortaviaLuaIO.gameStartReport(ElviLix.StartupContants.expPkg_crc_suc);
			setTimeout(later_endCheck2, 0.1f, "Loading4");
		}
	}

	private void later_endCheck2(params object[] args)
	{
		endCheck2 ();
	}

    string getLocalPath()
    {
		return DortaviaServices.cacheFold + "/exp/"+DortaviaCore.packclientVersion.APPVERSION+"/exp.pkg";
    }
	private string crcInMease;
	private DortaviaEvent crcPropressEvt;
	/// <summary>
	/// Hashes the file in 5 MiB chunks with incremental MD5 and yields a frame after every fifth
	/// chunk. Progress is rounded to two places; for a 12 MiB file the chunks report 0.42, 0.83 and
	/// 1.0.
	/// </summary>
	IEnumerator CheckCrc(string patch)
	{
		DortaviaDebug.Log ("XCurlDownloade CheckCrc start");
		// If the file is gone, the coroutine ends without calling endCheck1 or endCheck2.
		if (!File.Exists (patch)) {
			yield break;
		}
		int bufferSize = 1024 * 1024 * 5;
		byte[] buffer = new byte[bufferSize];
		Stream inputStream = File.Open(patch, FileMode.Open, FileAccess.Read, FileShare.Read);
		HashAlgorithm hashAlgorithm = new MD5CryptoServiceProvider();
		int readLength = 0;
		byte[] output = new byte[bufferSize];
		int n = 0;
		long readLen = 0;
		while((readLength = inputStream.Read(buffer, 0, buffer.Length)) > 0)
		{
			hashAlgorithm.TransformBlock(buffer, 0, readLength, output,0);
			readLen += readLength;
			if(crcPropressEvt == null)
			{
				crcPropressEvt = new DortaviaEvent(DortaviaEventEnum.onCheckCrcProgressEvent, null, null);
			}
			const int precision = 2; // 0.01
			double progress = Math.Round(Convert.ToDouble(readLen) / Convert.ToDouble(inputStream.Length), precision);
			crcPropressEvt.data2 = (int)(progress * 100) + "%";
			crcPropressEvt.data3 =  Convert.ToSingle(progress);
			qonCrcLoaderProgress(crcPropressEvt);
			++n;
			if(n % 5 == 0)
			{
				yield return null;	// Let main thread do things
			}		
		}
		// A zero-length final block completes the hash. BitConverter gives dash-separated hex, and
		// removing the dashes leaves 32 uppercase characters. The comparison with pkgCrc is
		// case-sensitive.
		hashAlgorithm.TransformFinalBlock(buffer, 0, 0);
		string md5 = System.BitConverter.ToString(hashAlgorithm.Hash);
		hashAlgorithm.Clear();
		inputStream.Close();
		md5 = md5.Replace("-", "");
		DortaviaDebug.Log ("XCurlDownloade CheckCrc end");

		crcInMease = md5;
	 	// On a mismatch the file is deleted and a new download starts through endCheck1.
	 	if (crcInMease != DortaviaCore.packclientVersion.pkgCrc) {
            GameReport.gameReportDataByDefault("85", "");
			DortaviaLuaIO.gameStartReport(ElviLix.StartupContants.expPkg_crc_error);
			trace ("5>>loading4>>", patch, crcInMease, DortaviaCore.packclientVersion.pkgCrc);
			DortaviaIO.DeleteFile(patch);
			endCheck1();
		} else {
            GameReport.gameReportDataByDefault("86", "");
			DortaviaLuaIO.gameStartReport(ElviLix.StartupContants.expPkg_crc_suc);
			endCheck2 ();
		}
	}

	/// <summary>
	/// Stops the CRC task, if there is one, and then starts the download path.
	/// </summary>
	private void endCheck1()
	{
        DortaviaLuaIO.gameFullBehaviourReport(ElviLix.GameCustomBehaviourEventContants.behEvt_enterGame, "Loading4.endCheck1", string.Empty, string.Empty);
		if (task != null){
			task.Stop ();
		}
		task = null;
		downNewRes();
	}
	
	/// <summary>
	/// Marks loading as finished before stopping the task, so retries triggered later return at
	/// once.
	/// </summary>
	private void endCheck2()
	{
		loadEndBool = true;
		if (task != null){
			task.Stop ();
		}
		task = null;
        DortaviaLuaIO.gameFullBehaviourReport(ElviLix.GameCustomBehaviourEventContants.behEvt_enterGame, "Loading4.endCheck2", string.Empty, string.Empty);
		DortaviaCore.clientVersion.writeToCacheAfterUpdate4 ();
		UpdateVerControl.parserPath (getLocalPath (), true, false);
		loading.ld1.loadPatches (true);
	}

	private void OnPatchInstallSuccess() {
		ElviLix.CollectionManager.OnPatchInstallSuccess ();
	}

	/// <summary>
	/// Wrapper for the running CheckCrc coroutine; it is null when no check is active.
	/// </summary>
	private Task task;
	/// <summary>
	/// Public entry for a line switch. It restarts the download only after a loader has been
	/// created and while the switch button is visible; _downNewRes turns that button on.
	/// </summary>
	public void changeDomain ()
	{
        DortaviaLuaIO.gameFullBehaviourReport(ElviLix.GameCustomBehaviourEventContants.behEvt_enterGame, "Loading4.changeDomain", string.Empty, string.Empty);
		ElviLix.CollectionManager.OnPatchDownloadSwitchLine ();
		if (loaderPKG != null) {
			if(DortaviaUIRoot.Instance().getUILoading().m_btnXianLu.gameObject.activeSelf)
				_downNewRes (null);
		}
	}
}
