/*
 * Exercises the game's utility layer against the test engine: time formatting, string joining, the
 * language table, device info, the SDK proxy, touch, the cross-thread request queue, loaders,
 * singletons, save data, file IO and logging. Most tests first call Engine.Fresh or Engine.Start,
 * which the file test shows returns a scratch root directory, and advance Unity with
 * PlayerLoop.Frame so Awake, Start or Update code runs. Tests that change statics such as
 * Application.platform, touchEnabled or poolDispatchers set them back before returning, because
 * later tests read the same statics.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ElviLix;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit does not run tests in one collection in parallel, which these tests need because they
/// share the engine's static state.
/// </summary>
[Collection ("Engine")]
public class UtilTests
{
	[Fact]
	public void TimeFormatsCountdownsUnixSecondsAndSameDay ()
	{
		// 3725 seconds is 3600 + 120 + 5, giving one hour, two minutes and five seconds.
		Assert.Equal ("01:02:05", DortaviaTimeUtils.timerToString (3725));
		Assert.Equal ("00:01:05", DortaviaTimeUtils.timerToString (65));
		// 90061 is 86400 + 3600 + 60 + 1, so the four fields read as days, hours, minutes and
		// seconds.
		Assert.Equal ("01:01:01:01", DortaviaTimeUtils.timerToString2 (90061));
		Assert.Equal ("2014/06/05 00:00:00", DortaviaTimeUtils.getTimeFormat ("2014", "6", "5"));
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds ();
		Assert.InRange (long.Parse (DortaviaTimeUtils.xDateSeconds ()), now - 2, now + 2);
		Assert.InRange (DortaviaTimeUtils.getNowSecond4 (), 6.3e10, 6.6e10);
		DateTime day = new DateTime (2020, 3, 4, 1, 0, 0);
		// 01:00 plus 22 hours is 23:00 on the same date, while plus 23 hours is midnight of the
		// next date.
		Assert.True (DortaviaTimeUtils.checkSameDay (day.Ticks, day.AddHours (22).Ticks));
		Assert.False (DortaviaTimeUtils.checkSameDay (day.Ticks, day.AddHours (23).Ticks));
	}

	[Fact]
	public void StringConcatJoinsSkipsEmptiesAndCaches ()
	{
		Assert.Equal ("abc", StringConcat.concat1 ("a", "b", "c"));
		Assert.Equal ("abc", StringConcat.concat2 ("a", "b", "c"));
		Assert.Equal ("a b", StringConcat.concat3 (new[] { " a", "", " b " }));
		Assert.Equal ("ab", StringConcat.concat5 ("a", "", "b"));
		string first = StringConcat.concat6 ("k", "", "v");
		Assert.Equal ("kv", first);
		// Asserts the identical instance, so concat6 must return a cached string for equal joined
		// text even when an empty part was passed.
		Assert.Same (first, StringConcat.concat6 ("k", "v"));
		Assert.Equal ("abc", StringConcat.ToLower ("ABC"));
	}

	[Fact]
	public void LanguageTableFillsFromShippedAsset ()
	{
		Engine.Fresh ();
		DortaviaLang.Init ();
		Assert.Equal ("Retry", DortaviaLang.s2);
		Assert.Equal ("OK", DortaviaLang.s200);
		Assert.Equal ("Time left: ", DortaviaLang.s703);
		Assert.Equal ("The game data is damaged.\nPlease reinstall the game.", DortaviaLang.s9);
		Assert.Equal ("nokey", Strings.Instance.Get ("nokey"));
	}

	[Fact]
	public void DeviceInfoComesFromAndroidHelperOnlyOnAndroid ()
	{
		Engine.Fresh ();
		new GameObject ("env").AddComponent<SystemEnv> ();
		PlayerLoop.Frame ();
		// Off Android, model and network type fall back to an empty string and -1.
		Assert.Equal ("", SystemEnv.model ());
		Assert.Equal (-1, SystemEnv.getNetWorkType ());
		Assert.Contains ("screen:w=1280,h=720", SystemEnv.getSystemInfo ());
		// A fresh SystemEnv is added after switching platform so its values are read again under
		// Android.
		Application.platform = RuntimePlatform.Android;
		new GameObject ("env").AddComponent<SystemEnv> ();
		PlayerLoop.Frame ();
		Assert.Equal (SystemInfo.deviceModel, SystemEnv.model ());
		Assert.Equal ("02:00:00:00:00:00", SystemEnv.getMacAddress ());
		Assert.Equal (SystemEnv.NETWORKTYPE_WIFI, SystemEnv.getNetWorkType ());
	}

	[Fact]
	public void SdkFallsBackToSimpleSdkAndBuildsResults ()
	{
		Engine.Fresh ();
		SDKProxyManager.Initialize ();
		Assert.NotNull (SDKProxyManager.go);
		Assert.Equal ("", SDKProxyManager.Get ("uid"));
		SDKProxyManager.Set ("k", "v");
		JsonObject msg = new JsonObject ();
		msg ["eventName"] = ProxyEvent.SDK_PAY;
		SDKProxyManager.Send (msg);
		// ResultSuccess writes code "100" into eventData, which IsSuccess accepts; the next assert
		// shows the exact JSON it builds on msg.
		Assert.True (ProxyEvent.IsSuccess (ProxyEvent.ResultSuccess (msg, "ok", "{\"n\":5}")));
		Assert.Equal ("{\"eventName\":\"doPay\",\"eventData\":{\"code\":\"100\",\"msg\":\"ok\",\"obj\":{\"n\":5}}}", msg.Serialize ());
		Assert.False (ProxyEvent.IsSuccess (ProxyEvent.ResultFailed (msg, "no")));
		SDKProxyManager.Deinitialize ();
		// Initializing again right after Deinitialize, and then running a frame, must leave a live
		// SDK object; Unity's != null is false for a destroyed object.
		SDKProxyManager.Initialize ();
		Assert.Equal ("", SDKProxyManager.Get ("uid"));
		PlayerLoop.Frame ();
		Assert.True (SDKProxyManager.go != null);
		SDKProxyManager.Deinitialize ();
		PlayerLoop.Frame ();
	}

	[Fact]
	public void SecondFingerLandingRestartsTheFirstFingersMove ()
	{
		Engine.Start ();
		List<DortaviaEvent> got = Engine.Listen (DortaviaEventEnum.twoTouchMoveEvent);
		DortaviaGame.touchEnabled = true;
		// Frame 1 begins finger one at the origin, and frame 2 moves it to (30,0) while finger two
		// lands.
		Input.touches.Add (new Touch { position = new Vector2 (0, 0), phase = TouchPhase.Began });
		PlayerLoop.Frame ();
		Input.touches [0] = new Touch { position = new Vector2 (30, 0), phase = TouchPhase.Moved };
		Input.touches.Add (new Touch { position = new Vector2 (50, 50), phase = TouchPhase.Began });
		PlayerLoop.Frame ();
		Input.touches [0] = new Touch { position = new Vector2 (35, 0), phase = TouchPhase.Moved };
		Input.touches [1] = new Touch { position = new Vector2 (50, 50), phase = TouchPhase.Stationary };
		PlayerLoop.Frame ();
		// The first event's delta is zero because the second finger's landing restarts the move;
		// the next frame's move from 30 to 35 then gives (5,0) rather than a delta measured from
		// the origin.
		Assert.Equal (Vector2.zero, (Vector2)got [0].data3);
		Assert.Equal (new Vector2 (5, 0), (Vector2)got [1].data3);
		DortaviaGame.touchEnabled = false;
	}

	class Target : IRequestMessage
	{
	}

	[Theory]
	[InlineData (true)]
	[InlineData (false)]
	public void WorkerPushRunsCallbackOnMainThreadUpdate (bool locking)
	{
		bool old = DortaviaCore.RequestMessageQueueBool;
		DortaviaCore.RequestMessageQueueBool = locking;
		RequestMessageQueue queue = new RequestMessageQueue (new DortaviaDyMonoBehaviour ());
		List<string> got = new List<string> ();
		int mainThread = Thread.CurrentThread.ManagedThreadId;
		// Records each message's object together with whether the callback ran on the test thread.
		queue.queueFun = (f, o) => got.Add (o + "@" + (Thread.CurrentThread.ManagedThreadId == mainThread));
		Thread worker = new Thread (() => {
			queue.push (new RequestMessage (new Target (), "a"));
			queue.push (new RequestMessage (new Target ()));
		});
		worker.Start ();
		// Both pushes finish on the worker before any Update, so the queue must carry them across
		// threads under both settings of RequestMessageQueueBool.
		worker.Join ();
		queue.Update ();
		// The first Update delivers only the first message; the second has arrived by the third
		// Update.
		Assert.Equal (new[] { "a@True" }, got);
		queue.Update ();
		queue.Update ();
		Assert.Equal (new[] { "a@True", "@True" }, got);
		DortaviaCore.RequestMessageQueueBool = old;
	}

	[Fact]
	public void AnimationCuesSendAppEventsOnlyInBattle ()
	{
		Engine.Start ();
		List<DortaviaEvent> got = Engine.Listen ("camInter");
		GameObject model = new GameObject ("model");
		model.AddComponent<DortaviaEventGameobject> ();
		DortaviaEventGameobject.battle_enabled = false;
		model.SendMessage ("camInter", "far");
		Assert.Empty (got);
		DortaviaEventGameobject.battle_enabled = true;
		model.SendMessage ("camInter", "far");
		DortaviaEventGameobject.battle_enabled = false;
		// Only the call made while battle_enabled was true may reach listeners.
		Assert.Equal ("far", Assert.Single (got).data);
	}

	[Fact]
	public void ConfigCacheFindsTextAssetsByName ()
	{
		ConfigCache cache = ScriptableObject.CreateInstance<ConfigCache> ();
		cache.setTextAsset ("a", new TextAsset ("<a/>") { name = "a" });
		cache.setTextAsset ("b", new TextAsset ("<b/>") { name = "b" });
		cache.parser ();
		Assert.Equal ("<b/>", cache.getTextAsset ("b").text);
		Assert.Null (cache.getTextAsset ("c"));
	}

	class Queued : DortaviaComponent
	{
		public static List<string> started = new List<string> ();

		public override void startLoadInQueue ()
		{
			started.Add (name);
		}

		public override void removeLoadInQueue ()
		{
			done ();
		}

		public void done ()
		{
			dispatchEvent (new DortaviaEvent (DortaviaEventEnum.onCompleteEvent) { target = this });
		}
	}

	[Fact]
	public void RenderLoaderGoesOnAfterRemovingTheRunningOrAnEarlierLoader ()
	{
		// Four loaders share group "g"; the started list must end as q0 to q3, once each and in
		// order.
		Engine.Fresh ();
		Queued.started.Clear ();
		DortaviaRenderLoader q = new DortaviaRenderLoader ();
		Queued[] c = new Queued[4];
		for (int i = 0; i < c.Length; i++) {
			c [i] = new GameObject ("q" + i).AddComponent<Queued> ();
			c [i].loadGroup = "g";
			q.add (c [i]);
		}
		q.start ();
		// Removing the running loader completes it and moves on to q1.
		q.remove (c [0]);
		c [1].done ();
		// c1 has already completed and q2 is running, so this removal must neither start another
		// loader nor skip q2; c2 finishing then starts q3.
		q.remove (c [1]);
		c [2].done ();
		Assert.Equal (new[] { "q0", "q1", "q2", "q3" }, Queued.started);
	}

	class Panel : Singleton<Panel>
	{
	}

	[Fact]
	public void SingletonFindsOneAndDropsDuplicates ()
	{
		Engine.Fresh ();
		Panel first = new GameObject ("p1").AddComponent<Panel> ();
		Panel second = new GameObject ("p2").AddComponent<Panel> ();
		PlayerLoop.Frame ();
		Assert.Same (first, Panel.Instance);
		// Unity's == reports a destroyed object as null, so the duplicate must be destroyed by the
		// frame.
		Assert.True (second == null);
	}

	[Fact]
	public void DispatcherPoolReusesOnlyWhenPoolDispatchersIsOn ()
	{
		EventDispatcher a = EventDispatcherCache.getEvt ();
		EventDispatcherCache.delEvt (a);
		// With pooling off, a returned dispatcher is not kept and the next request gets a new one.
		Assert.NotSame (a, EventDispatcherCache.getEvt ());
		DortaviaEvent.poolDispatchers = true;
		EventDispatcherCache.delEvt (a);
		Assert.Equal (1, EventDispatcherCache.getCount ());
		Assert.Same (a, EventDispatcherCache.getEvt ());
		DortaviaEvent.poolDispatchers = false;
	}

	/// <summary>
	/// Clears every static the save parser fills, then reloads PlayerPrefs, so parser1 sees only
	/// stored data.
	/// </summary>
	static void FreshLoad ()
	{
		GameSaveData.uid = "";
		GameSaveData.firstSaveDataBool = false;
		GameSaveData.clear_cache_custom_dict ();
		SharedObject.gameInfo_c = null;
		DortaviaCore.haveRoled = DortaviaCore.haveRoled2 = false;
		DortaviaCore.timerNum1 = DortaviaCore.timerNum2 = null;
		DortaviaCore.reportId1 = DortaviaCore.reportId2 = 0;
		PlayerPrefs.Reload ();
		GameSaveData.parser1 ();
	}

	[Fact]
	public void PlayerIdentityReadsBothFormsPersistsAndResetsOnNewVersion ()
	{
		Engine.Fresh ();
		DortaviaVer.reportVersion = "1.0.0";
		// Stores the @-separated form; the asserts after FreshLoad show which values the parser
		// takes from it.
		SharedObject.setValue (GameSaveData.gameInfo_key2, GameSaveData.gameInfo_key, "u7@1#0@1.0.0@100@200@3@4");
		FreshLoad ();
		Assert.Equal ("u7", GameSaveData.uid);
		Assert.True (DortaviaCore.haveRoled);
		Assert.False (DortaviaCore.haveRoled2);
		Assert.Equal ("200", DortaviaCore.timerNum2);
		Assert.Equal (4, DortaviaCore.reportId2);
		Assert.False (GameSaveData.firstSaveDataBool);
		GameSaveData.sharedObject_put ("nick", "bob");
		GameSaveData.sharedObject_put ("gone", "x");
		GameSaveData.save2 ("u8", true, true);
		GameSaveData.save3 ("1", "300");
		GameSaveData.sharedObject_rem ("gone");
		// save writes the identity set by save2 and save3 plus the custom keys, where "gone" has
		// been removed again.
		GameSaveData.save ();
		FreshLoad ();
		Assert.Equal ("u8", GameSaveData.uid);
		Assert.True (DortaviaCore.haveRoled2);
		Assert.Equal ("300", DortaviaCore.timerNum1);
		Assert.Equal (3, DortaviaCore.reportId1);
		Assert.Equal ("bob", GameSaveData.sharedObject_get ("nick"));
		Assert.Equal ("", GameSaveData.sharedObject_get ("gone"));
		// A stored version differing from reportVersion makes the load treat the data as a first
		// save, clear the identity and store JSON carrying the new app version.
		DortaviaVer.reportVersion = "2.0.0";
		FreshLoad ();
		DortaviaVer.reportVersion = "1.0.0";
		Assert.True (GameSaveData.firstSaveDataBool);
		Assert.Equal ("", GameSaveData.uid);
		Assert.False (DortaviaCore.haveRoled);
		Assert.Contains ("\"app\":\"2.0.0\"", SharedObject.getValue (GameSaveData.gameInfo_key2, GameSaveData.gameInfo_key));
		GameSaveData.clear_cache_custom_dict ();
	}

	[Fact]
	public void FilesAreWrittenReadListedCopiedAndDeleted ()
	{
		string root = Engine.Fresh ();
		string a = root + "/d/a.txt";
		DortaviaIO.CreateFile (a, "123456789");
		// The appending write shows each line gets a trailing newline: "123456789\n" is 10 bytes
		// and "more\n" is 5, giving 15.
		DortaviaIO.CreateFile (a, "more", true);
		Assert.True (DortaviaIO.exitFile (a));
		Assert.Equal ("123456789\nmore\n", DortaviaIO.LoadFile (a));
		Assert.Equal (15, DortaviaIO.getFileSize (a));
		DortaviaIO.CreateFileByByte (root + "/d/sub/b.bin", new byte[2048]);
		// 2048 bytes is reported as 2 kilobytes.
		Assert.Equal (2, DortaviaIO.getFileSizeByK (root + "/d/sub/b.bin"));
		Assert.Equal (2, DortaviaIO.getAllFile (root + "/d").Count);
		Assert.Single (DortaviaIO.getAllFile (root + "/d", ".txt"));
		Assert.Single (DortaviaIO.getAllDirectory (root + "/d"));
		DortaviaIO.CopyDirectory (root + "/d", root + "/e");
		Assert.True (DortaviaIO.exitFile (root + "/e/a.txt"));
		// CopyDirectory copies only the top-level files here; the subdirectory's file is not
		// copied.
		Assert.False (DortaviaIO.exitFile (root + "/e/sub/b.bin"));
		DortaviaIO.copyFile (root + "/d/sub/b.bin", root + "/f/b.bin");
		Assert.Equal (new byte[2048], DortaviaIO.readFileByte (root + "/f/b.bin"));
		System.IO.File.WriteAllText (root + "/c.txt", "123456789");
		// This is the standard CRC-32 check value for the text "123456789", written in lowercase
		// hex.
		Assert.Equal ("cbf43926", DortaviaIO.getFileCRC (root + "/c.txt"));
		Assert.True (DortaviaIO.DeleteFile (a));
		Assert.False (DortaviaIO.DeleteFile (a));
		DortaviaIO.DeleteDir (root + "/d");
		Assert.False (DortaviaIO.exitDir (root + "/d"));
	}

	[Fact]
	public void ShellScriptWritingMuchToItsErrorStreamEnds ()
	{
		string root = Engine.Fresh ();
		string sh = System.IO.Path.Combine (System.IO.Directory.CreateDirectory (root).FullName, "err.sh");
		// Writes 2000 lines of 65 bytes to stderr, about 130 KB; if runShell does not drain the
		// error stream, the child blocks on a full pipe and never exits.
		System.IO.File.WriteAllText (sh, "i=0\nwhile [ $i -lt 2000 ]; do echo 0123456789012345678901234567890123456789012345678901234567890123 >&2; i=$((i+1)); done\necho done\n");
		Application.platform = RuntimePlatform.OSXEditor;
		// A background thread with a 10-second Join lets a hang fail the test without keeping the
		// process alive.
		Thread run = new Thread (() => DortaviaIO.runShell (sh)) { IsBackground = true };
		run.Start ();
		bool ended = run.Join (10000);
		Application.platform = RuntimePlatform.WindowsPlayer;
		Assert.True (ended);
	}

	/// <summary>
	/// Polls up to 500 times at 5 ms, about 2.5 seconds, for text written by another thread, then
	/// returns the file whether or not it appeared; ReadAllText throws if the file was never
	/// created.
	/// </summary>
	static string WaitFor (string path, string text)
	{
		for (int i = 0; i < 500; i++) {
			if (System.IO.File.Exists (path) && System.IO.File.ReadAllText (path).Contains (text)) {
				break;
			}
			Thread.Sleep (5);
		}
		return System.IO.File.ReadAllText (path);
	}

	[Fact]
	public void LogCaptureWritesEngineLinesAndWarningsToCacheFiles ()
	{
		Engine.Fresh ();
		bool debug = DortaviaDebug.enabled;
		DortaviaDebug.enabled = false;
		// Clears the private static running flag by reflection so run starts again after earlier
		// tests.
		typeof(WriteLog).GetField ("running", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue (null, false);
		WriteLog.run ();
		WriteLog.registerLogCallback ();
		Debug.Log ("captured line");
		WriteLog.Log3 ("warn line");
		WriteLog.unRegisterLogCallback ();
		Debug.Log ("after line");
		DortaviaDebug.enabled = debug;
		string cache = DortaviaLuaUtil.getCachePath ();
		Assert.Contains ("warn line", WaitFor (cache + "/outWarning.txt", "warn line"));
		string log = WaitFor (cache + "/outLog.txt", "captured line");
		Assert.Contains ("captured line", log);
		// Lines logged after unRegisterLogCallback must not be captured.
		Assert.DoesNotContain ("after line", log);
	}

	[Fact]
	public void DebugDumpWritesManagersAndSoundChildren ()
	{
		Engine.Start ();
		Application.platform = RuntimePlatform.Android;
		// Adds a child under the sound object so the dump, whose last line lists that object's
		// children, ends with it.
		new GameObject ("bgm").transform.SetParent (GameObject.Find ("sound").transform, false);
		PrintProfile.gameInfo ();
		string dump = System.IO.File.ReadAllText (Application.persistentDataPath + "/u3dLog.txt");
		Assert.Contains ("----------------- Time -------------- ", dump);
		Assert.Contains ("fps:", dump);
		Assert.EndsWith ("bgm\n", dump);
	}
}
