public class UpdateVerControl
{
	public static void Update ()
	{
	}

	public static void closeAll ()
	{
	}
}
