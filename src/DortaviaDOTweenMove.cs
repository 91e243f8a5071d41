/*
 * Snaps the target to fromPos, then tweens it to toPos in world or local space according to
 * worldSpace.
 */
using DG.Tweening;
using UnityEngine;

public class DortaviaDOTweenMove : DortaviaDOTweenBase
{
	public bool worldSpace;

	public DortaviaDOTweenMove (GameObject ob, float _duration) : base (ob, _duration)
	{
	}

	protected override Tween createTween ()
	{
		if (worldSpace) {
			target.transform.position = fromPos;
			return target.transform.DOMove (toPos, duration);
		}
		target.transform.localPosition = fromPos;
		return target.transform.DOLocalMove (toPos, duration);
	}
}
