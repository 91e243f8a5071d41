/*
 * Indexes update bundles built as a run of entries, each a text header line (decimal byte count,
 * one space, path) followed by that many payload bytes. parser records where each payload starts
 * and seeks past it, so payload bytes are never read as headers. getFile returns the entry or
 * null, and the entry's fileBy loads the bytes later.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

public class UpdateVerControl
{
	public static Dictionary<string, UpdateVerFile> files = new Dictionary<string, UpdateVerFile> ();

	public static void Update ()
	{
	}

	public static void closeAll ()
	{
		files.Clear ();
	}

	public static void parserPath (string path, bool clear, bool b)
	{
		parser (new FileInfo (path), clear, b);
	}

	public static void parser (FileInfo f, bool clear = false, bool b = false)
	{
		if (clear) {
			closeAll ();
		}
		using (FileStream fs = f.OpenRead ()) {
			List<byte> line = new List<byte> ();
			int c;
			while ((c = fs.ReadByte ()) != -1) {
				if (c != '\n') {
					line.Add ((byte)c);
					continue;
				}
				string head = Encoding.UTF8.GetString (line.ToArray ());
				line.Clear ();
				int sp = head.IndexOf (' ');
				UpdateVerFile u = new UpdateVerFile ();
				// Header "12 a/b.lua" gives size 12 and path "a/b.lua"; a path seen again replaces
				// the earlier entry.
				u.size = int.Parse (head.Substring (0, sp));
				u.fullPath = head.Substring (sp + 1);
				u.updateFile = f.FullName;
				u.start = (ulong)fs.Position;
				files [u.fullPath] = u;
				fs.Seek (u.size, SeekOrigin.Current);
			}
		}
	}

	public static UpdateVerFile getFile (string path)
	{
		UpdateVerFile u;
		files.TryGetValue (path, out u);
		return u;
	}
}
