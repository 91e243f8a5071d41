using System;
using System.Collections;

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

	public static string toPKGSize (int kb)
	{
		if (kb < 1024) {
			return kb + "K";
		}
		return Math.Round (kb / 1024.0, 2) + "M";
	}
}
