/*
 * Plays a sprite array on this object's Image at framesPerSecond, between startIndex and an
 * optional endIndex, either looping or stopping once and calling playEndHandle. After sprites are
 * assigned, onLoadSpritesOK shows the first frame, and Play starts the advance.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UISpriteAnimation : MonoBehaviour
{
	public DortaviaMotion motion;
	public Action playEndHandle;
	public int framesPerSecond = 30;
	public Sprite[] sprites;
	public bool loop = true;
	public int startIndex;
	public int endIndex;
	private bool active;
	private int index;
	private float delta;

	public int frames {
		get { return sprites == null ? 0 : sprites.Length; }
	}

	private int lastIndex {
		// endIndex counts only when it is above startIndex and inside the array; otherwise the run
		// ends on the last sprite. With 10 sprites and start 2, end 5 plays 2 to 5, while end 0
		// plays 2 to 9.
		get { return endIndex > startIndex && endIndex < frames ? endIndex : frames - 1; }
	}

	public void onLoadSpritesOK ()
	{
		// A startIndex past the array falls back to 0.
		index = startIndex < frames ? startIndex : 0;
		delta = 0;
		show ();
	}

	public void Play ()
	{
		active = true;
	}

	public void Pause ()
	{
		active = false;
	}

	public void ResetToBeginning ()
	{
		active = true;
		onLoadSpritesOK ();
	}

	void Update ()
	{
		if (!active || frames == 0 || framesPerSecond <= 0) {
			return;
		}
		delta += Time.deltaTime;
		float rate = 1f / framesPerSecond;
		// A long frame can advance several sprites in one Update: at 30 fps a 0.1 s frame steps
		// about three times.
		while (active && delta >= rate) {
			delta -= rate;
			// Passing lastIndex wraps back to the start index. Without loop the animation stops
			// there, the handler fires, and the image keeps showing the last frame.
			if (++index > lastIndex) {
				index = startIndex < frames ? startIndex : 0;
				active = loop;
				if (!loop) {
					if (playEndHandle != null) {
						playEndHandle ();
					}
					return;
				}
			}
			show ();
		}
	}

	private void show ()
	{
		// The Image is looked up on every frame shown; without one, nothing is drawn.
		Image image = GetComponent<Image> ();
		if (image != null && frames > 0) {
			image.sprite = sprites [index];
		}
	}

	public void unload ()
	{
		active = false;
		// Dropping the sprites makes frames 0, which Update treats as nothing to play.
		sprites = null;
	}

	public void Dispose ()
	{
		unload ();
		playEndHandle = null;
	}
}
