/*
 * Describes one resource request: its source urls, loading options, image and sound settings, and
 * the caller's payload. It also derives the identity keys used for reference counting, the loaded
 * set and equality.
 */
using System.Collections;

public class ResTempData
{
	public delegate void DataCallback (object data);

	public int type = U3dObjectEnum.Gameobject_t;
	public string url;
	public string url2;
	public string clientURL;
	public string dataStr;
	public string crc;
	public string Password;
	public string scene;
	public string atlas;
	public string lip_s;
	public bool checkURLBool = true;
	public bool unziptoCache;
	public bool isEXP;
	public bool userResourcesLoad;
	public bool async;
	public bool immLoad;
	public bool isCompress2;
	public int imgSizeW;
	public int imgSizeH;
	public bool forcePlayFromStart;
	public bool sceneSound;
	public bool soundLoop;
	public int soundLevel;
	public float volume = 1f;
	public float lip_minThresold;
	public object assetId;
	public IList targets;
	public object data;

	/// <summary>
	/// Joins url and atlas with '|': url "a.png" and atlas "ui" give "a.png|ui", and a null part
	/// becomes empty.
	/// </summary>
	public string resIdNoScene {
		get { return url + "|" + atlas; }
	}

	public string resId {
		get { return scene + "|" + resIdNoScene; }
	}

	public ResTempData createCopyData ()
	{
		// Makes a shallow copy, so targets, data and assetId still refer to the same objects as
		// the original.
		return (ResTempData)MemberwiseClone ();
	}

	public bool equal (ResTempData d)
	{
		// Two requests are equal when type matches and scene, url and atlas all match.
		return d != null && d.type == type && d.resId == resId;
	}
}
