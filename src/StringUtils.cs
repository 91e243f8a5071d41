public class StringUtils
{
	public static string[] split (string str, char c)
	{
		return str.Split (c);
	}

	public static int cache_str_len = 1000;

	public static string remove2Line (string str)
	{
		return str.Replace ("//", "/");
	}

	public static bool isChinaChar (string str)
	{
		return System.Text.RegularExpressions.Regex.IsMatch (str, "[\u4e00-\u9fa5]");
	}
}
