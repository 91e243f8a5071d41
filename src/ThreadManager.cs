/*
 * Lazily created singleton that coordinates background work. It tracks active downloads and polls
 * them for timeouts every 2 seconds while any exist, and it owns two log writer threads. It also
 * runs the package CRC scan on a background thread, with the result delivered through a frame
 * callback.
 */
using System.Collections.Generic;

public class ThreadManager
{
	private static ThreadManager instance;

	public static ThreadManager Instance ()
	{
		if (instance == null) {
			instance = new ThreadManager ();
		}
		return instance;
	}

	public void close ()
	{
		// Only unzip workers are closed; downloads and log writers are not touched here.
		UnZipThread.closeAll ();
	}

	public WriteLogThread writeLogThread = new WriteLogThread ("outLog.txt");
	public WriteLogThread writeLogThread2 = new WriteLogThread ("outWarning.txt");
	public static bool checkTimeoutEnabled = true;
	public RequestMessageQueue logQueue;
	private List<DownloadFile> downThreads = new List<DownloadFile> ();
	private int timeoutId;

	public void addDownThread (DownloadFile d)
	{
		downThreads.Add (d);
		// The interval starts with the first download; a timeoutId of 0 means none is running.
		if (timeoutId == 0) {
			timeoutId = TimeManager.Instance ().setInterval (checkTimeout, 2, "ThreadManager");
		}
	}

	public void removeDownThread (DownloadFile d)
	{
		downThreads.Remove (d);
		// The interval is cancelled when the list empties and the id reset to 0, so the next add
		// starts a fresh one.
		if (downThreads.Count == 0) {
			TimeManager.Instance ().clearSetTimeout (timeoutId);
			timeoutId = 0;
		}
	}

	private void checkTimeout (params object[] args)
	{
		// The static flag switches off all timeout checks at once without stopping the interval.
		if (!checkTimeoutEnabled) {
			return;
		}
		// A copy is iterated so a download can remove itself during its check.
		foreach (DownloadFile d in downThreads.ToArray ()) {
			d.checkTimeout ();
		}
	}

	public void pkgCRC_check (string appVer)
	{
		string dir = DortaviaServices.cacheFold + "/update/" + appVer;
		// -1 marks the scan as unfinished; the worker writes its count, 0 or more, when done.
		int n = -1;
		new System.Threading.Thread (() => {
			int b = 0;
			if (System.IO.Directory.Exists (dir)) {
				foreach (string f in System.IO.Directory.GetFiles (dir, "*.pkg")) {
					if (PkgCrcQueue.broken (f)) {
						b++;
					}
				}
			}
			n = b;
		}) { IsBackground = true }.Start ();
		int id = 0;
		id = TimeManager.Instance ().addFrameListener (delegate(object[] args) {
			// Volatile.Read makes the worker's write visible. The listener polls every frame and
			// removes itself once a count arrives.
			if (System.Threading.Volatile.Read (ref n) >= 0) {
				TimeManager.Instance ().removeFrameListener (id);
				// The count goes to the same loading-screen callback that PkgCrcQueue.run uses.
				Loading.instance.ld1.afterPKg_CRC (n);
			}
		}, "ThreadManager");
	}
}
