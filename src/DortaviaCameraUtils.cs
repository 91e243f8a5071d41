/*
 * Maps the mouse position onto the plane of the UI root's RectTransform in world space.
 */
using UnityEngine;

public class DortaviaCameraUtils
{
	public static Vector3 getMousePosInUI ()
	{
		Vector3 p;
		RectTransform rt = DortaviaCore.uiRoot == null ? null : DortaviaCore.uiRoot.m_rootRT;
		RectTransformUtility.ScreenPointToWorldPointInRectangle (rt, Input.mousePosition, null, out p);
		return p;
	}
}
