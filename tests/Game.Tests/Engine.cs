using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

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
		PlayerLoop.Frame ();
		return game;
	}

	public static List<DortaviaEvent> Listen (string evtName)
	{
		List<DortaviaEvent> got = new List<DortaviaEvent> ();
		DortaviaCore.game.listenerAppEvent (evtName, got.Add, "test_" + evtName);
		return got;
	}
}
