/// <summary>
/// Provides small string helpers: splitting, a character-range test, collapsing doubled slashes,
/// and pulling a base name or extension out of a URL.
/// </summary>
public class StringUtils
{
	public static string[] split (string str, char c)
	{
		return str.Split (c);
	}

	public static int cache_str_len = 1000;

	public static bool isChinaChar (string str)
	{
		// The pattern is unanchored, so the result is true if any single character in str falls in
		// the range.
		return System.Text.RegularExpressions.Regex.IsMatch (str, "[\u4e00-\u9fa5]");
	}

	public static string remove2Line (string s)
	{
		if (s == null) {
			return null;
		}
		int i = s.IndexOf ("://");
		string head = i < 0 ? string.Empty : s.Substring (0, i + 3);
		string rest = i < 0 ? s : s.Substring (i + 3);
		// The loop is needed because one Replace pass turns "///" into "//".
		while (rest.Contains ("//")) {
			rest = rest.Replace ("//", "/");
		}
		return head + rest;
	}

	public static string getNameByURL (string url)
	{
		string f = fileOfURL (url);
		// Only the last dot splits the name: "a/b.tar.gz?x=1" gives name "b.tar" and type "gz".
		int d = f.LastIndexOf ('.');
		return d < 0 ? f : f.Substring (0, d);
	}

	public static string getTypeByURL (string url)
	{
		string f = fileOfURL (url);
		int d = f.LastIndexOf ('.');
		return d < 0 ? string.Empty : f.Substring (d + 1);
	}

	private static string fileOfURL (string url)
	{
		if (string.IsNullOrEmpty (url)) {
			return string.Empty;
		}
		// The query string is cut off before looking for the last '/' or '\'. With no separator,
		// LastIndexOfAny returns -1 and the whole string is kept.
		int q = url.IndexOf ('?');
		if (q >= 0) {
			url = url.Substring (0, q);
		}
		return url.Substring (url.LastIndexOfAny (new char[] { '/', '\\' }) + 1);
	}

	public static bool isHTTP (string str)
	{
		return str != null && (str.StartsWith ("http://") || str.StartsWith ("https://"));
	}
}
