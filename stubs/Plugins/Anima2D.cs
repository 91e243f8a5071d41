// Stand-in for the Anima2D plug-in's sprite mesh renderer: the shared material that SpriteMeshMask reads.
using UnityEngine;

namespace Anima2D
{
	public class SpriteMeshInstance : MonoBehaviour
	{
		public Material sharedMaterial { get; set; }
	}
}
