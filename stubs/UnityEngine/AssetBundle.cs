// Stands in for UnityEngine.AssetBundle and its load request: a bundle is data that begins with "UnityFS", optionally followed by one prefab description (the JSON form Resources reads).
using System;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public partial class AssetBundle : Object
	{
		/// <summary>
		/// crc is ignored here, whereas Unity checks a nonzero crc before loading.
		/// </summary>
		public static AssetBundleCreateRequest LoadFromFileAsync (string path, uint crc = 0, ulong offset = 0)
		{
			byte[] data;
			try {
				using (FileStream fs = File.OpenRead (path)) {
					fs.Seek ((long)offset, SeekOrigin.Begin);
					data = new byte[Math.Max (0, fs.Length - (long)offset)];
					fs.ReadExactly (data);
				}
			} catch (IOException) {
				data = null;
			}
			return LoadFromMemoryAsync (data);
		}

		public static AssetBundleCreateRequest LoadFromMemoryAsync (byte[] binary)
		{
			AssetBundleCreateRequest r = new AssetBundleCreateRequest ();
			if (binary != null && binary.Length >= 7 && Encoding.ASCII.GetString (binary, 0, 7) == "UnityFS") {
				r.assetBundle = new AssetBundle { data = binary };
			}
			r.isDone = true;
			return r;
		}

		byte[] data;

		public T LoadAsset<T> (string name) where T : Object
		{
			Utf8JsonReader r = new Utf8JsonReader (data.AsSpan (7));
			try {
				using (JsonDocument doc = JsonDocument.ParseValue (ref r)) {
					JsonElement n;
					if (doc.RootElement.ValueKind == JsonValueKind.Object && doc.RootElement.TryGetProperty ("name", out n) && n.GetString () == name) {
						return Resources.BuildPrefab (doc.RootElement, null) as T;
					}
				}
			} catch (JsonException) {
			}
			return null;
		}

		/// <summary>
		/// unloadAllLoadedObjects is ignored here, whereas in Unity true also destroys the objects
		/// loaded from the bundle.
		/// </summary>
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
