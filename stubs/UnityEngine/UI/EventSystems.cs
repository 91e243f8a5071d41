// Stand-in for the Unity engine's UnityEngine.Events and UnityEngine.EventSystems: listeners, EventTrigger, pointer data and a pointer that a run moves and presses, delivering enter/exit, down/up, click and drag as Unity's EventSystem and input module do, and setting Input's mouse position and left button for the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction ();

	public delegate void UnityAction<T0> (T0 arg0);

	public partial class UnityEvent
	{
		List<UnityAction> calls = new List<UnityAction> ();

		public void AddListener (UnityAction call) { calls.Add (call); }

		public void Invoke ()
		{
			foreach (UnityAction c in calls.ToArray ()) {
				c ();
			}
		}
	}

	public partial class UnityEvent<T0>
	{
		List<UnityAction<T0>> calls = new List<UnityAction<T0>> ();

		public void AddListener (UnityAction<T0> call) { calls.Add (call); }

		public void Invoke (T0 arg0)
		{
			foreach (UnityAction<T0> c in calls.ToArray ()) {
				c (arg0);
			}
		}
	}
}

namespace UnityEngine.EventSystems
{
	using UnityEngine.Events;

	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter (PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit (PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown (PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp (PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick (PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag (PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag (PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag (PointerEventData eventData); }

	public partial class UIBehaviour : MonoBehaviour
	{
	}

	public partial class BaseEventData
	{
		/// <summary>
		/// The event system argument is dropped in this stub, whereas Unity's BaseEventData keeps
		/// it.
		/// </summary>
		public BaseEventData (EventSystem eventSystem) { }
	}

	public partial class PointerEventData : BaseEventData
	{
		public List<GameObject> hovered = new List<GameObject> ();
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public Vector2 pressPosition { get; set; }
		public GameObject pointerPress { get; set; }
		public GameObject pointerDrag { get; set; }
		public bool eligibleForClick { get; set; }
		public bool dragging { get; set; }

		public PointerEventData (EventSystem eventSystem) : base (eventSystem) { }
	}

	public enum EventTriggerType
	{
		PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4, Drag = 5, Drop = 6, Scroll = 7,
		UpdateSelected = 8, Select = 9, Deselect = 10, Move = 11, InitializePotentialDrag = 12, BeginDrag = 13, EndDrag = 14, Submit = 15, Cancel = 16
	}

	public partial class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public class TriggerEvent : UnityEvent<BaseEventData> { }

		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent ();
		}

		public List<Entry> triggers = new List<Entry> ();

		/// <summary>
		/// Only the eight pointer and drag interfaces are implemented here, so entries for other
		/// types such as Drop, Scroll, Select or Submit never fire, unlike Unity's EventTrigger.
		/// </summary>
		void Execute (EventTriggerType id, BaseEventData data)
		{
			foreach (Entry e in triggers.ToArray ()) {
				if (e.eventID == id && e.callback != null) {
					e.callback.Invoke (data);
				}
			}
		}

		public virtual void OnPointerEnter (PointerEventData d) { Execute (EventTriggerType.PointerEnter, d); }
		public virtual void OnPointerExit (PointerEventData d) { Execute (EventTriggerType.PointerExit, d); }
		public virtual void OnPointerDown (PointerEventData d) { Execute (EventTriggerType.PointerDown, d); }
		public virtual void OnPointerUp (PointerEventData d) { Execute (EventTriggerType.PointerUp, d); }
		public virtual void OnPointerClick (PointerEventData d) { Execute (EventTriggerType.PointerClick, d); }
		public virtual void OnBeginDrag (PointerEventData d) { Execute (EventTriggerType.BeginDrag, d); }
		public virtual void OnDrag (PointerEventData d) { Execute (EventTriggerType.Drag, d); }
		public virtual void OnEndDrag (PointerEventData d) { Execute (EventTriggerType.EndDrag, d); }
	}

	public partial class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }
		/// <summary>
		/// A static field in this stub; in Unity the drag threshold is an instance property of each
		/// EventSystem, also 10 pixels by default.
		/// </summary>
		public static int pixelDragThreshold = 10;
		static PointerEventData pointer;

		static T Handler<T> (GameObject go) where T : class
		{
			for (Transform t = go == null ? null : go.transform; t != null; t = t.parent) {
				foreach (Component c in t.gameObject.GetComponents<Component> ()) {
					if (c is T && (!(c is Behaviour) || ((Behaviour)c).isActiveAndEnabled)) {
						return c as T;
					}
				}
			}
			return null;
		}

		static GameObject Send<T> (GameObject go, Action<T> call, bool bubble = true) where T : class
		{
			T h = bubble ? Handler<T> (go) : go.GetComponent<T> ();
			if (h == null || h is Behaviour && !((Behaviour)(object)h).isActiveAndEnabled) {
				return null;
			}
			GameObject target = ((Component)(object)h).gameObject;
			foreach (T each in target.GetComponents<T> ()) {
				if (!(each is Behaviour) || ((Behaviour)(object)each).isActiveAndEnabled) {
					call (each);
				}
			}
			return target;
		}

		static void Hover (GameObject over)
		{
			List<GameObject> chain = new List<GameObject> ();
			for (Transform t = over == null ? null : over.transform; t != null; t = t.parent) {
				chain.Add (t.gameObject);
			}
			foreach (GameObject go in pointer.hovered.ToArray ()) {
				if (!chain.Contains (go)) {
					pointer.hovered.Remove (go);
					if (go != null) {
						Send<IPointerExitHandler> (go, h => h.OnPointerExit (pointer), false);
					}
				}
			}
			foreach (GameObject go in chain) {
				if (!pointer.hovered.Contains (go)) {
					pointer.hovered.Add (go);
					Send<IPointerEnterHandler> (go, h => h.OnPointerEnter (pointer), false);
				}
			}
		}

		static void MoveTo (GameObject over, Vector2 position)
		{
			Input.mousePosition = position;
			if (pointer == null) {
				pointer = new PointerEventData (current);
			}
			pointer.delta = position - pointer.position;
			pointer.position = position;
			Hover (over);
		}

		public static void PointerDown (GameObject over, Vector2 position)
		{
			MoveTo (over, position);
			Input.downFrame = Time.frameCount + 1;
			pointer.pressPosition = position;
			pointer.eligibleForClick = true;
			pointer.dragging = false;
			pointer.pointerPress = Send<IPointerDownHandler> (over, h => h.OnPointerDown (pointer)) ?? (Handler<IPointerClickHandler> (over) as Component)?.gameObject;
			// No InitializePotentialDrag event is sent to the drag target here, unlike Unity's
			// input module, which sends it on press.
			pointer.pointerDrag = (Handler<IDragHandler> (over) as Component)?.gameObject;
		}

		public static void PointerMove (GameObject over, Vector2 position)
		{
			MoveTo (over, position);
			GameObject drag = pointer.pointerDrag;
			if (drag == null) {
				return;
			}
			if (!pointer.dragging && (position - pointer.pressPosition).sqrMagnitude >= pixelDragThreshold * pixelDragThreshold) {
				Send<IBeginDragHandler> (drag, h => h.OnBeginDrag (pointer), false);
				pointer.dragging = true;
			}
			if (pointer.dragging) {
				if (pointer.pointerPress != drag) {
					if (pointer.pointerPress != null) {
						Send<IPointerUpHandler> (pointer.pointerPress, h => h.OnPointerUp (pointer), false);
					}
					pointer.eligibleForClick = false;
					pointer.pointerPress = null;
				}
				Send<IDragHandler> (drag, h => h.OnDrag (pointer), false);
			}
		}

		public static void PointerUp (GameObject over, Vector2 position)
		{
			MoveTo (over, position);
			Input.upFrame = Time.frameCount + 1;
			GameObject press = pointer.pointerPress;
			if (press != null) {
				Send<IPointerUpHandler> (press, h => h.OnPointerUp (pointer), false);
				if (pointer.eligibleForClick && (Handler<IPointerClickHandler> (over) as Component)?.gameObject == press) {
					Send<IPointerClickHandler> (press, h => h.OnPointerClick (pointer), false);
				}
			}
			// No drop event reaches the object under the pointer before EndDrag in this stub;
			// Unity's input module sends IDropHandler there.
			if (pointer.pointerDrag != null && pointer.dragging) {
				Send<IEndDragHandler> (pointer.pointerDrag, h => h.OnEndDrag (pointer), false);
			}
			pointer.pointerPress = null;
			pointer.pointerDrag = null;
			pointer.dragging = false;
		}

		public static void Click (GameObject over, Vector2 position)
		{
			PointerDown (over, position);
			PointerUp (over, position);
		}
	}
}
