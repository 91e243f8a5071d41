public class UGUIstatistics
{
	public static void Update ()
	{
	}
}
