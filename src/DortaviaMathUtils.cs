using System;
using System.Collections;
using UnityEngine;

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

	public static Vector3 strtoVector3(string s)
	{
		string[] a = s.Trim('(', ')', ' ').Split(',');
		Vector3 v = Vector3.zero;
		float f;
		for(int i = 0; i < a.Length && i < 3; i++)
		{
			if(float.TryParse(a[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f))
			{
				v[i] = f;
			}
		}
		return v;
	}

	public static string toPKGSize (int kb)
	{
		if (kb < 1024) {
			return kb + "K";
		}
		return Math.Round (kb / 1024.0, 2) + "M";
	}
}
