/*
 * Holds the combiner's results on the target: the renderers built, vertex and triangle totals, and
 * the bone-group instances. Awake creates the bone-group list that the combiner clears and refills
 * on each call.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ElviLix
{
  public class SkinnedMeshManifest : MonoBehaviour
  {
    public SkinnedMeshRenderer MeshRenderer
    {
      get
      {
        return MeshRenderers == null || MeshRenderers.Length <= 0 ? null : MeshRenderers[0];
      }
    }

    public SkinnedMeshRenderer[] MeshRenderers { get; internal set; }

    public int VertexCount { get; internal set; }

    public int TriangleCount { get; internal set; }

    public List<Transform> AdditionalBoneGroups { get; internal set; }

    void Awake()
    {
      AdditionalBoneGroups = new List<Transform>(5);
    }
  }
}
