/*
 * Keeps one process-wide map from lookup keys to UI atlases, filled by addAtlas and read by
 * getAtlas.
 */
using System.Collections.Generic;

public class DortaviaThemeManager
{
	private static Dictionary<string, UIAtlas> atlases = new Dictionary<string, UIAtlas> ();

	public static UIAtlas getAtlas (string key)
	{
		UIAtlas a;
		// The null check is needed because Dictionary lookups throw on a null key.
		return key != null && atlases.TryGetValue (key, out a) ? a : null;
	}

	public static void addAtlas (ResTempData d, UIAtlas a)
	{
		// The same atlas is stored under its url and, when set, its atlas name, so either key
		// finds it; a later add overwrites an earlier one.
		atlases [d.url] = a;
		if (!string.IsNullOrEmpty (d.atlas)) {
			atlases [d.atlas] = a;
		}
	}
}
