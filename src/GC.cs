/// <summary>
/// Throttles full garbage collections to at most one per checkInterval seconds of real time.
/// </summary>
public class GC
{
	public static float checkInterval = 60f;
	private static float lastCheck = 0f;

	public static void startCheck ()
	{
		float now = UnityEngine.Time.realtimeSinceStartup;
		// lastCheck starts at 0, so calls before 60 s are skipped; a call at 61 s collects, and
		// the next collection waits until 121 s.
		if (now - lastCheck < checkInterval) {
			return;
		}
		lastCheck = now;
		// Qualified with System because inside this class a bare GC refers to the class itself.
		System.GC.Collect ();
	}
}
