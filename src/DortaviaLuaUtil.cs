/*
 * Static helpers for the persistent data path, lowercase hex MD5 of text, zlib compression of
 * bytes and a LAN-reachability check.
 */
using System.IO;
using System.IO.Compression;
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
		// The text is hashed as UTF-8. Each of the 16 hash bytes becomes two lowercase hex digits,
		// giving a 32-character string.
		byte[] hash = MD5.HashData (Encoding.UTF8.GetBytes (s));
		StringBuilder sb = new StringBuilder ();
		foreach (byte b in hash) {
			sb.Append (b.ToString ("x2"));
		}
		return sb.ToString ();
	}

	public static byte[] compressBytes (byte[] b)
	{
		MemoryStream ms = new MemoryStream ();
		// The zlib stream is disposed before ToArray so its final block and checksum are flushed
		// into ms.
		using (ZLibStream z = new ZLibStream (ms, CompressionLevel.Optimal)) {
			z.Write (b, 0, b.Length);
		}
		return ms.ToArray ();
	}

	public static bool IsWifi {
		// True only for local-area reachability. Mobile data or no network gives false.
		get { return Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork; }
	}
}
