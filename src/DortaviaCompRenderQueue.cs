public class DortaviaCompRenderQueue
{
	public static void Update ()
	{
	}
}
