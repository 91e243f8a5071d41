/*
 * Times the code between start and stop with one shared stopwatch, then logs milliseconds.
 */
using System.Diagnostics;

public class WatchFun
{
	private static Stopwatch sw = new Stopwatch ();

	public static void start ()
	{
		sw.Restart ();
	}

	public static void stop (string label)
	{
		sw.Stop ();
		DortaviaDebug.Log (label, sw.ElapsedMilliseconds + "ms");
	}
}
