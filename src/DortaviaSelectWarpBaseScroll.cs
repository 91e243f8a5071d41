/// <summary>
/// Scrolls the selected item into view, then has the container apply the selected index, unless the
/// container is disposed.
/// </summary>
public class DortaviaSelectWarpBaseScroll : DortaviaSelectWrapBase {
	public DortaviaSelectWarpBaseScroll (DortaviaContainerComponent _container) : base (_container) {
	}

	public override void setSelectedIndex (){
		if (container.isDispose) {
			return;
		}
		scrollToSelectItem ();
		container._laterSelectedIndex ();
	}

	protected virtual  void scrollToSelectItem(){
	}
}
