/*
 * Static helpers that create empty resource descriptors and raise a UI object above its siblings.
 */
using UnityEngine;

public class DortaviaUITools
{
	public static ResTempData createResData ()
	{
		return new ResTempData ();
	}

	public static ResTempData createDeleteData ()
	{
		// Returns the same fresh, empty ResTempData as createResData.
		return new ResTempData ();
	}

	public static void BringForward (GameObject go)
	{
		// The last sibling is drawn over its siblings in a UGUI hierarchy.
		go.transform.SetAsLastSibling ();
	}
}
