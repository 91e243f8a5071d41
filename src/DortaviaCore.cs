public class DortaviaCore
{
	public static DortaviaGame game;
	public static bool forcePC = false;
	public static bool isTest2 = false;
	public static bool eventDispatcher_float = false;
	public static bool RequestMessageQueueBool = true;
	public static bool haveRoled = false;
	public static bool haveRoled2 = false;
	public static string timerNum1;
	public static string timerNum2;
	public static int reportId1 = 0;
	public static int reportId2 = 0;
	public static DortaviaSocketManager mainSocketManager;
	public static bool byteArrayData_flag2;
	public static UnityEngine.Light light;
	public static int renderLevel = DortaviaRoleEffectEnum.RenderLevel_H;
	public static UnityEngine.Camera battleMiddleCam;
	public static DortaviaUIRoot uiRoot;
	public static UnityEngine.Animation popAnim;

	public static void copyPopAnim (UnityEngine.Animation anim)
	{
		if (popAnim == null) {
			return;
		}
		foreach (UnityEngine.AnimationState s in popAnim) {
			anim.AddClip (s.clip, s.name);
		}
	}
}
