/*
 * Tests the start-up download flow against a local HTTP/TCP server whose folder each test fills
 * before booting a GameMain. The constructor resets the loaders' static state and writes a version
 * JSON, a Patches.xml listing a full package "0_2" plus incremental packages, a server list as
 * JSON and as zip, and a local version.xml. Boot serves the current ver object, adds GameMain and
 * steps frames until a condition holds, while Reboot starts again over the same cache folders.
 * Results are checked through the cached version.xml, the files under persistentDataPath,
 * DortaviaCore state and the confirm dialogs found under the UI root.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using LitJson;
using Server;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[Collection ("Engine")]
public class StartupTests : IDisposable
{
	string root;
	StandInServer srv;
	JsonData ver;

	/// <summary>
	/// Every test starts from a fresh engine and a server folder under that root, so nothing from
	/// an earlier test is served.
	/// </summary>
	public StartupTests ()
	{
		root = Engine.Fresh ();
		srv = new StandInServer (Path.Combine (root, "www"));
		Directory.CreateDirectory (srv.folder);
		srv.Start ();
		// These statics outlive a single boot, so they are reset here: CDN choice, error counters,
		// downloader mode, server list and patches.
		Loading1.cdn_index = -1;
		typeof(Loading1).GetField ("error13_total", BindingFlags.NonPublic | BindingFlags.Static).SetValue (null, 0);
		DortaviaLoadPKGManager.userCURL = false;
		DortaviaVer.isInter = 0;
		DortaviaServices.serverListStr = null;
		DortaviaLuaIO.loadServerListError = 0;
		DortaviaCore.patches = null;
		Loading4.bIsLoadingExp = false;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		ver = JsonMapper.ToObject ("{\"app_version\":\"1.0.0\",\"update_type\":\"0\",\"res_version\":\"2\",\"server_list_version\":\"1\",\"cache_res_url\":\"cdn\",\"open_https\":\"0\",\"func_open\":\"\"}");
		ver ["app_download_url"] = srv.url + "app.html";
		ver ["res_url"] = srv.url + "res";
		ver ["gam_server_list"] = srv.url + "server_list.zip";
		// Only the local server is listed as a CDN unless a test overrides "cdns".
		ver ["cdns"] = JsonMapper.ToObject ("[\"127.0.0.1:" + srv.httpPort + "\"]");
		// Patches(2) also puts 0_2.pkg, 1.pkg and 2.pkg under cdn/1.0.0.
		Put ("res/1.0.0/Patches.xml", Encoding.UTF8.GetBytes (Patches (2)));
		string list = "{\"servers\":[{\"sid\":1,\"port\":" + srv.tcpPort + "}]}";
		Put ("server_list.json", Encoding.UTF8.GetBytes (list));
		using (ZipArchive z = ZipFile.Open (Path.Combine (srv.folder, "server_list.zip"), ZipArchiveMode.Create))
			using (StreamWriter w = new StreamWriter (z.CreateEntry ("server_list.json").Open ()))
				w.Write (list);
		Engine.CopyResources (root, srv.url + "version.json");
		// An empty pkgCrc is written unless a test calls Pack again with an MD5.
		Pack ("");
	}

	public void Dispose ()
	{
		srv.Stop ();
		PlayerLoop.Reset ();
	}

	/// <summary>
	/// A package is a header "&lt;length&gt; config/&lt;name&gt;.txt\n" followed by the body; for
	/// name "1" the body is 3000 'x' plus "1", so the header is "3001 config/1.txt\n".
	/// </summary>
	static byte[] Pkg (string name)
	{
		byte[] body = Encoding.UTF8.GetBytes (new string ('x', 3000) + name);
		return Encoding.UTF8.GetBytes (body.Length + " config/" + name + ".txt\n").Concat (body).ToArray ();
	}

	/// <summary>
	/// Lists the full package "0_&lt;max&gt;" followed by incremental packages 1 to max, writes
	/// each to cdn/1.0.0, and gives its CRC32, except that badCrc gets "00000000"; for max 2 the
	/// names are "0_2", "1", "2".
	/// </summary>
	string Patches (int max, string badCrc = null)
	{
		StringBuilder sb = new StringBuilder ("<Patches MaxVersion=\"" + max + "\">");
		List<string> names = new List<string> { "0_" + max };
		for (int i = 1; i <= max; i++)
			names.Add (i.ToString ());
		foreach (string n in names) {
			byte[] b = Pkg (n);
			Put ("cdn/1.0.0/" + n + ".pkg", b);
			CRC32 c = new CRC32 ();
			c.Update (b, b.Length);
			sb.Append ("<patch name=\"" + n + "\" size=\"3\" crc=\"" + (n == badCrc ? "00000000" : c.Final ()) + "\"/>");
		}
		return sb.Append ("</Patches>").ToString ();
	}

	void Put (string path, byte[] b)
	{
		string f = Path.Combine (srv.folder, path);
		Directory.CreateDirectory (Path.GetDirectoryName (f));
		File.WriteAllBytes (f, b);
	}

	/// <summary>
	/// Writes the bundled version.xml with the given value as pkgCrc and this server's version.json
	/// as CLIENTCONF.
	/// </summary>
	void Pack (string md5)
	{
		File.WriteAllText (Path.Combine (Resources.root, "version.xml"), "<VersionList><APPVERSION>1.0.0</APPVERSION><CLIENTCONF>" + srv.url + "version.json</CLIENTCONF><pkgSize>3</pkgSize><pkgCrc>" + md5 + "</pkgCrc></VersionList>");
	}

	/// <summary>
	/// Steps frames with 1 ms sleeps until the condition holds or 30 s of wall time pass, then
	/// asserts the condition, so a timeout fails the test here.
	/// </summary>
	static void Run (Func<bool> until)
	{
		for (DateTime end = DateTime.Now.AddSeconds (30); DateTime.Now < end && !until ();) {
			PlayerLoop.Frame ();
			System.Threading.Thread.Sleep (1);
		}
		Assert.True (until ());
	}

	/// <summary>
	/// version.json is written at boot time, so edits a test makes to ver beforehand are what the
	/// game downloads.
	/// </summary>
	void Boot (Func<bool> until)
	{
		File.WriteAllText (Path.Combine (srv.folder, "version.json"), ver.ToJson ());
		new GameObject ("GameMain").AddComponent<GameMain> ();
		Run (until);
	}

	/// <summary>
	/// Engine.Fresh would reset the data paths, so they are restored to keep the cache and bundled
	/// files from the previous boot.
	/// </summary>
	void Reboot (Func<bool> until)
	{
		string persistent = Application.persistentDataPath, res = Resources.root;
		Engine.Fresh ();
		DortaviaCore.patches = null;
		Application.persistentDataPath = persistent;
		Resources.root = res;
		Boot (until);
	}

	/// <summary>
	/// Returns the direct child of the UI root whose confirm-dialog info starts with the given
	/// text, or null when there is no root or no such dialog.
	/// </summary>
	static Transform Win (string info)
	{
		if (DortaviaUIRoot.root == null)
			return null;
		foreach (Transform t in DortaviaUIRoot.root.transform) {
			DortaviaPopupwin w = t.GetComponent<DortaviaPopupwin> ();
			DortaviaConfirmWinData d = w == null ? null : w.popData as DortaviaConfirmWinData;
			if (d != null && d.info != null && d.info.StartsWith (info))
				return t;
		}
		return null;
	}

	static bool Confirm (string info)
	{
		return Win (info) != null;
	}

	static void Click (string info, string btn)
	{
		// Two frames first give the dialog time to build before its button is looked up and
		// clicked.
		PlayerLoop.Run (2);
		EventSystem.Click (Win (info).Find (btn).gameObject, Vector2.zero);
		PlayerLoop.Frame ();
	}

	string Cache (string path)
	{
		return Path.Combine (Application.persistentDataPath, path);
	}

	/// <summary>
	/// Both the in-memory client version and the cached version.xml must report the version, so a
	/// download counts only once it is also saved.
	/// </summary>
	bool Installed (int v)
	{
		return DortaviaCore.clientVersion != null && DortaviaCore.clientVersion.res_v == v && File.Exists (Cache ("version.xml")) && File.ReadAllText (Cache ("version.xml")).Contains ("<res_v>" + v + "</res_v>");
	}

	[Theory]
	[InlineData (true)]
	[InlineData (false)]
	public void ForcedUpdateOkOpensDownloadAndQuitsCancelQuits (bool ok)
	{
		// A newer app version with update_type "1" raises dialog s11 before any patch list is
		// fetched, so patches stay null.
		ver ["app_version"] = "1.1.0";
		ver ["update_type"] = "1";
		Boot (() => Confirm (DortaviaLang.s11));
		Click (DortaviaLang.s11, ok ? "okBtn" : "noBtn");
		Assert.Equal (ok, Application.openedURLs.Contains (srv.url + "app.html"));
		PlayerLoop.Frame ();
		Assert.True (PlayerLoop.quitting);
		Assert.Null (DortaviaCore.patches);
	}

	[Fact]
	public void FirstBootFetchesListPatchesAndFullPackageThenReusesCache ()
	{
		// A first boot is expected to fetch only the full package 0_2, not incremental 1.
		Boot (() => Installed (2) && DortaviaServices.serverListStr != null);
		Assert.Contains ("\"sid\":1", DortaviaServices.serverListStr);
		Assert.Equal (2, DortaviaLuaIO.loadServerListError);
		Assert.True (File.Exists (Cache ("update/1.0.0/0_2.pkg")));
		Assert.False (File.Exists (Cache ("update/1.0.0/1.pkg")));
		Assert.Equal (2, DortaviaCore.patches.MaxVersion);
		// With the server's list zip and Patches.xml deleted, the reboot must still get a server
		// list and patches and reach dialog s10.
		File.Delete (Path.Combine (srv.folder, "server_list.zip"));
		File.Delete (Path.Combine (srv.folder, "res/1.0.0/Patches.xml"));
		Reboot (() => DortaviaServices.serverListStr != null && DortaviaCore.patches != null && Confirm (DortaviaLang.s10));
		Assert.Equal (2, DortaviaLuaIO.loadServerListError);
	}

	[Theory]
	[InlineData (false)]
	[InlineData (true)]
	public void IncrementalPackagesResumeFromCutFileAndPersistEach (bool curl)
	{
		Put ("res/1.0.0/Patches.xml", Encoding.UTF8.GetBytes (Patches (3)));
		Directory.CreateDirectory (Cache ("update/1.0.0"));
		File.WriteAllText (Cache ("version.xml"), "<VersionList><APPVERSION>1.0.0</APPVERSION><res_v>1</res_v></VersionList>");
		byte[] two = Pkg ("2");
		// The cut file holds the first 1000 bytes, while the server's copy has zeros there; the
		// final file equals the real package only if the download resumed at byte 1000 instead of
		// starting over.
		File.WriteAllBytes (Cache ("update/1.0.0/2.pkg.tmp"), two.Take (1000).ToArray ());
		Put ("cdn/1.0.0/2.pkg", new byte[1000].Concat (two.Skip (1000)).ToArray ());
		DortaviaLoadPKGManager.userCURL = curl;
		ver ["res_version"] = "3";
		// Cache starts at res_v 1, so packages 2 and then 3 are applied in turn.
		Boot (() => Installed (2));
		Run (() => Installed (3));
		Assert.Equal (two, File.ReadAllBytes (Cache ("update/1.0.0/2.pkg")));
		Assert.Equal (Pkg ("3"), File.ReadAllBytes (Cache ("update/1.0.0/3.pkg")));
		Assert.False (File.Exists (Cache ("update/1.0.0/2.pkg.tmp")));
	}

	[Theory]
	[InlineData (false)]
	[InlineData (true)]
	public void CrcMismatchIsReported (bool curl)
	{
		// Only the full package gets a wrong CRC, so the mismatch dialog s8 must appear and
		// nothing is saved.
		Put ("res/1.0.0/Patches.xml", Encoding.UTF8.GetBytes (Patches (2, "0_2")));
		DortaviaLoadPKGManager.userCURL = curl;
		Boot (() => Confirm (DortaviaLang.s8));
		Assert.False (File.Exists (Cache ("update/1.0.0/0_2.pkg")));
		Assert.Equal (0, DortaviaCore.clientVersion.res_v);
	}

	[Fact]
	public void ServerListZipRetriedThenJsonThenErrorEvent ()
	{
		Boot (() => DortaviaServices.serverListStr != null && Installed (2));
		List<DortaviaEvent> failed = Engine.Listen (DortaviaEventEnum.loadServerListErrorEvent);
		File.Delete (Path.Combine (srv.folder, "server_list.json"));
		DortaviaServices.serverListStr = null;
		// Setting server_list_version to "-1" forces loadServerList to download again.
		DortaviaCore.clientVersion.server_list_version = "-1";
		// With the JSON gone and the server cutting the response, the list must still arrive
		// through a retry of the zip, without an error event.
		srv.cutAfter = 5;
		Loading.instance.ld1.loadServerList ();
		Run (() => DortaviaServices.serverListStr != null);
		Assert.Empty (failed);
		File.Delete (Path.Combine (srv.folder, "server_list.zip"));
		DortaviaCore.clientVersion.server_list_version = "-1";
		Loading.instance.ld1.loadServerList ();
		// With both zip and JSON missing, one loadServerListErrorEvent is expected.
		Run (() => failed.Count == 1);
		Assert.Equal (3, DortaviaLuaIO.loadServerListError);
	}

	[Fact]
	public void PatchesXmlRetriedThenRetryQuitDialog ()
	{
		File.Delete (Path.Combine (srv.folder, "res/1.0.0/Patches.xml"));
		Boot (() => Confirm (DortaviaLang.s13));
		Assert.Null (DortaviaCore.patches);
		Put ("res/1.0.0/Patches.xml", Encoding.UTF8.GetBytes (Patches (2)));
		// The list is put back before okBtn is clicked on dialog s13, so the retry succeeds.
		Click (DortaviaLang.s13, "okBtn");
		Run (() => Installed (2));
	}

	[Theory]
	[InlineData ("76")]
	[InlineData ("76,68")]
	public void BrokenLocalPackageLeadsToQuitDialog (string flags)
	{
		Boot (() => Installed (2));
		// The cached full package is overwritten with junk, and the reboot with either func_open
		// value must end at dialog s15.
		File.WriteAllText (Cache ("update/1.0.0/0_2.pkg"), "broken");
		ver ["func_open"] = flags;
		Reboot (() => Confirm (DortaviaLang.s15));
	}

	[Theory]
	[InlineData (false)]
	[InlineData (true)]
	public void ExpPackageDownloadedCheckedByMd5ThenPatches (bool curl)
	{
		byte[] exp = Pkg ("exp");
		Put ("cdn/1.0.0/exp.pkg", exp);
		// The MD5 of the exp package goes into the bundled version.xml, which the downloaded exp
		// file is checked against.
		Pack (Convert.ToHexString (MD5.HashData (exp)));
		DortaviaLoadPKGManager.userCURL = curl;
		DortaviaVer.isInter = 1;
		DortaviaVer.checkOBB = 3;
		Application.platform = RuntimePlatform.Android;
		Boot (() => Installed (2));
		Assert.Equal (exp, File.ReadAllBytes (Cache ("exp/1.0.0/exp.pkg")));
		Assert.Equal (1, DortaviaCore.clientVersion.exp_crc_checked);
		// The exp package is removed from the server and func_open set to "102"; the reboot must
		// reach the patches without the exp load running.
		File.Delete (Path.Combine (srv.folder, "cdn/1.0.0/exp.pkg"));
		ver ["func_open"] = "102";
		Reboot (() => DortaviaCore.patches != null && !Loading4.bIsLoadingExp);
	}

	[Fact]
	public void HeadFailureSwitchesCdnAndRetries ()
	{
		// The first CDN entry points at port 1 on loopback, where the HEAD request fails, so
		// success requires moving to index 1.
		ver ["cdns"] = JsonMapper.ToObject ("[\"127.0.0.1:1\",\"127.0.0.1:" + srv.httpPort + "\"]");
		Boot (() => Installed (2));
		Assert.Equal (1, Loading1.cdn_index);
	}

	[Theory]
	[InlineData (false)]
	[InlineData (true)]
	public void LineSwitchTapMovesDownloadToNextCdnAndStartReachesLua (bool curl)
	{
		ver ["cdns"] = JsonMapper.ToObject ("[\"127.0.0.1:1\",\"127.0.0.1:" + srv.httpPort + "\"]");
		Directory.CreateDirectory (Cache ("update/1.0.0"));
		File.WriteAllBytes (Cache ("update/1.0.0/0_1.pkg"), Pkg ("0_1"));
		File.WriteAllText (Cache ("version.xml"), "<VersionList><APPVERSION>1.0.0</APPVERSION><res_v>1</res_v></VersionList>");
		// A password-protected lua.zip is cached so that the boot can reach Lua and set booted to
		// 'line'.
		File.WriteAllBytes (Cache ("lua.zip"), BootTests.Zip ("pw", "GameMMLua.lua", "booted = 'line'"));
		dortaviaComm.secretKey = "pw";
		DortaviaLoadPKGManager.userCURL = curl;
		Boot (() => DortaviaUIRoot.root != null && DortaviaUIRoot.root.getUILoading ().m_btnXianLu.gameObject.activeSelf);
		// After 30 more frames res_v is still 1, showing the download is stalled on the first CDN
		// until m_btnXianLu is clicked.
		PlayerLoop.Run (30);
		Assert.Equal (1, DortaviaCore.clientVersion.res_v);
		EventSystem.Click (DortaviaUIRoot.root.getUILoading ().m_btnXianLu.gameObject, Vector2.zero);
		Run (() => DortaviaEngConfig.luaInit);
		Assert.Equal ("127.0.0.1:" + srv.httpPort, DortaviaCore.httpVersion.setCDN_url);
		Assert.Equal ("line", LuaScriptMgr.Instance.lua.DoString ("return booted") [0]);
		Assert.True (Installed (2));
		BootTests.EndBoot ();
	}

	[Fact]
	public void WriteErrorShowsFatalDialog ()
	{
		DortaviaLoadPKGManager.userCURL = true;
		// A directory in place of the temporary package file makes writing it fail, which must
		// raise dialog s9.
		Directory.CreateDirectory (Cache ("update/1.0.0/0_2.pkg.tmp"));
		Boot (() => Confirm (DortaviaLang.s9));
		Assert.Equal (0, DortaviaCore.clientVersion.res_v);
	}

	[Fact]
	public void FullDiskDuringPackageWriteShowsFatalDialog ()
	{
		Directory.CreateDirectory (Cache ("update/1.0.0"));
		// On Linux every write to /dev/full fails with no space left, so writing the package
		// through this link must raise dialog s9.
		File.CreateSymbolicLink (Cache ("update/1.0.0/0_2.pkg.tmp"), "/dev/full");
		Boot (() => Confirm (DortaviaLang.s9));
		Assert.Equal (0, DortaviaCore.clientVersion.res_v);
	}

	/// <summary>
	/// Starts the loader on a package already on the server with its correct CRC, gathering
	/// complete and error events into one list.
	/// </summary>
	List<DortaviaEvent> LoadPkg (DortaviaLoaderPKG l, string name)
	{
		List<DortaviaEvent> got = new List<DortaviaEvent> ();
		l.addEventListener (DortaviaEventEnum.onCompleteEvent, got.Add);
		l.addEventListener (DortaviaEventEnum.onErrorEvent, got.Add);
		byte[] b = Pkg (name);
		CRC32 c = new CRC32 ();
		c.Update (b, b.Length);
		Directory.CreateDirectory (Application.persistentDataPath);
		l.load (new ResTempData { url = srv.url + "cdn/1.0.0/" + name + ".pkg", clientURL = Cache (name + ".pkg"), crc = c.Final () });
		return got;
	}

	[Fact]
	public void PackageDownloadReplacesAnOlderFile ()
	{
		Directory.CreateDirectory (Application.persistentDataPath);
		File.WriteAllText (Cache ("1.pkg"), "old");
		List<DortaviaEvent> got = LoadPkg (new DortaviaLoaderPKG (), "1");
		Run (() => got.Count > 0);
		Assert.Equal (DortaviaEventEnum.onCompleteEvent, got [0].name);
		Assert.Equal (Pkg ("1"), File.ReadAllBytes (Cache ("1.pkg")));
	}

	/// <summary>
	/// An exclusive open fails with IOException while another handle is open, and also when the
	/// file does not exist, since FileNotFoundException is an IOException.
	/// </summary>
	static bool Unlocked (string file)
	{
		try {
			File.Open (file, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose ();
			return true;
		} catch (IOException) {
			return false;
		}
	}

	[Fact]
	public void PausedPackageDownloadReleasesItsFileThenResumes ()
	{
		// The server cuts responses so the download takes several frames and can be paused midway.
		srv.cutAfter = 1000;
		DortaviaLoaderPKG l = new DortaviaLoaderPKG ();
		List<DortaviaEvent> progress = new List<DortaviaEvent> ();
		l.addEventListener (DortaviaEventEnum.onProgressEvent, progress.Add);
		List<DortaviaEvent> got = LoadPkg (l, "1");
		Run (() => progress.Count > 0);
		l.pause ();
		// Pausing must close the temporary file so it can be opened exclusively.
		Run (() => Unlocked (Cache ("1.pkg.tmp")));
		l.resume ();
		Run (() => got.Count > 0);
		Assert.Equal (DortaviaEventEnum.onCompleteEvent, got [0].name);
		Assert.Equal (Pkg ("1"), File.ReadAllBytes (Cache ("1.pkg")));
	}

	[Theory]
	[InlineData (false)]
	[InlineData (true)]
	public void PackageLoaderIsNotDownloadingBeforeAnyLoad (bool curl)
	{
		// The static downloader instances are cleared so isDownloading reflects a manager with no
		// loads started.
		typeof(DortaviaLoaderPKG).Assembly.GetType ("ElviLix.UpdateManager").GetField ("instan").SetValue (null, null);
		DortaviaLoaderPKGCURL.downloader = null;
		DortaviaLoadPKGManager.userCURL = curl;
		Assert.False (new DortaviaLoadPKGManager ().isDownloading ());
	}

	[Fact]
	public void CurlStopCancelsTheNewTaskAfterTheOldOnesCancelArrives ()
	{
		// The listener is never accepted from, so both requests hang and are still in progress
		// when stop is called.
		TcpListener mute = new TcpListener (IPAddress.Loopback, 0);
		mute.Start ();
		string url = "http://127.0.0.1:" + ((IPEndPoint)mute.LocalEndpoint).Port + "/";
		DortaviaLoaderPKGCURL c = new DortaviaLoaderPKGCURL ();
		c.load (new ResTempData { url = url + "1.pkg", clientURL = Cache ("1.pkg") });
		c.load (new ResTempData { url = url + "2.pkg", clientURL = Cache ("2.pkg") });
		for (int i = 0; i < 30; i++) {
			PlayerLoop.Frame ();
			System.Threading.Thread.Sleep (10);
		}
		c.stop ();
		Run (() => !c.isDownloading ());
		mute.Stop ();
	}
}
