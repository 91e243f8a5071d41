/*
 * Locates one payload inside an update bundle; fileBy reads its size bytes from start on first
 * access, keeping them until Dispose.
 */
using System.IO;

public class UpdateVerFile
{
	public string updateFile;
	public ulong start;
	public int size;
	public string fullPath;
	private byte[] bytes;

	public byte[] fileBy {
		get {
			if (bytes == null) {
				using (FileStream fs = File.OpenRead (updateFile)) {
					fs.Seek ((long)start, SeekOrigin.Begin);
					bytes = new byte[size];
					fs.ReadExactly (bytes, 0, size);
				}
			}
			return bytes;
		}
	}

	public void Dispose ()
	{
		bytes = null;
	}
}
