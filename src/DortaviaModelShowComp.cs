/// <summary>
/// Adds nothing to DortaviaComponent beyond a distinct type.
/// </summary>
public class DortaviaModelShowComp : DortaviaComponent {
	public DortaviaModelShowComp () : base () {
		
	}
}
