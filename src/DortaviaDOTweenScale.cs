/*
 * Sets the target's local scale to fromPos, then tweens it to toPos.
 */
using DG.Tweening;
using UnityEngine;

public class DortaviaDOTweenScale : DortaviaDOTweenBase
{
	public DortaviaDOTweenScale (GameObject ob, float _duration) : base (ob, _duration)
	{
	}

	protected override Tween createTween ()
	{
		target.transform.localScale = fromPos;
		return target.transform.DOScale (toPos, duration);
	}
}
