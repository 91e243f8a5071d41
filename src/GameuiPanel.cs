/*
 * Keeps a process-wide list of report URLs.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameuiPanel : MonoBehaviour
{
	public static List<string> reportURLs = new List<string> ();

	public static void addReportURL (string url)
	{
		// Duplicates are kept, and nothing here ever removes an entry.
		reportURLs.Add (url);
	}
}
