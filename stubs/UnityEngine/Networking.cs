// Stand-in for UnityEngine.Networking (the Unity 5.x UnityWebRequest API) over HttpClient: a worker reads the response, the player loop hands it on.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;

namespace UnityEngine.Networking
{
	public partial class UnityWebRequest : IDisposable
	{
		public const string kHttpVerbGET = "GET";
		public const string kHttpVerbHEAD = "HEAD";
		public const string kHttpVerbPOST = "POST";
		static readonly HttpClient client = new HttpClient (new HttpClientHandler { AutomaticDecompression = DecompressionMethods.None, UseCookies = false }) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

		public string url;
		public string method;
		public DownloadHandler downloadHandler;
		public UploadHandler uploadHandler;
		public int timeout;
		public long responseCode { get; private set; }
		public string error { get; private set; }
		public bool isError { get; private set; }
		public float uploadProgress { get; private set; }
		public ulong downloadedBytes { get; private set; }
		readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string> ();
		readonly Dictionary<string, string> responseHeaders = new Dictionary<string, string> (StringComparer.OrdinalIgnoreCase);
		readonly ConcurrentQueue<byte[]> chunks = new ConcurrentQueue<byte[]> ();
		CancellationTokenSource cancel;
		volatile bool finished;
		long contentLength = -1;
		Operation op;

		public UnityWebRequest (string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
		{
			this.url = url;
			this.method = method;
			this.downloadHandler = downloadHandler;
			this.uploadHandler = uploadHandler;
		}

		public static UnityWebRequest Get (string url)
		{
			return new UnityWebRequest (url, kHttpVerbGET, new DownloadHandlerBuffer (), null);
		}

		public static UnityWebRequest Head (string url)
		{
			return new UnityWebRequest (url, kHttpVerbHEAD, null, null);
		}

		public void SetRequestHeader (string name, string value)
		{
			requestHeaders [name] = value;
		}

		public string GetResponseHeader (string name)
		{
			string v;
			return responseHeaders.TryGetValue (name, out v) ? v : null;
		}

		public bool isDone {
			get {
				// Queued chunks reach the download handler only here, so in this stub data arrives
				// only while something polls isDone or downloadProgress. Unity delivers it every
				// frame without polling.
				Pump ();
				return finished && chunks.IsEmpty;
			}
		}

		public float downloadProgress {
			get { return isDone ? 1f : contentLength > 0 ? (float)downloadedBytes / contentLength : 0f; }
		}

		public AsyncOperation Send ()
		{
			// A second Send returns the first operation in this stub, whereas Unity throws
			// InvalidOperationException once a request has already been sent.
			if (op != null)
				return op;
			op = new Operation (this);
			cancel = new CancellationTokenSource ();
			if (timeout > 0)
				cancel.CancelAfter (timeout * 1000);
			System.Threading.Tasks.Task.Run (() => Run (cancel.Token));
			return op;
		}

		async System.Threading.Tasks.Task Run (CancellationToken token)
		{
			try {
				HttpRequestMessage msg = new HttpRequestMessage (new HttpMethod (method), url);
				if (uploadHandler != null && uploadHandler.data != null)
					msg.Content = new ByteArrayContent (uploadHandler.data);
				foreach (KeyValuePair<string, string> h in requestHeaders) {
					if (string.IsNullOrEmpty (h.Value))
						continue;
					if (!msg.Headers.TryAddWithoutValidation (h.Key, h.Value) && msg.Content != null) {
						msg.Content.Headers.Remove (h.Key);
						msg.Content.Headers.TryAddWithoutValidation (h.Key, h.Value);
					}
				}
				uploadProgress = 1f;
				using (HttpResponseMessage res = await client.SendAsync (msg, HttpCompletionOption.ResponseHeadersRead, token)) {
					foreach (KeyValuePair<string, IEnumerable<string>> h in res.Headers)
						responseHeaders [h.Key] = string.Join (",", h.Value);
					foreach (KeyValuePair<string, IEnumerable<string>> h in res.Content.Headers)
						responseHeaders [h.Key] = string.Join (",", h.Value);
					contentLength = res.Content.Headers.ContentLength ?? -1;
					responseCode = (long)res.StatusCode;
					if (downloadHandler != null && method != kHttpVerbHEAD) {
						using (Stream s = await res.Content.ReadAsStreamAsync (token)) {
							byte[] buf = new byte[65536];
							int n;
							while ((n = await s.ReadAsync (buf, 0, buf.Length, token)) > 0) {
								byte[] c = new byte[n];
								Buffer.BlockCopy (buf, 0, c, 0, n);
								chunks.Enqueue (c);
							}
						}
					}
				}
			} catch (Exception e) {
				isError = true;
				error = e is OperationCanceledException ? "Request timeout" : e.Message;
			}
			finished = true;
		}

		void Pump ()
		{
			byte[] c;
			while (chunks.TryDequeue (out c)) {
				downloadedBytes += (ulong)c.Length;
				if (downloadHandler != null)
					downloadHandler.Receive (c);
			}
		}

		public void Dispose ()
		{
			if (cancel != null)
				cancel.Cancel ();
			downloadHandler = null;
		}

		class Operation : AsyncOperation
		{
			readonly UnityWebRequest req;
			public Operation (UnityWebRequest req) { this.req = req; }
			public override bool isDone { get { return req.isDone; } }
			public override float progress { get { return req.downloadProgress; } }
		}
	}

	public partial class DownloadHandler : IDisposable
	{
		public byte[] data { get { return GetData (); } }
		public string text { get { byte[] b = GetData (); return b == null ? null : System.Text.Encoding.UTF8.GetString (b); } }

		protected virtual byte[] GetData ()
		{
			return null;
		}

		protected virtual bool ReceiveData (byte[] data, int dataLength)
		{
			return true;
		}

		internal virtual void Receive (byte[] chunk)
		{
			ReceiveData (chunk, chunk.Length);
		}

		public void Dispose ()
		{
		}
	}

	public partial class DownloadHandlerBuffer : DownloadHandler
	{
		readonly MemoryStream ms = new MemoryStream ();

		protected override byte[] GetData ()
		{
			return ms.ToArray ();
		}

		protected override bool ReceiveData (byte[] data, int dataLength)
		{
			ms.Write (data, 0, dataLength);
			return true;
		}
	}

	public partial class DownloadHandlerScript : DownloadHandler
	{
		readonly byte[] buffer;

		public DownloadHandlerScript ()
		{
		}

		public DownloadHandlerScript (byte[] preallocatedBuffer)
		{
			buffer = preallocatedBuffer;
		}

		internal override void Receive (byte[] chunk)
		{
			if (buffer == null) {
				ReceiveData (chunk, chunk.Length);
				return;
			}
			for (int i = 0; i < chunk.Length; i += buffer.Length) {
				int n = Math.Min (buffer.Length, chunk.Length - i);
				Buffer.BlockCopy (chunk, i, buffer, 0, n);
				ReceiveData (buffer, n);
			}
		}
	}

	public partial class UploadHandler : IDisposable
	{
		public byte[] data { get; protected set; }

		public void Dispose ()
		{
		}
	}

	public partial class UploadHandlerRaw : UploadHandler
	{
		public UploadHandlerRaw (byte[] data)
		{
			this.data = data;
		}
	}
}
