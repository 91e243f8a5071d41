// Stand-in for the Unity engine's audio, mesh, renderer, light, physics, scene and handheld parts: state only, on the player-loop clock.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Component
	{
		public new string name { get { return gameObject.name; } set { gameObject.name = value; } }
	}

	public partial class AudioClip : Object
	{
		int samples, frequency;
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

		public static AudioClip Create (string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
		}
	}

	public partial class AudioSource : Behaviour
	{
		bool playing, paused;
		float startAt, pos;
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool mute { get; set; }
		public float volume { get; set; } = 1f;

		float elapsed { get { return Mathf.Max (0f, Time.time - startAt); } }

		public bool isPlaying {
			get { return playing && !paused && enabled && clip != null && (loop || elapsed < clip.length); }
		}

		public float time {
			get {
				if (!playing || paused || clip == null) {
					return pos;
				}
				return loop && clip.length > 0 ? elapsed % clip.length : Mathf.Min (elapsed, clip.length);
			}
			set {
				pos = value;
				startAt = Time.time - value;
			}
		}

		public void Play () { PlayDelayed (0f); }

		public void PlayDelayed (float delay)
		{
			playing = true;
			paused = false;
			startAt = Time.time + delay - pos;
		}

		public void Pause ()
		{
			if (playing && !paused) {
				pos = time;
				paused = true;
			}
		}

		public void UnPause ()
		{
			if (paused) {
				paused = false;
				startAt = Time.time - pos;
			}
		}

		public void Stop ()
		{
			playing = paused = false;
			pos = 0;
		}
	}

	public partial struct BoneWeight
	{
		public int boneIndex0, boneIndex1, boneIndex2, boneIndex3;
		public float weight0, weight1, weight2, weight3;
	}

	public enum SkinQuality { Auto = 0, Bone1 = 1, Bone2 = 2, Bone4 = 4 }

	public partial struct Matrix4x4
	{
		public float m00, m10, m20, m30, m01, m11, m21, m31, m02, m12, m22, m32, m03, m13, m23, m33;

		public float this [int r, int c] {
			get { return c == 0 ? (r == 0 ? m00 : r == 1 ? m10 : r == 2 ? m20 : m30) : c == 1 ? (r == 0 ? m01 : r == 1 ? m11 : r == 2 ? m21 : m31) : c == 2 ? (r == 0 ? m02 : r == 1 ? m12 : r == 2 ? m22 : m32) : (r == 0 ? m03 : r == 1 ? m13 : r == 2 ? m23 : m33); }
			set {
				switch (c * 4 + r) {
				case 0: m00 = value; break; case 1: m10 = value; break; case 2: m20 = value; break; case 3: m30 = value; break;
				case 4: m01 = value; break; case 5: m11 = value; break; case 6: m21 = value; break; case 7: m31 = value; break;
				case 8: m02 = value; break; case 9: m12 = value; break; case 10: m22 = value; break; case 11: m32 = value; break;
				case 12: m03 = value; break; case 13: m13 = value; break; case 14: m23 = value; break; default: m33 = value; break;
				}
			}
		}

		public static Matrix4x4 identity { get { return new Matrix4x4 { m00 = 1, m11 = 1, m22 = 1, m33 = 1 }; } }

		public static Matrix4x4 TRS (Vector3 t, Quaternion q, Vector3 s)
		{
			Matrix4x4 m = identity;
			Vector3[] axes = { q * new Vector3 (s.x, 0, 0), q * new Vector3 (0, s.y, 0), q * new Vector3 (0, 0, s.z), t };
			for (int c = 0; c < 4; c++) {
				for (int r = 0; r < 3; r++) {
					m [r, c] = axes [c] [r];
				}
			}
			return m;
		}

		public static Matrix4x4 operator * (Matrix4x4 a, Matrix4x4 b)
		{
			Matrix4x4 m = new Matrix4x4 ();
			for (int r = 0; r < 4; r++) {
				for (int c = 0; c < 4; c++) {
					m [r, c] = a [r, 0] * b [0, c] + a [r, 1] * b [1, c] + a [r, 2] * b [2, c] + a [r, 3] * b [3, c];
				}
			}
			return m;
		}

		public static Vector4 operator * (Matrix4x4 a, Vector4 v)
		{
			float[] o = new float[4];
			for (int r = 0; r < 4; r++) {
				o [r] = a [r, 0] * v.x + a [r, 1] * v.y + a [r, 2] * v.z + a [r, 3] * v.w;
			}
			return new Vector4 (o [0], o [1], o [2], o [3]);
		}
	}

	public partial struct CombineInstance
	{
		public Mesh mesh { get; set; }
		public int subMeshIndex { get; set; }
	}

	public partial class Mesh : Object
	{
		class SubMesh
		{
			public int[] indices = new int[0];
			public int baseVertex;
		}

		List<SubMesh> subMeshes = new List<SubMesh> { new SubMesh () };
		Vector3[] _vertices = new Vector3[0];
		Vector2[] _uv = new Vector2[0];
		Vector3[] _normals = new Vector3[0];
		Vector4[] _tangents = new Vector4[0];
		Color[] _colors = new Color[0];
		BoneWeight[] _boneWeights = new BoneWeight[0];
		Matrix4x4[] _bindposes = new Matrix4x4[0];

		public Vector3[] vertices { get { return (Vector3[])_vertices.Clone (); } set { _vertices = (Vector3[])value.Clone (); } }
		public Vector2[] uv { get { return (Vector2[])_uv.Clone (); } set { _uv = (Vector2[])value.Clone (); } }
		public Vector3[] normals { get { return (Vector3[])_normals.Clone (); } set { _normals = (Vector3[])value.Clone (); } }
		public Vector4[] tangents { get { return (Vector4[])_tangents.Clone (); } set { _tangents = (Vector4[])value.Clone (); } }
		public Color[] colors { get { return (Color[])_colors.Clone (); } set { _colors = (Color[])value.Clone (); } }
		public BoneWeight[] boneWeights { get { return (BoneWeight[])_boneWeights.Clone (); } set { _boneWeights = (BoneWeight[])value.Clone (); } }
		public Matrix4x4[] bindposes { get { return (Matrix4x4[])_bindposes.Clone (); } set { _bindposes = (Matrix4x4[])value.Clone (); } }
		public int vertexCount { get { return _vertices.Length; } }

		public int subMeshCount {
			get { return subMeshes.Count; }
			set {
				while (subMeshes.Count < value) {
					subMeshes.Add (new SubMesh ());
				}
				subMeshes.RemoveRange (value, subMeshes.Count - value);
			}
		}

		static void Fill<T> (T[] src, List<T> dst)
		{
			dst.Clear ();
			dst.AddRange (src);
		}

		public void GetVertices (List<Vector3> list) { Fill (_vertices, list); }
		public void GetNormals (List<Vector3> list) { Fill (_normals, list); }
		public void GetTangents (List<Vector4> list) { Fill (_tangents, list); }
		public void GetColors (List<Color> list) { Fill (_colors, list); }
		public void GetBoneWeights (List<BoneWeight> list) { Fill (_boneWeights, list); }
		public void GetBindposes (List<Matrix4x4> list) { Fill (_bindposes, list); }
		public void GetUVs (int channel, List<Vector2> list) { Fill (channel == 0 ? _uv : new Vector2[0], list); }
		public uint GetIndexCount (int submesh) { return (uint)subMeshes [submesh].indices.Length; }

		public int[] GetIndices (int submesh)
		{
			SubMesh s = subMeshes [submesh];
			return Array.ConvertAll (s.indices, i => i + s.baseVertex);
		}

		public void GetIndices (List<int> list, int submesh) { Fill (GetIndices (submesh), list); }

		public void SetTriangles (int[] triangles, int submesh, bool calculateBounds = true, int baseVertex = 0)
		{
			subMeshes [submesh] = new SubMesh { indices = (int[])triangles.Clone (), baseVertex = baseVertex };
		}

		public void RecalculateBounds ()
		{
		}

		public void CombineMeshes (CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			List<Vector3> v = new List<Vector3> (), n = new List<Vector3> ();
			List<Vector2> uv = new List<Vector2> ();
			List<Vector4> t = new List<Vector4> ();
			List<Color> c = new List<Color> ();
			List<BoneWeight> w = new List<BoneWeight> ();
			List<Matrix4x4> b = new List<Matrix4x4> ();
			List<int[]> subs = new List<int[]> ();
			foreach (CombineInstance ci in combine) {
				Mesh m = ci.mesh;
				int bv = v.Count, bb = b.Count;
				subs.Add (Array.ConvertAll (m.GetIndices (ci.subMeshIndex), i => i + bv));
				Append (v, m._vertices, bv, bv);
				Append (uv, m._uv, bv, uv.Count);
				Append (n, m._normals, bv, n.Count);
				Append (t, m._tangents, bv, t.Count);
				Append (c, m._colors, bv, c.Count);
				Append (w, Array.ConvertAll (m._boneWeights, x => new BoneWeight { boneIndex0 = x.boneIndex0 + bb, boneIndex1 = x.boneIndex1 + bb, boneIndex2 = x.boneIndex2 + bb, boneIndex3 = x.boneIndex3 + bb, weight0 = x.weight0, weight1 = x.weight1, weight2 = x.weight2, weight3 = x.weight3 }), bv, w.Count);
				b.AddRange (m._bindposes);
			}
			_vertices = v.ToArray ();
			_uv = uv.ToArray ();
			_normals = n.ToArray ();
			_tangents = t.ToArray ();
			_colors = c.ToArray ();
			_boneWeights = w.ToArray ();
			_bindposes = b.ToArray ();
			subMeshes.Clear ();
			foreach (int[] s in subs) {
				if (mergeSubMeshes && subMeshes.Count > 0) {
					subMeshes [0].indices = Concat (subMeshes [0].indices, s);
				} else {
					subMeshes.Add (new SubMesh { indices = s });
				}
			}
		}

		static int[] Concat (int[] a, int[] b)
		{
			int[] r = new int[a.Length + b.Length];
			a.CopyTo (r, 0);
			b.CopyTo (r, a.Length);
			return r;
		}

		static void Append<T> (List<T> dst, T[] src, int baseVertex, int had)
		{
			if (src.Length == 0 && had == 0) {
				return;
			}
			while (dst.Count < baseVertex) {
				dst.Add (default(T));
			}
			dst.AddRange (src);
		}
	}

	public partial class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material[] sharedMaterials { get; set; } = new Material[0];
		public string sortingLayerName { get; set; }
		public int sortingOrder { get; set; }

		public Material sharedMaterial {
			get { return sharedMaterials.Length > 0 ? sharedMaterials [0] : null; }
			set { sharedMaterials = new Material[] { value }; }
		}
	}

	public partial class Material
	{
		Dictionary<string, object> props = new Dictionary<string, object> ();

		public void SetVector (string name, Vector4 value) { props [name] = value; }
		public Vector4 GetVector (string name) { object v; return props.TryGetValue (name, out v) ? (Vector4)v : Vector4.zero; }
		public void SetTexture (string name, Texture value) { props [name] = value; }
		public Texture GetTexture (string name) { object v; return props.TryGetValue (name, out v) ? (Texture)v : null; }
	}

	public enum RenderTextureFormat { ARGB32 = 0, Default = 7 }

	public partial class RenderTexture
	{
		public RenderTextureFormat format { get; set; }

		public static RenderTexture GetTemporary (int width, int height, int depthBuffer, RenderTextureFormat format)
		{
			RenderTexture rt = GetTemporary (width, height, depthBuffer);
			rt.format = format;
			return rt;
		}
	}

	public static partial class Graphics
	{
		public static List<int> blitPasses = new List<int> ();

		public static void Blit (Texture source, RenderTexture dest, Material mat = null, int pass = -1)
		{
			blitPasses.Add (pass);
		}
	}

	public partial class Camera
	{
		public int cullingMask { get; set; } = -1;

		public Ray ScreenPointToRay (Vector3 p)
		{
			return new Ray (ScreenToWorldPoint (new Vector3 (p.x, p.y, 0)), transform.forward);
		}
	}

	public partial class Texture2D
	{
		public int anisoLevel { get; set; }
		public Color[] GetPixels () { return GetPixels (0, 0, width, height); }
		public void SetPixels (Color[] colors) { SetPixels (0, 0, width, height, colors); }
		public void Apply (bool updateMipmaps) { Apply (); }
	}

	public partial class MeshRenderer : Renderer
	{
	}

	public partial class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
		public Transform[] bones { get; set; }
		public Transform rootBone { get; set; }
		public SkinQuality quality { get; set; }
		public bool updateWhenOffscreen { get; set; }
	}

	public partial class Light : Behaviour
	{
	}

	public partial struct Ray
	{
		public Vector3 origin { get; set; }
		public Vector3 direction { get; set; }
		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public partial struct RaycastHit
	{
		public Collider collider { get; set; }
		public float distance { get; set; }
	}

	public partial class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public partial class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	public static partial class Physics
	{
		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit { distance = maxDistance };
			foreach (GameObject go in GameObject.all.ToArray ()) {
				BoxCollider box = go.GetComponent<BoxCollider> ();
				if (box == null || !box.enabled || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) {
					continue;
				}
				Vector3 c = go.transform.TransformPoint (box.center), h = Vector3.Scale (go.transform.lossyScale, box.size) / 2;
				float near = 0, far = maxDistance;
				for (int i = 0; i < 3 && near <= far; i++) {
					float o = ray.origin [i] - c [i], d = ray.direction [i];
					if (Mathf.Abs (d) < 1e-6f) {
						far = Mathf.Abs (o) <= Mathf.Abs (h [i]) ? far : -1;
						continue;
					}
					float t1 = (-Mathf.Abs (h [i]) - o) / d, t2 = (Mathf.Abs (h [i]) - o) / d;
					near = Mathf.Max (near, Mathf.Min (t1, t2));
					far = Mathf.Min (far, Mathf.Max (t1, t2));
				}
				if (near <= far && near < hitInfo.distance) {
					hitInfo = new RaycastHit { collider = box, distance = near };
				}
			}
			return hitInfo.collider != null;
		}
	}

	public static partial class Handheld
	{
		public static int vibrations;

		public static void Vibrate ()
		{
			vibrations++;
		}
	}
}

namespace UnityEngine.Rendering
{
	public enum IndexFormat { UInt16, UInt32 }
}

namespace UnityEngine.Profiling
{
	public static partial class Profiler
	{
		public static void BeginSample (string name)
		{
		}

		public static void EndSample ()
		{
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static partial class SceneManager
	{
		class Load : AsyncOperation
		{
			internal int frame = Time.frameCount;
			float loaded { get { return Mathf.Min (0.9f, (Time.frameCount - frame) * 0.25f); } }
			public override bool isDone { get { return allowSceneActivation && loaded >= 0.9f; } }
			public override float progress { get { return isDone ? 1f : loaded; } }
		}

		public static AsyncOperation LoadSceneAsync (string sceneName)
		{
			return new Load ();
		}
	}
}
