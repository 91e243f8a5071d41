/// <summary>
/// Adds two public flags, forceSign and started, to DortaviaMonoBehaviour.
/// </summary>
public class DortaviaBaseLua : DortaviaMonoBehaviour
{
	public bool forceSign;
	public bool started;
}
