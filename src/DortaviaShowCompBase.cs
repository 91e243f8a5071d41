/*
 * Adds pointer handling to a DortaviaComponent through EventTrigger entries. Down goes to onPress,
 * up to onRelease and drag to onMouseMove, which subclasses override; exit is registered but
 * ignored. _createEventDownUpOut creates the entries lazily and keeps them in fields, so
 * _removeEventDownUpOut can unregister exactly those entries. The _bCreateButtonDownUpOut flag
 * makes repeated create or remove calls do nothing.
 */
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class DortaviaShowCompBase : DortaviaComponent {

	/// <summary>
	/// Kept so that removal passes the same entry objects that were added.
	/// </summary>
	private EventTrigger.Entry entryPD;
	private EventTrigger.Entry entryPU;
	private EventTrigger.Entry entryPE;
	private EventTrigger.Entry entryPM;
	private bool _bCreateButtonDownUpOut = false;

	public DortaviaShowCompBase () : base () {

	}

	protected void _createEventDownUpOut(){
		if (_bCreateButtonDownUpOut) {
			return;
		}
		addEventTrigger ();
		// If addEventTrigger leaves _eventTrigger null, nothing is registered and the flag stays
		// false, so a later call tries again.
		if (_eventTrigger == null) {
			return;
		}
		EventTrigger.Entry entryDown = new EventTrigger.Entry ();
		UnityAction<BaseEventData> callDown = new UnityAction<BaseEventData> (_onButtonDown);
		_addCallback (entryDown, EventTriggerType.PointerDown, callDown);
		entryPD = entryDown;

		EventTrigger.Entry entryUp = new EventTrigger.Entry ();
		UnityAction<BaseEventData> callUp = new UnityAction<BaseEventData> (_onButtonUp);
		_addCallback (entryUp, EventTriggerType.PointerUp, callUp);
		entryPU = entryUp;

		EventTrigger.Entry entryOut = new EventTrigger.Entry ();
		UnityAction<BaseEventData> callOut = new UnityAction<BaseEventData> (_onButtonOut);
		_addCallback (entryOut, EventTriggerType.PointerExit, callOut);
		entryPE = entryOut;

		EventTrigger.Entry entryDrag = new EventTrigger.Entry ();
		UnityAction<BaseEventData> callDrag = new UnityAction<BaseEventData> (_OnButtonMove);
		_addCallback (entryDrag, EventTriggerType.Drag, callDrag);
		entryPM = entryDrag;

		_bCreateButtonDownUpOut = true;
	}

	protected void _removeEventDownUpOut(){
		if (!_bCreateButtonDownUpOut) {
			return;
		}
		_removeCallback (entryPD);
		_removeCallback (entryPU);
		_removeCallback (entryPE);
		_removeCallback (entryPM);
		entryPD = null;
		entryPU = null;
		entryPE = null;
		entryPM = null;
		// Clearing the flag lets a later _createEventDownUpOut build fresh entries.
		_bCreateButtonDownUpOut = false;
	}

	protected void _onButtonDown (BaseEventData arg0){
		onPress ();
	}

	protected void _onButtonUp (BaseEventData arg0){
		onRelease ();
	}

	protected void _onButtonOut (BaseEventData arg0){
		
	}

	protected void _OnButtonMove (BaseEventData arg0){
		onMouseMove ();
	}

	protected virtual void onPress () {
		
	}

	protected virtual void onRelease (){
		
	}

	protected virtual void onMouseMove () {

	}

}
