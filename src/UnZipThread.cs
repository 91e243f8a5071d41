using System.Collections.Generic;

public class UnZipThread
{
	private static List<ThreadBase> downThreads = new List<ThreadBase> ();

	public static void removeDownThread (ThreadBase t)
	{
		lock (downThreads) {
			downThreads.Remove (t);
		}
	}
}
