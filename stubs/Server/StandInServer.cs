// Stand-in for the game's servers: a folder over HTTP and the game's TCP socket, both on 127.0.0.1.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Server
{
	public class Packet
	{
		public short head;
		public short back;
		public bool compressed;
		public byte[] body;
	}

	public class StandInServer
	{
		public string folder;
		public int httpPort;
		public int tcpPort;
		public short errorCode;
		public long cutAfter;
		public readonly ConcurrentQueue<string> posts = new ConcurrentQueue<string> ();
		public readonly ConcurrentQueue<Packet> received = new ConcurrentQueue<Packet> ();
		public int accepted;
		HttpListener http;
		TcpListener tcp;
		readonly List<TcpClient> clients = new List<TcpClient> ();

		public StandInServer (string folder, int httpPort = 0, int tcpPort = 0)
		{
			this.folder = Path.GetFullPath (folder);
			this.httpPort = httpPort;
			this.tcpPort = tcpPort;
		}

		public string url { get { return "http://127.0.0.1:" + httpPort + "/"; } }

		public void Start ()
		{
			tcp = new TcpListener (IPAddress.Loopback, tcpPort);
			tcp.Start ();
			tcpPort = ((IPEndPoint)tcp.LocalEndpoint).Port;
			if (httpPort == 0) {
				TcpListener t = new TcpListener (IPAddress.Loopback, 0);
				t.Start ();
				httpPort = ((IPEndPoint)t.LocalEndpoint).Port;
				t.Stop ();
			}
			http = new HttpListener ();
			http.Prefixes.Add (url);
			http.Start ();
			new Thread (httpLoop) { IsBackground = true }.Start ();
			new Thread (tcpLoop) { IsBackground = true }.Start ();
		}

		public void Stop ()
		{
			http.Close ();
			tcp.Stop ();
			Drop ();
		}

		public void Drop ()
		{
			lock (clients) {
				foreach (TcpClient c in clients)
					c.Close ();
				clients.Clear ();
			}
		}

		void httpLoop ()
		{
			while (http.IsListening) {
				HttpListenerContext ctx;
				try {
					ctx = http.GetContext ();
				} catch (Exception) {
					return;
				}
				ThreadPool.QueueUserWorkItem (_ => {
					try {
						serve (ctx);
					} catch (Exception) {
						ctx.Response.Abort ();
					}
				});
			}
		}

		void serve (HttpListenerContext ctx)
		{
			HttpListenerRequest req = ctx.Request;
			HttpListenerResponse res = ctx.Response;
			string path = Path.GetFullPath (Path.Combine (folder, Uri.UnescapeDataString (req.Url.AbsolutePath).TrimStart ('/')));
			if (req.HttpMethod == "POST") {
				MemoryStream ms = new MemoryStream ();
				req.InputStream.CopyTo (ms);
				if (!Directory.Exists (Path.GetDirectoryName (path))) {
					res.StatusCode = 404;
					res.Close ();
					return;
				}
				string text = formText (req.ContentType ?? "", ms.ToArray ());
				Console.WriteLine ("POST " + req.Url.PathAndQuery + " " + text.Replace ("\n", " "));
				posts.Enqueue (req.Url.PathAndQuery + "\n" + text);
				byte[] b = Encoding.UTF8.GetBytes (text);
				res.ContentType = "text/plain; charset=utf-8";
				res.ContentLength64 = b.Length;
				res.OutputStream.Write (b, 0, b.Length);
				res.Close ();
				return;
			}
			if (!path.StartsWith (folder) || !File.Exists (path)) {
				res.StatusCode = 404;
				res.Close ();
				return;
			}
			long len = new FileInfo (path).Length, start = 0, end = len - 1;
			res.AddHeader ("Accept-Ranges", "bytes");
			string range = req.Headers ["Range"];
			if (range != null && range.StartsWith ("bytes=")) {
				string[] r = range.Substring (6).Split ('-');
				start = r [0] == "" ? len - long.Parse (r [1]) : long.Parse (r [0]);
				if (r [0] != "" && r [1] != "")
					end = Math.Min (end, long.Parse (r [1]));
				if (start >= len || start < 0) {
					res.StatusCode = 416;
					res.AddHeader ("Content-Range", "bytes */" + len);
					res.Close ();
					return;
				}
				res.StatusCode = 206;
				res.AddHeader ("Content-Range", "bytes " + start + "-" + end + "/" + len);
			}
			res.ContentLength64 = end - start + 1;
			if (req.HttpMethod == "HEAD") {
				res.Close ();
				return;
			}
			long cut = Interlocked.Exchange (ref cutAfter, 0);
			using (FileStream fs = File.OpenRead (path)) {
				fs.Position = start;
				long left = cut > 0 ? Math.Min (cut, end - start + 1) : end - start + 1;
				byte[] buf = new byte[65536];
				while (left > 0) {
					int n = fs.Read (buf, 0, (int)Math.Min (buf.Length, left));
					res.OutputStream.Write (buf, 0, n);
					left -= n;
				}
			}
			if (cut > 0 && cut < end - start + 1) {
				res.OutputStream.Flush ();
				res.Abort ();
				return;
			}
			res.Close ();
		}

		static string formText (string contentType, byte[] body)
		{
			StringBuilder sb = new StringBuilder ();
			int bi = contentType.IndexOf ("boundary=");
			if (bi < 0) {
				foreach (string kv in Encoding.UTF8.GetString (body).Split ('&')) {
					if (kv == "")
						continue;
					string[] p = kv.Split ('=', 2);
					sb.Append (unescape (p [0])).Append ('=').Append (p.Length > 1 ? unescape (p [1]) : "").Append ('\n');
				}
				return sb.ToString ();
			}
			string boundary = "--" + contentType.Substring (bi + 9).Split (';') [0].Trim ('"');
			string all = Encoding.Latin1.GetString (body);
			foreach (string part in all.Split (boundary)) {
				int h = part.IndexOf ("\r\n\r\n");
				if (h < 0)
					continue;
				string head = part.Substring (0, h);
				string content = part.Substring (h + 4);
				if (content.EndsWith ("\r\n"))
					content = content.Substring (0, content.Length - 2);
				string name = attr (head, "name");
				string file = attr (head, "filename");
				sb.Append (name).Append ('=');
				if (file != null)
					sb.Append (file).Append (':').Append (content.Length);
				else
					sb.Append (Encoding.UTF8.GetString (Encoding.Latin1.GetBytes (content)));
				sb.Append ('\n');
			}
			return sb.ToString ();
		}

		static string unescape (string s)
		{
			return Uri.UnescapeDataString (s.Replace ('+', ' '));
		}

		static string attr (string head, string key)
		{
			int i = head.IndexOf (" " + key + "=\"");
			if (i < 0)
				i = head.IndexOf (";" + key + "=\"");
			if (i < 0)
				return null;
			i += key.Length + 3;
			return head.Substring (i, head.IndexOf ('"', i) - i);
		}

		void tcpLoop ()
		{
			while (true) {
				TcpClient c;
				try {
					c = tcp.AcceptTcpClient ();
				} catch (Exception) {
					return;
				}
				lock (clients)
					clients.Add (c);
				Interlocked.Increment (ref accepted);
				new Thread (() => session (c)) { IsBackground = true }.Start ();
			}
		}

		void session (TcpClient c)
		{
			try {
				NetworkStream s = c.GetStream ();
				byte[] len = new byte[4];
				while (true) {
					s.ReadExactly (len, 0, 4);
					byte[] p = new byte[readInt (len, 0)];
					s.ReadExactly (p, 0, p.Length);
					Packet pk = new Packet ();
					pk.head = (short)(p [0] << 8 | p [1]);
					pk.back = (short)(p [2] << 8 | p [3]);
					pk.compressed = p.Length > 4 && p [4] == 1;
					byte[] body = p.Length > 5 ? p [5..] : new byte[0];
					pk.body = pk.compressed ? inflate (body) : body;
					received.Enqueue (pk);
					if (pk.head == -1)
						break;
					byte[] r = new byte[4 + 7 + body.Length];
					int n = r.Length - 4;
					r [0] = (byte)(n >> 24); r [1] = (byte)(n >> 16); r [2] = (byte)(n >> 8); r [3] = (byte)n;
					Array.Copy (p, 0, r, 4, 4);
					r [8] = (byte)(errorCode >> 8); r [9] = (byte)errorCode;
					r [10] = (byte)(pk.compressed ? 1 : 0);
					Array.Copy (body, 0, r, 11, body.Length);
					s.Write (r, 0, r.Length);
				}
			} catch (Exception) {
			}
			lock (clients)
				clients.Remove (c);
			c.Close ();
		}

		static int readInt (byte[] b, int i)
		{
			return b [i] << 24 | b [i + 1] << 16 | b [i + 2] << 8 | b [i + 3];
		}

		static byte[] inflate (byte[] b)
		{
			MemoryStream o = new MemoryStream ();
			using (ZLibStream z = new ZLibStream (new MemoryStream (b), CompressionMode.Decompress))
				z.CopyTo (o);
			return o.ToArray ();
		}
	}
}
