/*
 * Starts unzip workers on background threads and delivers their outcome through two
 * RequestMessageQueues, one for completion and one for errors. A TimeManager frame listener drains
 * both. Every started worker goes into a locked list so closeAll can kill them all, and
 * removeDownThread takes one out.
 */
using System.Collections.Generic;
using System.Threading;

public class UnZipThread
{
	private static List<ThreadBase> downThreads = new List<ThreadBase> ();

	public static void unzipToCache (byte[] bytes, string password, RequestMessageQueue.QueueCallback complete, RequestMessageQueue.QueueCallback error)
	{
		// Each callback gets its own queue with a null owner.
		RequestMessageQueue c = queue (complete), e = queue (error);
		// useNewLuaLoader picks the worker type. The new path registers Lua functions on the
		// calling thread before its worker starts.
		if (DortaviaCore.useNewLuaLoader) {
			DortaviaLuaInit.Instance.RegisterFunc ();
			UnzipToCacheNew u = new UnzipToCacheNew ();
			u.streamBytes = bytes;
			u.Password = password;
			u.completeCall = c;
			u.errorCall = e;
			start (u, u.unzip, c, e);
		} else {
			UnzipToCache u = new UnzipToCache ();
			u.streamBytes = bytes;
			u.Password = password;
			u.completeCall = c;
			u.errorCall = e;
			start (u, u.unzip, c, e);
		}
	}

	public static void unzip (string zipFile, string folder, RequestMessageQueue.QueueCallback complete, RequestMessageQueue.QueueCallback error)
	{
		RequestMessageQueue c = queue (complete), e = queue (error);
		DortaviaUnzip u = new DortaviaUnzip ();
		// The zip path goes into httpURL and the destination folder into clientURL.
		u.httpURL = zipFile;
		u.clientURL = folder;
		u.completeCall = c;
		u.errorCall = e;
		start (u, u.UnZipFile, c, e);
	}

	private static RequestMessageQueue queue (RequestMessageQueue.QueueCallback f)
	{
		RequestMessageQueue q = new RequestMessageQueue (null);
		q.queueFun = f;
		return q;
	}

	private static void start (ThreadBase t, ThreadStart run, RequestMessageQueue c, RequestMessageQueue e)
	{
		int id = 0;
		// On the first frame where either queue holds a message, the listener removes itself and
		// drains completion, then error.
		id = TimeManager.Instance ().addFrameListener (delegate(object[] args) {
			if (c.Count + e.Count > 0) {
				TimeManager.Instance ().removeFrameListener (id);
				c.Update ();
				e.Update ();
			}
		}, "UnZipThread");
		// The worker's trace lines go to ThreadManager's logQueue.
		t.logCall = ThreadManager.Instance ().logQueue;
		// The list is locked here, in removeDownThread and in closeAll, because those may run on
		// different threads.
		lock (downThreads) {
			downThreads.Add (t);
		}
		// The thread starts last, so the listener and the list entry already exist when it runs.
		t.thread = new Thread (run);
		t.thread.IsBackground = true;
		t.thread.Start ();
	}

	public static void removeDownThread (ThreadBase t)
	{
		lock (downThreads) {
			downThreads.Remove (t);
		}
	}

	public static void closeAll ()
	{
		lock (downThreads) {
			// A snapshot is iterated, so a killThread that removes its own entry does not disturb
			// the loop; the lock is re-entrant on the same thread.
			foreach (ThreadBase t in downThreads.ToArray ()) {
				t.killThread ();
			}
		}
	}
}
