public class DortaviaSocketManager
{
	public static void closeAll ()
	{
	}
}
