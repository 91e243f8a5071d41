public class DortaviaCore
{
	public static DortaviaGame game;
	public static bool forcePC = false;
	public static bool isTest2 = false;
	public static bool eventDispatcher_float = false;
	public static UnityEngine.Light light;
}
