using System.Collections.Generic;
using System.Reflection;
using ElviLix;
using UnityEngine;
using Xunit;

[Collection ("Engine")]
public class GfxTests
{
	static Matrix4x4 Pose (float x)
	{
		Matrix4x4 m = Matrix4x4.identity;
		m.m03 = x;
		return m;
	}

	static SkinnedMeshData Part (string name, string[] bones, Material[] mats, params int[][] subs)
	{
		Mesh mesh = new Mesh ();
		mesh.vertices = new Vector3[] { new Vector3 (0, 0, 0), new Vector3 (1, 0, 0), new Vector3 (0, 1, 0) };
		mesh.uv = new Vector2[] { new Vector2 (0, 0), new Vector2 (1, 0), new Vector2 (0, 1) };
		mesh.boneWeights = new BoneWeight[] { new BoneWeight { boneIndex0 = 0, weight0 = 1 }, new BoneWeight { boneIndex0 = 1, weight0 = 1 }, new BoneWeight { boneIndex0 = 1, boneIndex1 = 0, weight0 = 0.5f, weight1 = 0.5f } };
		mesh.bindposes = new Matrix4x4[] { Pose (bones [0].Length), Pose (bones [1].Length) };
		mesh.subMeshCount = subs.Length;
		for (int i = 0; i < subs.Length; i++) {
			mesh.SetTriangles (subs [i], i);
		}
		SkinnedMeshData d = ScriptableObject.CreateInstance<SkinnedMeshData> ();
		d.name = name;
		d.mesh = mesh;
		d.bonePaths = bones;
		d.materials = mats;
		return d;
	}

	static GameObject Rig ()
	{
		GameObject target = new GameObject ("role");
		Transform hips = new GameObject ("Hips").transform;
		hips.SetParent (target.transform);
		Transform spine = new GameObject ("Spine").transform;
		spine.SetParent (hips);
		new GameObject ("Head").transform.SetParent (spine);
		return target;
	}

	static SkinnedMeshData[] Parts (Material m1, Material m2)
	{
		return new SkinnedMeshData[] {
			Part ("A", new[] { "Hips", "Hips/Spine" }, new[] { m1 }, new[] { 0, 1, 2 }),
			Part ("B", new[] { "Hips/Spine", "Hips/Spine/Head" }, new[] { m2, m1 }, new[] { 0, 1, 2 }, new[] { 2, 1, 0 })
		};
	}

	[Fact]
	public void SingleRendererMergesVerticesBonesAndMaterialSlots ()
	{
		Engine.Fresh ();
		Material m1 = new Material ((Shader)null), m2 = new Material ((Shader)null);
		GameObject target = Rig ();
		SkinnedMeshData[] parts = Parts (m1, m2);
		parts [1].additionalBoneGroups = new[] { new SkinnedMeshData.BoneGroupInfo { prefab = new GameObject ("fx").transform, path = "Hips", name = "Spine_BoneGroup", localScale = Vector3.one } };
		SkinnedMeshManifest manifest;
		Assert.True (SkinnedMeshCombiner.Combine (target, parts, SkinnedMeshCombineMode.SingleRenderer, out manifest));
		SkinnedMeshRenderer smr = manifest.MeshRenderer;
		Mesh m = smr.sharedMesh;
		Assert.Equal (6, manifest.VertexCount);
		Assert.Equal (3, manifest.TriangleCount);
		Assert.Equal (new[] { m1, m2 }, smr.sharedMaterials);
		Assert.Equal (new[] { "Hips", "Spine", "Head" }, System.Array.ConvertAll (smr.bones, b => b.name));
		Assert.Equal (new[] { 4f, 10f, 15f }, System.Array.ConvertAll (m.bindposes, p => p.m03));
		Assert.Equal (new[] { 0, 1, 1, 1, 2, 2 }, System.Array.ConvertAll (m.boneWeights, w => w.boneIndex0));
		Assert.Equal (3, m.subMeshCount);
		Assert.Equal (new[] { 0, 1, 2, 5, 4, 3 }, m.GetIndices (0));
		Assert.Equal (new[] { 3, 4, 5 }, m.GetIndices (1));
		Assert.Empty (m.GetIndices (2));
		Transform group = target.transform.Find ("Hips/Spine_BoneGroup");
		Assert.Same (target.transform.Find ("Hips/Spine"), group.GetComponent<ElviLix.SkinnedMeshCombinerMisc.FollowTransform> ().target);
		Assert.True (SkinnedMeshCombiner.Combine (target, parts, SkinnedMeshCombineMode.SingleRenderer, out manifest));
		Assert.Same (smr, manifest.MeshRenderer);
		Assert.True (group == null);
		parts [1].attributes = SkinnedMeshData.MeshAttributes.Normal;
		Assert.False (SkinnedMeshCombiner.Combine (target, parts, SkinnedMeshCombineMode.SingleRenderer, out manifest));
	}

	[Fact]
	public void MultipleRenderersKeepOnePartPerRendererAndReuseThem ()
	{
		Engine.Fresh ();
		Material m1 = new Material ((Shader)null), m2 = new Material ((Shader)null);
		GameObject target = Rig ();
		SkinnedMeshData[] parts = Parts (m1, m2);
		SkinnedMeshManifest manifest;
		Assert.True (SkinnedMeshCombiner.Combine (target, parts, SkinnedMeshCombineMode.MultipleRenderers, out manifest));
		Assert.Equal (new[] { "A", "B" }, System.Array.ConvertAll (manifest.MeshRenderers, r => r.gameObject.name));
		Assert.Same (parts [1].mesh, manifest.MeshRenderers [1].sharedMesh);
		Assert.Equal (new[] { m2, m1 }, manifest.MeshRenderers [1].sharedMaterials);
		Assert.Same (target.transform.Find ("Hips/Spine/Head"), manifest.MeshRenderers [1].bones [1]);
		Assert.Equal (6, manifest.VertexCount);
		Assert.Equal (3, manifest.TriangleCount);
		SkinnedMeshRenderer first = manifest.MeshRenderers [0];
		GameObject second = manifest.MeshRenderers [1].gameObject;
		Assert.True (SkinnedMeshCombiner.Combine (target, new[] { parts [1] }, SkinnedMeshCombineMode.MultipleRenderers, out manifest));
		PlayerLoop.Frame ();
		Assert.Same (first, manifest.MeshRenderer);
		Assert.Equal ("B", first.gameObject.name);
		Assert.True (second == null);
	}

	[Fact]
	public void UnityCombineGivesOneSubmeshAndBoneListPerSourceSubmesh ()
	{
		Engine.Fresh ();
		Material m1 = new Material ((Shader)null), m2 = new Material ((Shader)null);
		SkinnedMeshManifest manifest;
		Assert.True (SkinnedMeshCombiner.Combine (Rig (), Parts (m1, m2), SkinnedMeshCombineMode.SingleRendererU3DImpl, out manifest));
		SkinnedMeshRenderer smr = manifest.MeshRenderer;
		Assert.Equal (9, manifest.VertexCount);
		Assert.Equal (3, manifest.TriangleCount);
		Assert.Equal (new[] { m1, m2, m1 }, smr.sharedMaterials);
		Assert.Equal (new[] { "Hips", "Spine", "Spine", "Head", "Spine", "Head" }, System.Array.ConvertAll (smr.bones, b => b.name));
		Assert.Equal (new[] { 0, 1, 1, 2, 3, 3, 4, 5, 5 }, System.Array.ConvertAll (smr.sharedMesh.boneWeights, w => w.boneIndex0));
		Assert.Equal (new[] { 8, 7, 6 }, smr.sharedMesh.GetIndices (2));
	}

	class Role : IDortaviaRoleBase
	{
	}

	[Fact]
	public void PathFindingRunsOneRoleAtATimeInArrivalOrder ()
	{
		FieldInfo curr = typeof(RoleSearchPathQueue).GetField ("currRunRole", BindingFlags.NonPublic | BindingFlags.Static);
		Role a = new Role (), b = new Role (), c = new Role ();
		RoleSearchPathQueue.clear ();
		RoleSearchPathQueue.add (a);
		RoleSearchPathQueue.add (b);
		RoleSearchPathQueue.add (c);
		RoleSearchPathQueue.add (b);
		Assert.Same (a, curr.GetValue (null));
		RoleSearchPathQueue.runEnd (b);
		Assert.Same (a, curr.GetValue (null));
		RoleSearchPathQueue.runEnd (a);
		Assert.Same (b, curr.GetValue (null));
		RoleSearchPathQueue.runEnd (b);
		Assert.Same (c, curr.GetValue (null));
		RoleSearchPathQueue.runEnd (c);
		Assert.Null (curr.GetValue (null));
	}

	[Fact]
	public void ShakePastThresholdVibratesAndTellsTheGame ()
	{
		GameMain game = Engine.Start ();
		List<DortaviaEvent> got = new List<DortaviaEvent> ();
		game.addEventListener (DortaviaEventEnum.shakePhoneEvent, got.Add);
		new GameObject ("shake").AddComponent<ShakePhone> ();
		int before = Handheld.vibrations;
		Input.acceleration = new Vector3 (0, 1.5f, 0);
		PlayerLoop.Frame ();
		Input.acceleration = new Vector3 (0, -1f, 0);
		PlayerLoop.Frame ();
		PlayerLoop.Frame ();
		Assert.Single (got);
		Assert.Equal (before + 1, Handheld.vibrations);
		Input.acceleration = Vector3.zero;
	}

	[Fact]
	public void LightRegistersDisabled ()
	{
		Engine.Fresh ();
		GameObject go = new GameObject ("light", typeof(Light), typeof(DortaviaLight));
		Assert.Same (go.GetComponent<Light> (), DortaviaCore.light);
		Assert.False (DortaviaCore.light.enabled);
	}

	[Fact]
	public void SceneLoaderReportsProgressTo100AndCompletesOnce ()
	{
		Engine.Start ();
		DortaviaSceneLoader loader = new DortaviaSceneLoader ();
		List<string> got = new List<string> ();
		loader.addEventListener (DortaviaEventEnum.onProgressEvent, e => got.Add ((string)e.data2));
		loader.addEventListener (DortaviaEventEnum.onCompleteEvent, e => got.Add ("done"));
		loader.load (new ResTempData { url = "scene1" });
		PlayerLoop.Run (10);
		Assert.Equal (new[] { "0%", "25%", "50%", "75%", "100%", "done" }, got);
	}
}
