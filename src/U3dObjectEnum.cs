/// <summary>
/// Integer codes that are compared against ResTempData.type, which defaults to Gameobject_t. The
/// flag_ constants are named only by their numbers.
/// </summary>
public class U3dObjectEnum
{
	public const int Gameobject_t = 0;
	public const int Texture2D_t = 1;
	public const int AudioClip_t = 2;
	public const int TextAsset_t = 3;
	public const int flag_67 = 67;
	public const int flag_68 = 68;
	public const int flag_76 = 76;
	public const int flag_82 = 82;
	public const int flag_101 = 101;
	public const int flag_102 = 102;
}
