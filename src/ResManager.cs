public class ResManager
{
	public static void resUpdate ()
	{
	}
}
