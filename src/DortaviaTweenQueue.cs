/*
 * Plays appended tweens one after another. Each tween's completion starts the next, and the queue
 * finishes after the last one.
 */
using System.Collections.Generic;
using UnityEngine;

public class DortaviaTweenQueue : DortaviaTweenBase
{
	private List<DortaviaTweenBase> tweens = new List<DortaviaTweenBase> ();
	private int index;

	public DortaviaTweenQueue (GameObject ob, float _duration) : base (ob, _duration)
	{
	}

	public void Append (DortaviaTweenBase tween)
	{
		tweens.Add (tween);
		// Every appended tween reports back here, so the queue must be the only thing driving its
		// members.
		tween.addEventListener (DortaviaEventEnum.onCompleteEvent, onItemComplete);
	}

	public override void play ()
	{
		if (!enabled) {
			return;
		}
		base.play ();
		index = 0;
		// An empty queue starts nothing and never finishes by itself.
		if (tweens.Count > 0) {
			tweens [0].play ();
		}
	}

	private void onItemComplete (DortaviaEvent evt)
	{
		// Ignores completions while the queue is stopped and those from any tween other than the
		// current one.
		if (!isRunningBool || evt.target != tweens [index]) {
			return;
		}
		index++;
		if (index < tweens.Count) {
			tweens [index].play ();
		} else {
			onFinishHandle ();
		}
	}

	public override void stop ()
	{
		base.stop ();
		if (index < tweens.Count) {
			tweens [index].stop ();
		}
	}
}
