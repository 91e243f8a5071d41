/// <summary>
/// Holds two mutable static settings, luaInit starting false and targetFrameRate starting at 30.
/// </summary>
public class DortaviaEngConfig
{
	public static bool luaInit = false;
	public static int targetFrameRate = 30;
}
