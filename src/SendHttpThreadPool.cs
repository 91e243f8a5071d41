/*
 * Posts a DortaviaHttp request's form from a thread-pool thread and hands the outcome back through
 * the frame loop. The worker pushes a DortaviaEvent into a RequestMessageQueue. A frame listener
 * registered on the request waits until that queue has content, removes itself and drains it,
 * which dispatches the event from the request object.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using UnityEngine;

public class SendHttpThreadPool
{
	/// <summary>
	/// One HttpClient is shared by every request.
	/// </summary>
	private static readonly HttpClient client = new HttpClient ();

	public static void add (DortaviaHttp http)
	{
		// A request without a form sends a new, empty WWWForm instead.
		WWWForm form = http.getForm () ?? new WWWForm ();
		string url = http.getURL ();
		// Body and headers are read here on the calling thread, before the worker starts.
		byte[] data = form.data;
		Dictionary<string, string> headers = form.headers;
		RequestMessageQueue done = new RequestMessageQueue (http);
		done.queueFun = delegate(IRequestMessage f, object evt) {
			http.dispatchEvent ((DortaviaEvent)evt);
		};
		int frameId = 0;
		// The delegate captures the variable, and frameId is assigned before any frame can call
		// it, so it removes its own listener.
		frameId = http.addFrameListener (delegate(object[] args) {
			if (done.Count > 0) {
				http.removeFrameListener (frameId);
				done.Update ();
			}
		}, "SendHttpThreadPool");
		ThreadPool.QueueUserWorkItem (delegate {
			done.push (new RequestMessage (null, send (url, data, headers)));
		});
	}

	private static DortaviaEvent send (string url, byte[] data, Dictionary<string, string> headers)
	{
		try {
			ByteArrayContent content = new ByteArrayContent (data);
			foreach (KeyValuePair<string, string> h in headers) {
				content.Headers.TryAddWithoutValidation (h.Key, h.Value);
			}
			// .Result blocks the pool thread until the response arrives.
			using (HttpResponseMessage res = client.PostAsync (url, content).Result) {
				string text = res.Content.ReadAsStringAsync ().Result;
				if (!res.IsSuccessStatusCode) {
					// A non-success status becomes an error event whose text is the status code
					// and reason, for example "404 Not Found".
					return new DortaviaEvent (DortaviaEventEnum.onErrorEvent, (int)res.StatusCode + " " + res.ReasonPhrase);
				}
				return new DortaviaEvent (DortaviaEventEnum.onCompleteEvent, text);
			}
		} catch (Exception e) {
			// GetBaseException unwraps the AggregateException that .Result throws, so the message
			// names the underlying cause.
			return new DortaviaEvent (DortaviaEventEnum.onErrorEvent, e.GetBaseException ().Message);
		}
	}
}
