using System.Collections.Generic;
using System.IO;
using System.Threading;
using Server;
using UnityEngine;
using Xunit;

[Collection ("Engine")]
public class HttpTests
{
	static StandInServer Serve ()
	{
		string root = Engine.Fresh ();
		StandInServer s = new StandInServer (Path.Combine (root, "www"));
		Directory.CreateDirectory (s.folder);
		File.WriteAllText (Path.Combine (s.folder, "ver.txt"), "v1");
		s.Start ();
		return s;
	}

	static List<DortaviaEvent> Listen (DortaviaDyMonoBehaviour http)
	{
		List<DortaviaEvent> got = new List<DortaviaEvent> ();
		http.addEventListener (DortaviaEventEnum.onCompleteEvent, got.Add);
		http.addEventListener (DortaviaEventEnum.onErrorEvent, got.Add);
		return got;
	}

	static DortaviaEvent Wait (List<DortaviaEvent> got)
	{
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
		Assert.Equal ("name=a b\nlocal=ch\nfile=:0\n", e.data);
		got.Clear ();
		http.gett (s.url + "ver.txt");
		Assert.Equal ("v1", Wait (got).data);
		got.Clear ();
		http.gett (s.url + "none.txt");
		e = Wait (got);
		Assert.Equal (DortaviaEventEnum.onErrorEvent, e.name);
		Assert.Equal ("404 Not Found", e.data);
		s.Stop ();
	}

	[Fact]
	public void NetCheckPayloadSerializesPublicPropertiesWithGame ()
	{
		NetCheckJsonData d = new NetCheckJsonData ();
		d.url.Add ("http://127.0.0.1/a");
		d.game.projectId = "7";
		d.game.serverId = "s1";
		Assert.Equal ("{\"url\":[\"http://127.0.0.1/a\"],\"socket\":[],\"game\":{\"projectId\":\"7\",\"projectName\":null,\"projectVersion\":null,\"channelId\":null,\"channelVersion\":null,\"userId\":null,\"serverId\":\"s1\"}}", d.Serialize ());
	}

	static int ClosedPort ()
	{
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
		Assert.Equal ("a=1\npic=p.png:3\nlocal=ch\ndoc=v.txt:2\n", e.data);
		Assert.NotEmpty (progress);
		got.Clear ();
		http.AddHeader ("Content-Type", "multipart/form-data");
		http.AddField ("b", "2");
		http.post (s.url + "up");
		Assert.Equal ("b=2\nlocal=ch\nfile=:0\n", Wait (got).data);
		got.Clear ();
		http.AddField ("a", "2");
		http.post ("http://127.0.0.1:" + ClosedPort () + "/up");
		e = Wait (got);
		Assert.Equal (DortaviaEventEnum.onErrorEvent, e.name);
		Assert.Contains ("refused", (string)e.data);
		got.Clear ();
		http.post (s.url + "up");
		http.stop ();
		PlayerLoop.Run (20);
		Assert.Empty (got);
		s.Stop ();
	}

	[Fact]
	public void HttpSendsSameFormFromWorkerThread ()
	{
		StandInServer s = Serve ();
		DortaviaHttp http = new DortaviaHttp ();
		List<DortaviaEvent> got = Listen (http);
		http.AddField ("t", "x y");
		http.AddFilePath ("doc", Path.Combine (s.folder, "ver.txt"), "v.txt");
		http.sendPostByThread (s.url + "t");
		Assert.Equal ("t=x y\nlocal=ch\ndoc=v.txt:2\n", Wait (got).data);
		s.Stop ();
	}

	[Fact]
	public void AvatarCropIsScaledSavedAndUploadedThenAnswerRaisesSucceedOr404Error ()
	{
		foreach (string up in new[] { "upload", "none/upload" }) {
			StandInServer s = Engine.Boot (Engine.Fresh (), "{\"app_version\":\"1.0.0\",\"img_upload_url\":\"$" + up + "\"}");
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
				Assert.Contains ("/upload\n" + text, s.posts);
			} else {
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
		Application.platform = RuntimePlatform.Android;
		DortaviaVer.report_url = s.url + "report";
		DortaviaLuaIO.isFirstInstall = true;
		DortaviaCore.haveRoled = false;
		DortaviaCore.reportId1 = 4;
		GameReport.gameReportData ("5");
		GameReport.gameReportData ("3");
		for (int i = 0; i < 500 && s.posts.Count == 0; i++) {
			PlayerLoop.Frame ();
			Thread.Sleep (2);
		}
		PlayerLoop.Run (20);
		DortaviaLuaIO.isFirstInstall = false;
		DortaviaVer.report_url = string.Empty;
		string post;
		Assert.True (s.posts.TryDequeue (out post));
		Assert.Empty (s.posts);
		Dictionary<string, string> f = new Dictionary<string, string> ();
		foreach (string line in post.Split ('\n')) {
			string[] kv = line.Split ('=', 2);
			if (kv.Length == 2)
				f [kv [0]] = kv [1];
		}
		Assert.StartsWith ("/report", post);
		Assert.Equal ("5", f ["state"]);
		Assert.Equal ("02:00:00:00:00:00", f ["mac"]);
		Assert.Equal ("1280,720", f ["resolution"]);
		Assert.Equal (DortaviaLuaUtil.md5 (f ["time"] + DortaviaVer.productid + f ["mac"] + "REPORT_SIGN_SALT"), f ["verifyKey"]);
		Assert.Equal ("ch", f ["local"]);
		Assert.Contains ("\"reportId1\":5", SharedObject.getValue (GameSaveData.gameInfo_key2, GameSaveData.gameInfo_key));
		s.Stop ();
	}
}
