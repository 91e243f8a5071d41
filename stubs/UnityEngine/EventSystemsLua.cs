// Stands in for Unity's EventSystems axis-event types that the Lua wrapper AxisEventData uses.
namespace UnityEngine.EventSystems
{
	public partial class AxisEventData : BaseEventData
	{
		public Vector2 moveVector { get; set; }
		public MoveDirection moveDir { get; set; }

		public AxisEventData (EventSystem eventSystem) : base (eventSystem)
		{
		}
	}

	public enum MoveDirection { Left, Up, Right, Down, None }
}
