public class StringUtils
{
	public static string[] split (string str, char c)
	{
		return str.Split (c);
	}

	public static int cache_str_len = 1000;

	public static string remove2Line (string str)
	{
		return System.Text.RegularExpressions.Regex.Replace (str, "(?<!:)//+", "/");
	}

	public static bool isChinaChar (string str)
	{
		return System.Text.RegularExpressions.Regex.IsMatch (str, "[\u4e00-\u9fa5]");
	}

	public static bool isHTTP (string str)
	{
		return str != null && (str.StartsWith ("http://") || str.StartsWith ("https://"));
	}

	public static string getNameByURL (string url)
	{
		string s = url.Split ('?') [0];
		s = s.Substring (s.LastIndexOf ('/') + 1);
		int i = s.LastIndexOf ('.');
		return i == -1 ? s : s.Substring (0, i);
	}
}
