/*
 * Parses a Patches XML manifest into a table of patch elements keyed by their name attribute, then
 * answers size and CRC queries from that table. parser has to run first, because getSize and
 * getCRC read only what the last parse stored.
 */
using System;
using System.Collections.Generic;
using System.Xml;

public class PatchesVO
{
	public int MaxVersion;
	private Dictionary<string, XmlElement> patches = new Dictionary<string, XmlElement> ();

	public bool parser (string xml)
	{
		// The table is cleared before parsing, so a failed parse leaves it empty or partly filled
		// instead of holding the previous manifest.
		patches.Clear ();
		try {
			XmlDocument doc = new XmlDocument ();
			doc.LoadXml (xml);
			if (doc.DocumentElement.Name != "Patches") {
				return false;
			}
			// A missing or non-numeric MaxVersion makes int.Parse throw, and the catch then
			// returns false.
			MaxVersion = int.Parse (doc.DocumentElement.GetAttribute ("MaxVersion"));
			foreach (XmlElement e in doc.DocumentElement.GetElementsByTagName ("patch")) {
				// When two patches share a name, the later element wins.
				patches [e.GetAttribute ("name")] = e;
			}
		} catch (Exception e) {
			DortaviaDebug.LogError ("PatchesVO.parser", e.Message);
			return false;
		}
		return true;
	}

	public int getSize (string key)
	{
		XmlElement e;
		int kb = 0;
		if (patches.TryGetValue (key, out e)) {
			// A missing or non-numeric size attribute leaves kb at 0.
			int.TryParse (e.GetAttribute ("size"), out kb);
		}
		return kb;
	}

	public string getCRC (string key)
	{
		XmlElement e;
		// An unknown key yields an empty string, which PkgCrcQueue.broken treats as nothing to
		// check.
		return patches.TryGetValue (key, out e) ? e.GetAttribute ("crc") : string.Empty;
	}
}
