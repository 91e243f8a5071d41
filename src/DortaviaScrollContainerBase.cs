/// <summary>
/// Scroll container with a viewport grid, item size and target position. It creates its
/// DortaviaSelectWarpScroll wrapper at construction.
/// </summary>
public class DortaviaScrollContainerBase : DortaviaContainerComponent
{
	public int viewportRow = 1;
	public int viewportCol = 1;
	public float itemWidth;
	public float itemHeight;
	public float targetPos;

	public DortaviaScrollContainerBase ()
	{
		selectWrap = new DortaviaSelectWarpScroll (this);
	}

	public float getViewHeight ()
	{
		return getScrollRectComponent ().viewport.rect.height;
	}

	public void setTargetPos (float pos)
	{
		targetPos = pos;
	}
}
