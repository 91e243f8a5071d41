/// <summary>
/// Holds one shared SDK instance, created when the type first initialises.
/// </summary>
public class GameLoading
{
	public static SDK sdk = new SDK ();
}
