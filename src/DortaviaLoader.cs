/*
 * Loads one resource described by a ResTempData and reports through onProgressEvent,
 * onCompleteEvent and onErrorEvent on its own dispatcher. load cancels earlier work and starts a
 * coroutine that takes bytes from the version file list, an HTTP download, a local file or
 * Resources. Zips may be unpacked to clientURL, and other bytes are copied there. The getters turn
 * the kept bytes into text, audio or a texture, and unload drops in-flight work and cached
 * results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;
using UnityEngine.Networking;

public class DortaviaLoader : DortaviaDyMonoBehaviour
{
	public static int loadTimeout = 30;
	public static bool load_flag3 = false;
	public bool fromImage;
	public object loadTarget;
	private byte[] bytes;
	private string text;
	private string error;
	private Task task;
	private UnityWebRequest request;
	private BundleGroupLoader bundle;

	public string url {
		get { return resData != null ? resData.url : string.Empty; }
	}

	public bool isHttp {
		get { return resData != null && resData.url != null && (resData.url.StartsWith ("http://") || resData.url.StartsWith ("https://")); }
	}

	public bool child_Dispose_b {
		get { return isDispose; }
	}

	public void load (ResTempData d)
	{
		unload ();
		resData = d;
		task = new Task (loading (), true);
	}

	private IEnumerator loading ()
	{
		UpdateVerFile file = UpdateVerControl.getFile (localPath (resData.url));
		// Version-controlled GameObjects go to an asset-bundle loader, whose completion or error
		// comes back through onBundle; the coroutine ends here.
		if (file != null && resData.type == U3dObjectEnum.Gameobject_t) {
			task = null;
			bundle = BundleGroupLoaderTask.newLoader (resData);
			bundle.addEventListener (DortaviaEventEnum.onCompleteEvent, onBundle);
			bundle.addEventListener (DortaviaEventEnum.onErrorEvent, onBundle);
			bundle.LoadFromMemoryAsync (resData.url, file);
			yield break;
		}
		if (file != null) {
			bytes = file.fileBy;
		} else if (isHttp) {
			request = UnityWebRequest.Get (resData.url);
			request.timeout = loadTimeout;
			AsyncOperation op = request.Send ();
			while (!op.isDone) {
				// Progress is sent every frame as the 0-to-1 fraction and whole kilobytes
				// received, so 5000 bytes report as 4.
				dispatch (DortaviaEventEnum.onProgressEvent, op.progress, (int)(request.downloadedBytes / 1024));
				yield return null;
			}
			if (request.isError || request.responseCode >= 400) {
				fail (request.error ?? "http " + request.responseCode);
				yield break;
			}
			bytes = request.downloadHandler.data;
			request.Dispose ();
			request = null;
		} else {
			string path = localPath (resData.url);
			// A missing file falls back to Resources. On success bytes stays the empty array that
			// loadResource set, because the check below fails again.
			if (!File.Exists (path) && !loadResource ()) {
				fail ("not found " + path);
				yield break;
			}
			if (File.Exists (path)) {
				bytes = File.ReadAllBytes (path);
			}
		}
		if (resData.unziptoCache) {
			task = null;
			UnZipThread.unzipToCache (bytes, resData.Password, onUnzip, onUnzipError);
			yield break;
		}
		// A local zip whose clientURL is an existing directory is extracted from disk here, so
		// store's zip branch only sees downloaded archives.
		if (!isHttp && Directory.Exists (resData.clientURL ?? "") && localPath (resData.url).EndsWith (".zip")) {
			task = null;
			UnZipThread.unzip (localPath (resData.url), resData.clientURL, onUnzip, onUnzipError);
			yield break;
		}
		try {
			store ();
		} catch (Exception e) {
			fail (e.Message);
			yield break;
		}
		task = null;
		ResManager.addLoadComplete (resData);
		dispatch (DortaviaEventEnum.onCompleteEvent, resData, null);
	}

	/// <summary>
	/// A zip sent to a directory is extracted entry by entry, and any other resource is copied as
	/// one file. The copy is skipped when destination and source resolve to the same path, and
	/// nothing is written without a clientURL.
	/// </summary>
	private void store ()
	{
		string dest = resData.clientURL;
		if (string.IsNullOrEmpty (dest)) {
			return;
		}
		if (Directory.Exists (dest) && localPath (resData.url).EndsWith (".zip")) {
			unzip (delegate(string name, byte[] b) {
				string f = Path.Combine (dest, name);
				Directory.CreateDirectory (Path.GetDirectoryName (f));
				File.WriteAllBytes (f, b);
			});
		} else if (Path.GetFullPath (dest) != Path.GetFullPath (localPath (resData.url))) {
			string dir = Path.GetDirectoryName (Path.GetFullPath (dest));
			Directory.CreateDirectory (dir);
			File.WriteAllBytes (dest, bytes);
		}
	}

	private void onBundle (DortaviaEvent evt)
	{
		bundle.removeEventListener (DortaviaEventEnum.onCompleteEvent, onBundle);
		bundle.removeEventListener (DortaviaEventEnum.onErrorEvent, onBundle);
		if (evt.name == DortaviaEventEnum.onErrorEvent) {
			fail ("bundle " + resData.url);
			return;
		}
		ResManager.addLoadComplete (resData);
		dispatch (DortaviaEventEnum.onCompleteEvent, resData, null);
	}

	private void onUnzip (IRequestMessage f, object o)
	{
		if (o != null) {
			resData.data = o;
		}
		dispatch (DortaviaEventEnum.onCompleteEvent, resData, null);
	}

	private void onUnzipError (IRequestMessage f, object o)
	{
		fail (o.ToString ());
	}

	private void unzip (Action<string, byte[]> entry)
	{
		// Directory entries are skipped, and the password is set only when one is given; files
		// reach entry in archive order.
		using (ZipInputStream zs = new ZipInputStream (new MemoryStream (bytes))) {
			if (!string.IsNullOrEmpty (resData.Password)) {
				zs.Password = resData.Password;
			}
			ZipEntry e;
			while ((e = zs.GetNextEntry ()) != null) {
				if (!e.IsFile) {
					continue;
				}
				MemoryStream ms = new MemoryStream ();
				zs.CopyTo (ms);
				entry (e.Name, ms.ToArray ());
			}
		}
	}

	/// <summary>
	/// Drops a query string, so "a/b.zip?v=3" becomes "a/b.zip".
	/// </summary>
	private static string localPath (string u)
	{
		int q = u.IndexOf ('?');
		return q < 0 ? u : u.Substring (0, q);
	}

	private void fail (string msg)
	{
		error = msg;
		task = null;
		if (request != null) {
			request.Dispose ();
			request = null;
		}
		dispatch (DortaviaEventEnum.onErrorEvent, resData, msg);
	}

	private void dispatch (string name, object data, object data2)
	{
		DortaviaEvent evt = new DortaviaEvent (name, data, data2);
		evt.target = this;
		dispatchEvent (evt);
	}

	public string getText ()
	{
		if (text == null && bytes != null) {
			// The BOM is trimmed by hand because decoding keeps a leading U+FEFF as a character;
			// the result is cached until unload.
			text = new UTF8Encoding (false).GetString (bytes).TrimStart ('\uFEFF');
		}
		return text;
	}


	public string getError ()
	{
		return error;
	}

	public void unload ()
	{
		if (task != null) {
			task.Stop ();
			task = null;
		}
		if (request != null) {
			request.Dispose ();
			request = null;
		}
		if (bundle != null) {
			bundle.removeEventListener (DortaviaEventEnum.onCompleteEvent, onBundle);
			bundle.removeEventListener (DortaviaEventEnum.onErrorEvent, onBundle);
			BundleGroupLoaderTask.removeLoader (resData.resIdNoScene);
			bundle = null;
		}
		bytes = null;
		text = null;
		error = null;
	}

	public void unload2 ()
	{
		unload ();
		resData = null;
	}

	public override void Dispose ()
	{
		unload ();
		base.Dispose ();
	}

	public void disposeAndDelCache (bool imm = true)
	{
		Dispose ();
	}

	/// <summary>
	/// Frame sizes read by getAudio's non-RIFF branch, indexed by four bits of each frame's first
	/// byte.
	/// </summary>
	private static int[] amrFrameBytes = { 12, 13, 15, 17, 19, 20, 26, 31, 5, 0, 0, 0, 0, 0, 0, 0 };

	public AudioClip getAudio ()
	{
		if (bytes == null) {
			return null;
		}
		string name = Path.GetFileNameWithoutExtension (localPath (resData.url));
		// RIFF data is read with the standard 44-byte WAV header: channels at offset 22, sample
		// rate at 24 and bits per sample at 34. A stereo 16-bit file with 88200 data bytes gives
		// 88200 / 4 = 22050 samples.
		if (bytes.Length > 44 && Encoding.ASCII.GetString (bytes, 0, 4) == "RIFF") {
			int channels = BitConverter.ToInt16 (bytes, 22), bits = BitConverter.ToInt16 (bytes, 34);
			return AudioClip.Create (name, (bytes.Length - 44) / (channels * bits / 8), channels, BitConverter.ToInt32 (bytes, 24), false);
		}
		int frames = 0;
		// Starting at offset 6, each step skips one byte plus the table's size for that frame. The
		// clip gets 160 samples per counted frame, mono at 8000 Hz.
		for (int i = 6; i < bytes.Length; i += amrFrameBytes [(bytes [i] >> 3) & 15] + 1) {
			frames++;
		}
		return AudioClip.Create (name, frames * 160, 1, 8000, false);
	}

	private UnityEngine.Object asset;
	private byte[] texBytes;
	private Texture2D texture;

	/// <summary>
	/// Uses Resources only when userResourcesLoad is set, loading a Texture2D or a GameObject by
	/// type and registering any UIAtlas found. The empty byte array marks success without file
	/// bytes, and getTexture answers it with the asset.
	/// </summary>
	private bool loadResource ()
	{
		if (!resData.userResourcesLoad) {
			return false;
		}
		asset = Resources.Load (resData.url, resData.type == U3dObjectEnum.Texture2D_t ? typeof(Texture2D) : typeof(GameObject));
		if (asset == null) {
			return false;
		}
		UIAtlas atlas = asset is GameObject ? ((GameObject)asset).GetComponent<UIAtlas> () : null;
		if (atlas != null) {
			DortaviaThemeManager.addAtlas (resData, atlas);
		}
		bytes = new byte[0];
		return true;
	}

	public Texture2D getTexture ()
	{
		if (bytes == null || bytes.Length == 0) {
			return asset as Texture2D;
		}
		// The texture is rebuilt only when the bytes array changes by reference. LoadImage resizes
		// the 2 by 2 placeholder, and a decode failure yields null.
		if (bytes != texBytes) {
			texBytes = bytes;
			texture = new Texture2D (2, 2);
			if (!texture.LoadImage (bytes)) {
				texture = null;
			}
		}
		return texture;
	}

	public GameObject getGameObjectFromAssetBundle (string path)
	{
		// A version-controlled path is read as an asset bundle, taking the asset named after the
		// file; other paths come from Resources. A clone is returned, or null when no prefab was
		// found.
		UpdateVerFile file = UpdateVerControl.getFile (path);
		GameObject prefab;
		if (file != null) {
			BundleGroupLoader b = BundleGroupLoaderTask.newLoader (new ResTempData { url = path });
			b.LoadFromMemoryAsync (path, file);
			prefab = b.assetBundle == null ? null : b.assetBundle.LoadAsset<GameObject> (Path.GetFileName (path));
		} else {
			prefab = Resources.Load<GameObject> (path);
		}
		return prefab == null ? null : UnityEngine.Object.Instantiate (prefab);
	}
}
