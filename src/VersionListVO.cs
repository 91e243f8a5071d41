/*
 * Holds a version list whose public fields are filled by name from the root's child elements in
 * XML or the top-level keys in JSON, using reflection. An element or key only takes effect when a
 * public field has exactly that name. After update steps, a small subset of fields is written to a
 * cache XML file in the same shape parser reads. Helpers compare dotted version strings and read
 * comma lists such as func_open and cdns.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using LitJson;

public class VersionListVO
{
	public bool isInPack;
	public string cachexml;
	public string PC;
	public string OPR;
	public string SSF;
	public string INNER;
	public string PRODUCTCODE;
	public string PRODUCTID;
	public string PLUGIN;
	public string RESVERSION;
	public string CLIENTCONF;
	public string[] clientConf_a;
	public int res_v;
	public int myv;
	public bool forceLog;
	public string sound_version;
	public string pkgCrc;
	public string pkgSize;
	public string luaCrc;
	public string img_upload_url;
	public string img_download_url;
	public int downRes_version;
	public int exp_crc_checked;
	public string pkgCrc_obb_main;
	public string pkgCrc_obb_patch;
	public string app_version;
	public string res_url;
	public string cache_res_url;
	public string update_type;
	public string gam_server_list;
	public string bulletin_date;
	public string version_bulletin;
	public string server_list_version;
	public string domain_proxy;
	public string res_version;
	public string domain_dyn_conf;
	public string review_status;
	public string pre_status;
	public string func_open;
	public string app_download_url;
	public string[] cdns;
	public int logRec;
	public string domain_gam;
	public string crash_domain;
	public string enable_pay;
	public string tickling_state;
	public string share_state;
	public string app_comment_url;
	public string setCDN_url;
	/// <summary>
	/// Starts as "0" while the other string fields start null.
	/// </summary>
	public string open_https = "0";
	public string review_open_state;
	public string serverlist_group;
	public string server_list_sid;
	public string voice_upload_url;
	public string gvoice_state;
	public string voice_state;
	public string domain_login_record;
	public string soundPKG_url;
	public string soundPKG_v;
	public string server_list_sid_3;
	public string server_list_sid_5;
	public string domain_login_record_3;
	public string domain_login_record_5;
	public string area_tip_type;
	public int toolbar_type;
	public string report_fullcollect;
	public string report_patch;
	public string report_start;
	public string report_exception;
	public string report_page_event;
	public string shareVideoUrl;
	public bool new_lua_loader;
	public string log_upload_url;
	public string twitter_callback_url;
	public string fb_permissions;
	public string customer_email;
	public string sh_version_list;
	public string[] sh_version_list_a;
	public int downResPKG_v;
	public string downResPKG_url;
	public string APPVERSION;

	public VersionListVO (bool isInPack)
	{
		this.isInPack = isInPack;
	}

	/// <summary>
	/// Comments and text nodes are skipped. Fields set before an exception keep their new values,
	/// but cachexml is stored only when every element was applied.
	/// </summary>
	public bool parser (string xml)
	{
		try {
			XmlDocument doc = new XmlDocument ();
			doc.LoadXml (xml);
			foreach (XmlNode n in doc.DocumentElement.ChildNodes) {
				if (n.NodeType == XmlNodeType.Element) {
					set (n.Name, n.InnerText);
				}
			}
		} catch (Exception e) {
			DortaviaDebug.LogError ("VersionListVO.parser", e.Message);
			return false;
		}
		cachexml = xml;
		return true;
	}

	/// <summary>
	/// An array is joined with commas before set, so ["a","b"] gives {"a","b"} in a string[] field
	/// and "a,b" in a string field. Entries that read as null leave their field unchanged, and
	/// cachexml is not touched here.
	/// </summary>
	public bool parserJson (string json)
	{
		try {
			JsonData d = JsonMapper.ToObject (json);
			foreach (string k in d.Keys) {
				JsonData v = d [k];
				if (v == null) {
					continue;
				}
				if (v.IsArray) {
					string[] a = new string[v.Count];
					for (int i = 0; i < v.Count; i++) {
						a [i] = v [i].ToString ();
					}
					set (k, string.Join (",", a));
				} else {
					set (k, v.ToString ());
				}
			}
		} catch (Exception e) {
			DortaviaDebug.LogError ("VersionListVO.parserJson", e.Message);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Unknown names are ignored. An int that doesn't parse becomes 0. A bool is true only for "1"
	/// or any casing of "true". CLIENTCONF and sh_version_list also fill their split _a twins
	/// through a second call.
	/// </summary>
	private void set (string name, string text)
	{
		FieldInfo f = GetType ().GetField (name);
		if (f == null) {
			return;
		}
		if (f.FieldType == typeof(int)) {
			int i;
			int.TryParse (text, out i);
			f.SetValue (this, i);
		} else if (f.FieldType == typeof(bool)) {
			f.SetValue (this, text == "1" || text.ToLower () == "true");
		} else if (f.FieldType == typeof(string[])) {
			// An empty text gives an empty array, not {""}; "a,,b" gives three entries, the middle
			// one empty.
			f.SetValue (this, text.Length == 0 ? new string[0] : text.Split (','));
		} else {
			f.SetValue (this, text);
		}
		if (name == "CLIENTCONF") {
			set ("clientConf_a", text);
		} else if (name == "sh_version_list") {
			set ("sh_version_list_a", text);
		}
	}

	public static string cachePath ()
	{
		return DortaviaServices.cacheFold + "/version.xml";
	}

	/// <summary>
	/// Writes only these seven fields, in this order, with XML-escaped values. Null strings are
	/// left out, while int fields always appear. On success, cachexml becomes this trimmed text
	/// rather than the downloaded list.
	/// </summary>
	private bool save ()
	{
		StringBuilder sb = new StringBuilder ("<VersionList>\n");
		foreach (string n in new string[] { "APPVERSION", "res_v", "res_version", "server_list_version", "exp_crc_checked", "sound_version", "downRes_version" }) {
			object v = GetType ().GetField (n).GetValue (this);
			if (v != null) {
				sb.Append ("\t<").Append (n).Append ('>').Append (System.Security.SecurityElement.Escape (v.ToString ())).Append ("</").Append (n).Append (">\n");
			}
		}
		sb.Append ("</VersionList>\n");
		try {
			Directory.CreateDirectory (DortaviaServices.cacheFold);
			File.WriteAllText (cachePath (), sb.ToString ());
		} catch (Exception e) {
			DortaviaDebug.LogError ("VersionListVO.save", e.Message);
			return false;
		}
		cachexml = sb.ToString ();
		return true;
	}

	public bool writeToCacheAfterUpdate ()
	{
		// Forced, so the patch maximum is stored even when it is lower than the current res_v.
		return writeToCacheAfterUpdate (DortaviaCore.patches.MaxVersion, true);
	}

	public bool writeToCacheAfterUpdate (int v, bool force = false)
	{
		// Without force, res_v 5 refuses v 4 and returns false without writing, while v 5 or above
		// is saved.
		if (v < res_v && !force) {
			return false;
		}
		res_v = v;
		return save ();
	}

	/// <summary>
	/// This and the writers below each copy one value, mostly from DortaviaCore.httpVersion, then
	/// rewrite the whole cache file. The void ones discard save's result.
	/// </summary>
	public bool writeToCacheAfterUpdate2 ()
	{
		res_version = DortaviaCore.httpVersion.res_version;
		return save ();
	}

	public void writeToCacheAfterUpdate3 ()
	{
		server_list_version = DortaviaCore.httpVersion.server_list_version;
		save ();
	}

	public void writeToCacheAfterUpdate4 ()
	{
		exp_crc_checked = 1;
		save ();
	}

	public void writeSoundPkgVersion ()
	{
		sound_version = DortaviaCore.httpVersion.soundPKG_v;
		save ();
	}

	public void writeDownResPkgVersion ()
	{
		downRes_version = DortaviaCore.httpVersion.downResPKG_v;
		save ();
	}

	/// <summary>
	/// Compares part by part as integers, padding the shorter with zeros, so "1.2" equals "1.2.0"
	/// and "1.10" is above "1.9". Null, empty and non-numeric parts count as 0.
	/// </summary>
	public static int compareVersion (string a, string b)
	{
		string[] x = (a ?? "").Split ('.');
		string[] y = (b ?? "").Split ('.');
		for (int i = 0; i < Math.Max (x.Length, y.Length); i++) {
			int p = 0, q = 0;
			int.TryParse (i < x.Length ? x [i] : "0", out p);
			int.TryParse (i < y.Length ? y [i] : "0", out q);
			if (p != q) {
				return p < q ? -1 : 1;
			}
		}
		return 0;
	}

	/// <summary>
	/// True when v's app_version is newer than APPVERSION, or equal with orEqual; "2.1" against
	/// "2.0.9" gives 1, so true.
	/// </summary>
	public bool check_app_version (VersionListVO v, bool orEqual = false)
	{
		if (v == null || string.IsNullOrEmpty (v.app_version)) {
			return false;
		}
		int c = compareVersion (v.app_version, APPVERSION);
		return c > 0 || (orEqual && c == 0);
	}

	public bool IsApppInReview (string ver)
	{
		// Needs review_status exactly "1" and ver newer than app_version.
		return review_status == "1" && compareVersion (ver, app_version) > 0;
	}

	public bool isOpen (int flag)
	{
		if (string.IsNullOrEmpty (func_open)) {
			return false;
		}
		// Tokens must match exactly, with no trimming: func_open "3,12" opens 12 but not 1 or 2.
		return Array.IndexOf (func_open.Split (','), flag.ToString ()) >= 0;
	}

	public string getCDN (int i)
	{
		// Gives an empty string instead of throwing when there is no list or the index is out of
		// range.
		if (cdns == null || i < 0 || i >= cdns.Length) {
			return string.Empty;
		}
		return cdns [i];
	}
}
