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
}
