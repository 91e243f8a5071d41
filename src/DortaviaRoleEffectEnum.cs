/// <summary>
/// Integer codes for role effect modes and for high, medium and low render levels.
/// </summary>
public class DortaviaRoleEffectEnum
{
	public const int Effect_Default = 0;
	public const int Effect_BlinnPhong = 1;
	public const int Effect_Dissolved = 2;
	public const int RenderLevel_H = 0;
	public const int RenderLevel_M = 1;
	public const int RenderLevel_L = 2;
}
