/*
 * Wraps an IEnumerator in a coroutine hosted by TimeManager's runner and adds start and stop
 * control plus a pause gate. While DortaviaGame.isPause is set, the wrapped routine does not
 * advance unless setSkipPause(true) was called.
 */
using System.Collections;
using UnityEngine;

public class Task
{
	private IEnumerator routine;
	private Coroutine coroutine;
	private bool skipPause;
	public bool Running { get; private set; }

	public Task (IEnumerator routine, bool autoStart = true)
	{
		this.routine = routine;
		if (autoStart) {
			Start ();
		}
	}

	public void setSkipPause (bool skip)
	{
		skipPause = skip;
	}

	public void Start ()
	{
		// Calling Start again while running does nothing.
		if (Running) {
			return;
		}
		Running = true;
		coroutine = TimeManager.Instance ().runCoroutine (run ());
	}

	public void Stop ()
	{
		// Clearing Running also ends run's loop if the coroutine is still going.
		Running = false;
		if (coroutine != null) {
			TimeManager.Instance ().stopCoroutine (coroutine);
			coroutine = null;
		}
	}

	private IEnumerator run ()
	{
		while (Running) {
			// During a pause the wrapper waits a frame without calling MoveNext.
			if (DortaviaGame.isPause && !skipPause) {
				yield return null;
			} else if (routine.MoveNext ()) {
				// Yields whatever the inner routine yielded, so waits such as WaitForSeconds still
				// take effect.
				yield return routine.Current;
			} else {
				Running = false;
			}
		}
	}
}
