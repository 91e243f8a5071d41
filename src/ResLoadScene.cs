/*
 * Keeps one reference-count table per scene name and counts how many times each url and atlas pair
 * has been added under that scene.
 */
using System.Collections.Generic;

public class ResLoadScene
{
	private static Dictionary<string, ResLoadScene> scenes = new Dictionary<string, ResLoadScene> ();
	private Dictionary<string, int> refs = new Dictionary<string, int> ();

	public static ResLoadScene getResLoad (ResTempData d)
	{
		// A request with no scene has no table, so the caller gets null.
		if (d == null || string.IsNullOrEmpty (d.scene)) {
			return null;
		}
		ResLoadScene r;
		if (!scenes.TryGetValue (d.scene, out r)) {
			r = new ResLoadScene ();
			scenes [d.scene] = r;
		}
		return r;
	}

	public void addResRef (ResTempData d)
	{
		int n;
		// TryGetValue leaves n at 0 for a new key, so the first add stores 1.
		refs.TryGetValue (d.resIdNoScene, out n);
		refs [d.resIdNoScene] = n + 1;
	}
}
