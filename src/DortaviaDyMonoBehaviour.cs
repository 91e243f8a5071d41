/*
 * Base for plain objects that need events and timers. Each instance takes an EventDispatcher from
 * EventDispatcherCache and records every timeout or frame-listener id it creates through
 * TimeManager. Dispose cancels those ids, drops all listeners and hands the dispatcher back to the
 * cache.
 */
using System.Collections.Generic;

public class DortaviaDyMonoBehaviour : IRequestMessageQueue
{
	public EventDispatcher eventDis = EventDispatcherCache.getEvt ();
	public bool enabled = true;
	public bool isDispose;
	/// <summary>
	/// Ids of pending timeouts and frame listeners created through this object.
	/// </summary>
	private List<int> timerIds = new List<int> ();

	public static void trace (params object[] args)
	{
		DortaviaDebug.Log (args);
	}

	public static void LogError (params object[] args)
	{
		DortaviaDebug.LogError (args);
	}

	public void addEventListener (string evtName, DortaviaEvent.EventCallback callback, string sign = "")
	{
		eventDis.addEventListener (evtName, callback, sign);
	}

	public void addEventListener (string evtName, int callback, string sign = "")
	{
		eventDis.addEventListener (evtName, callback, sign);
	}

	public void removeEventListener (string evtName, DortaviaEvent.EventCallback callback, string sign = "")
	{
		eventDis.removeEventListener (evtName, callback, sign);
	}

	public void removeAllEventListener (string evtName = "")
	{
		eventDis.removeAllEventListener (evtName);
	}

	public bool haveEventListener (string evtName)
	{
		return eventDis.haveEventListener (evtName);
	}

	public void dispatchEvent (DortaviaEvent evt)
	{
		eventDis.dispatchEvent (evt);
	}

	/// <summary>
	/// App-wide events go to the game's dispatcher and are dropped while no game exists.
	/// </summary>
	public void sendAppEvent (DortaviaEvent evt)
	{
		if (DortaviaCore.game != null) {
			DortaviaCore.game.sendAppEvent (evt);
		}
	}

	public void sendAppEvent (string evtName)
	{
		sendAppEvent (new DortaviaEvent (evtName));
	}

	public int setTimeout (TimeManager.TimeCallback callback, float seconds, string sign)
	{
		int id = 0;
		// The wrapper removes its own id before running the callback, so a timeout that has fired
		// is no longer tracked. The closure reads id, which holds its value once setTimeout
		// returns.
		id = TimeManager.Instance ().setTimeout (delegate(object[] args) {
			timerIds.Remove (id);
			callback (args);
		}, seconds, sign);
		timerIds.Add (id);
		return id;
	}

	public void clearSetTimeout (int id)
	{
		timerIds.Remove (id);
		TimeManager.Instance ().clearSetTimeout (id);
	}

	public int addFrameListener (TimeManager.TimeCallback callback, string sign)
	{
		int id = TimeManager.Instance ().addFrameListener (callback, sign);
		timerIds.Add (id);
		return id;
	}

	public void removeFrameListener (int id)
	{
		timerIds.Remove (id);
		TimeManager.Instance ().removeFrameListener (id);
	}

	public virtual void Update ()
	{
	}

	public virtual void Dispose ()
	{
		isDispose = true;
		// Each tracked id is cancelled through TimeManager, iterating a copy of the list.
		foreach (int id in timerIds.ToArray ()) {
			TimeManager.Instance ().clearSetTimeout (id);
		}
		timerIds.Clear ();
		eventDis.removeAllEventListener ();
		EventDispatcherCache.delEvt (eventDis);
	}

	public ResTempData resData;

	public void openConfirm (DortaviaConfirmWinData data)
	{
		DortaviaPopupwinManager.Instance ().openPopupwin (data);
	}
}
