/*
 * Counts the .pkg files in a folder whose computed CRC differs from the CRC listed in the patch
 * manifest. Each check runs on its own frame through a Task, and the final count is handed to the
 * loading screen.
 */
using System.Collections;
using System.IO;

public class PkgCrcQueue
{
	public static void check (string dir)
	{
		new Task (run (dir), true);
	}

	private static IEnumerator run (string dir)
	{
		int n = 0;
		if (Directory.Exists (dir)) {
			foreach (string f in Directory.GetFiles (dir, "*.pkg")) {
				if (broken (f)) {
					n++;
				}
				// The routine yields once per file, so each CRC is computed on a separate frame.
				yield return null;
			}
		}
		Loading.instance.ld1.afterPKg_CRC (n);
	}

	public static bool broken (string file)
	{
		string crc = DortaviaCore.patches.getCRC (Path.GetFileNameWithoutExtension (file));
		// A file with no manifest CRC is never counted as broken.
		return !string.IsNullOrEmpty (crc) && new CRC.Crc32 ().createCRC (file) != crc;
	}
}
