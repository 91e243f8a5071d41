/*
 * Computes a file's CRC-32 as eight hex digits by feeding the file to CRC32 in 64 KB chunks.
 */
using System.IO;

namespace CRC
{
	public class Crc32
	{
		public string createCRC (string filePath)
		{
			CRC32 c = new CRC32 ();
			byte[] buf = new byte[65536];
			using (FileStream fs = File.OpenRead (filePath)) {
				int n;
				while ((n = fs.Read (buf, 0, buf.Length)) > 0) {
					c.Update (buf, n);
				}
			}
			return c.Final ();
		}
	}
}
