// Stand-in for the XCurl native download plug-in (libcurl): HttpClient downloads resumed through <path>.tmp, checked by CRC32 (MD5 for exp.pkg), reported on the player loop.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Threading;
using UnityEngine;

public static class XCurl
{
	public static string GetDownloaderVersion ()
	{
		return "stand-in";
	}
}

public class XCurlDownloader : MonoBehaviour
{
	public interface IListener
	{
		void OnStart (uint taskId);

		void OnFinish (uint taskId);

		void OnCancelled (uint taskId);

		void OnError (uint taskId, int curlCode, int httpCode);

		void OnProgress (uint taskId, long curBytes, long totalBytes, long speed, long sizeDelta);

		void OnPatchDownloadComplete (long localFileSize);

		void onCheckCrcProgress (long readLen, long totalLen);

		void OnPatchCrcInvalid (string patch);

		void OnStartPatchCrc ();
	}

	const int WRITE_ERROR = 12, CURLE_COULDNT_RESOLVE_HOST = 6, CURLE_COULDNT_CONNECT = 7, CURLE_HTTP_RETURNED_ERROR = 22, CURLE_OPERATION_TIMEDOUT = 28, CURLE_RECV_ERROR = 56;
	static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
	public IListener Listener;
	public string Crc;
	public bool isEXP;
	readonly ConcurrentQueue<Action<IListener>> events = new ConcurrentQueue<Action<IListener>> ();
	readonly Dictionary<uint, CancellationTokenSource> tasks = new Dictionary<uint, CancellationTokenSource> ();
	static uint lastId;
	string error = string.Empty;

	public uint StartDownloadEx (string url, string proxy, int timeout, int lowSpeedLimit, int retries, List<string> headers, string localPath)
	{
		uint id = ++lastId;
		CancellationTokenSource cts = new CancellationTokenSource ();
		lock (tasks)
			tasks [id] = cts;
		string crc = Crc;
		bool md5 = isEXP;
		System.Threading.Tasks.Task.Run (() => Run (id, url, timeout, retries, headers, localPath, crc, md5, cts.Token));
		return id;
	}

	public uint StartDownload (string url, string proxy, int timeout, List<string> headers, string localPath)
	{
		return StartDownloadEx (url, proxy, timeout, 0, 5, headers, localPath);
	}

	public void CancelDownload (uint taskId)
	{
		lock (tasks) {
			CancellationTokenSource cts;
			if (tasks.TryGetValue (taskId, out cts))
				cts.Cancel ();
		}
	}

	public string getError ()
	{
		return error;
	}

	public bool isDownloading ()
	{
		lock (tasks)
			return tasks.Count > 0;
	}

	void Update ()
	{
		Action<IListener> e;
		while (events.TryDequeue (out e)) {
			if (Listener != null)
				e (Listener);
		}
	}

	void post (Action<IListener> e)
	{
		events.Enqueue (e);
	}

	async System.Threading.Tasks.Task Run (uint id, string url, int timeout, int retries, List<string> headers, string localPath, string crc, bool md5, CancellationToken token)
	{
		string tmp = localPath + ".tmp";
		post (l => l.OnStart (id));
		for (int attempt = 0;; attempt++) {
			int curl = 0, http = 0;
			try {
				long have = File.Exists (tmp) ? new FileInfo (tmp).Length : 0;
				HttpRequestMessage req = new HttpRequestMessage (HttpMethod.Get, url);
				foreach (string h in headers) {
					int c = h.IndexOf (':');
					if (c > 0)
						req.Headers.TryAddWithoutValidation (h.Substring (0, c).Trim (), h.Substring (c + 1).Trim ());
				}
				if (have > 0)
					req.Headers.Range = new RangeHeaderValue (have, null);
				CancellationTokenSource t = CancellationTokenSource.CreateLinkedTokenSource (token);
				t.CancelAfter (Math.Max (timeout, 1) * 1000);
				using (HttpResponseMessage res = await client.SendAsync (req, HttpCompletionOption.ResponseHeadersRead, t.Token)) {
					http = (int)res.StatusCode;
					if (http >= 400 && http != 416) {
						curl = CURLE_HTTP_RETURNED_ERROR;
						throw new HttpRequestException ("HTTP " + http);
					}
					if (http != 416) {
						if (http == 200)
							have = 0;
						long total = have + (res.Content.Headers.ContentLength ?? 0);
						curl = WRITE_ERROR;
						Directory.CreateDirectory (Path.GetDirectoryName (Path.GetFullPath (tmp)));
						using (FileStream fs = new FileStream (tmp, have > 0 ? FileMode.Append : FileMode.Create, FileAccess.Write))
						using (Stream s = await res.Content.ReadAsStreamAsync (t.Token)) {
							curl = 0;
							byte[] buf = new byte[65536];
							Stopwatch sw = Stopwatch.StartNew ();
							long cur = have, mark = have;
							int n;
							while ((n = await s.ReadAsync (buf, 0, buf.Length, t.Token)) > 0) {
								t.CancelAfter (Math.Max (timeout, 1) * 1000);
								curl = WRITE_ERROR;
								fs.Write (buf, 0, n);
								curl = 0;
								cur += n;
								if (sw.ElapsedMilliseconds >= 200 || cur >= total) {
									long delta = cur - mark, speed = delta * 1000 / Math.Max (sw.ElapsedMilliseconds, 1), c2 = cur;
									post (l => l.OnProgress (id, c2, total, speed, delta));
									mark = cur;
									sw.Restart ();
								}
							}
							if (cur < total)
								throw new IOException ("partial file");
						}
					}
				}
				break;
			} catch (Exception e) {
				if (token.IsCancellationRequested) {
					end (id);
					post (l => l.OnCancelled (id));
					return;
				}
				if (curl == 0) {
					HttpRequestException he = e as HttpRequestException;
					curl = e is OperationCanceledException ? CURLE_OPERATION_TIMEDOUT : he != null && he.HttpRequestError == HttpRequestError.NameResolutionError ? CURLE_COULDNT_RESOLVE_HOST : he != null && he.HttpRequestError == HttpRequestError.ConnectionError ? CURLE_COULDNT_CONNECT : CURLE_RECV_ERROR;
				}
				error = e.Message;
				int c1 = curl, h1 = http;
				post (l => l.OnError (id, c1, h1));
				if (curl == CURLE_HTTP_RETURNED_ERROR || curl == WRITE_ERROR || attempt >= retries) {
					end (id);
					return;
				}
				await System.Threading.Tasks.Task.Delay (1000);
			}
		}
		File.Move (tmp, localPath, true);
		long size = new FileInfo (localPath).Length;
		post (l => l.OnPatchDownloadComplete (size));
		if (!string.IsNullOrEmpty (crc)) {
			post (l => l.OnStartPatchCrc ());
			string got = md5 ? Convert.ToHexString (MD5.HashData (File.ReadAllBytes (localPath))) : crc32 (localPath);
			post (l => l.onCheckCrcProgress (size, size));
			if (!string.Equals (got, crc, md5 ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal)) {
				File.Delete (localPath);
				error = "crc " + got + " != " + crc;
				end (id);
				post (l => l.OnPatchCrcInvalid (localPath));
				return;
			}
		}
		end (id);
		post (l => l.OnFinish (id));
	}

	void end (uint id)
	{
		lock (tasks)
			tasks.Remove (id);
	}

	static string crc32 (string path)
	{
		uint crc = 0xFFFFFFFF;
		foreach (byte b in File.ReadAllBytes (path)) {
			crc ^= b;
			for (int k = 0; k < 8; k++)
				crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
		}
		return (crc ^ 0xFFFFFFFF).ToString ("x8");
	}
}
