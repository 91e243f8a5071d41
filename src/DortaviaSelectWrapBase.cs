/// <summary>
/// Holds the container; setSelectedIndex does nothing until a subclass overrides it.
/// </summary>
public class DortaviaSelectWrapBase {
	protected DortaviaContainerComponent container;
	public DortaviaSelectWrapBase(DortaviaContainerComponent _container){
		container =  _container;
	}
	public virtual void setSelectedIndex (){
	}
}
