/*
 * Each Update, entries whose ClearCachedArgs reports true for the current real time are removed,
 * and their GameObjects are destroyed.
 */
using System.Collections.Generic;

public class DortaviaMonoBehCache
{
	public static List<DelayDisposeObj> monos = new List<DelayDisposeObj> ();

	public static void Update ()
	{
		float now = DortaviaTimeUtils.getRealTime ();
		// The loop walks backwards so RemoveAt never shifts entries not yet visited.
		for (int i = monos.Count - 1; i >= 0; i--) {
			UnityEngine.GameObject go = monos [i].gameObject;
			if (monos [i].ClearCachedArgs (now, null)) {
				monos.RemoveAt (i);
				if (go != null) {
					UnityEngine.Object.Destroy (go);
				}
			}
		}
	}
}
