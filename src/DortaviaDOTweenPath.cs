/*
 * Tweens the target's position through waypoints over the duration, starting from where it stands.
 */
using DG.Tweening;
using UnityEngine;

public class DortaviaDOTweenPath : DortaviaDOTweenBase
{
	public Vector3[] waypoints;

	public DortaviaDOTweenPath (GameObject ob, float _duration) : base (ob, _duration)
	{
	}

	protected override Tween createTween ()
	{
		return target.transform.DOPath (waypoints, duration);
	}
}
