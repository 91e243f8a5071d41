// Stand-in for DOTween (DG.Tweening): tweens on transforms and UI text, sequences, settings and callbacks, updated each frame by a hidden MonoBehaviour.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	/// <summary>
	/// Holds only four of DOTween's many Ease values, numbered as they are in DOTween's own Ease
	/// enum.
	/// </summary>
	public enum Ease { Linear = 1, OutQuad = 6, InOutQuad = 7, InOutCubic = 10 }

	public enum RotateMode { Fast, FastBeyond360 }

	public delegate void TweenCallback ();
	public delegate T DOGetter<out T> ();
	public delegate void DOSetter<in T> (T pNewValue);

	public class Tween
	{
		internal float duration, delay, elapsed, waited;
		internal int loops = 1;
		internal Ease ease = Ease.OutQuad;
		internal bool autoKill = true, playing = true, backwards, independent, started;
		internal TweenCallback onComplete;
		internal Action startup;
		internal Action<float> apply;
		public bool active = true;

		internal Tween ()
		{
			DOTween.Add (this);
		}

		internal float Total { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }

		internal void Update (float dt)
		{
			if (!playing) {
				return;
			}
			if (waited < delay) {
				waited += dt;
				if (waited < delay) {
					return;
				}
				dt = waited - delay;
			}
			Goto (elapsed + (backwards ? -dt : dt));
			if (!backwards && elapsed >= Total) {
				playing = false;
				if (onComplete != null) {
					onComplete ();
				}
				if (autoKill) {
					this.Kill ();
				}
			} else if (backwards && elapsed <= 0) {
				playing = false;
			}
		}

		internal void Goto (float to)
		{
			elapsed = Mathf.Clamp (to, 0, Total);
			if (!started) {
				started = true;
				if (startup != null) {
					startup ();
				}
			}
			float t = duration <= 0 || elapsed >= Total ? 1 : elapsed % duration / duration;
			Render (Evaluate (ease, t));
		}

		internal virtual void Render (float t)
		{
			apply (t);
		}

		static float Evaluate (Ease e, float t)
		{
			switch (e) {
			case Ease.OutQuad:
				return -t * (t - 2);
			case Ease.InOutQuad:
				return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
			case Ease.InOutCubic:
				return t < 0.5f ? 4 * t * t * t : (t - 1) * (2 * t - 2) * (2 * t - 2) + 1;
			}
			return t;
		}
	}

	public class Tweener : Tween
	{
		internal Tweener ()
		{
		}
	}

	public sealed class Sequence : Tween
	{
		internal List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>> ();

		internal Sequence ()
		{
			ease = Ease.Linear;
		}

		internal override void Render (float t)
		{
			float pos = t * duration;
			foreach (KeyValuePair<float, Tween> item in items) {
				if (pos >= item.Key || item.Value.started) {
					item.Value.Goto (pos - item.Key);
				}
			}
		}
	}

	// The hidden object that updates every tween once a frame.
	public class DOTweenComponent : MonoBehaviour
	{
		void Update ()
		{
			DOTween.Step ();
		}
	}

	// DOTween Pro's animation component; only its rotation mode is read.
	public class DOTweenAnimation : MonoBehaviour
	{
		public RotateMode optionalRotationMode;
	}

	public static class DOTween
	{
		static List<Tween> tweens = new List<Tween> ();
		static DOTweenComponent host;

		internal static void Add (Tween t)
		{
			if (host == null) {
				tweens.Clear ();
				GameObject go = new GameObject ("[DOTween]");
				go.hideFlags = HideFlags.HideAndDontSave;
				host = go.AddComponent<DOTweenComponent> ();
			}
			tweens.Add (t);
		}

		internal static void Remove (Tween t)
		{
			tweens.Remove (t);
		}

		internal static void Step ()
		{
			foreach (Tween t in tweens.ToArray ()) {
				if (t.active) {
					t.Update (t.independent ? Time.unscaledDeltaTime : Time.deltaTime);
				}
			}
		}

		public static Sequence Sequence ()
		{
			return new Sequence ();
		}

		public static Tweener To (DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			float from = 0;
			Tweener t = new Tweener { duration = duration };
			t.startup = () => from = getter ();
			t.apply = f => setter (from + (endValue - from) * f);
			return t;
		}

		internal static Tweener To (DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			Vector3 from = Vector3.zero;
			Tweener t = new Tweener { duration = duration };
			t.startup = () => from = getter ();
			t.apply = f => setter (from + (endValue - from) * f);
			return t;
		}

		internal static Tweener Shake (DOGetter<Vector3> getter, DOSetter<Vector3> setter, float duration, Vector3 strength, int vibrato, float randomness, bool fadeOut)
		{
			int n = Mathf.Max (2, (int)(vibrato * duration));
			Vector3[] offsets = new Vector3 [n + 1];
			float angle = UnityEngine.Random.Range (0f, 360f);
			for (int i = 1; i < n; i++) {
				angle = angle - 180 + UnityEngine.Random.Range (-randomness, randomness);
				Vector3 dir = new Vector3 (Mathf.Cos (angle * Mathf.Deg2Rad), Mathf.Sin (angle * Mathf.Deg2Rad), 0);
				offsets [i] = Vector3.Scale (strength, dir) * (fadeOut ? (float)(n - i) / n : 1f);
			}
			Vector3 from = Vector3.zero;
			Tweener t = new Tweener { duration = duration };
			t.startup = () => from = getter ();
			t.apply = f => {
				int i = Mathf.Min ((int)(f * n), n - 1);
				setter (from + offsets [i] + (offsets [i + 1] - offsets [i]) * (f * n - i));
			};
			return t;
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T> (this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetLoops<T> (this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
		public static T SetDelay<T> (this T t, float delay) where T : Tween { t.delay = delay; return t; }
		public static T SetAutoKill<T> (this T t, bool autoKillOnCompletion) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
		public static T SetUpdate<T> (this T t, bool isIndependentUpdate) where T : Tween { t.independent = isIndependentUpdate; return t; }
		public static T OnComplete<T> (this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

		public static Sequence Append (this Sequence s, Tween t)
		{
			DOTween.Remove (t);
			s.duration += t.delay;
			s.items.Add (new KeyValuePair<float, Tween> (s.duration, t));
			s.duration += t.Total;
			return s;
		}

		public static Sequence AppendInterval (this Sequence s, float interval)
		{
			s.duration += interval;
			return s;
		}
	}

	public static class TweenExtensions
	{
		/// <summary>
		/// The complete argument is ignored here, so the tween just stops where it is; in DOTween,
		/// Kill(true) first completes the tween before killing it.
		/// </summary>
		public static void Kill (this Tween t, bool complete = false)
		{
			t.active = false;
			t.playing = false;
			DOTween.Remove (t);
		}

		public static T Play<T> (this T t) where T : Tween { t.playing = t.active && (t.backwards ? t.elapsed > 0 : t.elapsed < t.Total); return t; }
		public static T Pause<T> (this T t) where T : Tween { t.playing = false; return t; }
		public static void PlayForward (this Tween t) { t.backwards = false; t.Play (); }

		public static void Restart (this Tween t, bool includeDelay = true)
		{
			t.backwards = false;
			t.waited = includeDelay ? 0 : t.delay;
			t.Goto (0);
			t.Play ();
		}
	}

	public static class ShortcutExtensions
	{
		/// <summary>
		/// The snapping argument is ignored here, as it is in DOLocalMove and DOShakePosition; in
		/// DOTween, passing true rounds the tweened values to whole numbers.
		/// </summary>
		public static Tweener DOMove (this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return DOTween.To (() => target.position, x => target.position = x, endValue, duration);
		}

		public static Tweener DOLocalMove (this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return DOTween.To (() => target.localPosition, x => target.localPosition = x, endValue, duration);
		}

		public static Tweener DOScale (this Transform target, Vector3 endValue, float duration)
		{
			return DOTween.To (() => target.localScale, x => target.localScale = x, endValue, duration);
		}

		public static Tweener DORotate (this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			if (mode == RotateMode.FastBeyond360) {
				return DOTween.To (() => target.eulerAngles, x => target.eulerAngles = x, endValue, duration);
			}
			Quaternion from = Quaternion.identity;
			Tweener t = new Tweener { duration = duration };
			t.startup = () => from = target.rotation;
			t.apply = f => target.rotation = Quaternion.Lerp (from, Quaternion.Euler (endValue), f);
			return t;
		}

		public static Tweener DOShakePosition (this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
		{
			return DOTween.Shake (() => target.localPosition, x => target.localPosition = x, duration, strength, vibrato, randomness, fadeOut);
		}

		public static Tweener DOShakeRotation (this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
		{
			return DOTween.Shake (() => target.localEulerAngles, x => target.localEulerAngles = x, duration, strength, vibrato, randomness, fadeOut);
		}

		public static Tweener DOShakeScale (this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
		{
			return DOTween.Shake (() => target.localScale, x => target.localScale = x, duration, strength, vibrato, randomness, fadeOut);
		}

		/// <summary>
		/// Moves only along straight segments between the points, with no path type argument;
		/// DOTween's DOPath also takes a path type and can follow curved paths such as CatmullRom.
		/// </summary>
		public static Tweener DOPath (this Transform target, Vector3[] path, float duration)
		{
			List<Vector3> pts = new List<Vector3> ();
			float[] at = new float [path.Length + 1];
			Tweener t = new Tweener { duration = duration };
			t.startup = () => {
				pts.Add (target.position);
				pts.AddRange (path);
				for (int i = 1; i < pts.Count; i++) {
					at [i] = at [i - 1] + (pts [i] - pts [i - 1]).magnitude;
				}
			};
			t.apply = f => {
				float d = f * at [path.Length];
				int i = 1;
				while (i < path.Length && at [i] < d) {
					i++;
				}
				float seg = at [i] - at [i - 1];
				target.position = pts [i - 1] + (pts [i] - pts [i - 1]) * (seg > 0 ? (d - at [i - 1]) / seg : 1);
			};
			return t;
		}

		public static Tweener DOText (this Text target, string endValue, float duration, bool richTextEnabled = true)
		{
			int visible = Typed (endValue, int.MaxValue, richTextEnabled).Key;
			Tweener t = new Tweener { duration = duration };
			t.apply = f => target.text = Typed (endValue, Mathf.RoundToInt (f * visible), richTextEnabled).Value;
			return t;
		}

		// The first n visible characters of s, keeping rich-text tags whole and closing those left open; Key counts the visible characters taken.
		static KeyValuePair<int, string> Typed (string s, int n, bool rich)
		{
			StringBuilder sb = new StringBuilder ();
			Stack<string> open = new Stack<string> ();
			int shown = 0;
			for (int i = 0; i < s.Length; i++) {
				int end = rich && s [i] == '<' ? s.IndexOf ('>', i) : -1;
				if (end > 0) {
					string tag = s.Substring (i + 1, end - i - 1);
					if (tag.StartsWith ("/")) {
						if (open.Count > 0) {
							open.Pop ();
						}
					} else {
						open.Push (tag.Split ('=') [0]);
					}
					sb.Append (s, i, end - i + 1);
					i = end;
				} else if (shown < n) {
					sb.Append (s [i]);
					shown++;
				} else {
					break;
				}
			}
			while (open.Count > 0) {
				sb.Append ("</" + open.Pop () + ">");
			}
			return new KeyValuePair<int, string> (shown, sb.ToString ());
		}
	}
}
