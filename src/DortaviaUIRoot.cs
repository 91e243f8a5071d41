/*
 * Holds the UI root singleton, which is registered in Awake and exposes its RectTransform and a
 * lazily added loading component. The constants give the 1280x720 design size that Loading uses
 * when it builds the root.
 */
using UnityEngine;

public class DortaviaUIRoot : MonoBehaviour
{
	public const int c_DesignScreenWidth = 1280;
	public const int c_DesignScreenHeight = 720;
	public static DortaviaUIRoot root;
	public RectTransform m_rootRT;
	public bool bCanvasScalerWidth;
	public float screenLeftWidth;
	public float screenTopHeight;

	public static DortaviaUIRoot Instance ()
	{
		// Returns null until some DortaviaUIRoot has run Awake; the last one to wake wins.
		return root;
	}

	void Awake ()
	{
		root = this;
		m_rootRT = GetComponent<RectTransform> ();
		DortaviaCore.uiRoot = this;
	}

	private UILoading uiLoading;

	public UILoading getUILoading ()
	{
		// Adds the UILoading component at most once per root and reuses it afterwards.
		if (uiLoading == null) {
			uiLoading = gameObject.AddComponent<UILoading> ();
		}
		return uiLoading;
	}
}
