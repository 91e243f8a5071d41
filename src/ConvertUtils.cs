/*
 * Provides UTF-8 encoding and plain casts: longToInt keeps the low 32 bits, and floatToint drops
 * the fraction toward zero.
 */
using System;
using System.Text;

public class ConvertUtils
{
	public static byte[] stringToByteArray(string s)
	{
		return Encoding.UTF8.GetBytes(s);
	}

	public static long intToLong(int n)
	{
		return n;
	}

	public static int longToInt(long n)
	{
		return (int)n;
	}

	public static int floatToint(float f)
	{
		return (int)f;
	}
}
