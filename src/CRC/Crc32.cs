using System.IO;

namespace CRC
{
	public class Crc32
	{
		public string createCRC (string path)
		{
			ICSharpCode.SharpZipLib.Checksum.Crc32 c = new ICSharpCode.SharpZipLib.Checksum.Crc32 ();
			c.Update (File.ReadAllBytes (path));
			return c.Value.ToString ("X8");
		}
	}
}
