/*
 * Appends log lines to a file in the cache folder on a background thread that each instance starts
 * itself, so callers only queue text. pushLog builds the path and pulses the waiting thread under
 * the queue lock. run dequeues one line at a time and ignores write errors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

public class WriteLogThread
{
	private string fileName;
	private Queue<string[]> logs = new Queue<string[]> ();

	public WriteLogThread (string fileName)
	{
		this.fileName = fileName;
		Thread thread = new Thread (run);
		thread.IsBackground = true;
		thread.Start ();
	}

	public void pushLog (string text)
	{
		string path = StringUtils.remove2Line (DortaviaLuaUtil.getCachePath () + "/" + fileName);
		lock (logs) {
			logs.Enqueue (new string[] { path, text });
			Monitor.Pulse (logs);
		}
	}

	private void run ()
	{
		while (true) {
			string[] log;
			lock (logs) {
				while (logs.Count == 0) {
					Monitor.Wait (logs);
				}
				log = logs.Dequeue ();
			}
			try {
				File.AppendAllText (log [0], log [1] + "\n");
			} catch (Exception) {
			}
		}
	}
}
