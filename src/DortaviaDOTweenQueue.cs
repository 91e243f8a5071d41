/*
 * Chains other tweens into one lazily built Sequence, also stored as tween so the base class's
 * stop, pause and resume act on it. Appended tweens keep their own ease, loops and delay.
 */
using DG.Tweening;
using UnityEngine;

public class DortaviaDOTweenQueue : DortaviaDOTweenBase
{
	private Sequence sequence;

	public DortaviaDOTweenQueue (GameObject ob, float _duration) : base (ob, _duration)
	{
	}

	private Sequence queue {
		get {
			if (sequence == null) {
				sequence = DOTween.Sequence ().SetAutoKill (autoKill).OnComplete (onFinishHandle);
				tween = sequence;
			}
			return sequence;
		}
	}

	public void Append (DortaviaDOTweenBase tw)
	{
		queue.Append (tw.getTween ());
	}

	public void AppendInterval (float interval)
	{
		queue.AppendInterval (interval);
	}

	public override void play ()
	{
		if (!enabled) {
			return;
		}
		isRunningBool = true;
		// Restarts the sequence without registering it through addTween.
		queue.Restart ();
	}
}
