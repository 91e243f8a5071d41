// Stand-in for NGUI's tweens as the project uses them on UGUI objects (UITweener, TweenAlpha over CanvasRenderer alpha, TweenPosition, TweenScale, TweenRotation, EventDelegate) and UICamera.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback ();

	Callback mCallback;

	public EventDelegate (Callback call)
	{
		mCallback = call;
	}

	public bool Execute ()
	{
		if (mCallback == null) {
			return false;
		}
		mCallback ();
		return true;
	}

	public static EventDelegate Add (List<EventDelegate> list, Callback callback)
	{
		foreach (EventDelegate d in list) {
			if (d.mCallback == callback) {
				return d;
			}
		}
		EventDelegate ed = new EventDelegate (callback);
		list.Add (ed);
		return ed;
	}

	public static bool Remove (List<EventDelegate> list, Callback callback)
	{
		int i = list.FindIndex (d => d.mCallback == callback);
		if (i >= 0) {
			list.RemoveAt (i);
		}
		return i >= 0;
	}
}

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }

	public Method method = Method.Linear;
	public bool ignoreTimeScale = true;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate> ();
	bool mStarted;
	float mStartTime, mFactor, mAmountPerDelta = 1000f;

	float amountPerDelta { get { return duration > 0 ? (mAmountPerDelta < 0 ? -1f : 1f) / duration : 1000f; } }

	void Update ()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float time = ignoreTimeScale ? Time.unscaledTime : Time.time;
		if (!mStarted) {
			delta = 0;
			mStarted = true;
			mStartTime = time + delay;
		}
		if (time < mStartTime) {
			return;
		}
		mFactor += duration == 0 ? 1f : amountPerDelta * delta;
		// The tween always stops once the factor leaves 0..1, because this stub has no style
		// field; NGUI's UITweener has Loop and PingPong styles that wrap or reverse the factor
		// instead.
		if (duration == 0 || mFactor > 1f || mFactor < 0f) {
			mFactor = Mathf.Clamp01 (mFactor);
			Sample (mFactor, true);
			enabled = false;
			foreach (EventDelegate d in onFinished.ToArray ()) {
				d.Execute ();
			}
		} else {
			Sample (mFactor, false);
		}
	}

	public void Sample (float factor, bool isFinished)
	{
		float val = Mathf.Clamp01 (factor);
		if (method == Method.EaseIn) {
			val = 1f - Mathf.Sin (0.5f * Mathf.PI * (1f - val));
		} else if (method == Method.EaseOut) {
			val = Mathf.Sin (0.5f * Mathf.PI * val);
		} else if (method == Method.EaseInOut) {
			val = val - Mathf.Sin (val * 2 * Mathf.PI) / (2 * Mathf.PI);
		} else if (method == Method.BounceIn) {
			val = BounceLogic (val);
		} else if (method == Method.BounceOut) {
			val = 1f - BounceLogic (1f - val);
		}
		// NGUI's UITweener also maps val through its animationCurve field before calling OnUpdate;
		// this stub has no such field and passes val straight on.
		OnUpdate (val, isFinished);
	}

	static float BounceLogic (float val)
	{
		if (val < 0.363636f) {
			return 7.5685f * val * val;
		}
		if (val < 0.727272f) {
			val -= 0.545454f;
			return 7.5625f * val * val + 0.75f;
		}
		if (val < 0.90909f) {
			val -= 0.818181f;
			return 7.5625f * val * val + 0.9375f;
		}
		val -= 0.9545454f;
		return 7.5625f * val * val + 0.984375f;
	}

	public void PlayForward ()
	{
		mAmountPerDelta = Mathf.Abs (mAmountPerDelta);
		enabled = true;
		Update ();
	}

	public void ResetToBeginning ()
	{
		mStarted = false;
		mFactor = mAmountPerDelta < 0 ? 1f : 0f;
		Sample (mFactor, false);
	}

	protected abstract void OnUpdate (float factor, bool isFinished);
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
	float mAlpha = 1f;

	public float _value {
		get { return mAlpha; }
		set {
			mAlpha = value;
			foreach (CanvasRenderer r in GetComponentsInChildren<CanvasRenderer> (true)) {
				r.SetAlpha (value);
			}
		}
	}

	protected override void OnUpdate (float factor, bool isFinished)
	{
		_value = Mathf.Lerp (from, to, factor);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	public bool worldSpace;

	protected override void OnUpdate (float factor, bool isFinished)
	{
		Vector3 v = from * (1f - factor) + to * factor;
		if (worldSpace) {
			transform.position = v;
		} else {
			transform.localPosition = v;
		}
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate (float factor, bool isFinished)
	{
		transform.localScale = from * (1f - factor) + to * factor;
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate (float factor, bool isFinished)
	{
		transform.localRotation = Quaternion.Euler (from * (1f - factor) + to * factor);
	}
}

public class UICamera : MonoBehaviour
{
	public static GameObject hoveredObject;
}
