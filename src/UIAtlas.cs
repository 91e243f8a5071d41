/*
 * A component that holds an array of sprites and builds a name-to-sprite lookup from it once.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public Sprite[] sprites;
	public Dictionary<string, Sprite> sprite_map;

	public void parser (bool lower)
	{
		// Runs only once: later calls keep the first map even with a different lower flag, and no
		// sprites means no map.
		if (sprite_map != null || sprites == null) {
			return;
		}
		sprite_map = new Dictionary<string, Sprite> ();
		foreach (Sprite s in sprites) {
			if (s != null) {
				// Lowercasing merges names that differ only in case, and the last such sprite
				// wins.
				sprite_map [lower ? s.name.ToLower () : s.name] = s;
			}
		}
	}
}
