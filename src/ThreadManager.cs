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
	}

	public WriteLogThread writeLogThread = new WriteLogThread ("outLog.txt");
	public WriteLogThread writeLogThread2 = new WriteLogThread ("outWarning.txt");
}
