using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class DortaviaLuaUtil
{
	public static string _cachePath = Application.persistentDataPath;

	public static string getCachePath ()
	{
		_cachePath = Application.persistentDataPath;
		return _cachePath;
	}

	public static string md5 (string s)
	{
		byte[] hash = MD5.HashData (Encoding.UTF8.GetBytes (s));
		StringBuilder sb = new StringBuilder ();
		foreach (byte b in hash) {
			sb.Append (b.ToString ("x2"));
		}
		return sb.ToString ();
	}
}
