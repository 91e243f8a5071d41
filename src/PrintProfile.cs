/*
 * Gathers diagnostic text from C# managers and Lua modules. profile sends the short report from
 * getInfos to the Lua function DortaviaCStoLua.showProfiler, while gameInfo builds a longer dump
 * and hands it to DortaviaIO.writeLines. Each Lua module returns its log as one string with '@'
 * between entries. That string is split so each entry becomes its own line.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PrintProfile
{

	public PrintProfile()
	{
	}

	// 主程序 debug：ProfilerPanel . profile() ；  渲染层面板一起输出
	public static void profile(){
		DortaviaCallLuaTool.callLua("DortaviaCStoLua.showProfiler",getInfos());
		// 引用
		objects();
	}

	
	private static void objects()
	{

	}
	
	private static void memberCache()
	{

	}

	
	private static void luafunc()
	{

	}

	private static void luabase()
	{

	}
	
	private static string getInfos(){

		List<string> print_str = new List<string>();
		print_str.Add("DortaviaMonoBehCache:" + DortaviaMonoBehCache.monos.Count);

		print_str.Add("----- LuaScriptMgr --- ");
		print_str.Add("----- LuaDataProxy ----- ");
        string res1 = DortaviaCallLuaTool.callLuaReStr("LuaDataProxy.log");
		// A Lua result containing no '@' becomes a single line.
		print_str.AddRange(res1.Split('@'));

    	print_str.Add("------ DortaviaBehaviourManagerLua ------ ");
        res1 = DortaviaCallLuaTool.callLuaReStr("DortaviaBehaviourManagerLua.Log");
		print_str.AddRange(res1.Split('@'));

		return string.Join("\n",print_str.ToArray());
	}

	/**
	 *	记录 内存数据 CPU数据 + 脚本缓存，资源缓存。 保存在手机中，供后期分析 
	 */
	public static void gameInfo(){
		
		string res = string.Empty;
		
		List<string> print_str = new List<string>();
		
		// The dump starts with a timestamp, taken from server time when serverTime is set.
		print_str.Add(DortaviaTimeUtils.getNowFormat());
		
		// ProfilerPanel.profile is dereferenced without a check, so it must exist before gameInfo
		// runs.
		print_str.AddRange(ProfilerPanel.profile.getGUIStr());
		
		print_str.Add("DortaviaMonoBehCache:" + DortaviaMonoBehCache.monos.Count);

		print_str.Add("----------------- LuaScriptMgr -------------- ");		
		
		print_str.Add("----------------- ResManager -------------- ");
		print_str.AddRange(ResManager.log());

		print_str.Add("----------------- BundleGroupLoaderTask -------------- ");
		print_str.AddRange(BundleGroupLoaderTask.logs());

        print_str.Add("----------------- cache -------------- ");
        res = DortaviaCallLuaTool.callLuaReStr("DortaviaCacheLua.logs");
        print_str.AddRange(res.Split('@'));
		
		print_str.Add("----------------- theme -------------- ");
		print_str.AddRange(UGUIstatistics.logs());
		
		print_str.Add("----------------- Time -------------- ");
		print_str.AddRange(TimeManager.Instance().logs());
		
		print_str.Add("----------------- Time in lua -------------- ");
		res = DortaviaCallLuaTool.callLuaReStr("FrameManager.logs");
		print_str.AddRange(res.Split('@'));


		print_str.Add("----------------- FrameManager in lua -------------- ");
		res = DortaviaCallLuaTool.callLuaReStr("FrameManager.logsf");
		print_str.AddRange(res.Split('@'));

		print_str.Add("----------------- event -------------- ");
		print_str.AddRange(DortaviaCore.game.eventDis.logs());
		
		print_str.Add("----------------- event in lua-------------- ");
		res = DortaviaCallLuaTool.callLuaReStr("DortaviaCoreConfig.logs");
		print_str.AddRange(res.Split('@'));

		print_str.Add("----------------- camera -------------- ");
		print_str.AddRange(DortaviaCamera.logCache());
		
		print_str.Add("----------------- LuaDataProxy -------------- ");
		res = DortaviaCallLuaTool.callLuaReStr("LuaDataProxy.log");
		print_str.AddRange(res.Split('@'));
		
		print_str.Add("----------------- DortaviaBehaviourManagerLua -------------- ");
		res = DortaviaCallLuaTool.callLuaReStr("DortaviaBehaviourManagerLua.Log");
		print_str.AddRange(res.Split('@'));

		print_str.Add("----------------- DortaviaPopwinManagerLua -------------- ");
		res = DortaviaCallLuaTool.callLuaReStr("DortaviaPopwinManagerLua.Log");
		print_str.AddRange(res.Split('@'));

		print_str.Add("----------------- sound -------------- ");
		List<string> s_res = new List<string>();
		// GameObject.Find returns null when no active object named sound exists, and the loop
		// dereferences the result. Only direct children are listed, by name.
		GameObject sound = GameObject.Find("sound");
		for (int i = 0,l=sound.transform.childCount; i < l; i++)
		{
			s_res.Add(sound.transform.GetChild(i).name);
		}
		print_str.AddRange(s_res);
		
		DateTime now = DateTime.Now;
		string HHmmss = DortaviaTimeUtils.getFormat(now,"HH_mm_ss");
		// Outside the release platforms each dump gets a time-stamped file name. On Android,
		// iPhone and the Windows player one fixed name in persistentDataPath is used.
		string path = @"C:\\DSW\\u3dLog_"+HHmmss+".txt";
		if(ToolUtils.isRelease3())
		{
			path = Application.persistentDataPath + "/u3dLog.txt";
		}else if(Application.platform == RuntimePlatform.WindowsPlayer){
			path = Application.persistentDataPath + "/u3dLog.txt";
		}
		DortaviaIO.writeLines(print_str,path);

		// On the Windows player, the data folder is then passed to DortaviaIO.openFole.
		if(Application.platform == RuntimePlatform.WindowsPlayer){
			DortaviaIO.openFole(Application.persistentDataPath);
		}
	}

}
