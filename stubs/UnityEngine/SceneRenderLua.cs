// Stands in for Unity's renderers and materials as far as DortaviaSceneRenderManager uses them.
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class MeshRenderer : Renderer
	{
	}

	public partial class SkinnedMeshRenderer : Renderer
	{
	}

	public partial class Material : Object
	{
		Dictionary<string, float> floats = new Dictionary<string, float> ();

		public int renderQueue { get; set; } = 2000;

		public float GetFloat (string name)
		{
			float v;
			return floats.TryGetValue (name, out v) ? v : 0f;
		}

		public void SetFloat (string name, float value)
		{
			floats [name] = value;
		}
	}
}
