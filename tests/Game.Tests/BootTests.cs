/*
 * Exercises the game's download, package merge, unzip, bundle and boot paths against the engine
 * stubs and a StandInServer, pumping PlayerLoop.Frame until the events being listened for arrive.
 * Data, Pkg and Zip build inputs. Download, Merge, Load and Boot each drive one component and
 * collect its events into a list that Run waits on. Every test starts from Engine.Fresh or
 * Engine.Start, directly or through Boot, and tests that touch the lua caches reset them before
 * returning.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using Server;
using UnityEngine;
using Xunit;

/// <summary>
/// An xUnit collection runs its tests one at a time, which these tests need because they share
/// static state such as PlayerLoop and the lua caches.
/// </summary>
[Collection ("Engine")]
public class BootTests
{
	/// <summary>
	/// Byte i is i*7 cut to 8 bits, so neighbouring bytes always differ; index 37 gives 259, which
	/// is stored as 3. Bytes copied to the wrong offset therefore fail the comparison.
	/// </summary>
	static byte[] Data (int n)
	{
		return Enumerable.Range (0, n).Select (i => (byte)(i * 7)).ToArray ();
	}

	/// <summary>
	/// Pumps at most 3000 frames with a 1 ms sleep after each and stops once n events are in. On
	/// timeout a short list comes back, so a caller reading [0] throws.
	/// </summary>
	static List<DortaviaEvent> Run (List<DortaviaEvent> done, int n = 1)
	{
		for (int i = 0; i < 3000 && done.Count < n; i++) {
			PlayerLoop.Frame ();
			System.Threading.Thread.Sleep (1);
		}
		return done;
	}

	/// <summary>
	/// The ten extra frames after completion let a second completion reach done before callers
	/// count it; the worker is killed only after them.
	/// </summary>
	static List<DortaviaEvent> Download (string url, string file, string crc, List<DortaviaEvent> progress = null)
	{
		List<DortaviaEvent> done = new List<DortaviaEvent> ();
		DownloadFileProxy p = new DownloadFileProxy ();
		p.addEventListener (DortaviaEventEnum.onCompleteEvent, done.Add);
		p.addEventListener (DortaviaEventEnum.onProgressEvent, e => progress?.Add (e));
		ResTempData d = new ResTempData { url = url, clientURL = file, crc = crc };
		p.downfile (d);
		p.startFrame ();
		Run (done);
		for (int i = 0; i < 10; i++) {
			PlayerLoop.Frame ();
		}
		p.killThread ();
		return done;
	}

	[Fact]
	public void DownfileResumesPartialFileWithProgressAndOneCompletion ()
	{
		string root = Engine.Fresh ();
		StandInServer s = new StandInServer (Directory.CreateDirectory (Path.Combine (root, "www")).FullName);
		s.Start ();
		byte[] data = Data (200000);
		File.WriteAllBytes (Path.Combine (s.folder, "a.bin"), data);
		string file = Path.Combine (root, "c", "a.bin");
		Directory.CreateDirectory (Path.GetDirectoryName (file));
		// The local copy starts as 100 zero bytes and the expected file keeps them, while the
		// server's first bytes are 0, 7, 14 and so on. A restart from zero would therefore fail
		// the comparison.
		File.WriteAllBytes (file, new byte[100]);
		List<DortaviaEvent> progress = new List<DortaviaEvent> ();
		List<DortaviaEvent> done = Download (s.url + "a.bin", file, null, progress);
		Assert.Single (done);
		Assert.Null (done [0].data2);
		Assert.NotEmpty (progress);
		Assert.All (progress, e => Assert.InRange ((float)e.data, 0f, 1f));
		Assert.Equal (new byte[100].Concat (data.Skip (100)), File.ReadAllBytes (file));
		s.Stop ();
	}

	[Fact]
	public void DownfileKeepsCompleteFileOn416AndReportsCrcAndHttpErrors ()
	{
		string root = Engine.Fresh ();
		StandInServer s = new StandInServer (Directory.CreateDirectory (Path.Combine (root, "www")).FullName);
		s.Start ();
		byte[] data = Data (5000);
		File.WriteAllBytes (Path.Combine (s.folder, "a.bin"), data);
		string file = Path.Combine (root, "a.bin");
		// The local file already equals the server's, so resuming starts past its end, which is
		// the 416 case. With the matching CRC the test expects success and unchanged bytes.
		File.WriteAllBytes (file, data);
		string crc = new CRC.Crc32 ().createCRC (file);
		List<DortaviaEvent> done = Download (s.url + "a.bin", file, crc);
		Assert.Null (done [0].data2);
		Assert.Equal (data, File.ReadAllBytes (file));
		// A CRC that does not match is expected to fail and leave no file behind; a missing server
		// file gives an error text containing 404.
		done = Download (s.url + "a.bin", file + "2", "0");
		Assert.NotNull (done [0].data2);
		Assert.False (File.Exists (file + "2"));
		done = Download (s.url + "none.bin", file + "3", null);
		Assert.Contains ("404", (string)done [0].data2);
		s.Stop ();
	}

	[Fact]
	public void StalledDownloadTimesOutThroughThreadManager ()
	{
		Engine.Fresh ();
		// Port 0 lets the OS choose a port. Accepted sockets stay open in held and never get a
		// reply, so with checkTimeoutEnabled set the test expects ThreadManager to end the stall
		// with an empty data2.
		ThreadManager.checkTimeoutEnabled = true;
		TcpListener l = new TcpListener (IPAddress.Loopback, 0);
		l.Start ();
		List<Socket> held = new List<Socket> ();
		l.BeginAcceptSocket (r => held.Add (l.EndAcceptSocket (r)), null);
		List<DortaviaEvent> done = Download ("http://127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port + "/a.bin", Path.Combine (Engine.Fresh (), "a.bin"), null);
		Assert.Equal ("", done [0].data2);
		l.Stop ();
	}

	/// <summary>
	/// Entries come as name/content pairs. Each is written as "&lt;byte count&gt; &lt;name&gt;\n"
	/// followed by the UTF-8 body, so ("a", "hé") gives "3 a\n" and then 3 bytes.
	/// </summary>
	static void Pkg (string path, params string[] entries)
	{
		using (FileStream fs = File.Create (path)) {
			for (int i = 0; i < entries.Length; i += 2) {
				byte[] b = Encoding.UTF8.GetBytes (entries [i + 1]);
				byte[] h = Encoding.UTF8.GetBytes (b.Length + " " + entries [i] + "\n");
				fs.Write (h, 0, h.Length);
				fs.Write (b, 0, b.Length);
			}
		}
	}

	/// <summary>
	/// Calls run1 or run2 depending on compile. queueFun is replaced so the completion callback
	/// just adds a null to done, which is all Run needs to count.
	/// </summary>
	static void Merge (bool compile)
	{
		List<DortaviaEvent> done = new List<DortaviaEvent> ();
		RequestMessageQueue q = new RequestMessageQueue (null);
		q.queueFun = (f, o) => done.Add (null);
		UnBytesThread t = new UnBytesThread { completeCall = q };
		if (compile) {
			t.run2 ();
		} else {
			t.run1 ();
		}
		Run (done);
		t.killThread ();
	}

	[Fact]
	public void LuaInALaterPkgReplacesTheOneFromLuaZip ()
	{
		string root = Directory.CreateDirectory (Engine.Fresh ()).FullName;
		string p0 = Path.Combine (root, "0_1.pkg"), p1 = Path.Combine (root, "1.pkg");
		Pkg (p0, "ui/main.lua", "return 1", "ui/a.assetbundle", "UnityFS");
		Pkg (p1, "ui/main.lua", "return 2");
		UpdateVerControl.parser (new FileInfo (p0), true, false);
		UpdateVerControl.parser (new FileInfo (p1));
		// Both pkgs carry ui/main.lua, on top of a cached "return 0". The later 1.pkg's "return 2"
		// is expected to win, first as cached bytes after run1 and then through require after
		// run2.
		DortaviaLuaInit.luacache ["ui.main"] = Encoding.UTF8.GetBytes ("return 0");
		Merge (false);
		Assert.Equal ("return 2", Encoding.UTF8.GetString (DortaviaLuaInit.luacache ["ui.main"]));
		new LuaScriptMgr ();
		Merge (true);
		Assert.Equal (2.0, LuaScriptMgr.Instance.lua.DoString ("return require 'ui.main'") [0]);
		DortaviaLuaInit.luacache.Clear ();
		DortaviaLuaInit.luacacheNew.Clear ();
		LuaScriptMgr.Instance.Destroy ();
	}

	static List<DortaviaEvent> Listen (DortaviaDyMonoBehaviour l)
	{
		List<DortaviaEvent> got = new List<DortaviaEvent> ();
		l.addEventListener (DortaviaEventEnum.onCompleteEvent, got.Add);
		l.addEventListener (DortaviaEventEnum.onErrorEvent, got.Add);
		return got;
	}

	[Fact]
	public void BundlesLoadFromFilePkgSliceAndMemoryArePooledAndDisposedLater ()
	{
		Engine.Start ();
		string root = Directory.CreateDirectory (Path.GetDirectoryName (Application.persistentDataPath)).FullName;
		string pkg = Path.Combine (root, "1.pkg"), file = Path.Combine (root, "a.ab");
		// Only x.txt lacks the UnityFS start, and only it is expected to raise onErrorEvent; b.ab
		// and c.ab complete whichever type they ask for.
		File.WriteAllText (file, "UnityFS a");
		Pkg (pkg, "x.txt", "hello", "b.ab", "UnityFS b", "c.ab", "UnityFS c");
		UpdateVerControl.parser (new FileInfo (pkg), true, false);
		ResTempData d = new ResTempData { url = file };
		BundleGroupLoader l = BundleGroupLoaderTask.newLoader (d);
		Assert.Same (l, BundleGroupLoaderTask.newLoader (new ResTempData { url = file }));
		List<DortaviaEvent> got = Listen (l);
		l.LoadFromFileAsync (file);
		Assert.NotNull (((AssetBundleCreateRequest)Run (got) [0].data).assetBundle);
		foreach (string n in new[] { "b.ab", "c.ab", "x.txt" }) {
			ResTempData m = new ResTempData { url = n, type = n == "c.ab" ? U3dObjectEnum.TextAsset_t : U3dObjectEnum.Gameobject_t };
			BundleGroupLoader b = BundleGroupLoaderTask.newLoader (m);
			List<DortaviaEvent> e = Listen (b);
			b.LoadFromMemoryAsync (n, UpdateVerControl.getFile (n));
			Assert.Equal (n == "x.txt" ? DortaviaEventEnum.onErrorEvent : DortaviaEventEnum.onCompleteEvent, Run (e) [0].name);
		}
		AssetBundle bundle = l.assetBundle;
		BundleGroupLoaderTask.removeLoader (d.resIdNoScene);
		// Frame counts follow the disposal times: rate × disposeTime1 − 5 frames keep the bundle
		// alive, and rate × (disposeTime2 − disposeTime1) + 10 more frames must dispose it.
		PlayerLoop.Run (DortaviaEngConfig.targetFrameRate * DortaviaCore.disposeTime1 - 5);
		Assert.True (bundle != null);
		PlayerLoop.Run (DortaviaEngConfig.targetFrameRate * (DortaviaCore.disposeTime2 - DortaviaCore.disposeTime1) + 10);
		Assert.True (bundle == null);
		Assert.NotSame (l, BundleGroupLoaderTask.newLoader (d));
	}

	/// <summary>
	/// A null password leaves entries unencrypted. Disposing the ZipOutputStream closes ms, but
	/// MemoryStream.ToArray still works on a closed stream.
	/// </summary>
	internal static byte[] Zip (string password, params string[] entries)
	{
		MemoryStream ms = new MemoryStream ();
		using (ZipOutputStream z = new ZipOutputStream (ms)) {
			z.Password = password;
			for (int i = 0; i < entries.Length; i += 2) {
				z.PutNextEntry (new ZipEntry (entries [i]));
				byte[] b = Encoding.UTF8.GetBytes (entries [i + 1]);
				z.Write (b, 0, b.Length);
			}
		}
		return ms.ToArray ();
	}

	static DortaviaEvent Load (ResTempData d)
	{
		DortaviaLoader loader = new DortaviaLoader ();
		List<DortaviaEvent> got = Listen (loader);
		loader.load (d);
		return Run (got) [0];
	}

	[Fact]
	public void UnzipWritesEntriesIntoFolderAndSkipsThoseOutside ()
	{
		string root = Directory.CreateDirectory (Engine.Fresh ()).FullName;
		string zip = Path.Combine (root, "s.zip"), dest = Directory.CreateDirectory (Path.Combine (root, "out")).FullName;
		// ../evil.txt would resolve into root, the parent of out, so its absence there shows that
		// such entries are skipped.
		File.WriteAllBytes (zip, Zip (null, "in/a.json", "[1]", "../evil.txt", "x"));
		Assert.Equal (DortaviaEventEnum.onCompleteEvent, Load (new ResTempData { url = zip, clientURL = dest }).name);
		Assert.Equal ("[1]", File.ReadAllText (Path.Combine (dest, "in", "a.json")));
		Assert.False (File.Exists (Path.Combine (root, "evil.txt")));
	}

	[Fact]
	public void LuaZipUnzipsIntoCacheWithPasswordAndFailsWithWrongOne ()
	{
		string root = Directory.CreateDirectory (Engine.Fresh ()).FullName;
		string zip = Path.Combine (root, "lua.zip");
		File.WriteAllBytes (zip, Zip ("pw", "ui/main.lua", "return 5"));
		DortaviaEvent e = Load (new ResTempData { url = zip, unziptoCache = true, Password = "pw" });
		Assert.Equal ("return 5", Encoding.UTF8.GetString (((Dictionary<string, byte[]>)((ResTempData)e.data).data) ["ui.main"]));
		Assert.Equal (DortaviaEventEnum.onErrorEvent, Load (new ResTempData { url = zip, unziptoCache = true, Password = "no" }).name);
		// With this static flag set, the same zip yields LuaFunction values. The flag is cleared
		// at once, and the result is installed as luacacheNew so require finds ui.main.
		DortaviaCore.useNewLuaLoader = true;
		e = Load (new ResTempData { url = zip, unziptoCache = true, Password = "pw" });
		DortaviaCore.useNewLuaLoader = false;
		DortaviaLuaInit.luacacheNew = (Dictionary<string, LuaInterface.LuaFunction>)((ResTempData)e.data).data;
		Assert.Equal (5.0, LuaScriptMgr.Instance.lua.DoString ("return require 'ui.main'") [0]);
		DortaviaLuaInit.luacacheNew = new Dictionary<string, LuaInterface.LuaFunction> ();
		LuaScriptMgr.Instance.Destroy ();
	}

	/// <summary>
	/// Lays out version.json, the pkg under cdn/1.0.0 and a Patches.xml carrying the pkg's CRC32,
	/// and writes a lua.zip under password when one is given. It then pumps GameMain for up to 4000
	/// frames until luaInit is set or a confirmWin appears, and returns that window or null.
	/// </summary>
	static GameObject Boot (string password, bool newLoader, params string[] entries)
	{
		string root = Directory.CreateDirectory (Engine.Fresh ()).FullName;
		StandInServer s = new StandInServer (Directory.CreateDirectory (Path.Combine (root, "www")).FullName);
		s.Start ();
		File.WriteAllText (Path.Combine (s.folder, "version.json"), "{\"app_version\":\"1.0.0\",\"update_type\":\"0\",\"res_version\":\"1\",\"server_list_version\":\"1\",\"cache_res_url\":\"cdn\",\"open_https\":\"0\",\"func_open\":\"\",\"new_lua_loader\":" + (newLoader ? "true" : "false") + ",\"res_url\":\"" + s.url + "res\",\"gam_server_list\":\"" + s.url + "server_list.zip\",\"cdns\":[\"127.0.0.1:" + s.httpPort + "\"]}");
		string pkg = Path.Combine (Directory.CreateDirectory (Path.Combine (s.folder, "cdn", "1.0.0")).FullName, "0_1.pkg");
		Pkg (pkg, entries);
		CRC32 c = new CRC32 ();
		byte[] b = File.ReadAllBytes (pkg);
		c.Update (b, b.Length);
		Directory.CreateDirectory (Path.Combine (s.folder, "res", "1.0.0"));
		File.WriteAllText (Path.Combine (s.folder, "res", "1.0.0", "Patches.xml"), "<Patches MaxVersion=\"1\"><patch name=\"0_1\" size=\"1\" crc=\"" + c.Final () + "\"/></Patches>");
		Engine.CopyResources (root, s.url + "version.json");
		if (password != null) {
			Directory.CreateDirectory (Application.persistentDataPath);
			File.WriteAllBytes (Path.Combine (Application.persistentDataPath, "lua.zip"), Zip (password, "GameMMLua.lua", "booted = 'zip'", "ui/a.lua", "return 'zip'"));
		}
		dortaviaComm.secretKey = "pw";
		new GameObject ("GameMain").AddComponent<GameMain> ();
		GameObject win = null;
		for (int i = 0; i < 4000 && !DortaviaEngConfig.luaInit && win == null; i++) {
			PlayerLoop.Frame ();
			System.Threading.Thread.Sleep (1);
			win = GameObject.Find ("confirmWin");
		}
		s.Stop ();
		return win;
	}

	/// <summary>
	/// Undoes the static state a boot leaves behind: the lua manager, luaInit, the loader flag,
	/// both lua caches and whatever UpdateVerControl.closeAll releases.
	/// </summary>
	internal static void EndBoot ()
	{
		if (LuaScriptMgr.Instance != null) {
			LuaScriptMgr.Instance.Destroy ();
		}
		DortaviaEngConfig.luaInit = false;
		DortaviaCore.useNewLuaLoader = false;
		DortaviaLuaInit.luacache = new Dictionary<string, byte[]> ();
		DortaviaLuaInit.luacacheNew = new Dictionary<string, LuaInterface.LuaFunction> ();
		UpdateVerControl.closeAll ();
	}

	/// <summary>
	/// The pw cases fill luacache, or luacacheNew when new_lua_loader is true. A wrong password and
	/// a missing lua.zip (null) are both expected to end at the s10 dialog.
	/// </summary>
	[Theory]
	[InlineData ("pw", false)]
	[InlineData ("pw", true)]
	[InlineData ("no", false)]
	[InlineData (null, false)]
	public void BootReadsLuaZipIndexesPkgsAndRunsEntryModuleElseDialog (string password, bool newLoader)
	{
		// The pkg's GameMMLua.lua requires ui.a, which only the zip has, so "zip" .. "+pkg" gives
		// "zip+pkg" when both sources load.
		GameObject win = Boot (password, newLoader, "GameMMLua.lua", "booted = require ('ui.a') .. '+pkg'");
		if (password == "pw") {
			Assert.Equal ("zip+pkg", LuaScriptMgr.Instance.lua.DoString ("return booted") [0]);
			Assert.Equal (newLoader, DortaviaLuaInit.luacacheNew.ContainsKey ("ui.a"));
			Assert.Equal (!newLoader, DortaviaLuaInit.luacache.ContainsKey ("ui.a"));
		} else {
			DortaviaConfirmWinData d = (DortaviaConfirmWinData)win.GetComponent<DortaviaPopupwin> ().popData;
			Assert.Equal (DortaviaLang.s10, d.info);
			DortaviaPopupwinManager.Instance ().closePopwinByPopId (d.popId);
		}
		EndBoot ();
	}

	[Fact]
	public void TextAndBundleOnlyInDownloadedPkgLoadThroughDortaviaLoader ()
	{
		Boot ("pw", false, "GameMMLua.lua", "booted = 1", "config/a.txt", "from pkg", "ui/btn", "UnityFS{\"name\":\"btn\",\"components\":[{\"type\":\"Text\"}]}");
		Assert.Equal ("from pkg", ((DortaviaLoader)Load (new ResTempData { url = "config/a.txt", type = U3dObjectEnum.TextAsset_t }).target).getText ());
		DortaviaEvent e = Load (new ResTempData { url = "ui/btn" });
		Assert.Equal (DortaviaEventEnum.onCompleteEvent, e.name);
		Assert.Contains ("ui/btn/True/False", BundleGroupLoaderTask.logs ());
		Assert.NotNull (new DortaviaLoader ().getGameObjectFromAssetBundle ("ui/btn").GetComponent<UnityEngine.UI.Text> ());
		((DortaviaLoader)e.target).disposeAndDelCache ();
		// The bundle's log entry must outlast disposeTime1 after disposeAndDelCache and be gone
		// after disposeTime2, as in the pooling test.
		PlayerLoop.Run (DortaviaEngConfig.targetFrameRate * DortaviaCore.disposeTime1 - 5);
		Assert.Contains ("ui/btn/True/False", BundleGroupLoaderTask.logs ());
		PlayerLoop.Run (DortaviaEngConfig.targetFrameRate * (DortaviaCore.disposeTime2 - DortaviaCore.disposeTime1) + 10);
		Assert.DoesNotContain (BundleGroupLoaderTask.logs (), l => l.StartsWith ("ui/btn/"));
		EndBoot ();
	}
}
