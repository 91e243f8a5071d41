/// <summary>
/// Holds one scene name as a writable static string.
/// </summary>
public class DortaviaSceneEnum
{
	public static string scene50 = "scene50";
}
