/*
 * Jitters this object's local position around a saved origin until a deadline, then restores the
 * origin. An endTime of -1 means idle.
 */
using UnityEngine;

public class DortaviaTweenShake : MonoBehaviour
{
	private Vector3 origin;
	private float strength;
	private float endTime = -1;

	private bool isPlaying {
		get { return endTime >= 0; }
	}

	public void play (float f, float time)
	{
		// The origin is captured only when idle, so a call during a shake keeps the true rest
		// position but resets strength and deadline.
		if (!isPlaying) {
			origin = transform.localPosition;
		}
		strength = f;
		// For example, play(0.1f, 0.5f) at time 10 shakes until 10.5.
		endTime = Time.time + time;
	}

	void Update ()
	{
		if (!isPlaying) {
			return;
		}
		if (Time.time >= endTime) {
			endTime = -1;
			transform.localPosition = origin;
			return;
		}
		// x and y move by up to strength each way per frame, and z stays at the origin.
		transform.localPosition = origin + new Vector3 (Random.Range (-strength, strength), Random.Range (-strength, strength), 0);
	}
}
