/*
 * Base class for worker threads. It holds the thread, a killed flag, and an optional queue that
 * log lines are routed through.
 */
using System.Threading;

public class ThreadBase : IRequestMessage
{
	public Thread thread;
	public bool killed;
	public RequestMessageQueue logCall;

	public void trace (params object[] args)
	{
		if (logCall != null) {
			// When a queue is set, the joined text is pushed onto it; otherwise it is logged
			// directly on the current thread.
			logCall.push (new RequestMessage (this, DortaviaDebug.join (args)));
		} else {
			DortaviaDebug.Log (args);
		}
	}

	public virtual void killThread ()
	{
		// Only sets the flag and drops the reference; nothing here interrupts the thread.
		killed = true;
		thread = null;
	}
}
