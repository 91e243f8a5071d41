// Stands in for UnityEngine.AssetBundle and its load request: a bundle is data that begins with "UnityFS"; its assets are placeholders.
using System.IO;
using System.Text;

namespace UnityEngine
{
	public partial class AssetBundle : Object
	{
		public static AssetBundleCreateRequest LoadFromFileAsync (string path, uint crc = 0, ulong offset = 0)
		{
			byte[] head = new byte[7];
			try {
				using (FileStream fs = File.OpenRead (path)) {
					fs.Seek ((long)offset, SeekOrigin.Begin);
					fs.ReadExactly (head, 0, head.Length);
				}
			} catch (IOException) {
				head = null;
			}
			return LoadFromMemoryAsync (head);
		}

		public static AssetBundleCreateRequest LoadFromMemoryAsync (byte[] binary)
		{
			AssetBundleCreateRequest r = new AssetBundleCreateRequest ();
			if (binary != null && binary.Length >= 7 && Encoding.ASCII.GetString (binary, 0, 7) == "UnityFS") {
				r.assetBundle = new AssetBundle ();
			}
			r.isDone = true;
			return r;
		}

		public void Unload (bool unloadAllLoadedObjects)
		{
			destroyed = true;
		}
	}

	public partial class AssetBundleCreateRequest : AsyncOperation
	{
		public AssetBundle assetBundle;
	}
}
