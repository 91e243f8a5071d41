/// <summary>
/// Offers a static Update hook whose body is empty, so calling it has no effect.
/// </summary>
public class AssetBundleLoadQueue
{
	public static void Update ()
	{
	}
}
