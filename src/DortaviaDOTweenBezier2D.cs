/*
 * Moves the target's world position along a cubic Bezier from p0 to p3 by tweening t from 0 to 1.
 * At t 0.5 the four weights are 0.125, 0.375, 0.375 and 0.125.
 */
using DG.Tweening;
using UnityEngine;

public class DortaviaDOTweenBezier2D : DortaviaDOTweenBase
{
	public Vector3 p0;
	public Vector3 p1;
	public Vector3 p2;
	public Vector3 p3;

	public DortaviaDOTweenBezier2D (GameObject ob, float _duration) : base (ob, _duration)
	{
	}

	protected override Tween createTween ()
	{
		float t = 0;
		return DOTween.To (() => t, x => {
			t = x;
			float u = 1 - x;
			target.transform.position = p0 * (u * u * u) + p1 * (3 * u * u * x) + p2 * (3 * u * x * x) + p3 * (x * x * x);
		}, 1f, duration);
	}
}
