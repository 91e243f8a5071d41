/*
 * Sends progress reports from phones to a report server. Each numeric id is recorded per install
 * state, and ids below the last recorded one are dropped. A timestamp shared by all reports in the
 * process is loaded or created, saved through GameSaveData and signed together with device data
 * from GameLoading.sdk. Nothing acts on the HTTP result.
 */
using System;
using UnityEngine;

public class GameReport
{
	/// <summary>
	/// Setting this false stops every report before any state is read or saved.
	/// </summary>
	public static bool toggle_1 = true;

	/// <summary>
	/// Returns the text before the first '/', so "Android OS 9 / API-28" gives "Android OS 9 " with
	/// its trailing space. A string without '/' comes back whole.
	/// </summary>
	public static string getoperatingSystem()
	{
		string osStr = SystemInfo.operatingSystem;
		if (osStr.IndexOf('/') != -1)
		{
			return osStr.Split('/')[0];
		}
		else {
			return osStr;
		}
	}

	public static void gameReportData(string id)
	{
		gameReportDataByDefault (id, string.Empty);
	}


	/// <summary>
	/// The editor, toggle, missing sdk and non-phone checks all return before any saved state
	/// changes.
	/// </summary>
	public static void gameReportDataByDefault(string id, string exp="")
	{
		if (ToolUtils.isEditor()||!toggle_1) {
			return ;
		}

		if (GameLoading.sdk == null) {
			DortaviaDebug.LogWarning ("sdk is null");
			return;
		}

		if (!ToolUtils.isPhone ()) {
			return;
		}

		bool needSave = false;

		// id must parse as an int, or int.Parse throws. With a stored 5, "3" is dropped, "5" is
		// sent again and "7" is stored and sent. Once the matching haveRoled flag is set, this
		// branch sends nothing more.
		if (DortaviaLuaIO.isFirstInstall) {
			if (int.Parse(id) < DortaviaCore.reportId1)
				return;
			if(DortaviaCore.haveRoled)
				return;
			DortaviaCore.reportId1 = int.Parse(id);
			needSave = true;
		} else {
			if (int.Parse(id) < DortaviaCore.reportId2)
				return;
			if(DortaviaCore.haveRoled2)
				return;
			DortaviaCore.reportId2 = int.Parse(id);
			needSave = true;
		}
		
		// timerNum lives for the whole process, so only the first report reads the stored timer
		// for the current install state. Later reports reuse it even if isFirstInstall changes.
		if (string.IsNullOrEmpty (timerNum)) {
			string timerStr =string.Empty;
			if (DortaviaLuaIO.isFirstInstall) {
				timerStr = DortaviaCore.timerNum1;
			} else {
				timerStr = DortaviaCore.timerNum2;
			}
			if ((string.IsNullOrEmpty(timerStr) == false )) {
				timerNum = timerStr;
			} 
		}	

		string md5Key = string.Empty;
		if (string.IsNullOrEmpty (timerNum)) {
			timerNum = DortaviaTimeUtils.xDateSeconds ();
			if (DortaviaLuaIO.isFirstInstall) {
				DortaviaCore.timerNum1 = timerNum;
				needSave = true;
			} else {
				DortaviaCore.timerNum2 = timerNum;
				needSave = true;
			}
		} 
		// Both branches above set needSave, so every report that passes the guards triggers a
		// save.
		if(needSave){
			GameSaveData.save ();
		}

		DortaviaHttp httpClient = new DortaviaHttp ();
		httpClient.AddField ("time", (timerNum).ToString ());
		httpClient.AddField ("productid", DortaviaVer.productid);
		httpClient.AddField ("mac", GameLoading.sdk.GetMac());
		httpClient.AddField ("pfcode", GameLoading.sdk.GetChannelCode());
		httpClient.AddField ("device", GameLoading.sdk.GetImei());
		httpClient.AddField ("model", GameLoading.sdk.GetModel());
		httpClient.AddField ("resolution", Screen.width +","+Screen.height);
		httpClient.AddField ("os", getoperatingSystem());
		httpClient.AddField ("number", string.Empty);
	
		// When isInter is above zero, exp follows a '#': with firstSaveDataBool true and exp "abc"
		// the field is "1#abc". Otherwise exp is not sent.
		if (DortaviaVer.isInter > 0) {
			if (GameSaveData.firstSaveDataBool) {
				httpClient.AddField ("first", "1#" + exp);
			} else {
				httpClient.AddField ("first", "0#" + exp);
			}
		} else {
			if (GameSaveData.firstSaveDataBool) {
				httpClient.AddField ("first","1");
			} else {
				httpClient.AddField ("first","0");
			}
		}
		httpClient.AddField ("state", (id).ToString ());
		httpClient.AddField ("updateTime", string.Empty);
		httpClient.AddField ("appversion", DortaviaVer.reportVersion);

		// The signature covers only the time, the product id and the MAC plus a fixed suffix,
		// hashed through DortaviaLuaUtil.md5.
		md5Key = timerNum + DortaviaVer.productid + GameLoading.sdk.GetMac() + "REPORT_SIGN_SALT";
		md5Key = DortaviaLuaUtil.md5 (md5Key);
		httpClient.AddField ("verifyKey", md5Key);

		// A non-empty domain_gam from httpVersion replaces the built-in report_url.
		string url = DortaviaVer.report_url;
		if (DortaviaCore.httpVersion != null && ! string.IsNullOrEmpty (DortaviaCore.httpVersion.domain_gam)) {
			url = DortaviaCore.httpVersion.domain_gam;
		}

		httpClient.post(url);
		httpClient.addEventListener (DortaviaEventEnum.onErrorEvent, onErrorEventFun);
		httpClient.addEventListener (DortaviaEventEnum.onCompleteEvent, onCompleteEventFun);

		DortaviaDebug.Log ("gameReportData post",id);

	}

	private static void onErrorEventFun(DortaviaEvent ob)
	{
	}
	private static void onCompleteEventFun(DortaviaEvent ob)
	{
	}

	/// <summary>
	/// Stays null until the first report gets past the guards.
	/// </summary>
	static string timerNum;
}
