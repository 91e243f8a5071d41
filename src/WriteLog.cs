using System.Collections.Generic;
using System;
using LuaInterface;
using UnityEngine;
using Debug=UnityEngine.Debug;
using SimpleJSON;

public class WriteLog{
	private static bool running=false;
	private static bool _registerLogCallback = false;
	public static List<string> cache_str =new List<string>();
	public static void run(){
		if(running){
			return ;
		}
		running=true;
		#if UNITY_EDITOR
		#else
		string outLogName=DortaviaLuaUtil.getCachePath()+"/outLog.txt";
		outLogName=StringUtils.remove2Line(outLogName);	//替换两个/
		DortaviaIO.DeleteFile(outLogName);
		DortaviaIO.CreateFile(outLogName,string.Empty,false,false);
		
		string warningLogName=DortaviaLuaUtil.getCachePath()+"/outWarning.txt";
		warningLogName=StringUtils.remove2Line(warningLogName);	//替换两个/
		DortaviaIO.DeleteFile(warningLogName);
		DortaviaIO.CreateFile(warningLogName,string.Empty,false,false);
		#endif
	}

	/**
	 * Start listening for log messages.
	 */
	public static void registerLogCallback(){
		if (_registerLogCallback)
			return;
		_registerLogCallback=true;
		if (ToolUtils.isEditor()||ToolUtils.isWinPlayer()||DortaviaCore.isTest2||DortaviaDebug.enabled) {	//测试和编辑器下
			DortaviaDebug.Log("--RegisterLogCallback--");
			if(addedLogCallback==null){
				addedLogCallback=new Application.LogCallback(HandleLog);
			}
			Application.logMessageReceived += addedLogCallback;
		}
	}
	private static Application.LogCallback addedLogCallback;
	private static Application.LogCallback removedLogCallback;
	/**
	 * Stop listening for log messages.
	 */
	public static void unRegisterLogCallback(){
		DortaviaDebug.Log("--unRegisterLogCallback--");
		if(removedLogCallback==null){

			removedLogCallback=new Application.LogCallback(HandleLog);
		}
		Application.logMessageReceived -= removedLogCallback;
		_registerLogCallback = false;
	}
	/**
	 * This funcion is called every time a new log message arrives.
	 * @param logString message string
	 * @param stackTrace the function in all this crazyness that made the mistake
	 * @param type what kind of error occured
	 */
	private static void HandleLog(string logString, string stackTrace, LogType type){
		if(!ToolUtils.isWinPlayer()&&!DortaviaDebug.enabled){
			unRegisterLogCallback();
			return ;
		}
		if(!string.IsNullOrEmpty(logString)){
			if(ToolUtils.isEditor()||ToolUtils.isWinPlayer())	//编辑器下显示，或winplayer
				Log2(logString);
		}
		if(!string.IsNullOrEmpty(stackTrace)){
			if(ToolUtils.isEditor()||ToolUtils.isWinPlayer())	//编辑器下显示，或winplayer
				Log2(stackTrace);
		}
		if(type.Equals(LogType.Error) || type.Equals(LogType.Exception)){//错误类型，写日志，
			updateServer(logString,stackTrace);
		}
	}
	static void writeCacheStr(){
		if(ThreadManager.Instance().writeLogThread!=null){
			for(int i=0;i<cache_str.Count;i++){
				ThreadManager.Instance().writeLogThread.pushLog(cache_str[i]);
			}
			cache_str.Clear();
		}
	}
	/*外网下不写入，本地写入*/
	public static void Log(string text) {
		if(!string.IsNullOrEmpty(text)) {
			
			if(!ToolUtils.isRelease()||ToolUtils.isPC())
			{
				string str=text;
				Debug.Log(str);
			}
			else if(!ToolUtils.isPC())
			{
				if(ThreadManager.Instance().writeLogThread!=null){
					writeCacheStr();
					ThreadManager.Instance().writeLogThread.pushLog(text);
				}else{
					cache_str.Add(text);
				}
			}
		}
		
	}
	public static void Log3(string t){	//2类日志需要写入服务器
		if(!string.IsNullOrEmpty(t)&&ThreadManager.Instance().writeLogThread2!=null)
		{
			ThreadManager.Instance().writeLogThread2.pushLog(t);
		}
	}
	public static void writeLog(string t){
		if(!string.IsNullOrEmpty(t)) {
			if(ThreadManager.Instance().writeLogThread!=null) {
				writeCacheStr();
				ThreadManager.Instance().writeLogThread.pushLog(t);
			}else{
				cache_str.Add(t);
			}
		}
	}
	
	private static void Log2(string text) {
		if(!string.IsNullOrEmpty(text)) {
			if(!ToolUtils.isPC())
			{
				if(ThreadManager.Instance().writeLogThread!=null){
					writeCacheStr();
					ThreadManager.Instance().writeLogThread.pushLog(text);
				}else{
					cache_str.Add(text);
				}
			}
		}
	}
	
	/*供游戏运行时手机端报错*/
	private static void updateServer(string logString,string stackTrace)
	{
		if(!DortaviaDebug.enabled)
		{
			return;
		}
		if(ToolUtils.isAndroid()||ToolUtils.isIphone()||(ToolUtils.isWinPlayer()))
		{
			DortaviaPopupwinManager.Instance().movePopwinFront();
			Log(stackTrace.ToString());
			Log("---------------------------");
			Log(logString.ToString());
			DortaviaPopupwinData data=new DortaviaPopupwinData();
			data.isTop=true;
			data.popSign=DortaviaVer.res_v+ "popwin/sh/gameErrorPopwin";
			data.popCls="GameErrorPopwin";
			data.data2=stackTrace;
			data.data=logString;
			DortaviaPopupwinManager.Instance().openPopupwin(data);
			if(GameMain.Instance()!=null&&GameMain.Instance().gameuiPanel!=null){
				GameMain.Instance().gameuiPanel.gameObject.SetActive(false);
			}
			if(GameMain.Instance()!=null){
				DortaviaEvent evt=new DortaviaEvent(DortaviaEventEnum.gameErrorEvent,null,null);
				evt.data=stackTrace;
				evt.data2=logString;
				GameMain.Instance().sendAppEvent(evt);
			}
		}
		Log2(stackTrace);
	}
}
