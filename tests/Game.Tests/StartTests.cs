/*
 * Tests the game's start-up and per-frame services by driving the engine's PlayerLoop one frame at
 * a time. Engine.Start creates the GameMain and makes it DortaviaCore.game, and each test then
 * checks one subsystem through it: quit handling, one- and two-finger touch events, pause and
 * focus events, app-event listeners and their removal, timers, frame listeners and coroutine
 * tasks, Android start-up, and the periodic pruning of empty event names. Events are collected
 * with Engine.Listen, and logs through Application.logMessageReceived. Touch input is fed by
 * editing Input.touches between frames.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Server;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit runs tests in the same collection one at a time, which these tests need because they share
/// static engine state such as DortaviaCore.game and the PlayerLoop.
/// </summary>
[Collection ("Engine")]
public class StartTests
{
	[Fact]
	public void StartRunsOnceAndQuitShutsDownOnce ()
	{
		GameMain game = Engine.Start ();
		Assert.Same (game, DortaviaCore.game);
		Assert.True (game.started);
		List<string> logs = new List<string> ();
		// Only the log text is kept, so the checks below compare exact messages.
		Application.LogCallback cb = (c, s, t) => logs.Add (c);
		Application.logMessageReceived += cb;
		// Adding a second GameMain replaces DortaviaCore.game, and the test expects it to log
		// "DortaviaGame inited" while the listener is attached.
		GameMain second = new GameObject ("second").AddComponent<GameMain> ();
		Assert.Same (second, DortaviaCore.game);
		Assert.Contains ("DortaviaGame inited", logs);
		// Quit is requested, a frame runs, and OnApplicationQuit is also called by hand; the
		// Single check below expects exactly one "---appQuit" log across all of these.
		Application.Quit ();
		PlayerLoop.Frame ();
		game.OnApplicationQuit ();
		Application.logMessageReceived -= cb;
		Assert.True (PlayerLoop.quitting);
		Assert.Single (logs.FindAll (l => l == "---appQuit"));
	}

	/// <summary>
	/// Builds a single-finger Touch with only position and phase set, which is all the input code
	/// here reads.
	/// </summary>
	static Touch T (float x, float y, TouchPhase phase)
	{
		return new Touch { position = new Vector2 (x, y), phase = phase };
	}

	[Fact]
	public void OneFingerSwipeSendsDirectionAndDeltaSinceLastSend ()
	{
		Engine.Start ();
		List<DortaviaEvent> got = Engine.Listen (DortaviaEventEnum.touchMoveEvent);
		DortaviaGame.touchEnabled = true;
		// Touch starts at (100,100); the move to (110,103) sends Right with delta (10,3).
		Input.touches.Add (T (100, 100, TouchPhase.Began));
		PlayerLoop.Frame ();
		Input.touches [0] = T (110, 103, TouchPhase.Moved);
		PlayerLoop.Frame ();
		// A 0.05 move sends nothing, so the last sent point stays (110,103).
		Input.touches [0] = T (110.05f, 103, TouchPhase.Moved);
		PlayerLoop.Frame ();
		// The delta is taken from the last sent point, not the previous frame: (107,113) minus
		// (110,103) gives (-3,10), which is sent as Top.
		Input.touches [0] = T (107, 113, TouchPhase.Moved);
		PlayerLoop.Frame ();
		// From (107,113) to (102,108) the delta is (-5,-5), and the test expects this tie to be
		// sent as Bottom.
		Input.touches [0] = T (102, 108, TouchPhase.Moved);
		PlayerLoop.Frame ();
		Assert.Equal (3, got.Count);
		Assert.Equal ((int)DortaviaInputManager.Dir.Right, got [0].data);
		Assert.Equal (new Vector2 (10, 3), (Vector2)got [0].data2);
		Assert.Equal ((int)DortaviaInputManager.Dir.Top, got [1].data);
		Assert.Equal ((int)DortaviaInputManager.Dir.Bottom, got [2].data);
		// With touchEnabled false, a further move must not add an event, so the count stays 3.
		DortaviaGame.touchEnabled = false;
		Input.touches [0] = T (0, 0, TouchPhase.Moved);
		PlayerLoop.Frame ();
		Assert.Equal (3, got.Count);
	}

	[Fact]
	public void TwoFingerMoveSendsEveryFrame ()
	{
		Engine.Start ();
		List<DortaviaEvent> got = Engine.Listen (DortaviaEventEnum.twoTouchMoveEvent);
		DortaviaGame.touchEnabled = true;
		Input.touches.Add (T (0, 0, TouchPhase.Began));
		Input.touches.Add (T (50, 50, TouchPhase.Began));
		PlayerLoop.Frame ();
		// Finger one moves from (0,0) to (-10,2) while finger two stays put; two events are
		// expected because a two-finger event is sent on each frame, including the first.
		Input.touches [0] = T (-10, 2, TouchPhase.Moved);
		Input.touches [1] = T (50, 50, TouchPhase.Stationary);
		PlayerLoop.Frame ();
		Assert.Equal (2, got.Count);
		DortaviaEvent e = got [1];
		// data is finger one's delta, data3 and data4 are the two current positions, and data2 is
		// the direction derived from the (-10,2) delta.
		Assert.Equal (new Vector2 (-10, 2), (Vector2)e.data);
		Assert.Equal ((int)DortaviaInputManager.Dir.Left, e.data2);
		Assert.Equal (new Vector2 (-10, 2), (Vector2)e.data3);
		Assert.Equal (new Vector2 (50, 50), (Vector2)e.data4);
		Assert.Equal (0, e.data5);
		Assert.Equal (Vector2.zero, (Vector2)e.data6);
	}

	[Fact]
	public void PauseAndFocusSendOneEventPerChange ()
	{
		Engine.Start ();
		List<DortaviaEvent> paused = Engine.Listen (DortaviaEventEnum.ApplicationPause);
		List<DortaviaEvent> resumed = Engine.Listen (DortaviaEventEnum.ApplicationFocus);
		// Each kind receives one true and one false message, and exactly one event per kind is
		// expected.
		PlayerLoop.SendAll ("OnApplicationPause", true);
		PlayerLoop.SendAll ("OnApplicationFocus", false);
		PlayerLoop.SendAll ("OnApplicationFocus", true);
		PlayerLoop.SendAll ("OnApplicationPause", false);
		Assert.Single (paused);
		Assert.Single (resumed);
	}

	[Fact]
	public void ListenersRunInOrderAndAreRemovedByCallbackDomainAndScene ()
	{
		GameMain game = Engine.Start ();
		List<string> calls = new List<string> ();
		DortaviaEvent.EventCallback a = e => calls.Add ("a");
		game.listenerAppEvent ("e1", a);
		// "b" is registered under domain "bag_shop", and removing domain "shop" below is expected
		// to drop it.
		game.listenerAppEvent ("e1", e => calls.Add ("b"), "bag_shop");
		game.listenerAppEvent ("e2", e => calls.Add ("c"), "scene");
		game.sendAppEvent ("e1");
		Assert.Equal (new[] { "a", "b" }, calls);
		// Removing by callback drops "a"; after the domain removal as well, sending "e1" adds
		// nothing.
		game.removeAppEvent ("e1", a);
		game.eventDis.removeAllAppEventByDomain ("shop");
		game.sendAppEvent ("e1");
		Assert.Equal (2, calls.Count);
		// Tying "e2" to scene "battle" and then removing all events of "battle" is expected to
		// drop listener "c".
		EventManager.addSceneEvent ("battle", "e2");
		EventManager.removeAllEvent ("battle");
		game.sendAppEvent ("e2");
		Assert.Equal (2, calls.Count);
		game.addEventListener ("own", e => calls.Add ("own"));
		game.removeAllEventListener ();
		game.dispatchEvent ("own");
		Assert.Equal (2, calls.Count);
	}

	[Fact]
	public void TimersFramesAndTasksFollowThePlayerLoop ()
	{
		GameMain game = Engine.Start ();
		List<string> calls = new List<string> ();
		game.setTimeout (a => calls.Add ("timeout"), 0.1f, "t");
		// A second 0.1 s timeout is cancelled by its returned id, so "cleared" must never appear.
		int cleared = game.setTimeout (a => calls.Add ("cleared"), 0.1f, "t");
		game.clearSetTimeout (cleared);
		int frameId = TimeManager.Instance ().addFrameListener (a => calls.Add ("frame"), "f");
		// The coroutine task starts at once because of the true argument: "step1" runs, then a 0.2
		// s wait, then "step2".
		Task task = new Task (Steps (calls), true);
		PlayerLoop.Frame ();
		PlayerLoop.Frame ();
		// After two frames the 0.1 s timeout has not yet fired.
		Assert.DoesNotContain ("timeout", calls);
		PlayerLoop.Frame ();
		PlayerLoop.Frame ();
		// The frame listener has run on each of the four frames so far, so it is removed here to
		// pin its count at 4.
		TimeManager.Instance ().removeFrameListener (frameId);
		PlayerLoop.Run (10);
		Assert.Single (calls.FindAll (c => c == "timeout"));
		Assert.DoesNotContain ("cleared", calls);
		Assert.Equal (4, calls.FindAll (c => c == "frame").Count);
		Assert.Equal (new[] { "step1", "step2" }, calls.FindAll (c => c.StartsWith ("step")));
		Assert.False (task.Running);
	}

	/// <summary>
	/// Logs one step, waits 0.2 s, and logs a second step, so the task must span several frames.
	/// </summary>
	static IEnumerator Steps (List<string> calls)
	{
		calls.Add ("step1");
		yield return new WaitForSeconds (0.2f);
		calls.Add ("step2");
	}

	[Fact]
	public void StartOnAndroidKeepsIdentityAndJoinsLogCaptureDeviceInfoAndUiRoot ()
	{
		string root = Engine.Fresh ();
		// Android platform plus a cleared save-data flag and cache make Loading read the stored
		// game info anew.
		Application.platform = RuntimePlatform.Android;
		typeof(Loading).GetField ("saveDataRead", BindingFlags.NonPublic | BindingFlags.Static).SetValue (null, false);
		GameSaveData.clear_cache_custom_dict ();
		DortaviaCore.reportId1 = 0;
		// Stored identity is uid "u42" with reportId1 5; after changeServer both must still be in
		// the saved game info.
		SharedObject.setGameInfo ("{\"uid\":\"u42\",\"haveRoled\":\"1\",\"app\":\"1.0.0\",\"report_time1\":\"100\",\"reportId1\":5}");
		StandInServer s = Engine.Boot (root, "{\"app_version\":\"1.0.0\",\"res_url\":\"$res\",\"gam_server_list\":\"$list.zip\"}");
		GameMain.Instance ().changeServer ();
		Assert.Contains ("\"uid\":\"u42\"", SharedObject.getGameInfo ());
		Assert.Contains ("\"reportId1\":5", SharedObject.getGameInfo ());
		Assert.True (DortaviaLuaIO.isFirstInstall);
		Assert.Equal (SystemEnv.NETWORKTYPE_WIFI, SystemEnv.getNetWorkType ());
		Assert.Equal (SystemInfo.deviceModel, SystemEnv.model ());
		RectTransform rt = new GameObject ("c", typeof(RectTransform)).GetComponent<RectTransform> ();
		rt.SetParent (DortaviaUIRoot.root.transform, false);
		rt.sizeDelta = new Vector2 (80, 40);
		// An 80×40 rect under the UI root is centred on the origin, so its world rect starts at x
		// = -40 with top y = 20.
		Assert.Equal (new Rect (-40, 20, 80, 40), rt.gameObject.AddComponent<DortaviaComponent> ().getRectInWorld ());
		ScreenShotTools.Instance ().shotRect = new Rect ();
		ScreenShotTools.Instance ().genScreenTex ();
		// A zero-delay timeout that throws is used to reach the error handling that writes
		// outLog.txt and opens GameErrorPopwin.
		GameMain.Instance ().setTimeout (a => throw new InvalidOperationException ("boom"), 0f, "t");
		string log = Application.persistentDataPath + "/outLog.txt";
		// The log file is polled for up to 500 frames with short sleeps, since the "boom" entry
		// may appear only after some delay.
		for (int i = 0; i < 500 && !(File.Exists (log) && File.ReadAllText (log).Contains ("boom")); i++) {
			PlayerLoop.Frame ();
			System.Threading.Thread.Sleep (2);
		}
		Assert.Contains ("boom", File.ReadAllText (log));
		Assert.NotNull (UnityEngine.Object.FindObjectOfType<GameErrorPopwin> ());
		Assert.Equal (new[] { 1280, 720 }, new[] { ScreenShotTools.Instance ().getSpecialScreenTex ().width, ScreenShotTools.Instance ().getSpecialScreenTex ().height });
		s.Stop ();
	}

	[Fact]
	public void GamePrunesEmptyEventNamesEveryMinute ()
	{
		// The private static prune timer id is reset so that this Start schedules pruning for this
		// test.
		typeof(EventDispatcher).GetField ("pruneTimerId", BindingFlags.NonPublic | BindingFlags.Static).SetValue (null, 0);
		GameMain game = Engine.Start ();
		DortaviaEvent.EventCallback cb = e => { };
		game.eventDis.addEventListener ("gone", cb);
		// Removing the only callback still leaves "gone" known as an event name until pruning
		// runs.
		game.eventDis.removeEventListener ("gone", cb);
		Assert.True (game.eventDis.haveEventListener ("gone"));
		// 61 × 30 = 1830 frames are stepped, enough to pass the minute-long prune period given in
		// the test name.
		for (int i = 0; i < 61 * 30; i++) {
			PlayerLoop.Frame ();
		}
		Assert.False (game.eventDis.haveEventListener ("gone"));
	}
}
