/*
 * Holds a registry of resources that resUpdate polls for disposal, plus a set of resource ids
 * marked as loaded.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResManager
{
	private static List<IlaterDispose> resAssets = new List<IlaterDispose> ();

	public static void resUpdate ()
	{
		// The loop runs over a copy so entries can be removed during it; each entry is dropped
		// once checkDispose returns true for the current frame count.
		foreach (IlaterDispose r in resAssets.ToArray ()) {
			if (r.checkDispose (Time.frameCount)) {
				resAssets.Remove (r);
			}
		}
	}

	public static void addResAssets (IlaterDispose r)
	{
		// Adding the same resource twice keeps a single entry.
		if (!resAssets.Contains (r)) {
			resAssets.Add (r);
		}
	}

	public static void removeResAssets (IlaterDispose r)
	{
		resAssets.Remove (r);
	}

	public static List<string> log ()
	{
		List<string> res = new List<string> ();
		res.Add ("count:" + resAssets.Count);
		return res;
	}

	private static HashSet<string> loaded = new HashSet<string> ();

	public static void addLoadComplete (ResTempData d)
	{
		// resId includes the scene, so the same url loaded in two scenes is recorded separately.
		loaded.Add (d.resId);
	}

	public static bool checkLoadComplete (ResTempData d)
	{
		// Null data counts as not loaded.
		return d != null && loaded.Contains (d.resId);
	}
}
