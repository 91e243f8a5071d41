public class DortaviaCore
{
	public static DortaviaGame game;
	public static bool forcePC = false;
	public static bool isTest2 = false;
	public static bool eventDispatcher_float = false;
	public static bool RequestMessageQueueBool = true;
	public static int disposeTime1 = 2;
	public static int disposeTime2 = 5;
	public static bool useNewLuaLoader = false;
}
