/*
 * Checks the game's HTTP clients, file downloads, avatar upload and startup report against a
 * StandInServer or a bare HttpListener. The StandInServer serves files from its folder and answers
 * posts with a text echo. The echo has one "name=value" line per field, one "name=filename:length"
 * line per file, and a "local=ch" line, and many asserts compare that echo. Requests finish in the
 * background, so results are read by pumping PlayerLoop frames until a complete or error event
 * arrives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using Server;
using UnityEngine;
using Xunit;

[Collection ("Engine")]
public class HttpTests
{
	/// <summary>
	/// Each call starts a fresh engine and a server whose folder holds ver.txt with the text "v1".
	/// </summary>
	static StandInServer Serve ()
	{
		string root = Engine.Fresh ();
		StandInServer s = new StandInServer (Path.Combine (root, "www"));
		Directory.CreateDirectory (s.folder);
		File.WriteAllText (Path.Combine (s.folder, "ver.txt"), "v1");
		s.Start ();
		return s;
	}

	/// <summary>
	/// Both outcomes go into one list so that Wait can require exactly one of them.
	/// </summary>
	static List<DortaviaEvent> Listen (DortaviaDyMonoBehaviour http)
	{
		List<DortaviaEvent> got = new List<DortaviaEvent> ();
		http.addEventListener (DortaviaEventEnum.onCompleteEvent, got.Add);
		http.addEventListener (DortaviaEventEnum.onErrorEvent, got.Add);
		return got;
	}

	static DortaviaEvent Wait (List<DortaviaEvent> got)
	{
		// Polls for up to 1000 frames with 2 ms sleeps, then requires that exactly one event has
		// arrived.
		for (int i = 0; i < 1000 && got.Count == 0; i++) {
			PlayerLoop.Frame ();
			Thread.Sleep (2);
		}
		return Assert.Single (got);
	}

	[Fact]
	public void Http2PostsFieldsAsMultipartOnHeaderAndGets ()
	{
		StandInServer s = Serve ();
		DortaviaHttp2 http = new DortaviaHttp2 ();
		List<DortaviaEvent> got = Listen (http);
		http.AddHeader ("Content-Type", "multipart/form-data");
		http.AddField ("name", "a b");
		http.post (s.url + "form");
		DortaviaEvent e = Wait (got);
		Assert.Equal (DortaviaEventEnum.onCompleteEvent, e.name);
		// A multipart content type makes the echo list an empty file entry after the fields.
		Assert.Equal ("name=a b\nlocal=ch\nfile=:0\n", e.data);
		got.Clear ();
		http.gett (s.url + "ver.txt");
		Assert.Equal ("v1", Wait (got).data);
		got.Clear ();
		http.gett (s.url + "none.txt");
		e = Wait (got);
		Assert.Equal (DortaviaEventEnum.onErrorEvent, e.name);
		// A missing file comes back as an error event carrying the status line.
		Assert.Equal ("404 Not Found", e.data);
		s.Stop ();
	}

	[Fact]
	public void Http2WithKeyPostsAgainAfterAPostOrGetWithoutClearForm ()
	{
		StandInServer s = Serve ();
		DortaviaHttp2 http = new DortaviaHttp2 ();
		List<DortaviaEvent> got = Listen (http);
		// With a key set, each post carries only the field added since the last request, whether
		// that request was a post or a get.
		http.key = "k";
		foreach (string v in new[] { "1", "2", "3" }) {
			if (v == "3") {
				http.gett (s.url + "ver.txt");
				Assert.Equal ("v1", Wait (got).data);
				got.Clear ();
			}
			http.AddField ("a", v);
			http.post (s.url + "form");
			Assert.Equal ("a=" + v + "\nlocal=ch\n", Wait (got).data);
			got.Clear ();
		}
		s.Stop ();
	}

	[Fact]
	public void NetCheckPayloadSerializesPublicPropertiesWithGame ()
	{
		NetCheckJsonData d = new NetCheckJsonData ();
		d.url.Add ("http://127.0.0.1/a");
		d.game.projectId = "7";
		d.game.serverId = "s1";
		// Unset game properties are written as null, and the empty socket list as [].
		Assert.Equal ("{\"url\":[\"http://127.0.0.1/a\"],\"socket\":[],\"game\":{\"projectId\":\"7\",\"projectName\":null,\"projectVersion\":null,\"channelId\":null,\"channelVersion\":null,\"userId\":null,\"serverId\":\"s1\"}}", d.Serialize ());
	}

	static int ClosedPort ()
	{
		// Port 0 lets the OS pick a free port. The port is released before returning, so a
		// connection to it is refused unless something else takes it first.
		System.Net.Sockets.TcpListener l = new System.Net.Sockets.TcpListener (System.Net.IPAddress.Loopback, 0);
		l.Start ();
		int port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
		l.Stop ();
		return port;
	}

	[Fact]
	public void HttpPostsFieldsBinaryAndFilesWithProgressThenFailsAndStops ()
	{
		StandInServer s = Serve ();
		DortaviaHttp http = new DortaviaHttp ();
		List<DortaviaEvent> got = Listen (http);
		List<DortaviaEvent> progress = new List<DortaviaEvent> ();
		http.addEventListener (DortaviaEventEnum.onProgressEvent, progress.Add);
		http.AddField ("a", "1");
		http.AddBinaryData ("pic", new byte[3], "p.png");
		http.AddFilePath ("doc", Path.Combine (s.folder, "ver.txt"), "v.txt");
		http.post (s.url + "up");
		DortaviaEvent e = Wait (got);
		Assert.Equal (DortaviaEventEnum.onCompleteEvent, e.name);
		// The echo lists fields, then binary data, then "local=ch", then files. The file's 2 bytes
		// are the "v1" in ver.txt.
		Assert.Equal ("a=1\npic=p.png:3\nlocal=ch\ndoc=v.txt:2\n", e.data);
		Assert.NotEmpty (progress);
		got.Clear ();
		// Fields from the previous post are not sent again; only b=2 appears.
		http.AddHeader ("Content-Type", "multipart/form-data");
		http.AddField ("b", "2");
		http.post (s.url + "up");
		Assert.Equal ("b=2\nlocal=ch\nfile=:0\n", Wait (got).data);
		got.Clear ();
		http.AddField ("a", "2");
		// Nothing listens on a just-released port, so the error text reports a refused connection.
		http.post ("http://127.0.0.1:" + ClosedPort () + "/up");
		e = Wait (got);
		Assert.Equal (DortaviaEventEnum.onErrorEvent, e.name);
		Assert.Contains ("refused", (string)e.data);
		got.Clear ();
		http.post (s.url + "up");
		// Calling stop right after post means no complete or error event arrives over the next 20
		// frames.
		http.stop ();
		PlayerLoop.Run (20);
		Assert.Empty (got);
		s.Stop ();
	}

	// A listener on a free port that answers each request with answer.
	static HttpListener Answer (Action<HttpListenerContext> answer, out string url)
	{
		HttpListener l = new HttpListener ();
		url = "http://127.0.0.1:" + ClosedPort () + "/";
		l.Prefixes.Add (url);
		l.Start ();
		// Each request is handled on a background thread. Closing the listener makes GetContext
		// throw, which ends the loop.
		new Thread (() => {
			try {
				while (true)
					answer (l.GetContext ());
			} catch (Exception) {
			}
		}) { IsBackground = true }.Start ();
		return l;
	}

	[Fact]
	public void HttpPostSendsTheCallersHeaders ()
	{
		Engine.Fresh ();
		string auth = null, url;
		HttpListener l = Answer (c => {
			// The header is captured on the listener thread and read only after the request has
			// completed.
			auth = c.Request.Headers ["Authorization"];
			c.Response.Close ();
		}, out url);
		DortaviaHttp http = new DortaviaHttp ();
		List<DortaviaEvent> got = Listen (http);
		http.AddHeader ("Authorization", "Bearer t");
		http.AddField ("a", "1");
		http.post (url + "up");
		Assert.Equal (DortaviaEventEnum.onCompleteEvent, Wait (got).name);
		l.Close ();
		Assert.Equal ("Bearer t", auth);
	}

	[Fact]
	public void HttpSendsSameFormFromWorkerThread ()
	{
		StandInServer s = Serve ();
		DortaviaHttp http = new DortaviaHttp ();
		List<DortaviaEvent> got = Listen (http);
		http.AddField ("t", "x y");
		http.AddFilePath ("doc", Path.Combine (s.folder, "ver.txt"), "v.txt");
		// Sending from the worker thread must produce the same echo as post.
		http.sendPostByThread (s.url + "t");
		Assert.Equal ("t=x y\nlocal=ch\ndoc=v.txt:2\n", Wait (got).data);
		s.Stop ();
	}

	[Fact]
	public void AvatarCropIsScaledSavedAndUploadedThenAnswerRaisesSucceedOr404Error ()
	{
		// Runs once against a served path and once against a path the server lacks, booting a
		// fresh game each time with a version.json naming the upload URL.
		foreach (string up in new[] { "upload", "none/upload" }) {
			StandInServer s = Engine.Boot (Engine.Fresh (), "{\"app_version\":\"1.0.0\",\"img_upload_url\":\"$" + up + "\"}");
			// With scaleTextureType 3, the 640 by 800 photo is saved 256 pixels wide, as asserted
			// below.
			GameMain.Instance ().scaleTextureType = 3;
			List<DortaviaEvent> ok = Engine.Listen (DortaviaEventEnum.uploadIconServerSucceedEvent);
			List<DortaviaEvent> failed = Engine.Listen (DortaviaEventEnum.uploadIconServerErrorEvent);
			string photo = Path.Combine (Directory.CreateDirectory (Application.persistentDataPath).FullName, "photo.png");
			File.WriteAllBytes (photo, new Texture2D (640, 800).EncodeToPNG ());
			tailor t = new GameObject ("tailor", typeof(RectTransform)).AddComponent<tailor> ();
			t.res = new GameObject ("res", typeof(RectTransform), typeof(UnityEngine.UI.RawImage)).GetComponent<UnityEngine.UI.RawImage> ();
			t.btn1 = new GameObject ("btn", typeof(RectTransform)).AddComponent<DortaviaButton> ();
			t.objLoading = new GameObject ("loading");
			int before = uploadingPhoto.getCount ();
			t.Init (photo);
			// The click saves icon_head.jpg and raises the upload count before returning; the
			// upload itself finishes later.
			t.btn1.dispatchEvent (DortaviaEventEnum.onClickEvent);
			string icon = Application.persistentDataPath + "/icon_head.jpg";
			Texture2D saved = new Texture2D (2, 2);
			Assert.True (saved.LoadImage (File.ReadAllBytes (icon)));
			Assert.Equal (new[] { 256, before + 1 }, new[] { saved.width, uploadingPhoto.getCount () });
			for (int i = 0; i < 1000 && ok.Count + failed.Count == 0; i++) {
				PlayerLoop.Frame ();
				Thread.Sleep (2);
			}
			if (up == "upload") {
				string text = "local=ch\nfile=icon_head.jpg:" + new FileInfo (icon).Length + "\n";
				Assert.Equal (text, Assert.Single (ok).data);
				// s.posts keeps each post's path followed by its echo.
				Assert.Contains ("/upload\n" + text, s.posts);
			} else {
				// The missing path ends in the upload error event with the status line, and no
				// success event.
				Assert.Equal ("404 Not Found", Assert.Single (failed).data);
				Assert.Empty (ok);
			}
			s.Stop ();
		}
	}

	[Fact]
	public void StartupReportPostsOnPhoneOnlyForNewerIdsAndSavesIt ()
	{
		StandInServer s = Serve ();
		// The platform is set to Android here; Engine.Fresh sets it back to WindowsPlayer for the
		// next test.
		Application.platform = RuntimePlatform.Android;
		DortaviaVer.report_url = s.url + "report";
		DortaviaLuaIO.isFirstInstall = true;
		DortaviaCore.haveRoled = false;
		DortaviaCore.reportId1 = 4;
		// With the stored reportId1 at 4, "5" is posted and "3" is not.
		GameReport.gameReportData ("5");
		GameReport.gameReportData ("3");
		for (int i = 0; i < 500 && s.posts.Count == 0; i++) {
			PlayerLoop.Frame ();
			Thread.Sleep (2);
		}
		// Twenty more frames give any second post time to show up before asserting that there is
		// only one.
		PlayerLoop.Run (20);
		// These statics outlive the test, so they are reset before any assert can fail.
		DortaviaLuaIO.isFirstInstall = false;
		DortaviaVer.report_url = string.Empty;
		string post;
		Assert.True (s.posts.TryDequeue (out post));
		Assert.Empty (s.posts);
		Dictionary<string, string> f = new Dictionary<string, string> ();
		foreach (string line in post.Split ('\n')) {
			// Limiting the split to 2 parts keeps any "=" inside a value.
			string[] kv = line.Split ('=', 2);
			if (kv.Length == 2)
				f [kv [0]] = kv [1];
		}
		Assert.StartsWith ("/report", post);
		Assert.Equal ("5", f ["state"]);
		Assert.Equal ("02:00:00:00:00:00", f ["mac"]);
		Assert.Equal ("1280,720", f ["resolution"]);
		// verifyKey is the MD5 of time, product id, mac and a fixed salt, in that order.
		Assert.Equal (DortaviaLuaUtil.md5 (f ["time"] + DortaviaVer.productid + f ["mac"] + "REPORT_SIGN_SALT"), f ["verifyKey"]);
		Assert.Equal ("ch", f ["local"]);
		// The posted id is written into the saved game info.
		Assert.Contains ("\"reportId1\":5", SharedObject.getValue (GameSaveData.gameInfo_key2, GameSaveData.gameInfo_key));
		s.Stop ();
	}

	[Fact]
	public void BundleLoaderDownloadsAgainAfterAFailedDownload ()
	{
		StandInServer s = Serve ();
		BundleGroupLoader b = new BundleGroupLoader ();
		List<DortaviaEvent> got = Listen (b);
		string to = Path.Combine (s.folder, "copy.txt");
		// The first download fails on a refused port, and the same loader must then succeed with a
		// working URL.
		b.LoadFromWWW ("http://127.0.0.1:" + ClosedPort () + "/ver.txt", to, false);
		Assert.Equal (DortaviaEventEnum.onErrorEvent, Wait (got).name);
		got.Clear ();
		b.LoadFromWWW (s.url + "ver.txt", to, false);
		Assert.Equal (DortaviaEventEnum.onCompleteEvent, Wait (got).name);
		Assert.Equal ("v1", File.ReadAllText (to));
		s.Stop ();
	}

	[Fact]
	public void EncryptedImageThatFailsToDownloadGivesNull ()
	{
		StandInServer s = Serve ();
		new GameObject ("des").AddComponent<ImageDESManager> ();
		List<Texture2D> got = new List<Texture2D> ();
		// The file does not exist, so the callback receives null exactly once.
		Singleton<ImageDESManager>.Instance.loadImg (s.url + "none.im", got.Add);
		for (int i = 0; i < 1000 && got.Count == 0; i++) {
			PlayerLoop.Frame ();
			Thread.Sleep (2);
		}
		Assert.Null (Assert.Single (got));
		s.Stop ();
	}

	[Fact]
	public void DownfileTakesTheWholeFileFromAServerIgnoringRangeWithoutLength ()
	{
		Engine.Fresh ();
		byte[] body = new byte[3000];
		Array.Fill (body, (byte)'b');
		string url;
		// The listener ignores any Range header and sends 3000 bytes without a Content-Length.
		HttpListener l = Answer (c => {
			c.Response.OutputStream.Write (body);
			c.Response.Close ();
		}, out url);
		string file = Path.Combine (Directory.CreateDirectory (Application.persistentDataPath).FullName, "a.bin");
		// 100 bytes are already on disk. Afterwards the file must hold only the 3000 served bytes,
		// not the old bytes with new ones appended.
		File.WriteAllText (file, new string ('a', 100));
		DownloadFileProxy p = new DownloadFileProxy ();
		List<DortaviaEvent> got = Listen (p);
		p.downfile (new ResTempData { url = url + "a.bin", clientURL = file });
		p.startFrame ();
		DortaviaEvent e = Wait (got);
		p.killThread ();
		l.Close ();
		Assert.Null (e.data2);
		Assert.Equal (body, File.ReadAllBytes (file));
	}

	[Fact]
	public void StalledDownloadTimesOutWithOneError ()
	{
		Engine.Fresh ();
		ManualResetEventSlim release = new ManualResetEventSlim ();
		string url;
		HttpListener l = Answer (c => {
			// The response promises 1000 bytes, sends 10, and then holds the connection until
			// released, so the download stalls.
			c.Response.ContentLength64 = 1000;
			c.Response.OutputStream.Write (new byte[10]);
			c.Response.OutputStream.Flush ();
			release.Wait ();
			c.Response.Abort ();
		}, out url);
		RequestMessageQueue errors = new RequestMessageQueue (null);
		DownloadFile d = new DownloadFile ();
		// The worker thread is created and started by hand here.
		d.thread = new Thread (d.HandleLog) { IsBackground = true };
		d.thread.Start ();
		// errors is the queue that collects failures for this request.
		d.push (new ArrayList { url + "a.bin", Path.Combine (Application.persistentDataPath, "a.bin"), null, null, errors, null });
		// Polls for up to about 5 seconds until d.count reaches 10.
		for (int i = 0; i < 500 && d.count < 10; i++)
			Thread.Sleep (10);
		// Six timeout checks on the stalled download, followed by the aborted connection, must
		// together raise only one error.
		for (int i = 0; i < 6; i++)
			d.checkTimeout ();
		release.Set ();
		Thread.Sleep (500);
		d.killThread ();
		l.Close ();
		Assert.Equal (1, errors.Count);
	}

	[Fact]
	public void DownfileUnloadedByAProgressListenerDropsTheErrorAfterIt ()
	{
		StandInServer s = Serve ();
		File.WriteAllBytes (Path.Combine (s.folder, "a.bin"), new byte[5000]);
		// The server ends each transfer after 1000 of the 5000 bytes.
		s.cutAfter = 1000;
		// The target lies next to the www folder, in the test root.
		string file = Path.Combine (s.folder, "..", "a.bin");
		DownloadFileProxy p = new DownloadFileProxy ();
		List<DortaviaEvent> got = Listen (p);
		// The first progress event unloads the proxy.
		p.addEventListener (DortaviaEventEnum.onProgressEvent, e => p.unload ());
		p.downfile (new ResTempData { url = s.url + "a.bin", clientURL = file });
		// Waits until the cut-off partial file of 1000 bytes is on disk.
		for (int i = 0; i < 500 && !(File.Exists (file) && new FileInfo (file).Length == 1000); i++)
			Thread.Sleep (10);
		Thread.Sleep (100);
		List<string> thrown = new List<string> ();
		// Collects any exception logged while the proxy handles its queued events.
		Application.LogCallback cb = (c, st, t) => {
			if (t == LogType.Exception)
				thrown.Add (c);
		};
		Application.logMessageReceived += cb;
		p.startFrame ();
		PlayerLoop.Run (5);
		Application.logMessageReceived -= cb;
		p.killThread ();
		s.Stop ();
		Assert.Empty (thrown);
		// After unloading, neither the error nor any exception is delivered.
		Assert.Empty (got);
	}
}
