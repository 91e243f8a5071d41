/*
 * Drives the app each frame and turns touches into move events. Awake registers the instance as
 * DortaviaCore.game, Start runs setup once, and Update ticks the loading, input, popup, resource
 * and profiling systems before it reads touches. With two fingers down, one twoTouchMoveEvent with
 * each finger's direction and slide goes out every frame. With one finger, a touchMoveEvent goes
 * out only after a move beyond 0.1. Pause and focus changes both feed pauseTime and resumeTime,
 * and quitting runs its cleanup once.
 */
using UnityEngine;

public class DortaviaGame : DortaviaBaseLua
{
	private Vector3 touchStartPos;
	private Vector3 touchEndPos;
	private Vector2 slideDirection;
	private float disx;
	private float disy;
	private DortaviaInputManager.Dir dir;
	/// <summary>
	/// When false, touch phases are still tracked but no direction is computed, so no
	/// touchMoveEvent is sent and the two-finger event carries zero directions.
	/// </summary>
	public static bool touchEnabled;
	private bool sendEvtBool;
	private bool send1EvtBool;
	private bool send2EvtBool;
	public static bool quited;
	public static bool isPause;
	private Vector3 touch1StartPos = Vector3.zero;
	private Vector3 touch1EndPos = Vector3.zero;
	private Vector3 touch2StartPos = Vector3.zero;
	private Vector3 touch2EndPos = Vector3.zero;
	public DortaviaGame ()
	{
	}

	/// <summary>
	/// One instance is expected. A second one logs an error but still replaces DortaviaCore.game.
	/// </summary>
	public virtual void Awake ()
	{
		if (DortaviaCore.game != null) {
			DortaviaGame.LogError ("DortaviaGame inited");
		}
		DortaviaCore.game = this;
		forceSign = true;
	}

	public virtual void Start ()
	{
		// The started flag makes later calls return at once, so setup runs only once.
		if (started) {
			return;
		}
		started = true;
		base.startMono ();
		changeServer ();
		initAtlas ();
	}

	public virtual void changeServer ()
	{
	}

	/** run */

	public virtual void Update ()
	{
		AssetBundleLoadQueue.Update ();
		ImageLoadQueue.Update ();
		DortaviaInputManager.onFrame ();
		GC.startCheck ();
		DortaviaMonoBehCache.Update ();
		DortaviaPopupwinManager.Instance ().Update ();
		ResManager.resUpdate ();
		UGUIstatistics.Update ();
		DortaviaCompRenderQueue.Update ();
		ProfilerPanel.UpdateFps ();
		UpdateVerControl.Update ();
		// Two-finger handling runs before one-finger handling, and each checks its own touchCount,
		// so at most one of them acts in a frame.
		twoFingerTouchUpdate ();
		oneFingerTouchUpdate ();
	}

	private void oneFingerTouchUpdate ()
	{
		if (Input.touchCount == 1) {
			if (Input.GetTouch (0).phase == TouchPhase.Began) {
				touchEndPos = Vector3.zero;
				touchStartPos = Input.GetTouch (0).position;
				sendEvtBool = true;
				trace ("lrc oneFingerTouchUpdate touch 0 began", touchStartPos, touchEndPos, sendEvtBool);
			}
			
			if (Input.GetTouch (0).phase == TouchPhase.Ended) {
				touchEndPos = Input.GetTouch (0).position;
				sendEvtBool = false;
				trace ("lrc oneFingerTouchUpdate touch 0 ended", touchStartPos, touchEndPos, sendEvtBool);
			}
		}
		if (Input.touchCount != 1) {
			return;
		}
		// The Ended check above clears sendEvtBool first, so the frame in which the finger lifts
		// sends no event.
		if (sendEvtBool && touchEnabled) {
			touchEndPos = Input.mousePosition;
			// Moves of 0.1 or less on every axis return without updating touchStartPos, so small
			// steps add up across frames until one exceeds the threshold.
			if (Mathf.Abs (touchEndPos.x - touchStartPos.x) <= 0.1f &&
			    Mathf.Abs (touchEndPos.y - touchStartPos.y) <= 0.1f &&
			    Mathf.Abs (touchEndPos.z - touchStartPos.z) <= 0.1f) {
				return;			
			}
			slideDirection = touchEndPos - touchStartPos;
			disx = slideDirection.x;
			disy = slideDirection.y;
			// The diagonals split the plane into four quarters: a slide of (10, 3) gives Right,
			// (-10, 3) Left, (3, 10) Top and (3, -10) Bottom. An exact diagonal such as (5, 5)
			// fails the first three tests and falls to Bottom.
			if (disy < disx && disy > -disx) {
				dir = DortaviaInputManager.Dir.Right;
			} else if (disy > disx && disy < -disx) {
				dir = DortaviaInputManager.Dir.Left;
			} else if (disy > disx && disy > -disx) {
				dir = DortaviaInputManager.Dir.Top;
			} else {
				dir = DortaviaInputManager.Dir.Bottom;
			}
			trace ("--- touchmove", dir);
			DortaviaEvent evt = new DortaviaEvent (DortaviaEventEnum.touchMoveEvent, null);
			evt.data = (int)dir;
			evt.data2 = slideDirection;
			trace ("lrc oneFingerTouchUpdate touch 0 send", touchStartPos, touchEndPos);
			sendAppEvent (evt);
			// The next event measures from here, so each touchMoveEvent carries only the slide
			// since the previous one.
			touchStartPos = touchEndPos;
		}
	}

	private void twoFingerTouchUpdate ()
	{
		if (Input.touchCount == 2) {
			if (Input.GetTouch (0).phase == TouchPhase.Began) {
				touch1EndPos = Vector3.zero;
				touch1StartPos = Input.GetTouch (0).position;
				send1EvtBool = true;
				trace ("lrc twoFingerTouchUpdate touch 0 began", touch1StartPos, touch1EndPos, send1EvtBool);
			}
			if (Input.GetTouch (0).phase == TouchPhase.Moved) {
				send1EvtBool = true;
				trace ("lrc twoFingerTouchUpdate touch 0 Moved", touch1StartPos, touch1EndPos, send1EvtBool);
			}
			if (Input.GetTouch (0).phase == TouchPhase.Ended) {
				touch1EndPos = Input.GetTouch (0).position;
				send1EvtBool = false;
				trace ("lrc twoFingerTouchUpdate touch 0 ended", touch1StartPos, touch1EndPos, send1EvtBool);
			}
			if (Input.GetTouch (1).phase == TouchPhase.Began) {
				// When the second finger lands, the first finger's start is reset to its current
				// position, so both slides are measured from the same frame.
				touch1StartPos = Input.GetTouch (0).position;
				touch2EndPos = Vector3.zero;
				touch2StartPos = Input.GetTouch (1).position;
				send2EvtBool = true;
				trace ("lrc twoFingerTouchUpdate touch 1 began", touch2StartPos, touch2EndPos, send2EvtBool);
			}
			if (Input.GetTouch (1).phase == TouchPhase.Ended) {
				touch2EndPos = Input.GetTouch (1).position;
				send2EvtBool = false;
				trace ("lrc twoFingerTouchUpdate touch 1 ended", touch2StartPos, touch2EndPos, send2EvtBool);
			}

			// A zero direction and zero vector stand for a finger that did not move; they are
			// still sent, because the event goes out on every two-finger frame.
			int nTouch0Dir = 0;
			Vector2 vTouch0SlideDirection = new Vector2 (0, 0);
			int nTouch1Dir = 0;
			Vector2 vTouch1SlideDirection = new Vector2 (0, 0);

			checkTwoTouchMoveDortaviaEvent (0, send1EvtBool, ref touch1StartPos, ref touch1EndPos, ref nTouch0Dir, ref vTouch0SlideDirection);
			checkTwoTouchMoveDortaviaEvent (1, send2EvtBool, ref touch2StartPos, ref touch2EndPos, ref nTouch1Dir, ref vTouch1SlideDirection);
			sendTwoTouchMoveDortaviaEvent (nTouch0Dir, vTouch0SlideDirection, nTouch1Dir, vTouch1SlideDirection);
		}
	}

	/// <summary>
	/// When sending is on and the finger moved more than 0.1 on some axis, this writes the
	/// direction (same quarters as the one-finger case) and the slide through the ref arguments,
	/// moves the start to the current position and returns true. Otherwise the refs keep the
	/// caller's zeros and it returns false.
	/// </summary>
	private bool checkTwoTouchMoveDortaviaEvent (int nTouch, bool bSend, ref Vector3 twoTouchStartPos, ref Vector3 twoTouchEndPos, ref int nDir, ref Vector2 vSlideDirection)
	{
		if (bSend && touchEnabled) {
			twoTouchEndPos = Input.GetTouch (nTouch).position;
			if (Mathf.Abs (twoTouchEndPos.x - twoTouchStartPos.x) <= 0.1f &&
			    Mathf.Abs (twoTouchEndPos.y - twoTouchStartPos.y) <= 0.1f &&
			    Mathf.Abs (twoTouchEndPos.z - twoTouchStartPos.z) <= 0.1f) {				
				trace ("lrc checkTwoTouchMoveDortaviaEvent ", nTouch, twoTouchStartPos, twoTouchEndPos);
				return false;
			}

			vSlideDirection = twoTouchEndPos - twoTouchStartPos;
			float disx = vSlideDirection.x;
			float disy = vSlideDirection.y;
			DortaviaInputManager.Dir dir;
			if (disy < disx && disy > -disx) {
				dir = DortaviaInputManager.Dir.Right;
			} else if (disy > disx && disy < -disx) {
				dir = DortaviaInputManager.Dir.Left;
			} else if (disy > disx && disy > -disx) {
				dir = DortaviaInputManager.Dir.Top;
			} else {
				dir = DortaviaInputManager.Dir.Bottom;
			}

			nDir = (int)dir;

			twoTouchStartPos = twoTouchEndPos;

			return true;
		}
		trace ("lrc checkTwoTouchMoveDortaviaEvent not send ", nTouch, bSend, touchEnabled);
		return false;
	}

	private void sendTwoTouchMoveDortaviaEvent (int nTouch0Dir, Vector2 vTouch0SlideDirection, int nTouch1Dir, Vector2 vTouch1SlideDirection)
	{
		DortaviaEvent evt = new DortaviaEvent (DortaviaEventEnum.twoTouchMoveEvent, null);
		evt.data = Input.GetTouch (0).position;
		evt.data2 = nTouch0Dir;
		evt.data3 = vTouch0SlideDirection;

		evt.data4 = Input.GetTouch (1).position;
		evt.data5 = nTouch1Dir;
		evt.data6 = vTouch1SlideDirection;

		trace ("lrc sendTwoTouchMoveDortaviaEvent ", evt.data, evt.data2, evt.data3, evt.data4, evt.data5, evt.data6);
		sendAppEvent(evt);
	}

	private void stageDown (DortaviaEvent evt)
	{

	}

	static void appQuit ()
	{
		// The static quited flag makes the cleanup run only once even if quit is signalled again.
		if (quited) {
			return;
		}
		quited = true;
		Debug.Log ("---appQuit");
		UpdateVerControl.closeAll ();
		DortaviaSocketManager.closeAll ();
		ThreadManager.Instance ().close ();
		if (LuaScriptMgr.Instance != null) {
			LuaScriptMgr.Instance.Destroy ();
		}
		if (ToolUtils.isPC () == true) {
			Caching.CleanCache ();
		}
	}

	public virtual void OnApplicationQuit ()
	{
		appQuit ();
	}

	/// <summary>
	/// Both pause and focus loss map to pauseTime. Because pauseTime and resumeTime return early
	/// when isPause already matches, a pause that also drops focus sends a single ApplicationPause
	/// event.
	/// </summary>
	void OnApplicationPause (bool pauseStatus)
	{
		DortaviaDebug.Log ("OnApplicationPause  ", pauseStatus);
		if (pauseStatus) {
			pauseTime ();
		} else {
			resumeTime ();
		}
	}

	void OnApplicationFocus (bool focusStatus)
	{
		DortaviaDebug.Log ("OnApplicationFocus  ", focusStatus);
		if (!focusStatus) {
			pauseTime ();
		} else {
			resumeTime ();
		}
	}

	public void pauseTime ()
	{
		if (isPause) {
			return;
		}
		isPause = true;
		trace ("pauseTime");
		sendAppEvent (DortaviaEventEnum.ApplicationPause);
	}

	public void resumeTime ()
	{
		if (!isPause) {
			return;
		}
		isPause = false;
		trace ("resumeTime");
		sendAppEvent (DortaviaEventEnum.ApplicationFocus);
	}

	protected void initAtlas ()
	{
	}
}
