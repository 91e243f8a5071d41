using System.Collections.Generic;

public class GameuiPanel
{
	public static List<string> reportURLs = new List<string> ();

	public static void addReportURL (string url)
	{
		reportURLs.Add (url);
	}
}
