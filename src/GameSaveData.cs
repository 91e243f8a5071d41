/*
 * Keeps the player's save record in static fields and DortaviaCore, loading and storing it through
 * SharedObject. parser1 reads the record, preferring getGameInfo and falling back to the keyed
 * store. It accepts an older '@'-separated format or JSON and marks the player as new when there
 * is no data, no timerNum1 or a different app version. save writes the JSON from getText to both
 * stores. Other keys live in cache_custom_dict and are merged into that JSON without replacing the
 * fixed keys.
 */
using System;
using System.Collections.Generic;
using ElviLix;
using UnityEngine;

public class GameSaveData
{
	//作为显示分享ID
	public static string uid = string.Empty;
	
	//安装的版本，如果和上一次游戏的不一致，看为新用户
	public static string app = string.Empty;
	
	//是否为第一次的保存数据
	public static bool firstSaveDataBool = false;

	public static string omCode = string.Empty;

	//储存的key
	public static string gameInfo_key = "gameInfo2";
	/// <summary>
	/// The pair gameInfo_key2, gameInfo_key is the key used with SharedObject.getValue and
	/// setValue.
	/// </summary>
	public static string gameInfo_key2 = "apcgGameInfo";

	public static JsonObject cache_json = new JsonObject();
	/// <summary>
	/// Holds every other key: values read from the saved JSON and values set through
	/// sharedObject_put.
	/// </summary>
	private static Dictionary<string,string> cache_custom_dict = new Dictionary<string,string>();

	private	static string GetAppVersion() {
		return DortaviaVer.reportVersion;
	}

	//解析
	public static void parser1 ()
	{				
		Debug.Log("1");
		string s = SharedObject.getGameInfo ();
		Debug.Log("2");

		string appVersion = GetAppVersion();

		//new version get data
		if(string.IsNullOrEmpty(s)){
			s = SharedObject.getValue(gameInfo_key2,gameInfo_key);
		}

		Debug.Log("3 >> " + s);
		
		cache_json.clear ();
		Debug.Log("4");
		
		// No stored data at all marks a new player; page report "101" is sent only when
		// DortaviaLuaIO.isFirstInstall is false.
		if (string.IsNullOrEmpty (s)) {
			Debug.Log("5");
			if(!DortaviaLuaIO.isFirstInstall){
				ElviLix.CollectionManager.PageCollection.Report ("101", string.Empty);
			}
			Debug.Log("6");

			DortaviaCore.haveRoled = false;
			DortaviaCore.haveRoled2 = false;
			firstSaveDataBool = true;
		} else {
			Debug.Log("7");
			DortaviaDebug.Log ("GameSaveData.parser1", s);
			//旧版本
			string roles = string.Empty;
			// In the older format fields are uid@roles@app@time1@time2@reportId1@reportId2. For
			// example, "abc@1#0" gives uid "abc", haveRoled true and haveRoled2 false, and with
			// only two parts no version check takes place.
			if (s.IndexOf ('@') != -1) {
				Debug.Log("8");
				DortaviaDebug.Log ("GameSaveData.parser1");
				string[] parts = s.Split ('@');
				uid = parts [0];
				if (parts.Length >= 2)
					roles = parts [1];
				
				// roles is either one flag that sets both role values, or two flags separated by
				// '#'.
				if (roles.IndexOf("#") == -1) {
					if (roles == "1") {
						DortaviaCore.haveRoled = true;
						DortaviaCore.haveRoled2 = true;
					} else {
						DortaviaCore.haveRoled = false;
						DortaviaCore.haveRoled2 = false;
					}
				} else {
					string[] roleFlags = roles.Split('#');
					if(roleFlags[0] == "1"){
						DortaviaCore.haveRoled = true;
					}else{
						DortaviaCore.haveRoled = false;
					}
					if(roleFlags[1] == "1"){
						DortaviaCore.haveRoled2 = true;
					}else{
						DortaviaCore.haveRoled2 = false;
					}
				}

				if(parts.Length >= 4){
					DortaviaCore.timerNum1 = parts[3];
				}
				
				if(parts.Length >= 5){
					DortaviaCore.timerNum2 = parts[4];
				}

				if(parts.Length >= 6){
					DortaviaCore.reportId1 = int.Parse(parts[5]);
				}

				if(parts.Length >= 7){
					DortaviaCore.reportId2 = int.Parse(parts[6]);
				}

				if (string.IsNullOrEmpty(DortaviaCore.timerNum1)) {
					firstSaveDataBool = true;
				}

				if(parts.Length >= 3 && parts[2] != appVersion ){
					firstSaveDataBool = true;
					clear();
				}

				// An older-format record is always rewritten as JSON, whatever the checks above
				// decided.
				save ();
			} else {
				Debug.Log("9");
				
				//新版本
				try {
					cache_json = new JsonObject (s);
				} catch(Exception) {
					DortaviaDebug.Log ("GameSaveData.parser3");
					firstSaveDataBool = true;
					clear();
					return;
				}				

				Debug.Log("10");
				DortaviaDebug.Log ("GameSaveData.parser2");

				if (cache_json.keyExist("uid")) {
					if(cache_json["uid"] != null)
						uid = cache_json["uid"].ToString ();
				}
				
				if (cache_json.keyExist("haveRoled")) {
					if(cache_json["haveRoled"] != null)
						DortaviaCore.haveRoled = cache_json["haveRoled"].ToString () == "1" ? true : false;
				}

				if (cache_json.keyExist("haveRoled2")) {
					if(cache_json["haveRoled2"] != null)
						DortaviaCore.haveRoled2 = cache_json["haveRoled2"].ToString () == "1" ? true : false;
				}

				if (cache_json.keyExist("report_time1")) {
					if (cache_json["report_time1"] != null)
						DortaviaCore.timerNum1 = cache_json["report_time1"].ToString ();
				}
				if (cache_json.keyExist("report_time2")) {
					if (cache_json["report_time2"] != null)
						DortaviaCore.timerNum2 = cache_json["report_time2"].ToString ();
				}
				if (cache_json.keyExist("reportId1")) {
					if (cache_json["reportId1"] != null)
						DortaviaCore.reportId1 = int.Parse (cache_json["reportId1"].ToString ());
				}
				if (cache_json.keyExist("reportId2")) {
					if (cache_json["reportId2"] != null)
						DortaviaCore.reportId2 = int.Parse (cache_json["reportId2"].ToString ());
				}

				if (cache_json.keyExist("app")) {
					if (cache_json["app"] != null)
						app = cache_json["app"].ToString ();
				}

				Debug.Log("11");

				// The fixed keys are copied into cache_custom_dict as well, but getText writes the
				// live fixed values first and skips custom entries that already exist.
				foreach (KeyValuePair<string,object> kv in cache_json.m_dict) {
					if(kv.Value != null)
						cache_custom_dict.Add(kv.Key,kv.Value.ToString ());
				}

				Debug.Log("12");
				
				if (string.IsNullOrEmpty (DortaviaCore.timerNum1)) {
					firstSaveDataBool = true;
				}

				// Example: saved app "1.0" with reportVersion "1.1" resets the record. A record
				// without "app" is compared with the current static value, which starts out empty.
				if(app != appVersion){
					firstSaveDataBool = true;
					clear();
				}
			}

			// When the data came only from getGameInfo, this copies it into the keyed store as
			// well.
			if(string.IsNullOrEmpty(SharedObject.getValue(gameInfo_key2,gameInfo_key))){
				save();
			}
		}
	}

	public static string getText ()
	{
		// cache_json is cleared and rebuilt from the current values on every call, so what it held
		// from parsing is replaced here.
		cache_json.clear ();

		cache_json ["uid"] = uid;
		cache_json ["haveRoled"] = DortaviaCore.haveRoled ? "1" : "0";
		cache_json ["haveRoled2"] = DortaviaCore.haveRoled2 ? "1" : "0";
		cache_json ["app"] = GetAppVersion();
		// Null timers are stored as empty strings, and report ids are stored as numbers.
		cache_json ["report_time1"] = (DortaviaCore.timerNum1 != null ? DortaviaCore.timerNum1 : "");
		cache_json ["report_time2"] = (DortaviaCore.timerNum2 != null ? DortaviaCore.timerNum2 : "");
		cache_json ["reportId1"] = DortaviaCore.reportId1;
		cache_json ["reportId2"] = DortaviaCore.reportId2;

		foreach (KeyValuePair<string,string> kv in cache_custom_dict) {
			if(!cache_json.keyExist(kv.Key)){
				cache_json[kv.Key] = kv.Value;
			}
		}

		return cache_json.Serialize ();
	}
	
	public static void save ()
	{
		// Both stores receive the same text, so either read path in parser1 finds it.
		string s = getText ();
		
		SharedObject.setGameInfo (s);
		SharedObject.setValue(gameInfo_key2,gameInfo_key,s);
		
		DortaviaDebug.Log ("GameSaveData save");
	}
	
	public static void save2 (string _uid, bool haveRoled, bool haveRoled2)
	{
		uid = _uid;
		DortaviaCore.haveRoled = haveRoled;
		DortaviaCore.haveRoled2 = haveRoled2;
		save ();
	}
	
	public static void save3 (string t, string v)
	{
		// Only "1" and "2" select a timer; any other t changes nothing and saves nothing.
		if (t == "1") {
			DortaviaCore.timerNum1 = v;
			save();
		} else if (t == "2") {
			DortaviaCore.timerNum2 = v;
			save();
		}
	}
	
	public static void clear ()
	{
		// app is not reset here, but getText always writes the current app version.
		uid = string.Empty;
		DortaviaCore.timerNum1 = string.Empty;
		DortaviaCore.timerNum2 = string.Empty;
		DortaviaCore.haveRoled = false;
		DortaviaCore.haveRoled2 = false;

		DortaviaCore.reportId1 = 0;
		DortaviaCore.reportId2 = 0;

		save ();
	}
	
	/**
     *兼容旧版本获得存储的key *
     */
	public static string getKey(){
		return SharedObject.ios_key;
	}
	
	public static void setKey(string s){
		SharedObject.ios_key = s;
	}	

	public static void sharedObject_put(string k,string v){
		// Nothing is written to storage here; the value is saved with the next save call.
		if(cache_custom_dict.ContainsKey(k)){
			cache_custom_dict[k] = v;
		}else{
			cache_custom_dict.Add(k,v);
		}
	}

	public static string sharedObject_get(string k){
		// cache_json is checked first, so until getText rebuilds it, a key found there returns
		// that copy rather than a newer value set through sharedObject_put.
		if(cache_json.keyExist(k)){
			return cache_json[k].ToString();
		}else{
			if(cache_custom_dict.ContainsKey(k)){
				return cache_custom_dict[k];
			}
		}
		return string.Empty;
	}

	public static void sharedObject_rem(string k){
		// The key leaves only cache_custom_dict; sharedObject_get still finds it in cache_json
		// until the next rebuild.
		if(cache_custom_dict.ContainsKey(k)){
			cache_custom_dict.Remove(k);
		}
	}

	public static void clear_cache_custom_dict(){
		cache_custom_dict.Clear();
	}
}
