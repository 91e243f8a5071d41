/*
 * Animates an Image fill amount frame by frame through a TimeManager frame listener instead of a
 * tween component. Only the x parts of fromPos and toPos are used. play replaces any earlier
 * listener, and the listener is removed on finish or stop.
 */
using UnityEngine;

public class DortaviaTweenImageFillAmount : DortaviaTweenBase
{
	private int frame_n;
	private int total_frame;

	public DortaviaTweenImageFillAmount (GameObject ob, float _duration) : base (ob, _duration)
	{
	}

	public override void play ()
	{
		if (!enabled) {
			return;
		}
		base.play ();
		addTween (this);
		total_frame = 0;
		comp.fillAmount = fromPos.x;
		// Removing the old listener first keeps a replay from running two frame callbacks at once.
		TimeManager.Instance ().removeFrameListener (frame_n);
		frame_n = TimeManager.Instance ().addFrameListener (_playFrame, "DortaviaTweenImageFillAmount", new object[] { });
	}

	private void _playFrame (params object[] args)
	{
		total_frame++;
		// Counts frames rather than seconds: 0.5 s at 30 fps gives 15 frames, so frames 1 to 14
		// interpolate and frame 15 snaps to the end value and finishes. A zero duration finishes
		// on the first frame.
		float total = duration * DortaviaEngConfig.targetFrameRate;
		if (total_frame >= total) {
			comp.fillAmount = toPos.x;
			onFinishHandle ();
			return;
		}
		comp.fillAmount = fromPos.x + (toPos.x - fromPos.x) * total_frame / total;
	}

	protected override void onFinishHandle ()
	{
		removeTween (this);
		TimeManager.Instance ().removeFrameListener (frame_n);
		base.onFinishHandle ();
	}

	public override void stop ()
	{
		base.stop ();
		TimeManager.Instance ().removeFrameListener (frame_n);
	}
}
