/*
 * Holds a selected index, starting at -1, and a selection helper that defaults to
 * DortaviaSelectWarpNoScoll.
 */
using UnityEngine.UI;

public class DortaviaContainerComponent : DortaviaComponent
{
	public DortaviaSelectWrapBase selectWrap;
	private int _selectedIndex = -1;

	public DortaviaContainerComponent ()
	{
		selectWrap = new DortaviaSelectWarpNoScoll (this);
	}

	public int selectedIndex {
		get { return _selectedIndex; }
		// The new value is stored before selectWrap is told of the change.
		set {
			_selectedIndex = value;
			selectWrap.setSelectedIndex ();
		}
	}

	public ScrollRect getScrollRectComponent ()
	{
		return GetComponent<ScrollRect> ();
	}

	/// <summary>
	/// Dispatches onChangeEvent with the current index as data.
	/// </summary>
	public void _laterSelectedIndex ()
	{
		DortaviaEvent evt = new DortaviaEvent (DortaviaEventEnum.onChangeEvent);
		evt.target = this;
		evt.data = _selectedIndex;
		dispatchEvent (evt);
	}
}
