using UnityEngine;

public class ProfilerPanel : MonoBehaviour
{
	public static ProfilerPanel profile;
	public static float fps;
	private static int frames;
	private static float lastTime;

	public static void UpdateFps ()
	{
		frames++;
		float now = Time.realtimeSinceStartup;
		if (now - lastTime >= 1f) {
			fps = frames / (now - lastTime);
			frames = 0;
			lastTime = now;
		}
	}
}
