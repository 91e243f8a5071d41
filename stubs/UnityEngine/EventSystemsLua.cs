// Stands in for Unity's EventSystems axis-event types that the Lua wrapper AxisEventData uses.
namespace UnityEngine.EventSystems
{
	public partial class BaseEventData
	{
		public BaseEventData (EventSystem eventSystem)
		{
		}
	}

	public partial class AxisEventData : BaseEventData
	{
		public Vector2 moveVector { get; set; }
		public MoveDirection moveDir { get; set; }

		public AxisEventData (EventSystem eventSystem) : base (eventSystem)
		{
		}
	}

	public partial class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get; set; }

		void OnEnable ()
		{
			current = this;
		}
	}

	public enum MoveDirection { Left, Up, Right, Down, None }
}
