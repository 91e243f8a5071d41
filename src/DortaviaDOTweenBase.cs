/*
 * Turns a subclass's createTween into a configured DOTween tween. getTween adds ease, loop count
 * and delay; play adds auto-kill, the update mode from unscaledTime and a completion handler.
 */
using DG.Tweening;
using UnityEngine;

public class DortaviaDOTweenBase : DortaviaTweenBase
{
	public Ease easeType = Ease.Linear;
	public int loopNum = 1;
	public bool autoKill = true;
	protected Tween tween;

	public DortaviaDOTweenBase (GameObject ob, float _duration) : base (ob, _duration)
	{
	}

	protected virtual Tween createTween ()
	{
		return null;
	}

	public Tween getTween ()
	{
		return createTween ().SetEase (easeType).SetLoops (loopNum).SetDelay (delay);
	}

	public override void play ()
	{
		if (!enabled) {
			return;
		}
		base.play ();
		// The tween stays registered through addTween until onFinishHandle removes it.
		addTween (this);
		tween = getTween ().SetAutoKill (autoKill).SetUpdate (unscaledTime).OnComplete (onFinishHandle);
	}

	protected override void onFinishHandle ()
	{
		removeTween (this);
		base.onFinishHandle ();
	}

	public override void stop ()
	{
		base.stop ();
		// stop kills and forgets the tween, so pause and resume do nothing afterwards.
		if (tween != null) {
			tween.Kill ();
			tween = null;
		}
	}

	public override void pause ()
	{
		if (tween != null) {
			tween.Pause ();
		}
	}

	public override void resume ()
	{
		if (tween != null) {
			tween.Play ();
		}
	}

	public void playForward ()
	{
		if (tween != null) {
			tween.PlayForward ();
		}
	}
}
