/*
 * Keeps a static list of live DortaviaCamera instances, added in Awake and removed in OnDestroy.
 * logCache uses it to report each one's name and whether its Camera is enabled on an active
 * object.
 */
using System.Collections.Generic;
using UnityEngine;

public class DortaviaCamera : MonoBehaviour
{
	private static List<DortaviaCamera> cache = new List<DortaviaCamera> ();

	void Awake ()
	{
		cache.Add (this);
	}

	void OnDestroy ()
	{
		cache.Remove (this);
	}

	public static List<string> logCache ()
	{
		List<string> list = new List<string> ();
		foreach (DortaviaCamera c in cache) {
			Camera cam = c.GetComponent<Camera> ();
			list.Add (c.name + " " + (cam != null && cam.enabled && c.gameObject.activeInHierarchy));
		}
		return list;
	}
}
