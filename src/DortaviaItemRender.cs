/*
 * Guards drag begin, move and end with one flag. A drag callback raised while the base handler is
 * still running on this item is ignored instead of nesting.
 */
using UnityEngine.EventSystems;

public class DortaviaItemRender : DortaviaComponent
{
	private bool inDrag;

	protected override void onBeginDrag (BaseEventData arg0)
	{
		if (!inDrag) {
			inDrag = true;
			base.onBeginDrag (arg0);
			inDrag = false;
		}
	}

	protected override void onMoveDrag (BaseEventData arg0)
	{
		if (!inDrag) {
			inDrag = true;
			base.onMoveDrag (arg0);
			inDrag = false;
		}
	}

	protected override void onEndDrag (BaseEventData arg0)
	{
		if (!inDrag) {
			inDrag = true;
			base.onEndDrag (arg0);
			inDrag = false;
		}
	}
}
