using System;
using UnityEngine;
using UnityEngine.Rendering;

namespace ElviLix
{

  /// <summary>
  /// Describes one part: mesh, one material per submesh, and bone paths relative to the combine
  /// root in bone-index order.
  /// </summary>
  public class SkinnedMeshData : ScriptableObject
  {
    // Cast from SMR to this.
    public string[] bonePaths;

    public Material[] materials;

    public Mesh mesh;

    // 细节
    [Flags]
    public enum MeshAttributes : byte
    {
      None = 0,
      // Color = 2
      Color = 1 << 1,
      // Normal = 4
      Normal = 1 << 2,
      // Tangnet = 8
      Tangent = 1 << 3
    };

    /// <summary>
    /// Must be identical across parts for single-renderer combining. Flag values start at 2.
    /// </summary>
    [HideInInspector]
    public MeshAttributes attributes;

    // 附件集
    [Serializable]
    public class BoneGroupInfo
    {
      public Transform prefab;
      public Vector3 localPosition;
      public Quaternion localRotation;
      public Vector3 localScale;

      public String path;
      public String name;
    }

    public BoneGroupInfo[] additionalBoneGroups;

    [HideInInspector]
    public SkinQuality skinQuality;

    /// <summary>
    /// This function will clone current instance and replace its mesh with specified one.
    /// The mesh will be bound with bone weights and bind poses of old mesh, it is used
    /// for combining mesh with separate animations.
    /// </summary>
    /// <param name="mesh"> new mesh </param>
    /// <returns></returns>
    public SkinnedMeshData CloneWithMeshMapping(Mesh mesh)
    {
      // The mesh passed in is modified in place: it takes the old mesh's name, bone weights and
      // bindposes, so its vertex count must match. Bone paths, materials and bone groups are
      // shared arrays, not copies.
      SkinnedMeshData inst = ScriptableObject.CreateInstance<SkinnedMeshData>();
      inst.name = this.name;
      inst.bonePaths = this.bonePaths;
      inst.materials = this.materials;

      Mesh oldMesh = this.mesh;
      Mesh fromMesh = mesh;
      fromMesh.name = oldMesh.name;
      fromMesh.boneWeights = oldMesh.boneWeights;
      fromMesh.bindposes = oldMesh.bindposes;

      inst.mesh = fromMesh;

      inst.attributes = this.attributes;
      inst.additionalBoneGroups = this.additionalBoneGroups;

      return inst;
    }
  }
}
