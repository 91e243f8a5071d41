/*
 * Shakes the target's position, rotation or scale, with toPos as strength and the vibrato,
 * randomness and fade-out settings. Any type other than Rotation or Scale shakes position.
 */
using DG.Tweening;
using UnityEngine;

public class DortaviaDOTweenShake : DortaviaDOTweenBase
{
	public enum ShakeType { Position, Rotation, Scale }

	public ShakeType shakeType;
	public int vibrato = 10;
	public float randomness = 90f;
	public bool fadeOut = true;

	public DortaviaDOTweenShake (GameObject ob, float _duration) : base (ob, _duration)
	{
	}

	protected override Tween createTween ()
	{
		if (shakeType == ShakeType.Rotation) {
			return target.transform.DOShakeRotation (duration, toPos, vibrato, randomness, fadeOut);
		}
		if (shakeType == ShakeType.Scale) {
			return target.transform.DOShakeScale (duration, toPos, vibrato, randomness, fadeOut);
		}
		// Position shakes pass false for snapping.
		return target.transform.DOShakePosition (duration, toPos, vibrato, randomness, false, fadeOut);
	}
}
