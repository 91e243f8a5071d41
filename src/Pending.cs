public class ImageLoadQueue
{
	public static void Update ()
	{
	}
}
