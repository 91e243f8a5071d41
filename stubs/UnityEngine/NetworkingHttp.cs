// Stand-in for Unity's WWW, WWWForm and UnityWebRequest.Post(url, WWWForm) over HttpClient: a worker sends the request, the player loop waits on isDone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	public partial class WWWForm
	{
		readonly List<object[]> parts = new List<object[]> ();
		readonly string boundary = "----UnityForm" + Guid.NewGuid ().ToString ("N");
		bool containsFiles;

		public void AddField (string fieldName, string value)
		{
			parts.Add (new object[] { fieldName, value ?? "", null, null });
		}

		public void AddBinaryData (string fieldName, byte[] contents, string fileName = null, string mimeType = null)
		{
			containsFiles = true;
			parts.Add (new object[] { fieldName, contents, fileName, mimeType ?? "application/octet-stream" });
		}

		public Dictionary<string, string> headers {
			get {
				Dictionary<string, string> h = new Dictionary<string, string> ();
				h ["Content-Type"] = containsFiles ? "multipart/form-data; boundary=\"" + boundary + "\"" : "application/x-www-form-urlencoded";
				return h;
			}
		}

		public byte[] data {
			get {
				if (!containsFiles) {
					List<string> pairs = new List<string> ();
					foreach (object[] p in parts) {
						pairs.Add (Uri.EscapeDataString ((string)p [0]) + "=" + Uri.EscapeDataString ((string)p [1]));
					}
					return Encoding.UTF8.GetBytes (string.Join ("&", pairs));
				}
				MemoryStream ms = new MemoryStream ();
				foreach (object[] p in parts) {
					if (p [3] == null) {
						write (ms, "--" + boundary + "\r\nContent-Type: text/plain; charset=\"utf-8\"\r\nContent-Disposition: form-data; name=\"" + p [0] + "\"\r\n\r\n" + p [1] + "\r\n");
						continue;
					}
					write (ms, "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + p [0] + "\"; filename=\"" + p [2] + "\"\r\nContent-Type: " + p [3] + "\r\n\r\n");
					byte[] b = (byte[])p [1];
					ms.Write (b, 0, b.Length);
					write (ms, "\r\n");
				}
				write (ms, "--" + boundary + "--\r\n");
				return ms.ToArray ();
			}
		}

		static void write (MemoryStream ms, string s)
		{
			byte[] b = Encoding.UTF8.GetBytes (s);
			ms.Write (b, 0, b.Length);
		}
	}

	public partial class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient ();
		readonly CancellationTokenSource cancel = new CancellationTokenSource ();
		public string url;
		byte[] result;
		string failure;
		volatile bool done;

		public WWW (string url) : this (url, null, null)
		{
		}

		public WWW (string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			if (url.StartsWith ("file://")) {
				try {
					result = File.ReadAllBytes (new Uri (url).LocalPath);
				} catch (Exception e) {
					failure = e.Message;
				}
				done = true;
				return;
			}
			HttpRequestMessage msg = new HttpRequestMessage (postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null) {
				msg.Content = new ByteArrayContent (postData);
			}
			if (headers != null) {
				foreach (KeyValuePair<string, string> h in headers) {
					if (!msg.Headers.TryAddWithoutValidation (h.Key, h.Value) && msg.Content != null) {
						msg.Content.Headers.TryAddWithoutValidation (h.Key, h.Value);
					}
				}
			}
			System.Threading.Tasks.Task.Run (() => run (msg));
		}

		async System.Threading.Tasks.Task run (HttpRequestMessage msg)
		{
			try {
				using (HttpResponseMessage res = await client.SendAsync (msg, cancel.Token)) {
					result = await res.Content.ReadAsByteArrayAsync ();
					if (!res.IsSuccessStatusCode) {
						failure = (int)res.StatusCode + " " + res.ReasonPhrase;
					}
				}
			} catch (Exception e) {
				failure = e.Message;
			}
			done = true;
		}

		public bool isDone { get { return done; } }
		public string error { get { return done ? failure : null; } }
		public byte[] bytes { get { return done && result != null ? result : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString (bytes); } }
		public override bool keepWaiting { get { return !done; } }

		public void Dispose ()
		{
			cancel.Cancel ();
		}
	}
}

namespace UnityEngine.Networking
{
	public partial class UnityWebRequest
	{
		public static UnityWebRequest Post (string url, WWWForm form)
		{
			byte[] data = form.data;
			UnityWebRequest r = new UnityWebRequest (url, kHttpVerbPOST, new DownloadHandlerBuffer (), data.Length == 0 ? null : new UploadHandlerRaw (data));
			foreach (KeyValuePair<string, string> h in form.headers) {
				r.SetRequestHeader (h.Key, h.Value);
			}
			return r;
		}
	}
}
