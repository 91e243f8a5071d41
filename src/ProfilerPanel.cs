/*
 * Tracks frames per second and reports it, together with managed heap size, as text lines.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProfilerPanel : MonoBehaviour
{
	/// <summary>
	/// Awake sets this to whichever instance awoke last.
	/// </summary>
	public static ProfilerPanel profile;
	public static float fps;
	private static int frames;
	private static float lastTime;

	void Awake ()
	{
		profile = this;
	}

	/// <summary>
	/// Each call counts one frame, so it must be called once per frame for fps to mean frames per
	/// second.
	/// </summary>
	public static void UpdateFps ()
	{
		frames++;
		float now = Time.realtimeSinceStartup;
		// fps is recomputed once at least a second has passed: for example, 60 calls over 1.0 s
		// give 60.
		if (now - lastTime >= 1f) {
			fps = frames / (now - lastTime);
			frames = 0;
			lastTime = now;
		}
	}

	public List<string> getGUIStr ()
	{
		List<string> ls = new List<string> ();
		ls.Add ("fps:" + fps);
		// Shifting right by 20 turns bytes into whole mebibytes, rounding down.
		ls.Add ("memory:" + (System.GC.GetTotalMemory (false) >> 20) + "M");
		return ls;
	}
}
