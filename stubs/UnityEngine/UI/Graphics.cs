// Stand-in for the Unity engine's textures (decoded and encoded with StbImageSharp/StbImageWriteSharp), sprites, materials, shaders, camera, canvas, legacy animation and fonts: plain state, nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }

	public partial class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode { get; set; }
	}

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public partial class Texture2D : Texture
	{
		internal byte[] pixels;

		public Texture2D () : this (2, 2)
		{
		}

		public Texture2D (int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 4];
		}

		/// <summary>
		/// The format and mip-chain arguments are ignored in this stub: pixels always hold four
		/// bytes per texel in RGBA order, whereas Unity allocates storage for the requested format.
		/// </summary>
		public Texture2D (int width, int height, TextureFormat format, bool mipChain) : this (width, height)
		{
		}

		public bool LoadImage (byte[] data)
		{
			try {
				ImageResult r = ImageResult.FromMemory (data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
				width = r.Width;
				height = r.Height;
				pixels = r.Data;
				return true;
			} catch (Exception) {
				return false;
			}
		}

		public byte[] EncodeToPNG ()
		{
			using (MemoryStream ms = new MemoryStream ()) {
				new ImageWriter ().WritePng (pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
				return ms.ToArray ();
			}
		}

		public byte[] EncodeToJPG (int quality = 75)
		{
			using (MemoryStream ms = new MemoryStream ()) {
				new ImageWriter ().WriteJpg (pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms, quality);
				return ms.ToArray ();
			}
		}

		public bool Resize (int w, int h)
		{
			width = w;
			height = h;
			pixels = new byte[w * h * 4];
			return true;
		}

		/// <summary>
		/// Empty in this stub, so the texture keeps its pixels; Unity copies them from the active
		/// render target.
		/// </summary>
		public void ReadPixels (Rect source, int destX, int destY, bool recalculateMipMaps = true)
		{
		}

		public Color[] GetPixels (int x, int y, int w, int h)
		{
			Color[] c = new Color[w * h];
			for (int j = 0; j < h; j++) {
				for (int i = 0; i < w; i++) {
					int k = ((y + j) * width + x + i) * 4;
					c [j * w + i] = new Color32 (pixels [k], pixels [k + 1], pixels [k + 2], pixels [k + 3]);
				}
			}
			return c;
		}

		public void SetPixels (int x, int y, int w, int h, Color[] c)
		{
			for (int j = 0; j < h; j++) {
				for (int i = 0; i < w; i++) {
					Color32 p = c [j * w + i];
					int k = ((y + j) * width + x + i) * 4;
					pixels [k] = p.r;
					pixels [k + 1] = p.g;
					pixels [k + 2] = p.b;
					pixels [k + 3] = p.a;
				}
			}
		}

		public void SetPixels32 (Color32[] c)
		{
			for (int i = 0; i < c.Length; i++) {
				pixels [i * 4] = c [i].r;
				pixels [i * 4 + 1] = c [i].g;
				pixels [i * 4 + 2] = c [i].b;
				pixels [i * 4 + 3] = c [i].a;
			}
		}

		public void Apply ()
		{
		}
	}

	public partial class Sprite : Object
	{
		public Texture2D texture { get; private set; } = new Texture2D ();
		public Texture2D associatedAlphaSplitTexture { get; set; }
		public Rect rect { get; private set; }

		/// <summary>
		/// The pivot argument is ignored in this stub; Unity stores it on the sprite.
		/// </summary>
		public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect };
		}
	}

	public partial class Shader : Object
	{
		/// <summary>
		/// Always returns a new shader with the given name in this stub, where Unity returns null
		/// for a shader it cannot find.
		/// </summary>
		public static Shader Find (string name)
		{
			return new Shader { name = name };
		}
	}

	public partial class Material : Object
	{
		List<string> keywords = new List<string> ();
		public Shader shader { get; set; }

		public Material ()
		{
		}

		public Material (Shader shader)
		{
			this.shader = shader;
			name = shader == null ? "" : shader.name;
		}

		public Material (Material source)
		{
			shader = source.shader;
			name = source.name;
			keywords.AddRange (source.keywords);
			floats = new Dictionary<string, float> (source.floats);
			props = new Dictionary<string, object> (source.props);
		}

		public void EnableKeyword (string k)
		{
			if (!keywords.Contains (k)) {
				keywords.Add (k);
			}
		}

		public void DisableKeyword (string k)
		{
			keywords.Remove (k);
		}
	}

	public partial class Camera : Behaviour
	{
		public Vector3 ViewportToWorldPoint (Vector3 v)
		{
			return transform.position + new Vector3 ((v.x - 0.5f) * Screen.width, (v.y - 0.5f) * Screen.height, v.z);
		}

		public Vector3 ScreenToWorldPoint (Vector3 p)
		{
			return ViewportToWorldPoint (new Vector3 (p.x / Screen.width, p.y / Screen.height, p.z));
		}
	}

	public partial class Canvas : Behaviour
	{
		public bool overrideSorting { get; set; }
		public int sortingOrder { get; set; }
	}

	public partial class CanvasRenderer : Component
	{
		float alpha = 1f;

		public float GetAlpha ()
		{
			return alpha;
		}

		public void SetAlpha (float a)
		{
			alpha = a;
		}
	}

	public partial class AnimationClip : Object
	{
		public float length { get; set; }
	}

	public partial class AnimationState
	{
		public AnimationClip clip { get; internal set; }
		public string name { get; internal set; }
	}

	public partial class Animation : Behaviour, IEnumerable
	{
		Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip> ();
		float endTime = -1;
		public bool playAutomatically { get; set; } = true;

		public void AddClip (AnimationClip clip, string newName)
		{
			clips [newName] = clip;
		}

		public AnimationClip GetClip (string name)
		{
			AnimationClip c;
			return clips.TryGetValue (name, out c) ? c : null;
		}

		public IEnumerator GetEnumerator ()
		{
			foreach (KeyValuePair<string, AnimationClip> p in clips) {
				yield return new AnimationState { clip = p.Value, name = p.Key };
			}
		}

		public bool Play (string name)
		{
			AnimationClip c = GetClip (name);
			if (c == null || !enabled) {
				return false;
			}
			endTime = Time.time + c.length;
			return true;
		}

		public bool isPlaying { get { return enabled && Time.time < endTime; } }

		public void Stop ()
		{
			endTime = -1;
		}

		/// <summary>
		/// The clip name is ignored here, so this stops whatever is playing; Unity stops only the
		/// named animation.
		/// </summary>
		public void Stop (string name)
		{
			Stop ();
		}
	}

	public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

	public partial struct CharacterInfo
	{
		public int advance;
	}

	public partial class Font : Object
	{
		public static int Advance (int size)
		{
			return Math.Max (1, (size <= 0 ? 14 : size) / 2);
		}

		HashSet<string> requested = new HashSet<string> ();

		public void RequestCharactersInTexture (string characters, int size = 0, FontStyle style = FontStyle.Normal)
		{
			foreach (char c in characters) {
				requested.Add (c + "/" + size + "/" + style);
			}
		}

		// As in Unity, a glyph is there only once requested at that size and style.
		public bool GetCharacterInfo (char ch, out CharacterInfo info, int size = 0, FontStyle style = FontStyle.Normal)
		{
			bool known = requested.Contains (ch + "/" + size + "/" + style);
			info = new CharacterInfo { advance = known ? Advance (size) : 0 };
			return known;
		}
	}
}
