using System;

public class DortaviaMathUtils
{
	public static string toPKGSize (int kb)
	{
		if (kb < 1024) {
			return kb + "K";
		}
		return Math.Round (kb / 1024.0, 2) + "M";
	}
}
