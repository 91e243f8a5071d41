using System;
using System.Collections;
using System.Collections.Generic;

public class DortaviaMathUtils
{
	public static ArrayList EnumeratorToArray(IEnumerator e)
	{
		ArrayList a = new ArrayList();
		while(e.MoveNext())
		{
			a.Add(e.Current);
		}
		return a;
	}

	public static Dictionary<string, string> DictionarySortByKey(Dictionary<string, string> dict)
	{
		Dictionary<string, string> sorted = new Dictionary<string, string>();
		if (dict == null)
		{
			return sorted;
		}
		List<string> keys = new List<string>(dict.Keys);
		keys.Sort(string.CompareOrdinal);
		foreach (string k in keys)
		{
			sorted.Add(k, dict[k]);
		}
		return sorted;
	}

	public static string toPKGSize (int kb)
	{
		if (kb < 1024) {
			return kb + "K";
		}
		return Math.Round (kb / 1024.0, 2) + "M";
	}
}
