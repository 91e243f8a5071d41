/*
 * Resets the engine's static state and points the application folders at a new temporary root so
 * that each test starts from a blank game, and can then boot the game. Fresh clears globals and
 * returns the random root it chose. Start adds a GameMain and runs one frame. Boot serves a
 * version.json from a StandInServer, copies the built resources with a version record naming that
 * file, and pumps frames until the UI root exists. Listen gathers app events into a list. All of
 * this state is static, so every test that uses it belongs to one non-parallel collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Server;
using UnityEngine;
using Xunit;

/// <summary>
/// Test classes marked [Collection ("Engine")] run one after another, because Fresh would otherwise
/// reset static state under a test running beside it.
/// </summary>
[CollectionDefinition ("Engine", DisableParallelization = true)]
public class EngineCollection
{
}

public static class Engine
{
	public static string Fresh ()
	{
		PlayerLoop.Reset ();
		DortaviaCore.game = null;
		DortaviaGame.quited = false;
		DortaviaGame.isPause = false;
		DortaviaGame.touchEnabled = false;
		Input.touches.Clear ();
		Application.openedURLs.Clear ();
		Application.platform = RuntimePlatform.WindowsPlayer;
		// A random folder name per call keeps files written by one test out of the next. The Data,
		// persistent and StreamingAssets subfolders are only named here, not created.
		string root = Path.Combine (Path.GetTempPath (), "game-tests", Path.GetRandomFileName ());
		Application.dataPath = Path.Combine (root, "Data");
		Application.persistentDataPath = Path.Combine (root, "persistent");
		Application.streamingAssetsPath = Path.Combine (root, "StreamingAssets");
		Resources.root = Path.Combine (System.AppContext.BaseDirectory, "Resources");
		PlayerPrefs.Reload ();
		return root;
	}

	public static GameMain Start ()
	{
		Fresh ();
		GameMain game = new GameObject ("GameMain").AddComponent<GameMain> ();
		// One frame runs so that the new component gets its first lifecycle calls before the
		// caller uses it.
		PlayerLoop.Frame ();
		return game;
	}

	// Points Resources at a copy of the built ones under root, with a packaged version record whose CLIENTCONF is versionUrl.
	public static void CopyResources (string root, string versionUrl)
	{
		string res = Path.Combine (System.AppContext.BaseDirectory, "Resources");
		Resources.root = Path.Combine (root, "Resources");
		foreach (string f in Directory.GetFiles (res, "*", SearchOption.AllDirectories)) {
			string to = Path.Combine (Resources.root, Path.GetRelativePath (res, f));
			Directory.CreateDirectory (Path.GetDirectoryName (to));
			File.Copy (f, to);
		}
		File.WriteAllText (Path.Combine (Resources.root, "version.xml"), "<VersionList><APPVERSION>1.0.0</APPVERSION><CLIENTCONF>" + versionUrl + "</CLIENTCONF></VersionList>");
	}

	// Starts the game against a stand-in server whose version.json is json ("$" for the server's URL), up to the UI root.
	public static StandInServer Boot (string root, string json)
	{
		StandInServer s = new StandInServer (Path.Combine (root, "www"));
		Directory.CreateDirectory (s.folder);
		s.Start ();
		File.WriteAllText (Path.Combine (s.folder, "version.json"), json.Replace ("$", s.url));
		CopyResources (root, s.url + "version.json");
		new GameObject ("GameMain").AddComponent<GameMain> ();
		// The wait lasts at most 30 seconds and returns the server either way, so a boot that
		// never reaches the UI root shows up only in the caller's asserts.
		for (DateTime end = DateTime.Now.AddSeconds (30); DateTime.Now < end && DortaviaUIRoot.root == null;) {
			PlayerLoop.Frame ();
			System.Threading.Thread.Sleep (1);
		}
		return s;
	}

	public static List<DortaviaEvent> Listen (string evtName)
	{
		List<DortaviaEvent> got = new List<DortaviaEvent> ();
		DortaviaCore.game.listenerAppEvent (evtName, got.Add, "test_" + evtName);
		return got;
	}
}
