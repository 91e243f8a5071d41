/*
 * Singleton that opens popup windows from Resources prefabs, tracks the open ones and closes them.
 * openPopupwin instantiates the prefab under a parent and attaches the requested component type.
 * It also copies flags and anchors from the data, lets DortaviaPopwinSort choose a sorting order
 * and gives the window its own overriding Canvas. close hands the window's DortaviaPopupCell
 * children to a DortaviaPopupwinCache before destroying it. Update destroys cached cells older
 * than 30 seconds of real time, and destroyed windows are pruned from the list on open and on
 * Update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DortaviaPopupwinManager
{
	private static DortaviaPopupwinManager instance;
	/// <summary>
	/// Cells waiting for reuse. A cell leaves this list once it is destroyed or its disposeTime is
	/// more than cacheTime seconds old.
	/// </summary>
	public static List<DortaviaPopupCell> cachePopcells = new List<DortaviaPopupCell> ();
	private const float cacheTime = 30f;
	private List<DortaviaPopupwin> wins = new List<DortaviaPopupwin> ();
	/// <summary>
	/// Incremented before each open, so the first popId is 1 and every later open gets a larger
	/// one.
	/// </summary>
	private int popIdSeed = 0;

	public static DortaviaPopupwinManager Instance ()
	{
		if (instance == null) {
			instance = new DortaviaPopupwinManager ();
		}
		return instance;
	}

	public DortaviaPopupwin openPopupwin (DortaviaPopupwinData data)
	{
		// Windows destroyed by Unity compare equal to null, so this drops windows destroyed
		// elsewhere.
		wins.RemoveAll (w => w == null);
		// The id is assigned before the prefab loads, so a failed load still uses up an id.
		data.popId = ++popIdSeed;
		GameObject prefab = Resources.Load<GameObject> (data.popSign);
		if (prefab == null) {
			DortaviaDebug.LogError ("popwin not find", data.popSign);
			return null;
		}
		// The parent is data.parent, else DortaviaCore.uiRoot, else none (the scene root).
		Transform parent = data.parent != null ? data.parent.transform : DortaviaCore.uiRoot != null ? DortaviaCore.uiRoot.transform : null;
		GameObject go = UnityEngine.Object.Instantiate (prefab, parent);
		go.name = data.bindScene;
		Type cls = findCls (data.popCls);
		// popCls is added only if the prefab lacks it. Because GetComponent<DortaviaPopupwin> also
		// finds subclasses, a popCls derived from DortaviaPopupwin becomes the window itself.
		if (cls != null && go.GetComponent (cls) == null) {
			go.AddComponent (cls);
		}
		DortaviaPopupwin win = go.GetComponent<DortaviaPopupwin> ();
		if (win == null) {
			win = go.AddComponent<DortaviaPopupwin> ();
		}
		win.popData = data;
		// These flags are ORed, so either the prefab or the data can turn isTop or isConfirm on,
		// and neither can turn the other's true off.
		win.isTop = win.isTop || data.isTop;
		win.isConfirm = win.isConfirm || data.isConfirm;
		RectTransform rt = win.rectTransform;
		// Edge insets are turned into anchors. Example: anchors 0..1 with left 10, right 30, top 0
		// and bottom 0 give sizeDelta (-40, 0) and anchoredPosition (-10, 0). With a centred
		// pivot, that leaves the window 10 units in from the left and 30 from the right.
		if (data.anchorEnabled && rt != null) {
			rt.anchorMin = new Vector2 (data.anchorLeft, data.anchorBottom);
			rt.anchorMax = new Vector2 (data.anchorRight, data.anchorTop);
			rt.sizeDelta = new Vector2 (-data.anchorLeftVal - data.anchorRightVal, -data.anchorBottomVal - data.anchorTopVal);
			rt.anchoredPosition = new Vector2 ((data.anchorLeftVal - data.anchorRightVal) / 2f, (data.anchorBottomVal - data.anchorTopVal) / 2f);
		}
		// Confirm windows are ordered by sortConfirm and the others by sort. The Canvas below then
		// takes win.sortingOrder.
		if (win.isConfirm) {
			DortaviaPopwinSort.sortConfirm (win);
		} else {
			DortaviaPopwinSort.sort (win);
		}
		Canvas canvas = go.GetComponent<Canvas> ();
		if (canvas == null) {
			canvas = go.AddComponent<Canvas> ();
		}
		// overrideSorting makes this Canvas use its own sortingOrder rather than following its
		// parent Canvas.
		canvas.overrideSorting = true;
		canvas.sortingOrder = win.sortingOrder;
		wins.Add (win);
		DortaviaPopwinSort.sort2 (win);
		win.show (true);
		return win;
	}

	private static Type findCls (string popCls)
	{
		if (string.IsNullOrEmpty (popCls)) {
			return null;
		}
		// Looks the name up in this assembly, first as given and then with the Dortavia prefix.
		// Types that are not Components give null, so AddComponent is never tried with them.
		Type t = typeof(DortaviaPopupwinManager).Assembly.GetType (popCls) ?? typeof(DortaviaPopupwinManager).Assembly.GetType ("Dortavia" + popCls);
		return t != null && typeof(Component).IsAssignableFrom (t) ? t : null;
	}

	private void close (DortaviaPopupwin win)
	{
		wins.Remove (win);
		// A single inactive holder object is created on the first close and kept in a static
		// field.
		if (DortaviaPopupwinCache.delUIobj == null) {
			DortaviaPopupwinCache.delUIobj = new GameObject ("delUIobj");
			DortaviaPopupwinCache.delUIobj.SetActive (false);
		}
		DortaviaPopupwinCache cache = new DortaviaPopupwinCache ();
		cache.popCls = win.popData.popCls;
		foreach (DortaviaPopupCell cell in win.GetComponentsInChildren<DortaviaPopupCell> (true)) {
			cache.add (cell);
		}
		cache.disposePopwin ();
		UnityEngine.Object.Destroy (win.gameObject);
	}

	public void closePopupwin (string popSign, bool imm)
	{
		// The loop runs over a copy because close removes from wins. One call can close every
		// window whose popSignTot or popSign matches.
		foreach (DortaviaPopupwin win in wins.ToArray ()) {
			if (win.popData.popSignTot == popSign || win.popData.popSign == popSign) {
				close (win);
			}
		}
	}

	public void closePopwinByPopId (int popId)
	{
		foreach (DortaviaPopupwin win in wins.ToArray ()) {
			if (win.popData.popId == popId) {
				close (win);
			}
		}
	}

	public int getMaxOrderOpenPopwin ()
	{
		int n = 0;
		foreach (DortaviaPopupwin win in wins) {
			// Highest order among ordinary windows. Top and confirm windows are left out, and the
			// result is 0 when no ordinary window is open.
			if (!win.isTop && !win.isConfirm && win.sortingOrder > n) {
				n = win.sortingOrder;
			}
		}
		return n;
	}

	public DortaviaPopupwin getMaxConfirmPopId ()
	{
		DortaviaPopupwin top = null;
		foreach (DortaviaPopupwin win in wins) {
			// Returns the open confirm window with the highest sortingOrder, or null when none is
			// open.
			if (win.isConfirm && (top == null || win.sortingOrder > top.sortingOrder)) {
				top = win;
			}
		}
		return top;
	}

	public void movePopwinFront ()
	{
		// Sorted ascending, so sort2 visits windows from lowest to highest order.
		wins.Sort ((a, b) => a.sortingOrder.CompareTo (b.sortingOrder));
		foreach (DortaviaPopupwin win in wins) {
			DortaviaPopwinSort.sort2 (win);
		}
	}

	public bool getTextureVisbile ()
	{
		// True as soon as any tracked window's GameObject is active.
		foreach (DortaviaPopupwin win in wins) {
			if (win.isShow ()) {
				return true;
			}
		}
		return false;
	}

	public void Update ()
	{
		wins.RemoveAll (w => w == null);
		float now = DortaviaTimeUtils.getRealTime ();
		foreach (DortaviaPopupCell cell in cachePopcells.ToArray ()) {
			// The null test comes first, so a destroyed cell is removed without reading its
			// disposeTime. Example: disposeTime 100 at now 131 gives 31 > 30, so the cell is
			// destroyed.
			if (cell == null || now - cell.disposeTime > cacheTime) {
				cachePopcells.Remove (cell);
				if (cell != null) {
					UnityEngine.Object.Destroy (cell.gameObject);
				}
			}
		}
	}
}
