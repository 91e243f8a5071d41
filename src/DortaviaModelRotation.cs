/*
 * Turns a target model about its y axis as the pointer drags sideways, and reports clicks as
 * ModelClientEvent app events. There are two input paths, chosen by UseRaycastHit. When it is
 * true, stage-wide left mouse down and up events drive the press: a down raycast through
 * popSceneCam that hits a collider whose name contains "body" starts it. When it is false, the
 * onPress, onRelease and onMouseMove overrides from DortaviaShowCompBase drive it instead. Both
 * paths share m_isPress and the press and release positions, and rotation runs only from
 * onMouseMove, which the Drag entry created by setRotObj triggers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DortaviaModelRotation : DortaviaShowCompBase{

	/// <summary>
	/// When true, a stage mouse down is ignored while UICamera.hoveredObject is set.
	/// </summary>
	public bool _bCameraHoveredCheck = false;
	public bool bCameraHoveredCheck{
		set{ _bCameraHoveredCheck = value; }
		get{ return _bCameraHoveredCheck; }
	}

	/// <summary>
	/// True selects the stage-event and raycast path, false selects this component's own pointer
	/// callbacks; each handler returns early when it belongs to the other path.
	/// </summary>
	public bool _UseRaycastHit = true;
	public bool UseRaycastHit{
		set{ _UseRaycastHit = value; }
		get{ return _UseRaycastHit; }
	}

	/// <summary>
	/// When false, rot does nothing, but presses and clicks are still tracked and reported.
	/// </summary>
	public bool _EnableRot = true;
	public bool EnableRot{
		set{ _EnableRot = value; }
		get{ return _EnableRot; }
	}

	public GameObject targetModel;
	/// <summary>
	/// When true, any collider hit on mouse down sends ModelClientEvent with the collider's name as
	/// data, even if the collider is not a "body" one.
	/// </summary>
	public bool dispatchClickModel = false;
	/// <summary>
	/// Only y is used, and rot overwrites it with the negated horizontal delta before each Rotate,
	/// so these starting values are never applied.
	/// </summary>
	public Vector3 speed1 = new Vector3(0f,5f,0f);
	public Vector3 speed2 = new Vector3(0f,-5f,0f);
	/// <summary>
	/// Makes Dispose remove the listeners and call base.Dispose only on the first call.
	/// </summary>
	private bool child_dispose = false;
	private Vector3 first;
	private Vector3 pressPos;
	private Vector3 second;
	private Vector3 releasePos;
	private bool m_isPress = false;
	/// <summary>
	/// Used only on the non-raycast path: set on press and cleared once the pointer moves more than
	/// 10 units from pressPos, so a drag is not reported as a click.
	/// </summary>
	private bool m_mouseUpNeedSendEvent = false;

	/// <summary>
	/// A null model removes the stage listeners. A model adds them whatever UseRaycastHit is, and
	/// creates the EventTrigger entries, including the Drag entry that drives rot. Each add and
	/// remove in this class uses the same instance-ID key string.
	/// </summary>
	public void setRotObj(GameObject model){
		if (isDispose) {
			return;
		}
		targetModel = model;
		if (targetModel == null) {
			removeAppEvent(DortaviaEventEnum.stageLeftMouseDownEvent, new DortaviaEvent.EventCallback(stageDownHandle), "DortaviaModelRotation"+GetInstanceID());
			removeAppEvent(DortaviaEventEnum.stageLeftMouseUpEvent, new DortaviaEvent.EventCallback(stageUpHandle), "DortaviaModelRotation"+GetInstanceID());
		} else {
			listenerAppEvent(DortaviaEventEnum.stageLeftMouseDownEvent, new DortaviaEvent.EventCallback(stageDownHandle), "DortaviaModelRotation"+GetInstanceID());
			listenerAppEvent(DortaviaEventEnum.stageLeftMouseUpEvent, new DortaviaEvent.EventCallback(stageUpHandle), "DortaviaModelRotation"+GetInstanceID());

			_createEventDownUpOut ();
		}
	}
		
	/// <summary>
	/// Switches only the stage down and up listeners; targetModel and the EventTrigger entries stay
	/// as they are.
	/// </summary>
	public void enabledStateMouseEvent(bool b){
		if (b) {
			listenerAppEvent(DortaviaEventEnum.stageLeftMouseDownEvent, new DortaviaEvent.EventCallback(stageDownHandle), "DortaviaModelRotation"+GetInstanceID());
			listenerAppEvent(DortaviaEventEnum.stageLeftMouseUpEvent, new DortaviaEvent.EventCallback(stageUpHandle), "DortaviaModelRotation"+GetInstanceID());
		} else {
			removeAppEvent(DortaviaEventEnum.stageLeftMouseDownEvent, new DortaviaEvent.EventCallback(stageDownHandle), "DortaviaModelRotation"+GetInstanceID());
			removeAppEvent(DortaviaEventEnum.stageLeftMouseUpEvent, new DortaviaEvent.EventCallback(stageUpHandle), "DortaviaModelRotation"+GetInstanceID());
		}
	}

	/// <summary>
	/// On the raycast path, any Image on this object is disabled and the stage listeners are
	/// registered.
	/// </summary>
	public virtual void Start () {
		if (UseRaycastHit) {
			Image img = GetComponent<Image> ();
			if (img != null) { 
				img.enabled = false; 
			} 
			listenerAppEvent(DortaviaEventEnum.stageLeftMouseDownEvent, new DortaviaEvent.EventCallback(stageDownHandle), "DortaviaModelRotation"+GetInstanceID());
			listenerAppEvent(DortaviaEventEnum.stageLeftMouseUpEvent, new DortaviaEvent.EventCallback(stageUpHandle), "DortaviaModelRotation"+GetInstanceID());
		}
	}
		
	public override void Dispose(){
		if (child_dispose) {
			return;
		}
		child_dispose = true;
		removeAppEvent(DortaviaEventEnum.stageLeftMouseDownEvent, new DortaviaEvent.EventCallback(stageDownHandle), "DortaviaModelRotation"+GetInstanceID());
		removeAppEvent(DortaviaEventEnum.stageLeftMouseUpEvent, new DortaviaEvent.EventCallback(stageUpHandle), "DortaviaModelRotation"+GetInstanceID());
		base.Dispose ();
	}

	/// <summary>
	/// Skips the down when the hover check applies or a popup texture is visible. Otherwise it
	/// raycasts up to 1000 units through popSceneCam, limited to that camera's culling mask. Any
	/// exception is swallowed, so the press state is left as it was.
	/// </summary>
	void stageDownHandle(DortaviaEvent e){
		if (!UseRaycastHit) {
			return;
		}
		if (bCameraHoveredCheck && UICamera.hoveredObject != null) {
			return;
		}
		if (DortaviaPopupwinManager.Instance ().getTextureVisbile ()) {
			return;
		}
		try{
			RaycastHit hit;
			Ray ray = DortaviaCore.popSceneCam.ScreenPointToRay (Input.mousePosition);
			if (Physics.Raycast (ray, out hit, 1000, DortaviaCore.popSceneCam.cullingMask) && hit.collider!= null) {
				if (dispatchClickModel) {
					DortaviaEvent se = new DortaviaEvent (DortaviaEventEnum.ModelClientEvent, null, null);
					se.data = hit.collider.name;
					sendAppEvent (se);
				}
				if (hit.collider.name.IndexOf ("body") != -1) {
					m_isPress = true;		
					first = Input.mousePosition;
					pressPos = Input.mousePosition;
				}
			}
		}catch(Exception){}
	}		

	void stageUpHandle(DortaviaEvent e){

		if (!UseRaycastHit) {
			return;
		}

		// A click is a release within 10 units of pressPos, or one that passes the one-argument
		// EqualsVector3 check on releasePos. Unlike the down-time event, this event carries no
		// data.
		if (m_isPress) {
			m_isPress = false;
			releasePos = Input.mousePosition;
			if (DortaviaMathUtils.EqualsVector3 (pressPos, releasePos, 10f) || DortaviaMathUtils.EqualsVector3(releasePos)) {
				DortaviaEvent se = new DortaviaEvent (DortaviaEventEnum.ModelClientEvent, null, null);
				sendAppEvent (se);
			}
		}
	}

	/// <summary>
	/// Non-raycast path: a press on this component's own graphic starts rotation tracking and arms
	/// the click.
	/// </summary>
	protected override void onPress ()
	{
		if (UseRaycastHit) {
			return;
		}

		if (DortaviaPopupwinManager.Instance ().getTextureVisbile ()) {
			return;
		}

		m_mouseUpNeedSendEvent = true;
		m_isPress = true;		
		first = Input.mousePosition;
		pressPos = Input.mousePosition;
	}

	/// <summary>
	/// The event is sent only if the release passes the click test and the pointer never moved more
	/// than 10 units from pressPos during the press.
	/// </summary>
	protected override void onRelease ()
	{
		if (UseRaycastHit) {
			return;
		}
		m_isPress = false;
		releasePos = Input.mousePosition;
		if (DortaviaMathUtils.EqualsVector3 (pressPos, releasePos, 10f) || DortaviaMathUtils.EqualsVector3(releasePos)) {
			if (m_mouseUpNeedSendEvent) {
				DortaviaEvent se = new DortaviaEvent (DortaviaEventEnum.ModelClientEvent, null, null);
				sendAppEvent (se);
			}
		}
	}
	/// <summary>
	/// rot runs before the path check, so drags rotate the model on both paths.
	/// </summary>
	protected override void onMouseMove(){
		rot ();

		if (UseRaycastHit) {
			return;
		}
		if (!DortaviaMathUtils.EqualsVector3 (pressPos, Input.mousePosition, 10f)) {//移动了一定的距离
			m_mouseUpNeedSendEvent = false;
		}
	}

	/// <summary>
	/// Uses the same click test as onRelease, with releasePos taken from the last release.
	/// </summary>
	protected override bool onClickHandleImpl ()
	{
		if (DortaviaMathUtils.EqualsVector3 (pressPos, releasePos, 10f) || DortaviaMathUtils.EqualsVector3(releasePos)) {
			if (m_mouseUpNeedSendEvent) {
				return true;
			}
		}
		return false;
	}

	public void Update () {
		
	}

	/// <summary>
	/// Example: with first.x at 100 and the pointer at 130, horizontalMove is 30 and the model
	/// turns by -30 degrees; a move 20 to the left turns it by +20. first then advances, so each
	/// drag event applies only its own delta.
	/// </summary>
	void rot(){
		if (EnableRot) {
			if (m_isPress) {
				if (targetModel != null) {
					second = Input.mousePosition;  
					float horizontalMove = second.x - first.x;  
					if (horizontalMove > 0) {
						speed2.y = -horizontalMove;
						targetModel.transform.Rotate (speed2);
					} else if(horizontalMove < 0) {
						speed1.y = -horizontalMove;
						targetModel.transform.Rotate (speed1);
					}
					first = second;
				}
			}
		}
	}
}
