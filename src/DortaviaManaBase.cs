/// <summary>
/// Subclass of DortaviaDyMonoBehaviour that declares no members of its own.
/// </summary>
public class DortaviaManaBase : DortaviaDyMonoBehaviour
{
	public DortaviaManaBase ()
	{
	}
}
