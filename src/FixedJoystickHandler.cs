/*
 * Turns Unity EventSystem drag callbacks on this object into app-wide events sent through
 * sendAppEvent, each carrying the PointerEventData in data.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FixedJoystickHandler : DortaviaMonoBehaviour,IDragHandler,IEndDragHandler,IBeginDragHandler
{
    public Transform content;
    public FixedJoystickHandler()
    {
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        DortaviaEvent dortaviaEvent = new DortaviaEvent (DortaviaEventEnum.Joystick_OnBeginDrag);
        dortaviaEvent.data = eventData;
        sendAppEvent(dortaviaEvent);
    }
    public void OnDrag(PointerEventData eventData) {
		DortaviaEvent dortaviaEvent = new DortaviaEvent (DortaviaEventEnum.Joystick_OnDrag);
        dortaviaEvent.data = eventData;
        // Only the drag event also sends content's local position in data2, so content must be
        // assigned before dragging starts.
        dortaviaEvent.data2 = content.localPosition;
        sendAppEvent(dortaviaEvent);
	}

	public void OnEndDrag(PointerEventData eventData) {
        DortaviaEvent dortaviaEvent = new DortaviaEvent (DortaviaEventEnum.Joystick_OnEndDrag);
        dortaviaEvent.data = eventData;
        sendAppEvent(dortaviaEvent);
    }
}
