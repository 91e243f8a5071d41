/*
 * Shows a click effect at the pointer using a pool of DortaviaMotion children gathered once in
 * startLoad. Before startLoad the pool is empty and showClick does nothing. The panel and each
 * effect get depth 30000.
 */
using UnityEngine;
using System.Collections.Generic;

public class DortaviaClickUI : DortaviaMonoBehaviour
{
	private static int depth_n = 30000;
	private List<DortaviaMotion> swfs = new List<DortaviaMotion> ();
	public static DortaviaClickUI instance;
	/// <summary>
	/// Static, so only the first startLoad call on any instance gathers the children.
	/// </summary>
	private static bool inited;
	public DortaviaClickUI ()
	{
	}

	void Awake ()
	{
		instance = this;
	}

	public void startLoad ()
	{
		if (inited) {
			return;
		}
		inited = true;
		int n = this.transform.childCount;
		for (int i = 0; i < n; i++) {
			swfs.Add (this.transform.GetChild (i).GetComponent<DortaviaMotion> ());
		}
		UGUIstatistics.addCommonAtlas ("clickAtlas");
		this.GetComponent<DortaviaPanel> ().depth = depth_n;
		this.GetComponent<DortaviaPanel> ().sortingOrder = depth_n;
	}

	/** 显示点击效果 */

	public void showClick ()
	{
		// The first inactive effect is reused; while every effect is still playing, a click shows
		// nothing.
		for (int i = 0; i < swfs.Count; i++) {
			if (swfs [i].isActiveAndEnabled == false) {
				swfs [i].transform.position = DortaviaCameraUtils.getMousePosInUI ();
				swfs [i].depth = depth_n;
				swfs [i].play ();
				break;
			}
		}
	}

	/** 隐藏所有点击效果 */

	public void hideAll ()
	{
		for (int i=0; i < swfs.Count; i++) {
			swfs [i].stop ();
		}
	}
}
