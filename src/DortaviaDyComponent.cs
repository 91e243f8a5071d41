/// <summary>
/// Adds nothing to DortaviaDyMonoBehaviour and only gives it another type name.
/// </summary>
public class DortaviaDyComponent : DortaviaDyMonoBehaviour
{
}
