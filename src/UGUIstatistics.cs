/*
 * Collects figures for a debug report: tracked Image components, atlases keyed by url with their
 * sprite counts, and which atlases are marked common.
 */
using System.Collections.Generic;
using UnityEngine.UI;

public class UGUIstatistics
{
	private static List<Image> images = new List<Image> ();
	private static Dictionary<string, int> atlases = new Dictionary<string, int> ();
	private static List<string> commonAtlas = new List<string> ();

	public static void setImageSprite (Image img)
	{
		// Each image is tracked at most once.
		if (img != null && images.IndexOf (img) == -1) {
			images.Add (img);
		}
	}

	public static void addAtlas (UIAtlas config, ResTempData d)
	{
		if (config != null && d != null) {
			// Re-adding the same url overwrites its count, and an atlas with no sprite array
			// counts 0.
			atlases [d.url] = config.sprites == null ? 0 : config.sprites.Length;
		}
	}

	public static void addCommonAtlas (string name)
	{
		if (commonAtlas.IndexOf (name) == -1) {
			commonAtlas.Add (name);
		}
	}

	public static void Update ()
	{
		// Prunes destroyed images, since Unity's overloaded == treats a destroyed object as null.
		images.RemoveAll (i => i == null);
	}

	public static List<string> logs ()
	{
		List<string> list = new List<string> ();
		list.Add ("ugui images " + images.Count);
		foreach (KeyValuePair<string, int> a in atlases) {
			// A line reads like "ugui atlas a sprites 12 common"; common is decided by matching
			// the atlas url against names given to addCommonAtlas.
			list.Add ("ugui atlas " + a.Key + " sprites " + a.Value + (commonAtlas.IndexOf (a.Key) == -1 ? "" : " common"));
		}
		return list;
	}
}
