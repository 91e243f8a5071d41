/*
 * Builds skinned meshes under a target GameObject from SkinnedMeshData inputs, with Combine
 * choosing one of three modes. Multiple-renderer mode keeps one child SkinnedMeshRenderer per
 * input and reuses, by position, the renderers already recorded in the target's
 * SkinnedMeshManifest. Single-renderer mode first builds a CombinerContext holding totals,
 * material slots and sorted submesh references. It then writes merged vertex streams with remapped
 * bones, fills one submesh per material, and hands the mesh to ApplyCombinedMesh. The Unity-based
 * mode builds the mesh with Mesh.CombineMeshes instead; on success each mode rebuilds the
 * manifest's bone-group instances and records renderers, vertex count and triangle count there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Profiling;

namespace ElviLix
{
  public static class SkinnedMeshCombiner
  {
    /// <summary>
    /// CreateAdditionalBoneGroups removes this many characters (10) from the end of an instance
    /// name to find the bone the group should follow.
    /// </summary>
    public const string BONE_GROUP_SUFFIX = "_BoneGroup";

    /// <summary>
    /// internal实现
    /// 这个是参考早期的SBMerge方案
    /// </summary>    
    static bool CombineInternalMultipleRenderers(GameObject target, SkinnedMeshData[] meshDataArray, out SkinnedMeshManifest manifest)
    {
      // Renderers are matched to inputs by position: the renderer at manifest index i serves
      // meshDataArray[i], so reordering the inputs reassigns meshes to existing children instead
      // of moving them.
      var targetTransform = target.transform;

      var inputCount = meshDataArray.Length;
      var inputMeshRenderers = new SkinnedMeshRenderer[inputCount];

      manifest = target.GetComponent<SkinnedMeshManifest>();
      if (manifest == null)
        manifest = target.AddComponent<SkinnedMeshManifest>();

      int meshRendererCount = 0;

      // 优化已经就绪项

      if (manifest.MeshRenderers != null)
      {
        meshRendererCount = manifest.MeshRenderers.Length;

        // Recorded renderers beyond the input count are destroyed; e.g. 4 recorded renderers and 3
        // inputs keep 0 to 2 and destroy 3, while the survivors are renamed after their new
        // inputs.
        for (int i = 0; i < meshRendererCount; i++)
        {
          var meshRenderer = manifest.MeshRenderers[i];
          if (i < inputCount)
          {
            inputMeshRenderers[i] = meshRenderer;
            meshRenderer.gameObject.name = meshDataArray[i].name;
          }
          else
          {
            // Exceeded, destroy it.
            UnityEngine.Object.Destroy(meshRenderer.gameObject);
          }
        }
      }

      // Bone groups are rebuilt from scratch on every call: old instances are destroyed
      // immediately and the list is refilled from the inputs, so the target holds only the current
      // groups when bone paths are resolved below.
      DestroyAdditionalBoneGroups(manifest.AdditionalBoneGroups);
      CreateAdditionalBoneGroups(manifest.AdditionalBoneGroups, targetTransform, meshDataArray);

      // 兜底创建未存在的项

      if (meshRendererCount < inputCount)
      {
        // Inputs with no reusable renderer get a fresh child named after the input.
        for (int i = meshRendererCount; i < inputCount; i++)
        {
          inputMeshRenderers[i] = CreateSkinnedMeshRendererInChildren(targetTransform, meshDataArray[i].name);
        }
      }

      int totalVertexCount = 0;
      int totalTriangleCount = 0;

      for (int i = 0; i < inputCount; i++)
      {
        var meshRenderer = inputMeshRenderers[i];
        // updateWhenOffscreen makes the renderer recompute its bounds from the bones each frame,
        // including when it is off-screen.
        meshRenderer.updateWhenOffscreen = true;

        var meshData = meshDataArray[i];
        // Bones and mesh are reassigned only when the renderer's mesh differs from the input's or
        // the input has bone groups; an unchanged mesh with no bone groups keeps the bone array
        // set by an earlier call.
        if ((meshRenderer.sharedMesh != meshData.mesh) ||
            (meshData.additionalBoneGroups != null && meshData.additionalBoneGroups.Length > 0))
        {
          // Mesh was changed. Update mesh properties.

          var targetBonePaths = meshData.bonePaths;
          var targetBoneCount = targetBonePaths.Length;

          var transforms = new Transform[targetBoneCount];
          for (int k = 0; k < targetBoneCount; k++)
          {
            // Each path is resolved relative to the target; a path that matches nothing leaves a
            // null entry, and unlike FindBoneTransforms nothing is logged here.
            transforms[k] = targetTransform.Find(targetBonePaths[k]);
          }

          meshRenderer.bones = transforms;
          meshRenderer.rootBone = targetTransform;
          meshRenderer.sharedMesh = meshData.mesh;
        }

        // Totals cover every input, changed or not; triangles are each submesh's index count
        // divided by 3, e.g. submeshes of 300 and 90 indices add 130.
        totalVertexCount += meshData.mesh.vertexCount;
        for (int k = 0; k < meshData.mesh.subMeshCount; ++k)
        {
          totalTriangleCount += ((int)meshData.mesh.GetIndexCount(k)) / 3;
        }

        // Materials and skin quality are reapplied on every call, whether or not the mesh changed.
        meshRenderer.sharedMaterials = meshData.materials;
        meshRenderer.quality = meshData.skinQuality;
      }

      // The manifest's array is replaced by one renderer per input, in input order.
      manifest.MeshRenderers = inputMeshRenderers;
      manifest.VertexCount = totalVertexCount;
      manifest.TriangleCount = totalTriangleCount;

      return true;
    }

    /// <summary>
    /// Vertices are written before submesh indices because SetTriangles checks indices against the
    /// vertex count, and bounds are recomputed once at the end since AddSubMesh sets triangles
    /// without computing them. Returns false with a null manifest when CreateCombinerContext
    /// rejects the inputs.
    /// </summary>
    static bool CombineInternalSingleRenderer(GameObject target, SkinnedMeshData[] meshDataArray, out SkinnedMeshManifest manifest)
    {
      manifest = null;

      CombinerContext context = CreateCombinerContext(meshDataArray);
      if (context == null)
        return false;

      var targetMesh = new Mesh();
      List<string> mergedBonePaths = new List<string>(200);

      FillVerices(targetMesh, context, mergedBonePaths);
      FillSubMeshIndices(targetMesh, context);

      targetMesh.RecalculateBounds();

      // The triangle count comes from the total index count, e.g. 3600 indices give 1200
      // triangles.
      var ret = ApplyCombinedMesh(target, targetMesh, mergedBonePaths, context.materials, (int)(context.totalIndexCount / 3), meshDataArray, out manifest);
      if (ret == null)
        return false;
      return true;
    }

    /// <summary>
    /// One pass over the inputs computes totals and temporary buffer sizes, gives each distinct
    /// material a slot in first-seen order, and records one reference per source submesh; it
    /// returns null on mismatched attributes or an index count beyond int range.
    /// </summary>
    static CombinerContext CreateCombinerContext(SkinnedMeshData[] meshDataArray)
    {
      int totalVertexCount = 0;
      uint totalIndexCount = 0;

      int maxVertexCountPerMesh = 0;
      int maxIndexCountPerSubMesh = 0;

      List<Material> materials = new List<Material>();
      List<SubMeshReferecne> subMeshRefs = new List<SubMeshReferecne>();

      // The first input's attributes are the reference and every input must match them exactly, so
      // combining a mesh with normals and one without fails the whole combine.
      SkinnedMeshData.MeshAttributes mergedMeshAttributes = meshDataArray[0].attributes;

      int meshDataLength = meshDataArray.Length;

      for (int i = 0; i < meshDataLength; i++)
      {
        var meshData = meshDataArray[i];
        if (mergedMeshAttributes != meshData.attributes)
        {
          Debug.LogError("Skinned meshes to be combined must have same attribute");
          return null;
        }

        var mesh = meshData.mesh;

        // Each input's vertices start where the previous input's end; FillVerices appends in the
        // same order, so this offset is the vertex's final position in the merged mesh.
        int baseVertexIdx = totalVertexCount;
        int vertexCount = mesh.vertexCount;

        totalVertexCount += vertexCount;
        maxVertexCountPerMesh = Mathf.Max(maxVertexCountPerMesh, vertexCount);

        int subMeshCount = mesh.subMeshCount;
        for (int j = 0; j < subMeshCount; j++)
        {
          // Submesh j uses material j, so materials must have at least subMeshCount entries. A
          // material already seen reuses its slot: inputs A [M1, M2] and B [M2, M3] give M1=0,
          // M2=1, M3=2, so A's second and B's first submesh share slot 1.
          var mat = meshData.materials[j];
          int matSlot = materials.IndexOf(mat);
          if (matSlot == -1)
          {
            matSlot = materials.Count;
            materials.Add(mat);
          }

          var indexCount = mesh.GetIndexCount(j);
          // GetIndexCount returns uint; a count above int.MaxValue cannot fit the int fields used
          // later, so the combine stops.
          if (indexCount > Int32.MaxValue)
          {
            Debug.LogErrorFormat("Index count exceeded {0}", Int32.MaxValue);
            return null;
          }

          // The largest submesh index count sizes the shared index buffer in FillSubMeshIndices.
          if (indexCount > (uint)maxIndexCountPerSubMesh)
            maxIndexCountPerSubMesh = (int)indexCount;

          SubMeshReferecne subMeshRef = new SubMeshReferecne()
          {
            meshDataIndex = i,
            currSubMeshIndex = j,
            targetSubMeshId = matSlot,
            baseVertexIndex = baseVertexIdx,
            indexCount = (int)indexCount
          };

          subMeshRefs.Add(subMeshRef);

          totalIndexCount += mesh.GetIndexCount(j);
        }
      }

      Profiler.BeginSample("SortSubMeshReferences");

      // Sorting orders references by slot, then input, then submesh; the example above becomes A0
      // (slot 0), A1 and B0 (slot 1), B1 (slot 2), so each slot forms one contiguous run.
      subMeshRefs.Sort();

      Profiler.EndSample();

      return new CombinerContext()
      {
        totalVertexCount = totalVertexCount,
        totalIndexCount = totalIndexCount,
        maxVertexCountPerMesh = maxVertexCountPerMesh,
        maxIndexCountPerSubMesh = maxIndexCountPerSubMesh,
        meshAttributes = mergedMeshAttributes,

        subMeshRefs = subMeshRefs,
        meshDataArray = meshDataArray,
        materials = materials,
      };
    }

    /// <summary>
    /// Output of CreateCombinerContext, read by FillVerices and FillSubMeshIndices; the max counts
    /// only size temporary buffers.
    /// </summary>
    class CombinerContext
    {
      public int totalVertexCount;
      public uint totalIndexCount;

      public int maxVertexCountPerMesh;
      public int maxIndexCountPerSubMesh;

      public SkinnedMeshData.MeshAttributes meshAttributes;

      public List<SubMeshReferecne> subMeshRefs;
      public SkinnedMeshData[] meshDataArray;
      public List<Material> materials;
    }

    /// <summary>
    /// Links one source submesh to its destination slot and the vertex offset of its input, ordered
    /// by CompareTo.
    /// </summary>
    struct SubMeshReferecne : IComparable<SubMeshReferecne>
    {
      public int currSubMeshIndex;
      /// <summary>
      /// Material slot, which is also the destination submesh index in the merged mesh.
      /// </summary>
      public int targetSubMeshId;
      public int meshDataIndex;
      /// <summary>
      /// Position of this input's first vertex in the merged vertex arrays.
      /// </summary>
      public int baseVertexIndex;
      public int indexCount;

      public int CompareTo(SubMeshReferecne other)
      {
        int ret = targetSubMeshId.CompareTo(other.targetSubMeshId);
        if (ret == 0)
          ret = meshDataIndex.CompareTo(other.meshDataIndex);
        if (ret == 0)
          ret = currSubMeshIndex.CompareTo(other.currSubMeshIndex);
        return ret;
      }
    }

    /// <summary>
    /// Concatenates the vertex streams of all inputs in input order, merges bone lists by path and
    /// rewrites bone-weight indices into the merged list; the merged path list is returned through
    /// mergedBonePaths for the later bone lookup.
    /// </summary>
    static void FillVerices(Mesh targetMesh, CombinerContext context, List<string> mergedBonePaths)
    {
      int baseVertexIndex = 0;
      var mergedBoneIndexByPath = new Dictionary<string, int>();

      var vertices = new Vector3[context.totalVertexCount];
      var uvs = new Vector2[context.totalVertexCount];

      var boneWeights = new BoneWeight[context.totalVertexCount];
      var bindposes = new List<Matrix4x4>();

      Color[] colors = null;
      Vector3[] normals = null;
      Vector4[] tangents = null;

      List<Vector2> tmpUvBuffer = new List<Vector2>(context.maxVertexCountPerMesh);
      List<Vector3> tmpVectorBuffer = new List<Vector3>(context.maxVertexCountPerMesh);
      List<BoneWeight> tmpBoneWeightBuffer = new List<BoneWeight>(context.maxVertexCountPerMesh);
      List<Matrix4x4> tmpMatrixBuffer = new List<Matrix4x4>(context.maxVertexCountPerMesh);

      List<Color> tmpColorBuffer = null;
      List<Vector4> tmpVector4Buffer = null;

      // Colors, normals and tangents are copied only when the shared attribute flag is set;
      // normals reuse the position list since both are Vector3.
      if ((context.meshAttributes & SkinnedMeshData.MeshAttributes.Color) != 0)
      {
        colors = new Color[context.totalVertexCount];
        tmpColorBuffer = new List<Color>(context.maxVertexCountPerMesh);
      }
      if ((context.meshAttributes & SkinnedMeshData.MeshAttributes.Normal) != 0)
      {
        normals = new Vector3[context.totalVertexCount];
      }
      if ((context.meshAttributes & SkinnedMeshData.MeshAttributes.Tangent) != 0)
      {
        tangents = new Vector4[context.totalVertexCount];
        tmpVector4Buffer = new List<Vector4>(context.maxVertexCountPerMesh);
      }

      int meshDataLength = context.meshDataArray.Length;

      for (int i = 0; i < meshDataLength; i++)
      {
        var meshData = context.meshDataArray[i];
        var bonePaths = meshData.bonePaths;
        var mesh = meshData.mesh;

        // Each Get call replaces the list's contents, so one list per stream type serves every
        // input; only UV channel 0 is carried over.
        mesh.GetVertices(tmpVectorBuffer);
        tmpVectorBuffer.CopyTo(vertices, baseVertexIndex);

        mesh.GetUVs(0, tmpUvBuffer);
        tmpUvBuffer.CopyTo(uvs, baseVertexIndex);

        mesh.GetBindposes(tmpMatrixBuffer);
        mesh.GetBoneWeights(tmpBoneWeightBuffer);

        int boneLength = bonePaths.Length;
        int[] remappedBones = new int[boneLength];

        // Local bone j maps to a merged index by path: A [Root, Spine] and B [Spine, Head] merge
        // to [Root, Spine, Head], giving B the table [1, 2]. A shared path keeps the bindpose of
        // the first input that named it, and each input needs at least as many bindposes as bone
        // paths.
        for (int j = 0; j < boneLength; j++)
        {
          remappedBones[j] = RemapBoneIndex(bonePaths[j], tmpMatrixBuffer[j],
            mergedBonePaths, mergedBoneIndexByPath, bindposes);
        }

        int tmpBoneWeightCount = tmpBoneWeightBuffer.Count;

        for (int j = 0; j < tmpBoneWeightCount; j++)
        {
          var boneWeight = tmpBoneWeightBuffer[j];
          // All four indices are remapped, including zero-weight ones, so each must be a valid
          // local bone index for this input.
          boneWeight.boneIndex0 = remappedBones[boneWeight.boneIndex0];
          boneWeight.boneIndex1 = remappedBones[boneWeight.boneIndex1];
          boneWeight.boneIndex2 = remappedBones[boneWeight.boneIndex2];
          boneWeight.boneIndex3 = remappedBones[boneWeight.boneIndex3];

          boneWeights[baseVertexIndex + j] = boneWeight;
        }

        if (colors != null)
        {
          mesh.GetColors(tmpColorBuffer);
          tmpColorBuffer.CopyTo(colors, baseVertexIndex);
        }
        if (normals != null)
        {
          mesh.GetNormals(tmpVectorBuffer);
          tmpVectorBuffer.CopyTo(normals, baseVertexIndex);
        }
        if (tangents != null)
        {
          mesh.GetTangents(tmpVector4Buffer);
          tmpVector4Buffer.CopyTo(tangents, baseVertexIndex);
        }

        // Advancing by vertexCount mirrors the baseVertexIndex recorded in CreateCombinerContext.
        baseVertexIndex += mesh.vertexCount;
      }

      // Positions are assigned first so the later streams, whose length must equal the vertex
      // count, are accepted.
      targetMesh.vertices = vertices;
      targetMesh.uv = uvs;
      targetMesh.boneWeights = boneWeights;
      targetMesh.bindposes = bindposes.ToArray();

      if (colors != null)
      {
        targetMesh.colors = colors;
      }
      if (normals != null)
      {
        targetMesh.normals = normals;
      }
      if (tangents != null)
      {
        targetMesh.tangents = tangents;
      }
    }

    /// <summary>
    /// Sets one submesh per material slot and fills each from the run of sorted references sharing
    /// that slot; a slot exists only once a submesh uses it, so every submesh gets indices.
    /// </summary>
    static void FillSubMeshIndices(Mesh targetMesh, CombinerContext context)
    {
      List<int> indexBuffer = null;
      if (context.maxIndexCountPerSubMesh > 0)
      {
        indexBuffer = new List<int>(context.maxIndexCountPerSubMesh);
      }
      else
      {
        indexBuffer = new List<int>();
      }

      var meshDataArray = context.meshDataArray;
      // sort sub mesh reference, combine same material
      var subMeshRefs = context.subMeshRefs;

      int subMeshRefCount = subMeshRefs.Count;

      targetMesh.subMeshCount = context.materials.Count;

      int startIndex = 0;
      // A run ends where the slot id changes, and the last run is flushed after the loop; slots
      // [0, 1, 1, 2] give runs 0..1, 1..3 and 3..4.
      int previousId = subMeshRefs[0].targetSubMeshId;
      int idx;

      for (idx = 0; idx < subMeshRefCount; idx++)
      {
        var subMeshRef = subMeshRefs[idx];
        if (subMeshRef.targetSubMeshId != previousId)
        {
          AddSubMesh(targetMesh, previousId, meshDataArray, subMeshRefs, startIndex, idx, indexBuffer);
          previousId = subMeshRef.targetSubMeshId;
          startIndex = idx;
        }
      }

      AddSubMesh(targetMesh, previousId, meshDataArray, subMeshRefs, startIndex, subMeshRefCount, indexBuffer);
    }

    /// <summary>
    /// Merges the index lists of references from startRefIndex up to endRefIndex into one submesh.
    /// Indices stay relative to the first reference's input, whose offset becomes the submesh base
    /// vertex; a run of A1 (base 0) and B0 (base 500) keeps A's indices, adds 500 to B's and uses
    /// base vertex 0.
    /// </summary>
    static void AddSubMesh(Mesh targetMesh, int subMeshId,
      SkinnedMeshData[] meshDataArray, List<SubMeshReferecne> subMeshRefs,
      int startRefIndex, int endRefIndex, List<int> tempIndexBuffer = null)
    {
      if (tempIndexBuffer == null)
        tempIndexBuffer = new List<int>();

      uint totalIndexCountForSubMesh = 0;
      int i, j;

      for (i = startRefIndex; i < endRefIndex; i++)
      {
        totalIndexCountForSubMesh += (uint)(subMeshRefs[i].indexCount);
      }

      // target indices
      int[] triangleIndices = new int[totalIndexCountForSubMesh];
      int dstIndex = 0;

      int baseVertexIndex = subMeshRefs[startRefIndex].baseVertexIndex;

      for (i = startRefIndex; i < endRefIndex; i++)
      {
        var subMeshRef = subMeshRefs[i];
        var srcMesh = meshDataArray[subMeshRef.meshDataIndex].mesh;

        // Copy indices
        srcMesh.GetIndices(tempIndexBuffer, subMeshRef.currSubMeshIndex);
        int indexCountBuffer = tempIndexBuffer.Count;

        // The offset is zero for the first reference and the vertex distance to its input for
        // later ones.
        int offset = subMeshRef.baseVertexIndex - baseVertexIndex;
        for (j = 0; j < indexCountBuffer; j++)
        {
          triangleIndices[dstIndex + j] = tempIndexBuffer[j] + offset;
        }

        // target indices
        dstIndex += subMeshRef.indexCount;
      }

      // calculateBounds is false because the caller recomputes bounds once after every submesh is
      // set.
      targetMesh.SetTriangles(triangleIndices, subMeshId, false, baseVertexIndex);
      triangleIndices = null;
    }

    /// <summary>
    /// 这是使用Unity内置的CombineMesh方法
    /// 
    /// 不推荐使用
    /// </summary>
    /// <param name="target"></param>
    /// <param name="meshDataArray"></param>
    static bool CombineInternalSingleRendererUnityImpl(GameObject target, SkinnedMeshData[] meshDataArray, out SkinnedMeshManifest manifest)
    {
      // Alternative single-renderer path: one CombineInstance per source submesh, combined with
      // mergeSubMeshes and useMatrices off, so each source submesh stays a separate submesh and
      // vertices keep their positions. Materials are not merged by identity.
      int meshDataLength = meshDataArray.Length;
      List<CombineInstance> combineInstanceList = new List<CombineInstance>();

      // MergedBonePaths
      List<string> mergedBonePaths = new List<string>();

      // Merged materials
      List<Material> materials = new List<Material>();

      // Index count
      int indexCount = 0;

      for (int i = 0; i < meshDataLength; i++)
      {
        var meshData = meshDataArray[i];
        var mesh = meshData.mesh;

        // Combie list
        int subMeshCount = mesh.subMeshCount;
        for (int j = 0; j < subMeshCount; j++)
        {
          // NOTICE:
          // CombineMess can only combine mesh, cannot combine sub mesh indices

          CombineInstance instance = new CombineInstance();
          instance.mesh = mesh;
          instance.subMeshIndex = j;

          // An input's bone paths are appended once per submesh, so an input with two submeshes
          // adds its path list twice.
          mergedBonePaths.AddRange(meshData.bonePaths);
          combineInstanceList.Add(instance);

          indexCount += (int)mesh.GetIndexCount(j);
        }

        // Materials are appended per input in submesh order, matching the generated submeshes when
        // each input has as many materials as submeshes.
        materials.AddRange(meshData.materials);
      }

      var generatedMesh = new Mesh();
      generatedMesh.CombineMeshes(combineInstanceList.ToArray(), false, false);

      var targetMeshRenderer = ApplyCombinedMesh(target, generatedMesh, mergedBonePaths,
        materials, indexCount / 3, meshDataArray, out manifest);
      if (targetMeshRenderer == null)
        return false;
      return true;
    }

    /// <summary>
    /// 主入口
    /// </summary>
    /// <param name="target"></param>
    /// <param name="meshDataArray"></param>
    /// <param name="mode"></param>
    /// <param name="manifest"></param>
    /// <returns></returns>
    public static bool Combine(GameObject target, SkinnedMeshData[] meshDataArray, SkinnedMeshCombineMode mode, out SkinnedMeshManifest manifest)
    {
      // An empty input array returns false with manifest left null; a null target or array throws
      // instead.
      manifest = null;

      if (target == null || meshDataArray == null)
        throw new ArgumentNullException();

      if (meshDataArray.Length == 0)
      {
        return false;
      }

      switch (mode)
      {
        case SkinnedMeshCombineMode.SingleRenderer:
          return CombineInternalSingleRenderer(target, meshDataArray, out manifest);
        case SkinnedMeshCombineMode.MultipleRenderers:
          return CombineInternalMultipleRenderers(target, meshDataArray, out manifest);
        case SkinnedMeshCombineMode.SingleRendererU3DImpl:
          return CombineInternalSingleRendererUnityImpl(target, meshDataArray, out manifest);
        default:
          // Any value outside the three handled modes is rejected.
          throw new ArgumentException(String.Format("Mode is not supported: {0}", mode.ToString()));
      }
    }

    // 创建combinedmesh下的SCMeshRenderer，二次利用manifest中的原件，武运清理，方便后续的更新

    private static SkinnedMeshRenderer ApplyCombinedMesh(GameObject target, Mesh combinedMesh, List<string> bonePaths, List<Material> materials, int triangleCount, SkinnedMeshData[] meshDataArray, out SkinnedMeshManifest manifest)
    {
      // Reuses the first live renderer recorded in the manifest, renames it and destroys the
      // objects of the rest; null or destroyed entries are skipped, and a new child is created
      // when none remains.
      manifest = target.GetComponent<SkinnedMeshManifest>();
      if (manifest == null)
        manifest = target.AddComponent<SkinnedMeshManifest>();

      SkinnedMeshRenderer smr = null;

      if (manifest.MeshRenderers != null)
      {
        int i = 0;
        int length = manifest.MeshRenderers.Length;

        for (; i < length; i++)
        {
          var mr = manifest.MeshRenderers[i];

          GameObject obj = mr != null ? manifest.MeshRenderers[i].gameObject : null;

          if (obj != null)
          {
            if (smr == null)
            {
              smr = mr;
              obj.name = "CombinedMesh";
            }
            else
            {
              UnityEngine.Object.Destroy(obj);
            }
          }
        }

        // The recorded array is dropped here and rebuilt at the end with only the one renderer.
        manifest.MeshRenderers = null;
      }

      if (smr == null)
      {
        smr = CreateSkinnedMeshRendererInChildren(target.transform, "CombinedMesh");
      }

      smr.updateWhenOffscreen = true;

      DestroyAdditionalBoneGroups(manifest.AdditionalBoneGroups);
      CreateAdditionalBoneGroups(manifest.AdditionalBoneGroups, target.transform, meshDataArray);

      // The lookup runs after the bone groups are rebuilt, so it sees the current group instances
      // under the target.
      var targetBones = FindBoneTransforms(target.transform, bonePaths);

      smr.bones = targetBones;
      smr.sharedMesh = combinedMesh;
      smr.sharedMaterials = materials.ToArray();
      smr.rootBone = target.transform;

      manifest.MeshRenderers = new SkinnedMeshRenderer[] { smr };
      manifest.VertexCount = combinedMesh.vertexCount;
      manifest.TriangleCount = triangleCount;

      return smr;
    }

    /// <summary>
    /// Instantiates each input's bone-group prefabs under the transform at their path, or the root
    /// for an empty path, applies the stored local pose and name, and appends them to the list. A
    /// path Find cannot resolve leaves the instance at the scene root with no follower.
    /// </summary>
    private static void CreateAdditionalBoneGroups(List<Transform> boneGroups, Transform rootTransform, SkinnedMeshData[] meshDataArray)
    {
      int count = meshDataArray.Length;

      for (int i = 0; i < count; i++)
      {
        var meshData = meshDataArray[i];


        if (meshData.additionalBoneGroups != null)
        {
          for (int j = 0; j < meshData.additionalBoneGroups.Length; j++)
          {
            var boneGroupInfo = meshData.additionalBoneGroups[j];

            var path = boneGroupInfo.path;

            Transform parent;

            if (String.IsNullOrEmpty(path))
            {
              parent = rootTransform;
            }
            else
            {
              parent = rootTransform.Find(path);
            }

            var inst = UnityEngine.Object.Instantiate(boneGroupInfo.prefab);
            inst.parent = parent;
            inst.localPosition = boneGroupInfo.localPosition;
            inst.localRotation = boneGroupInfo.localRotation;
            inst.localScale = boneGroupInfo.localScale;
            inst.name = boneGroupInfo.name;

            if (parent != null)
            {
              // The last BONE_GROUP_SUFFIX.Length characters are removed whether or not the name
              // ends with the suffix, e.g. Hand_BoneGroup looks for a child Hand; a shorter name
              // makes Substring throw.
              var instName = inst.name.Substring(0, inst.name.Length - BONE_GROUP_SUFFIX.Length);
              var follow = parent.Find(instName);

              if (follow != null)
              {
                // The FollowTransform is aimed at the sibling that has the stripped name.
                inst.gameObject.AddComponent<ElviLix.SkinnedMeshCombinerMisc.FollowTransform>().target = follow;
              }
            }

            boneGroups.Add(inst);
          }
        }
      }
    }

    /// <summary>
    /// Destroys immediately rather than at frame end, so old instances are gone before new ones are
    /// made in the same call, then empties the list for reuse; a null list is ignored.
    /// </summary>
    private static void DestroyAdditionalBoneGroups(List<Transform> boneGroups)
    {
      if (boneGroups != null)
      {
        var length = boneGroups.Count;
        for (int i = 0; i < length; i++)
        {
          UnityEngine.Object.DestroyImmediate(boneGroups[i].gameObject);
        }

        boneGroups.Clear();
      }
    }

    // 实用的辅助方法

    private static int RemapBoneIndex(string bonePath, Matrix4x4 bindpose, List<string> bonePaths, Dictionary<string, int> boneRemap, List<Matrix4x4> bindposes)
    {
      // Returns the merged index for a path, appending the path and its bindpose on first sight so
      // the path list, bindpose list and dictionary stay aligned index for index.
      int newIndex = 0;

      if (!boneRemap.TryGetValue(bonePath, out newIndex))
      {
        newIndex = bonePaths.Count;

        bonePaths.Add(bonePath);
        bindposes.Add(bindpose);

        boneRemap.Add(bonePath, newIndex);
      }

      return newIndex;
    }

    /// <summary>
    /// Missing bones are logged and left null, keeping each array position aligned with its
    /// bindpose.
    /// </summary>
    private static Transform[] FindBoneTransforms(Transform rootTrans, List<string> mergedBonePaths)
    {
      var boneCount = mergedBonePaths.Count;
      Transform[] bones = new Transform[boneCount];

      for (int k = 0; k < boneCount; k++)
      {
        bones[k] = rootTrans.Find(mergedBonePaths[k]);
        if (bones[k] == null)
        {
          Debug.LogErrorFormat("Can not find bone {0}", mergedBonePaths[k]);
        }
      }

      return bones;
    }

    /// <summary>
    /// SetParent keeps the world pose, so local position and rotation are reset afterwards to put
    /// the renderer at the parent's origin; scale is not reset, and the layer is fixed at 16.
    /// </summary>
    private static SkinnedMeshRenderer CreateSkinnedMeshRendererInChildren(Transform parent, string name)
    {
      GameObject smrChild = new GameObject(name);
      var smrChildTrans = smrChild.transform;
      smrChildTrans.SetParent(parent);
      smrChildTrans.localPosition = Vector3.zero;
      smrChildTrans.localRotation = Quaternion.identity;

      smrChild.layer = 16;

      return smrChild.AddComponent<SkinnedMeshRenderer>();
    }

  }
}
