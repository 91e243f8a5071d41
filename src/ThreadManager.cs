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
}
