/*
 * Collects components, each at most once, and on Update calls their mouse event handler. The list
 * is copied and cleared first, so components queued during those calls wait for the next Update.
 */
using System.Collections.Generic;

public class DortaviaCompRenderQueue
{
	private static List<DortaviaComponent> list = new List<DortaviaComponent> ();

	public static void c_add (DortaviaComponent c)
	{
		if (list.IndexOf (c) == -1) {
			list.Add (c);
		}
	}

	public static void Update ()
	{
		if (list.Count == 0) {
			return;
		}
		DortaviaComponent[] a = list.ToArray ();
		list.Clear ();
		foreach (DortaviaComponent c in a) {
			if (c != null && !c.isDispose) {
				c.callMouseEvent ();
			}
		}
	}
}
