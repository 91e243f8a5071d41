/*
 * Assigns sorting orders to popup panels so newer windows draw above older ones. Ordinary windows
 * go 100 above the highest open popup, top windows take their own counter starting at 5000, and
 * confirm windows stack 100 above the highest confirm window. The static counters last until reset
 * is called.
 */
using UnityEngine;
using sw;

/**
 * 窗口排序
 */
public class DortaviaPopwinSort
{
	private const int sortingOrderInit = 100;
	private const int topsortingOrderInit = 5000;
	private const int sortingOrderStep = 100;
	private static int sortingOrder = sortingOrderInit;
	private static int topsortingOrder = topsortingOrderInit;
	public DortaviaPopwinSort ()
	{
	}

	public static void sort (DortaviaPopupwin ob)
	{
		DortaviaPanel p = ob.GetComponent<DortaviaPanel> ();
		if (p != null) {
			// Each top window takes the counter and then bumps it, so the first gets 5000, the
			// second 5100, and so on until reset.
			if (ob.isTop) {
				p.sortingOrder = topsortingOrder;
				topsortingOrder += sortingOrderStep;
				return;
			}
			// For example, with the highest open popup at 300, this window gets 400.
			p.sortingOrder = DortaviaPopupwinManager.Instance ().getMaxOrderOpenPopwin () + sortingOrderStep;
			sortingOrder += sortingOrderStep;
		}
	}

	public static void sortConfirm (DortaviaPopupwin ob)
	{
		DortaviaPanel p = ob.GetComponent<DortaviaPanel> ();
		if (p != null) {
			DortaviaPopupwin pw = DortaviaPopupwinManager.Instance ().getMaxConfirmPopId ();
			if (pw != null) {
				p.sortingOrder = pw.sortingOrder + sortingOrderStep;
			} else {
				// With no confirm window open, the order is the confirm data's sortOrder plus 100.
				// popData must be a DortaviaConfirmWinData here.
				p.sortingOrder = (ob.popData as DortaviaConfirmWinData).sortOrder + (sortingOrderStep);
			}
		}
	}

	public static void sort2 (DortaviaPopupwin ob)
	{
		DortaviaUITools.BringForward (ob.gameObject);
	}

	public static void sortModelContianer (DortaviaPanel ob, DortaviaPanel p)
	{
		if (p != null) {
			// Puts the model container one step below the panel, clamped at 0: a panel at 0 gives
			// the container 0, not -1.
			ob.sortingOrder = p.sortingOrder - 1;
			if (ob.sortingOrder < 0) {
				ob.sortingOrder = 0;
			}
		} else {
			DortaviaDebug.LogWarning ("sortModelContianer error");
		}
	}

	public static void sortModelContianer (DortaviaPanel ob, int p)
	{
		if (ob != null) {
			ob.sortingOrder = p - 1;
			if (ob.sortingOrder < 0) {
				ob.sortingOrder = 0;
			}
		} else {
			DortaviaDebug.LogWarning ("sortModelContianer error");
		}
	}

	public static void sortDragDropContainer (GameObject ob)
	{
		DortaviaPanel p = ob.GetComponent<DortaviaPanel> ();
		if (p != null) {
			p.sortingOrder = DortaviaPopupwinManager.Instance ().getMaxOrderOpenPopwin () + sortingOrderStep;
		}
	}

	public static int getTopSort ()
	{
		return sortingOrder + sortingOrderStep;
	}

	public static void reset ()
	{
		sortingOrder = sortingOrderInit;
		topsortingOrder = topsortingOrderInit;
	}
}
