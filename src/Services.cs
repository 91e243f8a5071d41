/// <summary>
/// Holds a single static string, clientUpdatePackURL, which stays null until something assigns it.
/// </summary>
public class Services
{
	public static string clientUpdatePackURL;
}
