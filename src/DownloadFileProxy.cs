/*
 * Runs a background DownloadFile worker for one resource at a time and turns the worker's queued
 * messages into events on the caller's thread. downfile creates the three message queues and the
 * worker thread once, then pushes a job built from ResTempData. The worker fills the queues, and
 * Update drains them, which onFrame calls once startFrame has registered the listener. Complete
 * and error messages are dispatched only while canUpdate is set and resData exists, and both call
 * stopFrame. An error arrives as onCompleteEvent with the error text in data2.
 */
using System;
using System.Collections;

public class DownloadFileProxy : DortaviaDyComponent
{
	private RequestMessageQueue progressQueue;
	private RequestMessageQueue completeQueue;
	private RequestMessageQueue errorQueue;
	private DownloadFile down = null;
	private int frameId;
	private bool canUpdate;
	private string error;
	
	public DownloadFileProxy ()
	{
	}

	private void initQueue(){
		if (progressQueue == null) {
			progressQueue = new RequestMessageQueue (this);
			// Each queue runs its callback for the messages it holds when Update drains it.
			progressQueue.queueFun = new RequestMessageQueue.QueueCallback (onLoadProgressByThread);
		}
		if (completeQueue == null) {
			completeQueue = new RequestMessageQueue (this);
			completeQueue.queueFun = new RequestMessageQueue.QueueCallback (onLoadCompleteByThread);		
		}
		if (errorQueue == null) {
			errorQueue = new RequestMessageQueue (this);
			errorQueue.queueFun = new RequestMessageQueue.QueueCallback (onLoadErrorByThread);	
		}
	}
	
	public void downfile (ResTempData d)
	{
		initQueue();
		createThread();
		resData = d;
		if (resData == null)
			return;
		
		// Slot order: URL, local path, progress queue, complete queue, error queue, CRC.
		ArrayList a = new ArrayList ();
		a.Add (resData.url);
		a.Add (resData.clientURL);
		a.Add (progressQueue);
		a.Add (completeQueue);
		a.Add (errorQueue);
		a.Add (resData.crc);
		
		down.push (a);
	}
	
	/// <summary>
	/// stopFrame runs before resData is cleared because it reads resData to name the job the worker
	/// should stop.
	/// </summary>
	public	void unload(){
		stopFrame();
		resData = null;
	}

	public void killThread ()
	{		
		if (down != null) {
			down.killThread ();
		}
		down = null;
	}
	
	public void startFrame ()
	{				
		if (frameId > 0)
			return;
		canUpdate = true;
		frameId = addFrameListener (onFrame, "DortaviaLoader");			
		TimeManager.Instance().skipPause(frameId, true);
	}
	
	public void stopFrame ()
	{					
		// Clearing canUpdate makes later complete and error messages be ignored, and stopload
		// stops the worker only if it is still on this URL and path.
		canUpdate = false;
		removeFrameListener (frameId);
		frameId = 0;
		if (down != null) {
			down.stopload (resData.url, resData.clientURL);
		}
	}
	
	private void onFrame (params object[] args)
	{
		Update ();	
	}
	
	public override void Update ()
	{
		base.Update ();
		
		if (progressQueue != null)
			progressQueue.Update ();
		if (completeQueue != null)
			completeQueue.Update ();
		if (errorQueue != null)
			errorQueue.Update ();		
	}
	
	//进度
	private void onLoadProgressByThread (IRequestMessage f, object obj)
	{
		double d = 0;
		if (f is DownloadFile) {
			d = Math.Round (Convert.ToDouble (((DownloadFile)f).progress) / Convert.ToDouble (100), 2);
		}
		
		// Example: a worker progress of 45.678 gives d = 0.46, so data is 0.46 and data2 is "46%".
		// Progress messages are dispatched even after stopFrame.
		string schedule = ((int)Math.Round (d * 100)).ToString () + "%";
		DortaviaEvent e = new DortaviaEvent (DortaviaEventEnum.onProgressEvent);
		e.data = Convert.ToSingle (d);
		e.data2 = schedule;
		e.target = this;
		dispatchEvent (e);
	}
	
	private void onLoadCompleteByThread (IRequestMessage f, object obj)
	{		

		if (!canUpdate || resData == null)
			return;
			
		stopFrame ();

		DortaviaEvent e = new DortaviaEvent (DortaviaEventEnum.onCompleteEvent);
		e.target = this;
		e.data = resData;
		dispatchEvent (e);
	}
	
	private void onLoadErrorByThread (IRequestMessage f, object obj)
	{
		// Dropped after stopFrame or unload, as in onLoadCompleteByThread.
		if (!canUpdate || resData == null)
			return;

		error = string.Empty;
		if (obj != null)
			error = obj.ToString ();
		
		stopFrame ();
					
		// Errors use the same event type as success; listeners tell them apart by a non-empty
		// data2.
		DortaviaEvent e = new DortaviaEvent (DortaviaEventEnum.onCompleteEvent);
		e.target = this;
		e.data = resData;
		e.data2 = error;
		dispatchEvent (e);
	}

	private void createThread ()
	{
		if (down != null)
			return;

		down = new DownloadFile ();
		down.logCall = ThreadManager.Instance().logQueue;
		System.Threading.Thread thread = new System.Threading.Thread (down.HandleLog);

		// A background thread does not keep the process alive, so the worker ends with the
		// application.
		thread.IsBackground = true;
		down.thread = thread;
		thread.Start ();
	}
}
