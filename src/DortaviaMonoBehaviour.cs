/*
 * Base MonoBehaviour that records the events, timers and tweens an object sets up so that Dispose
 * can undo them. Each instance takes a pooled EventDispatcher for its own events. The app-event
 * methods go instead through DortaviaCore.game's dispatcher, when it exists. setTimeout records
 * ids for Dispose to cancel, and addTween records tweens for it to stop. Dispose then clears
 * listeners and returns the dispatcher to EventDispatcherCache. OnDestroy calls Dispose, and
 * isDispose keeps the cleanup from running twice.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class DortaviaMonoBehaviour : MonoBehaviour
{
	/// <summary>
	/// Taken from EventDispatcherCache when the object is created and handed back by Dispose.
	/// </summary>
	public EventDispatcher eventDis = EventDispatcherCache.getEvt ();
	public bool isDispose { get; private set; }
	/// <summary>
	/// True only when Dispose was reached through OnDestroy.
	/// </summary>
	public bool destroyFromSys { get; private set; }
	public bool isPopwin;
	public float disposeTime;
	public RectTransform _rectTransform;
	/// <summary>
	/// Ids of timeouts still pending. An id leaves the list when its callback fires or it is
	/// cleared, and any left are cancelled in Dispose.
	/// </summary>
	private List<int> timeoutIds = new List<int> ();
	private List<DortaviaTweenBase> tweens = new List<DortaviaTweenBase> ();

	public RectTransform rectTransform {
		get {
			// Cached after the first lookup. On an object without a RectTransform it stays null,
			// and every access looks again.
			if (_rectTransform == null) {
				_rectTransform = GetComponent<RectTransform> ();
			}
			return _rectTransform;
		}
	}

	public static void trace (params object[] args)
	{
		DortaviaDebug.Log (args);
	}

	public static void LogWarning (params object[] args)
	{
		DortaviaDebug.LogWarning (args);
	}

	public static void LogError (params object[] args)
	{
		DortaviaDebug.LogError (args);
	}

	public void startMono ()
	{
		isDispose = false;
	}

	public GameObject getGameObject ()
	{
		return gameObject;
	}

	public bool doEventListener ()
	{
		// False once Dispose has run, until startMono resets isDispose.
		return !isDispose;
	}

	public virtual void addEventListener (string evtName, DortaviaEvent.EventCallback callback, string sign = "")
	{
		eventDis.addEventListener (evtName, callback, sign);
	}

	public virtual void addEventListener (string evtName, int callback, string sign = "")
	{
		eventDis.addEventListener (evtName, callback, sign);
	}

	public void removeEventListener (string evtName, DortaviaEvent.EventCallback callback, string sign = "")
	{
		eventDis.removeEventListener (evtName, callback, sign);
	}

	public void removeEventListener (string evtName, int callback, string sign = "")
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

	public void dispatchEvent (string evtName)
	{
		DortaviaEvent evt = new DortaviaEvent (evtName);
		// This overload sets target to this object, while the DortaviaEvent overload sends the
		// event as given.
		evt.target = this;
		eventDis.dispatchEvent (evt);
	}

	public void sendAppEvent (DortaviaEvent evt)
	{
		// App events go through the game-wide dispatcher and are dropped while DortaviaCore.game
		// is null. Listening and removal below behave the same.
		if (DortaviaCore.game != null) {
			DortaviaCore.game.eventDis.dispatchEvent (evt);
		}
	}

	public void sendAppEvent (string evtName)
	{
		sendAppEvent (new DortaviaEvent (evtName));
	}

	public void listenerAppEvent (string evtName, DortaviaEvent.EventCallback callback, string sign = "")
	{
		if (DortaviaCore.game != null) {
			DortaviaCore.game.eventDis.addEventListener (evtName, callback, sign);
		}
	}

	public void removeAppEvent (string evtName, DortaviaEvent.EventCallback callback, string sign = "")
	{
		if (DortaviaCore.game != null) {
			DortaviaCore.game.eventDis.removeEventListener (evtName, callback, sign);
		}
	}

	public void removeAppEvent (string evtName)
	{
		if (DortaviaCore.game != null) {
			DortaviaCore.game.eventDis.removeEventListener (evtName);
		}
	}

	public int setTimeout (TimeManager.TimeCallback callback, float seconds, string sign)
	{
		int id = 0;
		// The lambda captures the variable id, not its current value. When the callback runs it
		// sees the id returned here, removes it from timeoutIds and then calls callback.
		id = TimeManager.Instance ().setTimeout (delegate(object[] args) {
			timeoutIds.Remove (id);
			callback (args);
		}, seconds, sign);
		timeoutIds.Add (id);
		return id;
	}

	public void clearSetTimeout (int id)
	{
		// The id is dropped locally and cancelled in TimeManager. An id not in the list is just
		// not found.
		timeoutIds.Remove (id);
		TimeManager.Instance ().clearSetTimeout (id);
	}

	public virtual void show (bool isFirst = false)
	{
		// The base version only activates the GameObject. DortaviaPopupwinManager.openPopupwin
		// calls it with isFirst true.
		gameObject.SetActive (true);
	}

	public virtual void hide ()
	{
		gameObject.SetActive (false);
	}

	public virtual bool isShow ()
	{
		return gameObject.activeSelf;
	}

	public void forceShow ()
	{
		// Not virtual, so it toggles the GameObject even where a subclass overrides show or hide.
		gameObject.SetActive (true);
	}

	public void forceHide ()
	{
		gameObject.SetActive (false);
	}

	public void setAllChildVisible (bool visible)
	{
		// Only direct children are toggled, and deeper descendants keep their own active flag.
		foreach (Transform child in transform) {
			child.gameObject.SetActive (visible);
		}
	}

	public T findDortaviaChild<T> (string childName) where T : Component
	{
		// Transform.Find accepts a child name or a slash-separated path. The result is null when
		// either the child or the component is missing.
		Transform t = transform.Find (childName);
		return t == null ? null : t.GetComponent<T> ();
	}

	public string append (string[] list)
	{
		StringBuilder sb = new StringBuilder ();
		foreach (string s in list) {
			sb.Append (s);
		}
		return sb.ToString ();
	}

	public virtual void Dispose ()
	{
		// This guard lets an explicit Dispose followed later by OnDestroy run the cleanup only
		// once.
		if (isDispose) {
			return;
		}
		isDispose = true;
		// The loops iterate copies, so changes to the lists during cancellation cannot break
		// enumeration.
		foreach (int id in timeoutIds.ToArray ()) {
			TimeManager.Instance ().clearSetTimeout (id);
		}
		timeoutIds.Clear ();
		foreach (DortaviaTweenBase t in tweens.ToArray ()) {
			t.stop ();
		}
		tweens.Clear ();
		// Listeners are cleared before the dispatcher goes back to the cache, so its next user
		// starts empty.
		eventDis.removeAllEventListener ();
		EventDispatcherCache.delEvt (eventDis);
	}

	public virtual void OnDestroy ()
	{
		// destroyFromSys is set before Dispose, so overrides of Dispose can tell they were reached
		// from Unity's destroy.
		destroyFromSys = true;
		Dispose ();
	}

	public UnityEngine.UI.Image panel;
	public IDortaviaBehaviourContext scene;
	public ResTempData resData;

	public string bindPop {
		get {
			// Looks first at scene when it is a popup, then for the nearest DortaviaPopupwin on
			// this object or its parents. The result is empty when none is found or the popup has
			// no popData.
			DortaviaPopupwin p = scene as DortaviaPopupwin;
			if (p == null) {
				p = GetComponentInParent<DortaviaPopupwin> ();
			}
			return p == null || p.popData == null ? string.Empty : p.popData.bindScene;
		}
	}

	public void closePopupwin (string popSignTot)
	{
		// Always closes at once (imm true). Windows match on either popSignTot or popSign.
		DortaviaPopupwinManager.Instance ().closePopupwin (popSignTot, true);
	}

	public void addResRef ()
	{
		// Does nothing when getResLoad finds no loader for resData.
		ResLoadScene r = ResLoadScene.getResLoad (resData);
		if (r != null) {
			r.addResRef (resData);
		}
	}

	public void addTween (DortaviaTweenBase t)
	{
		// Each tween is kept once, and only tweens added here are stopped by Dispose.
		if (tweens.IndexOf (t) == -1) {
			tweens.Add (t);
		}
	}
}
