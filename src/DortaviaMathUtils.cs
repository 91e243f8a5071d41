/*
 * Static conversion helpers. They drain an enumerator into a list, parse "(x, y, z)" text into a
 * Vector3, rebuild a dictionary in ordinal key order, format kilobyte counts and compare vectors.
 */
using System;
using System.Collections;
using UnityEngine;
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

	public static Vector3 strtoVector3(string s)
	{
		// Parentheses and spaces are trimmed only from the ends. Unparsable or missing parts stay
		// 0, and parts past the third are ignored. Example: "(1.5, 2)" gives (1.5, 2, 0).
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

	public static Dictionary<string, string> DictionarySortByKey(Dictionary<string, string> dict)
	{
		// The result depends on a freshly filled Dictionary enumerating in insertion order. A null
		// input gives an empty dictionary.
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
		// Example: 512 gives "512K". 1536 becomes 1536 / 1024 = 1.5, so it gives "1.5M".
		if (kb < 1024) {
			return kb + "K";
		}
		return Math.Round (kb / 1024.0, 2) + "M";
	}

	public static UnityEngine.Vector3 cloneVector3 (UnityEngine.Vector3 v)
	{
		return new UnityEngine.Vector3 (v.x, v.y, v.z);
	}

	public static bool EqualsVector3 (UnityEngine.Vector3 a, UnityEngine.Vector3 b, float tolerance)
	{
		return UnityEngine.Vector3.Distance (a, b) <= tolerance;
	}

	public static bool EqualsVector3 (UnityEngine.Vector3 a)
	{
		// Unity's Vector3 == is approximate, so very small vectors also count as zero.
		return a == UnityEngine.Vector3.zero;
	}
}
