/*
 * Sets the target's Euler angles to fromPos and rotates to toPos. The rotation mode comes from a
 * DOTweenAnimation component, which the constructor adds when missing.
 */
using DG.Tweening;
using UnityEngine;

public class DortaviaDOTweenRotation : DortaviaDOTweenBase
{
	public DOTweenAnimation doTween;

	public DortaviaDOTweenRotation (GameObject ob, float _duration) : base (ob, _duration)
	{
		doTween = target.GetComponent<DOTweenAnimation> ();
		if (doTween == null) {
			doTween = target.AddComponent<DOTweenAnimation> ();
		}
	}

	protected override Tween createTween ()
	{
		target.transform.eulerAngles = fromPos;
		return target.transform.DORotate (toPos, duration, doTween.optionalRotationMode);
	}
}
