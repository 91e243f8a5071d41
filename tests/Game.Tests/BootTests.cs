using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Server;
using UnityEngine;
using Xunit;

[Collection ("Engine")]
public class BootTests
{
	static byte[] Data (int n)
	{
		return Enumerable.Range (0, n).Select (i => (byte)(i * 7)).ToArray ();
	}

	static List<DortaviaEvent> Run (List<DortaviaEvent> done, int n = 1)
	{
		for (int i = 0; i < 3000 && done.Count < n; i++) {
			PlayerLoop.Frame ();
			System.Threading.Thread.Sleep (1);
		}
		return done;
	}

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
		File.WriteAllBytes (file, data);
		string crc = new CRC.Crc32 ().createCRC (file);
		List<DortaviaEvent> done = Download (s.url + "a.bin", file, crc);
		Assert.Null (done [0].data2);
		Assert.Equal (data, File.ReadAllBytes (file));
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
		TcpListener l = new TcpListener (IPAddress.Loopback, 0);
		l.Start ();
		List<Socket> held = new List<Socket> ();
		l.BeginAcceptSocket (r => held.Add (l.EndAcceptSocket (r)), null);
		List<DortaviaEvent> done = Download ("http://127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port + "/a.bin", Path.Combine (Engine.Fresh (), "a.bin"), null);
		Assert.Equal ("", done [0].data2);
		l.Stop ();
	}
}
