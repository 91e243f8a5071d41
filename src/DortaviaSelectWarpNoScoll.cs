/// <summary>
/// Has the container apply the selected index without scrolling, unless the container is disposed.
/// </summary>
public class DortaviaSelectWarpNoScoll : DortaviaSelectWrapBase {
	public DortaviaSelectWarpNoScoll (DortaviaContainerComponent _container) : base (_container) {
	}
	public override void setSelectedIndex (){
		if (container.isDispose) {
			return;
		}
		container._laterSelectedIndex ();
	}
}
