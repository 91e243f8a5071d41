public class DortaviaPopupwinManager
{
	private static DortaviaPopupwinManager instance;

	public static DortaviaPopupwinManager Instance ()
	{
		if (instance == null) {
			instance = new DortaviaPopupwinManager ();
		}
		return instance;
	}

	public void Update ()
	{
	}
}
