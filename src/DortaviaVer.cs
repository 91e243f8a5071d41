/// <summary>
/// Static version and reporting settings with defaults, plus locale helpers that read
/// DortaviaLocale.locale.
/// </summary>
public class DortaviaVer
{
	public static string reportVersion = "1.0.0";
	public static string res_v = string.Empty;
	public static string productid = "1";
	public static int isInter = 0;
	public static string report_url = string.Empty;
	public static string code_name = string.Empty;
	public static int checkOBB = 0;

	public static string getSDKLanguage ()
	{
		return DortaviaLocale.locale;
	}

	public static bool isCN ()
	{
		// True only for an exact match with the string "ch".
		return DortaviaLocale.locale == "ch";
	}
}
