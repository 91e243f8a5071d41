using System;
using System.IO;
using UnityEngine;

// The host's part of Unity: paths and platform, the first scene's root, the player loop.
public static class Program
{
	public static int Main (string[] args)
	{
		string root = Path.GetFullPath (Environment.GetEnvironmentVariable ("GAME_ROOT") ?? Path.Combine (AppContext.BaseDirectory, "game"));
		Application.dataPath = Path.Combine (root, "Data");
		Application.persistentDataPath = Path.Combine (root, "persistent");
		Application.streamingAssetsPath = Path.Combine (root, "StreamingAssets");
		Resources.root = Environment.GetEnvironmentVariable ("GAME_RESOURCES") ?? Path.Combine (AppContext.BaseDirectory, "Resources");
		Application.platform = RuntimePlatform.WindowsPlayer;
		int frames = args.Length > 0 ? int.Parse (args [0]) : 3000;
		new GameObject ("GameMain").AddComponent<GameMain> ();
		int ran = 0;
		while (ran < frames && !PlayerLoop.quitting) {
			PlayerLoop.Frame ();
			ran++;
			System.Threading.Thread.Sleep ((int)(Time.step * 1000));
		}
		if (!PlayerLoop.quitting) {
			Application.Quit ();
			PlayerLoop.Frame ();
		}
		Console.WriteLine ("frames: " + ran);
		return 0;
	}
}
