public class DortaviaLuaIO
{
	public static bool isFirstInstall = false;
}
