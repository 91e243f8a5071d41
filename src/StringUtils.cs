public class StringUtils
{
	public static string[] split (string str, char c)
	{
		return str.Split (c);
	}
}
