/// <summary>
/// Holds a process-wide locale code in a static field that defaults to "ch".
/// </summary>
public class DortaviaLocale
{
	public static string locale="ch";
	public DortaviaLocale()
	{
		
	}
}
