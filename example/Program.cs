/*
 * Points Unity's data, persistent and streaming-assets paths at one game root and packs the Lua
 * folder into a password-protected zip in StreamingAssets. It then creates the GameMain object and
 * steps PlayerLoop once per sleep interval. The loop stops after a frame budget or when PlayerLoop
 * reports quitting. A run that used up its budget still asks to quit and runs one last frame.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

// The host's part of Unity: paths and platform, the first scene's root, the player loop.
public static class Program
{
	public static int Main (string[] args)
	{
		// GAME_ROOT overrides the default root, which is a "game" folder beside the executable.
		string root = Path.GetFullPath (Environment.GetEnvironmentVariable ("GAME_ROOT") ?? Path.Combine (AppContext.BaseDirectory, "game"));
		Application.dataPath = Path.Combine (root, "Data");
		Application.persistentDataPath = Path.Combine (root, "persistent");
		Application.streamingAssetsPath = Path.Combine (root, "StreamingAssets");
		Resources.root = Environment.GetEnvironmentVariable ("GAME_RESOURCES") ?? Path.Combine (AppContext.BaseDirectory, "Resources");
		Application.platform = RuntimePlatform.WindowsPlayer;
		packLua (Path.Combine (AppContext.BaseDirectory, "lua"), Path.Combine (Application.streamingAssetsPath, "lua.zip"));
		// The first argument sets the frame budget, and a non-numeric value makes int.Parse throw.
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

	static void packLua (string dir, string zip)
	{
		Directory.CreateDirectory (Path.GetDirectoryName (zip));
		using (ZipOutputStream z = new ZipOutputStream (File.Create (zip))) {
			z.Password = dortaviaComm.secretKey;
			foreach (string f in Directory.GetFiles (dir, "*.lua", SearchOption.AllDirectories)) {
				z.PutNextEntry (new ZipEntry (Path.GetRelativePath (dir, f).Replace ('\\', '/')));
				byte[] b = File.ReadAllBytes (f);
				z.Write (b, 0, b.Length);
			}
		}
	}
}
