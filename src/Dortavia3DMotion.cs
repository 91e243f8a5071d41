/// <summary>
/// Adds nothing to DortaviaMonoBehaviour beyond a distinct type.
/// </summary>
public class Dortavia3DMotion : DortaviaMonoBehaviour {
	public Dortavia3DMotion () : base () {
	}
}
