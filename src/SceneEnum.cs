/// <summary>
/// Holds one scene name, scene0, as a mutable static string.
/// </summary>
public class SceneEnum
{
	public static string scene0 = "scene0";
}
