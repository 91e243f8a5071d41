/*
 * Scales a GameObject through a TweenScale component on it, reusing or adding it. Each play
 * rebinds the finish hook to that component, and finishing or stopping releases it.
 */
using UnityEngine;

public class DortaviaTweenScale : DortaviaTweenBase
{
	private TweenScale posTween;

	public DortaviaTweenScale (GameObject ob, float _duration) : base (ob, _duration)
	{
	}

	public override void play ()
	{
		if (!enabled) {
			return;
		}
		base.play ();
		addTween (this);
		if (posTween != null) {
			// Without this, a replay would leave the previous component's finish hook attached.
			delFinish (posTween);
		}
		posTween = target.GetComponent<TweenScale> ();
		if (posTween == null) {
			posTween = target.AddComponent<TweenScale> ();
		}
		resetTweenMethod (posTween);
		addFinish (posTween);
		posTween.enabled = true;
		posTween.delay = delay;
		posTween.duration = duration;
		posTween.from = fromPos;
		posTween.to = toPos;
		posTween.ResetToBeginning ();
		posTween.PlayForward ();
	}

	protected override void onFinishHandle ()
	{
		removeTween (this);
		delFinish (posTween);
		base.onFinishHandle ();
	}

	public override void stop ()
	{
		base.stop ();
		// Stop freezes the scale at its current value; it is not reset to from or to.
		if (posTween != null) {
			posTween.enabled = false;
		}
		delFinish (posTween);
	}
}
