/*
 * Runs timeouts, intervals and per-frame listeners from one hidden GameObject whose Runner calls
 * onFrame every Update, and hosts coroutines for code that is not a MonoBehaviour. Each
 * registration gets an increasing id that is used to remove it. Timers measure Time.time, and
 * while DortaviaGame.isPause is set only timers marked skipPause fire.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimeManager
{
	public delegate void TimeCallback (params object[] args);

	private class Timer
	{
		public int id;
		public TimeCallback callback;
		public string sign;
		public object[] args;
		public float interval;
		public float next;
		public bool once;
		public bool everyFrame;
		public bool skipPause;
	}

	private class Runner : MonoBehaviour
	{
		void Update ()
		{
			TimeManager.Instance ().onFrame ();
		}
	}

	private static TimeManager instance;
	private int idIndex = 0;
	private List<Timer> timers = new List<Timer> ();
	private Runner runner;

	public static TimeManager Instance ()
	{
		// A new instance is also built when the runner was destroyed; it starts with an empty
		// timer list and restarts ids at 1.
		if (instance == null || instance.runner == null) {
			instance = new TimeManager ();
			GameObject go = new GameObject ("TimeManager");
			// Keeps the runner alive across scene loads.
			Object.DontDestroyOnLoad (go);
			instance.runner = go.AddComponent<Runner> ();
		}
		return instance;
	}

	private int add (TimeCallback callback, float interval, string sign, bool once, bool everyFrame, object[] args)
	{
		Timer t = new Timer ();
		t.id = ++idIndex;
		t.callback = callback;
		t.interval = interval;
		// For a 2 s interval added at Time.time 10, the first call comes on the first frame where
		// Time.time is at least 12.
		t.next = Time.time + interval;
		t.sign = sign;
		t.once = once;
		t.everyFrame = everyFrame;
		// A null args array becomes an empty one, so callbacks always get a non-null array.
		t.args = args ?? new object[0];
		timers.Add (t);
		return t.id;
	}

	public int setTimeout (TimeCallback callback, float seconds, string sign)
	{
		return add (callback, seconds, sign, true, false, null);
	}

	/// <summary>
	/// Takes whole seconds, while setTimeout takes a float.
	/// </summary>
	public int setInterval (TimeCallback callback, int interval, string sign)
	{
		return add (callback, interval, sign, false, false, null);
	}

	public int addFrameListener (TimeCallback callback, string sign, object[] args = null)
	{
		// With interval 0 and everyFrame set, the callback runs on every unpaused frame until
		// removed.
		return add (callback, 0, sign, false, true, args);
	}

	/// <summary>
	/// Works for any id, not just timeouts, because it shares remove with removeFrameListener.
	/// </summary>
	public void clearSetTimeout (int id)
	{
		remove (id);
	}

	public void removeFrameListener (int id)
	{
		remove (id);
	}

	private void remove (int id)
	{
		// Unknown ids are ignored. Ids are unique within an instance, so the first match is the
		// only one.
		for (int i = 0; i < timers.Count; i++) {
			if (timers [i].id == id) {
				timers.RemoveAt (i);
				return;
			}
		}
	}

	/// <summary>
	/// Has no effect on an id that is not registered.
	/// </summary>
	public void skipPause (int id, bool skip)
	{
		foreach (Timer t in timers) {
			if (t.id == id) {
				t.skipPause = skip;
			}
		}
	}

	public Coroutine runCoroutine (IEnumerator routine)
	{
		return runner.StartCoroutine (routine);
	}

	public void stopCoroutine (Coroutine routine)
	{
		runner.StopCoroutine (routine);
	}

	private void onFrame ()
	{
		// A snapshot is iterated so callbacks may add or remove timers; timers added during a
		// frame first fire on the next one.
		foreach (Timer t in timers.ToArray ()) {
			if (DortaviaGame.isPause && !t.skipPause) {
				continue;
			}
			// Skips a timer that an earlier callback in the same frame removed.
			if (!timers.Contains (t)) {
				continue;
			}
			if (t.everyFrame) {
				t.callback (t.args);
			} else if (Time.time >= t.next) {
				if (t.once) {
					// A one-shot is removed before its callback runs, so it cannot fire twice, and
					// clearing it from inside the callback does no harm.
					timers.Remove (t);
				} else {
					// The next time is set from the current time, not the scheduled one. A 2 s
					// interval that fires late at 12.3 next fires at 14.3 or later.
					t.next = Time.time + t.interval;
				}
				t.callback (t.args);
			}
		}
	}

	public List<string> logs ()
	{
		List<string> list = new List<string> ();
		foreach (Timer t in timers) {
			list.Add ("TimeManager " + t.id + " " + t.sign);
		}
		return list;
	}
}
