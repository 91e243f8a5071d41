/// <summary>
/// Holds a shared key read once from an environment variable, empty when unset.
/// </summary>
public class dortaviaComm
{
	public static string secretKey = System.Environment.GetEnvironmentVariable ("LUA_ZIP_PASSWORD") ?? string.Empty;
}
