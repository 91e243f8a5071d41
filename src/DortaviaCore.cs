/// <summary>
/// Holds static state shared across the process: the running game, UI root, cameras and light, and
/// the main socket manager. It also keeps version and patch records, the render level and assorted
/// flags, counters and timer values. copyPopAnim copies every clip of popAnim into another
/// Animation under the same names. It does nothing while popAnim is unset.
/// </summary>
public class DortaviaCore
{
	public static DortaviaGame game;
	public static bool forcePC = false;
	public static bool isTest2 = false;
	public static bool eventDispatcher_float = false;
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
	public static bool RequestMessageQueueBool = true;
	public static bool haveRoled = false;
	public static bool haveRoled2 = false;
	public static string timerNum1;
	public static string timerNum2;
	public static int reportId1 = 0;
	public static int reportId2 = 0;
	public static DortaviaSocketManager mainSocketManager;
	public static bool byteArrayData_flag2;
	public static int disposeTime1 = 2;
	public static int disposeTime2 = 5;
	public static VersionListVO packclientVersion;
	public static VersionListVO clientVersion;
	public static VersionListVO httpVersion;
	public static PatchesVO patches;
	public static bool noNeedUpdate = false;
	public static bool isTest3 = false;
	public static bool IsTest = false;
	public static bool testHotUpdate = false;
	public static bool useNewLuaLoader = false;
	public static UnityEngine.Light light;
	public static int renderLevel = DortaviaRoleEffectEnum.RenderLevel_H;
	public static UnityEngine.Camera popSceneCam;
}
