/*
 * Exercises the game's skinned-mesh combiner, sound, lip sync, sprite animation, input and
 * post-processing by driving the engine loop frame by frame. Each test first calls Engine.Fresh or
 * Engine.Start. The mesh tests share a rig of role/Hips/Spine/Head and two small skinned parts
 * built by the helpers here. The sound tests play silent WAV files written into the persistent
 * folder. Time is counted in PlayerLoop frames, so most asserts check a value after a set number
 * of frames.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ElviLix;
using UnityEngine;
using Xunit;

[Collection ("Engine")]
public class GfxTests
{
	/// <summary>
	/// Returns the identity matrix with m03, the x translation, set to x, so each bind pose carries
	/// one number that an assert can read back.
	/// </summary>
	static Matrix4x4 Pose (float x)
	{
		Matrix4x4 m = Matrix4x4.identity;
		m.m03 = x;
		return m;
	}

	/// <summary>
	/// Builds one three-vertex part. Vertex 0 is weighted fully to bone 0 and vertex 1 fully to
	/// bone 1. Vertex 2 is split half and half, with bone 1 in slot 0, so the three boneIndex0
	/// values are 0, 1, 1. Each array in subs becomes one submesh, in order.
	/// </summary>
	static SkinnedMeshData Part (string name, string[] bones, Material[] mats, params int[][] subs)
	{
		Mesh mesh = new Mesh ();
		mesh.vertices = new Vector3[] { new Vector3 (0, 0, 0), new Vector3 (1, 0, 0), new Vector3 (0, 1, 0) };
		mesh.uv = new Vector2[] { new Vector2 (0, 0), new Vector2 (1, 0), new Vector2 (0, 1) };
		mesh.boneWeights = new BoneWeight[] { new BoneWeight { boneIndex0 = 0, weight0 = 1 }, new BoneWeight { boneIndex0 = 1, weight0 = 1 }, new BoneWeight { boneIndex0 = 1, boneIndex1 = 0, weight0 = 0.5f, weight1 = 0.5f } };
		// The bind pose translation is the length of the bone's path string: "Hips" gives 4,
		// "Hips/Spine" 10 and "Hips/Spine/Head" 15. A merged bind pose list therefore shows which
		// bone each entry came from.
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

	/// <summary>
	/// Bone paths in the parts are relative to the returned object, so "Hips/Spine/Head" resolves
	/// to the deepest child.
	/// </summary>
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

	/// <summary>
	/// Part A uses Hips and Spine with one m1 submesh. Part B uses Spine and Head with an m2
	/// submesh followed by an m1 submesh whose triangle is wound the other way. Spine and m1 appear
	/// in both parts, and the merge asserts count on that overlap.
	/// </summary>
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
		// Asks for an extra object named Spine_BoneGroup under Hips. The asserts below expect it
		// to follow Hips/Spine through a FollowTransform.
		parts [1].additionalBoneGroups = new[] { new SkinnedMeshData.BoneGroupInfo { prefab = new GameObject ("fx").transform, path = "Hips", name = "Spine_BoneGroup", localScale = Vector3.one } };
		SkinnedMeshManifest manifest;
		Assert.True (SkinnedMeshCombiner.Combine (target, parts, SkinnedMeshCombineMode.SingleRenderer, out manifest));
		SkinnedMeshRenderer smr = manifest.MeshRenderer;
		Mesh m = smr.sharedMesh;
		// Three vertices per part give 6. A's one triangle plus one triangle in each of B's two
		// submeshes give 3.
		Assert.Equal (6, manifest.VertexCount);
		Assert.Equal (3, manifest.TriangleCount);
		// Materials are merged by identity: m1 comes first from A, then m2 from B, and B's second
		// m1 adds no new slot.
		Assert.Equal (new[] { m1, m2 }, smr.sharedMaterials);
		// Bones are merged by path, so B's Spine reuses A's entry and only Head is appended. The
		// three bones' bind poses read 4, 10 and 15.
		Assert.Equal (new[] { "Hips", "Spine", "Head" }, System.Array.ConvertAll (smr.bones, b => b.name));
		Assert.Equal (new[] { 4f, 10f, 15f }, System.Array.ConvertAll (m.bindposes, p => p.m03));
		// Bone indices are remapped into the merged list. A keeps 0, 1, 1. B's local 0 (Spine)
		// becomes 1 and local 1 (Head) becomes 2, giving 1, 2, 2.
		Assert.Equal (new[] { 0, 1, 1, 1, 2, 2 }, System.Array.ConvertAll (m.boneWeights, w => w.boneIndex0));
		Assert.Equal (2, m.subMeshCount);
		// Submesh 0 holds every m1 triangle: A's 0, 1, 2, then B's reversed 2, 1, 0 shifted by A's
		// 3 vertices to 5, 4, 3. Submesh 1 holds B's m2 triangle as 3, 4, 5.
		Assert.Equal (new[] { 0, 1, 2, 5, 4, 3 }, m.GetIndices (0));
		Assert.Equal (new[] { 3, 4, 5 }, m.GetIndices (1));
		Transform group = target.transform.Find ("Hips/Spine_BoneGroup");
		Assert.Same (target.transform.Find ("Hips/Spine"), group.GetComponent<ElviLix.SkinnedMeshCombinerMisc.FollowTransform> ().target);
		// Combining again onto the same target reuses the existing renderer. The bone group made
		// by the first run no longer exists, and Unity's null comparison is true for a destroyed
		// object.
		Assert.True (SkinnedMeshCombiner.Combine (target, parts, SkinnedMeshCombineMode.SingleRenderer, out manifest));
		Assert.Same (smr, manifest.MeshRenderer);
		Assert.True (group == null);
		// Changing only part B's attributes makes the same call return false.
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
		// There is one renderer per part, in part order, each on an object named after its part.
		Assert.Equal (new[] { "A", "B" }, System.Array.ConvertAll (manifest.MeshRenderers, r => r.gameObject.name));
		// The part's own mesh is assigned rather than a merged copy, with its materials kept in
		// the part's order, m2 then m1.
		Assert.Same (parts [1].mesh, manifest.MeshRenderers [1].sharedMesh);
		Assert.Equal (new[] { m2, m1 }, manifest.MeshRenderers [1].sharedMaterials);
		Assert.Same (target.transform.Find ("Hips/Spine/Head"), manifest.MeshRenderers [1].bones [1]);
		Assert.Equal (6, manifest.VertexCount);
		Assert.Equal (3, manifest.TriangleCount);
		SkinnedMeshRenderer first = manifest.MeshRenderers [0];
		GameObject second = manifest.MeshRenderers [1].gameObject;
		// With only B left, the first renderer is taken over and renamed "B". The surplus
		// renderer's object is gone once a frame has run.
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
		// In this mode nothing is merged: each source submesh keeps its own vertices, bone list
		// and material slot.
		Assert.True (SkinnedMeshCombiner.Combine (Rig (), Parts (m1, m2), SkinnedMeshCombineMode.SingleRendererU3DImpl, out manifest));
		SkinnedMeshRenderer smr = manifest.MeshRenderer;
		// A contributes 3 vertices and B contributes its 3 vertices once per submesh, so 3 + 3 + 3
		// = 9, while the triangle count stays 3.
		Assert.Equal (9, manifest.VertexCount);
		Assert.Equal (3, manifest.TriangleCount);
		Assert.Equal (new[] { m1, m2, m1 }, smr.sharedMaterials);
		// Bone lists are concatenated per submesh: A's Hips and Spine, then B's Spine and Head
		// twice.
		Assert.Equal (new[] { "Hips", "Spine", "Spine", "Head", "Spine", "Head" }, System.Array.ConvertAll (smr.bones, b => b.name));
		// Each copy's indices are offset by the bones listed before it: 0, 1, 1, then 2, 3, 3,
		// then 4, 5, 5.
		Assert.Equal (new[] { 0, 1, 1, 2, 3, 3, 4, 5, 5 }, System.Array.ConvertAll (smr.sharedMesh.boneWeights, w => w.boneIndex0));
		// The third submesh is B's reversed triangle 2, 1, 0, shifted by the 6 vertices before it.
		Assert.Equal (new[] { 8, 7, 6 }, smr.sharedMesh.GetIndices (2));
	}

	/// <summary>
	/// An empty role type: the queue only needs distinct instances.
	/// </summary>
	class Role : IDortaviaRoleBase
	{
	}

	[Fact]
	public void PathFindingRunsOneRoleAtATimeInArrivalOrder ()
	{
		// currRunRole is private and static, so it is read by reflection with a null instance.
		FieldInfo curr = typeof(RoleSearchPathQueue).GetField ("currRunRole", BindingFlags.NonPublic | BindingFlags.Static);
		Role a = new Role (), b = new Role (), c = new Role ();
		// The queue is static, so it is emptied before this test adds to it.
		RoleSearchPathQueue.clear ();
		RoleSearchPathQueue.add (a);
		RoleSearchPathQueue.add (b);
		RoleSearchPathQueue.add (c);
		// Adding b again while it waits does not queue it twice; after c ends, nothing runs.
		RoleSearchPathQueue.add (b);
		Assert.Same (a, curr.GetValue (null));
		// Ending a role that is not the running one leaves a running and keeps b in the wait list.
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
		// The count is read first because Handheld.vibrations is global and Engine.Fresh does not
		// reset it.
		int before = Handheld.vibrations;
		// A swing on y from 1.5 to -1 across frames crosses the shake threshold. The third frame
		// shows that it yields one event and one vibration, not one per frame.
		Input.acceleration = new Vector3 (0, 1.5f, 0);
		PlayerLoop.Frame ();
		Input.acceleration = new Vector3 (0, -1f, 0);
		PlayerLoop.Frame ();
		PlayerLoop.Frame ();
		Assert.Single (got);
		Assert.Equal (before + 1, Handheld.vibrations);
		// Input.acceleration is static and Engine.Fresh does not reset it, so it is zeroed for
		// later tests.
		Input.acceleration = Vector3.zero;
	}

	[Fact]
	public void LightRegistersDisabled ()
	{
		Engine.Fresh ();
		// Creating the object with both components is enough: DortaviaLight registers the Light in
		// DortaviaCore.light and switches it off.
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
		// Within ten frames the loader reports 0% and then four 25% steps, in order, followed by a
		// single completion.
		PlayerLoop.Run (10);
		Assert.Equal (new[] { "0%", "25%", "50%", "75%", "100%", "done" }, got);
	}

	[Fact]
	public void RoleMaterialPicksShaderByLevelAndRampsDissolve ()
	{
		Engine.Fresh ();
		Material shared = new Material (Shader.Find ("base"));
		Texture2D own = new Texture2D (2, 2);
		shared.SetTexture ("_MainTex", own);
		GameObject go = new GameObject ("role");
		go.AddComponent<SkinnedMeshRenderer> ().sharedMaterial = shared;
		DortaviaRoleMaterial rm = go.AddComponent<DortaviaRoleMaterial> ();
		rm.mainTex = new Texture2D (2, 2);
		rm.specTex = new Texture2D (2, 2);
		rm.effectID = DortaviaRoleEffectEnum.Effect_BlinnPhong;
		rm.bEdge = true;
		rm.isAlphaBlend = true;
		// The level is read during the frame, so RenderLevel_M is set only for that frame and
		// RenderLevel_H is restored at once. The result is the _m alpha-blend shader variant.
		DortaviaCore.renderLevel = DortaviaRoleEffectEnum.RenderLevel_M;
		PlayerLoop.Frame ();
		DortaviaCore.renderLevel = DortaviaRoleEffectEnum.RenderLevel_H;
		Material m = go.GetComponent<SkinnedMeshRenderer> ().sharedMaterial;
		// The renderer gets its own material, so the shared one keeps its own texture.
		Assert.NotSame (shared, m);
		Assert.Equal ("dortavia/DortaviaRoleShaderAlphaBlend_m", m.shader.name);
		Assert.Equal (new Vector4 (1, 1, 0, 0), m.GetVector ("_FunctionVector"));
		Assert.Same (rm.mainTex, m.GetTexture ("_MainTex"));
		Assert.Same (rm.specTex, m.GetTexture ("_FuncTex"));
		rm.diffuseTexs = new[] { new Texture2D (2, 2), new Texture2D (2, 2) };
		// The index is one-based: 2 picks diffuseTexs[1], and 0 goes back to mainTex.
		rm.setUseDiffuseIndex (2);
		Assert.Same (rm.diffuseTexs [1], m.GetTexture ("_MainTex"));
		rm.setUseDiffuseIndex (0);
		Assert.Same (rm.mainTex, m.GetTexture ("_MainTex"));
		// Dissolve time starts at 0 and rises by Time.step each frame. After 43 frames in all it
		// has stopped at a value of at least 1.2, which a further frame leaves unchanged.
		rm.playDissolved ();
		Assert.Equal (0f, m.GetFloat ("_DissolvedTime"));
		PlayerLoop.Run (3);
		Assert.Equal (3 * Time.step, m.GetFloat ("_DissolvedTime"), 4);
		PlayerLoop.Run (40);
		float end = m.GetFloat ("_DissolvedTime");
		PlayerLoop.Frame ();
		Assert.True (end >= 1.2f && end == m.GetFloat ("_DissolvedTime"));
	}

	/// <summary>
	/// Writes a silent mono 16-bit PCM WAV at 8000 samples per second, with 2 bytes per sample. One
	/// second gives 16000 data bytes, a RIFF size of 36 + 16000, a byte rate of 16000 and a block
	/// size of 2.
	/// </summary>
	static string Wav (string dir, string name, float seconds)
	{
		Directory.CreateDirectory (dir);
		int data = (int)(8000 * seconds) * 2;
		MemoryStream ms = new MemoryStream ();
		BinaryWriter w = new BinaryWriter (ms);
		w.Write ("RIFF".ToCharArray ());
		w.Write (36 + data);
		w.Write ("WAVEfmt ".ToCharArray ());
		w.Write (16);
		w.Write ((short)1);
		w.Write ((short)1);
		w.Write (8000);
		w.Write (16000);
		w.Write ((short)2);
		w.Write ((short)16);
		w.Write ("data".ToCharArray ());
		w.Write (data);
		// Zero bytes are silence.
		w.Write (new byte[data]);
		string path = Path.Combine (dir, name);
		File.WriteAllBytes (path, ms.ToArray ());
		return path;
	}

	/// <summary>
	/// The AudioSource is assigned to audioSc by hand.
	/// </summary>
	static DortaviaSound Sound ()
	{
		GameObject go = new GameObject ("snd", typeof(RectTransform));
		DortaviaSound s = go.AddComponent<DortaviaSound> ();
		s.audioSc = go.AddComponent<AudioSource> ();
		return s;
	}

	[Fact]
	public void SoundPlaysLoadedClipAndReportsItsEndAfterPause ()
	{
		Engine.Start ();
		string wav = Wav (Application.persistentDataPath, "a.wav", 1f);
		List<DortaviaEvent> ends = Engine.Listen (DortaviaEventEnum.s_playEndEvent), starts = Engine.Listen (DortaviaEventEnum.startPlayEvent);
		DortaviaSound s = Sound ();
		List<object> local = new List<object> ();
		s.addEventListener (DortaviaEventEnum.onCompleteEvent, e => local.Add ("complete"));
		s.addEventListener (DortaviaEventEnum.s_playEndEvent, e => local.Add (e.data));
		ResTempData d = new ResTempData { url = wav, scene = "s1", soundLevel = 1, assetId = 7, volume = 0.5f };
		s.load (d);
		// Loading plays at once by default and raises the local complete event before load
		// returns.
		Assert.Equal (new object[] { "complete" }, local);
		Assert.True (s.audioSc.isPlaying && s.isPlaying);
		Assert.Equal (0.5f, s.volume);
		Assert.Single (starts);
		// The test runs 15 playing frames, 30 paused frames that do not advance the clip, then 14
		// more. Those 29 playing frames leave the one-second clip running, and two more end it.
		PlayerLoop.Run (15);
		s.pause ();
		PlayerLoop.Run (30);
		Assert.False (s.isPlaying);
		s.unpause ();
		PlayerLoop.Run (14);
		Assert.Empty (ends);
		PlayerLoop.Run (2);
		Assert.Equal (2, local.Count);
		// The local end event carries the ResTempData, while the app-wide one carries its url and
		// assetId.
		Assert.Equal (wav, ((ResTempData)local [1]).url);
		Assert.Equal (wav, ends [0].data);
		Assert.Equal (7, ends [0].data2);
		Assert.False (s.audioSc.enabled);
	}

	[Fact]
	public void SoundDelayLoopStopAndUnload ()
	{
		Engine.Start ();
		string wav = Wav (Application.persistentDataPath, "a.wav", 1f);
		List<DortaviaEvent> ends = Engine.Listen (DortaviaEventEnum.s_playEndEvent), stops = Engine.Listen (DortaviaEventEnum.stopPlayEvent);
		DortaviaSound s = Sound ();
		// With autoPlayAfterLoad off, load leaves the clip stopped until play is called.
		s.autoPlayAfterLoad = false;
		s.load (new ResTempData { url = wav, scene = "s1", soundLevel = 1, soundLoop = true });
		Assert.False (s.audioSc.isPlaying);
		Assert.False (s.isPlaying);
		PlayerLoop.Run (35);
		Assert.Empty (ends);
		// play (0.5f) starts after a delay: 40 frames pass without an end, and six more bring the
		// first end while the looping clip keeps playing.
		s.play (0.5f);
		PlayerLoop.Run (40);
		Assert.Empty (ends);
		PlayerLoop.Run (6);
		Assert.Single (ends);
		Assert.True (s.audioSc.isPlaying);
		s.stop ();
		Assert.False (s.audioSc.isPlaying);
		Assert.Single (stops);
		// A play that is stopped at once raises no end in the next 40 frames.
		s.play ();
		s.stop ();
		PlayerLoop.Run (40);
		Assert.Single (ends);
		// unLoad drops the clip and clears isPlaying.
		s.unLoad ();
		Assert.Null (s.audioSc.clip);
		Assert.False (s.isPlaying);
	}

	[Fact]
	public void VolumeRampsStepPerFrameAndStopAtTarget ()
	{
		Engine.Start ();
		DortaviaSound s = Sound ();
		s.load (new ResTempData { url = Wav (Application.persistentDataPath, "a.wav", 10f), volume = 0.6f });
		// Fades from 0 up to the loaded volume of 0.6. Fifteen frames reach 0.3, a step of 0.02
		// per frame, and after 35 frames the volume holds at 0.6.
		s.loopToPlay (1f);
		Assert.Equal (0f, s.volume);
		PlayerLoop.Run (15);
		Assert.Equal (0.3f, s.volume, 3);
		PlayerLoop.Run (20);
		Assert.Equal (0.6f, s.volume);
		// From 0.6 the step stays 0.02, so 5 frames reach 0.5. The ramp then stops at 0.3 instead
		// of going past it.
		s.fadeInOut (0.3f, 0.5f);
		PlayerLoop.Run (5);
		Assert.Equal (0.5f, s.volume, 3);
		PlayerLoop.Run (15);
		Assert.Equal (0.3f, s.volume, 3);
		// loopToStop (0.5f) starting from 0.3 drops 0.04 per frame: 5 frames reach 0.1, and the
		// clip stops once silence is reached.
		s.loopToStop (0.5f);
		PlayerLoop.Run (5);
		Assert.Equal (0.1f, s.volume, 3);
		Assert.True (s.audioSc.isPlaying);
		PlayerLoop.Run (10);
		Assert.False (s.audioSc.isPlaying);
	}

	[Fact]
	public void FadeOutEndsThePlayWhenItReachesSilence ()
	{
		Engine.Start ();
		List<DortaviaEvent> ends = Engine.Listen (DortaviaEventEnum.s_playEndEvent);
		DortaviaSound s = Sound ();
		s.load (new ResTempData { url = Wav (Application.persistentDataPath, "a.wav", 10f), volume = 0.6f });
		// A one-second fade from 0.6 reaches silence within 33 frames, stopping the source and
		// raising exactly one end.
		s.loopToStop (1f);
		PlayerLoop.Run (33);
		Assert.False (s.audioSc.isPlaying);
		Assert.Single (ends);
	}

	[Fact]
	public void VoiceRecordIsFetchedOnceThenPlayedFromCache ()
	{
		Engine.Start ();
		Server.StandInServer server = new Server.StandInServer (Path.Combine (Application.persistentDataPath, "www"));
		// The clip is served as WAV bytes under an .amr name.
		Wav (server.folder, "r1.amr", 2f);
		server.Start ();
		DortaviaSound s = Sound ();
		s.playRecord (server.url + "r1.amr", "chat");
		// Waits up to 300 frames for the download to finish and the clip to load.
		for (int i = 0; i < 300 && s.audioSc.clip == null; i++) {
			PlayerLoop.Frame ();
			System.Threading.Thread.Sleep (2);
		}
		server.Stop ();
		string cached = DortaviaLuaUtil.getCachePath () + "/img/audio/r1.amr";
		Assert.True (File.Exists (cached));
		Assert.Equal (2f, s.audioSc.clip.length);
		s.unLoad ();
		// The server is already stopped, so the second sound can only play the record from the
		// cached copy, and it does so at once.
		DortaviaSound again = Sound ();
		again.playRecord (server.url + "r1.amr", "chat");
		Assert.Equal (cached, again.resData.url);
		Assert.True (again.audioSc.isPlaying);
	}

	[Fact]
	public void LipDataDrivesTheModelBodyWhileTheSoundPlays ()
	{
		Engine.Start ();
		string dir = Directory.CreateDirectory (Application.persistentDataPath).FullName;
		// The lip data is a plain text file named by url2.
		File.WriteAllText (Path.Combine (dir, "a.lip"), "A:0.1;O:0.3");
		GameObject model = new GameObject ("model");
		GameObject body = new GameObject ("body");
		body.transform.SetParent (model.transform);
		RogoDigital.Lipsync.LipSync lip = body.AddComponent<RogoDigital.Lipsync.LipSync> ();
		DortaviaSound s = Sound ();
		// The LipSync sits on the body child of the model whose ModelInfoEditor is passed in
		// targets.
		s.load (new ResTempData { url = Wav (dir, "a.wav", 0.5f), url2 = Path.Combine (dir, "a.lip"), targets = new object[] { model.AddComponent<ModelInfoEditor> () } });
		Assert.True (lip.IsPlaying && lip.enabled);
		Assert.Equal ("A:0.1;O:0.3", lip.lipData);
		Assert.Same (s.audioSc, lip.audioSource);
		Assert.Equal (0.008f, RogoDigital.Lipsync.TransformAnimationCurve.minThresold);
		// Twenty frames run past the half-second clip, after which the lip component is stopped
		// and disabled.
		PlayerLoop.Run (20);
		Assert.False (lip.IsPlaying || lip.enabled);
	}

	[Fact]
	public void LipDataStillLoadingForAnEarlierSoundIsDropped ()
	{
		Engine.Start ();
		string dir = Directory.CreateDirectory (Application.persistentDataPath).FullName;
		Server.StandInServer server = new Server.StandInServer (Path.Combine (dir, "www"));
		File.WriteAllText (Path.Combine (Directory.CreateDirectory (server.folder).FullName, "a.lip"), "A:0.1");
		server.Start ();
		GameObject model = new GameObject ("model");
		GameObject body = new GameObject ("body");
		body.transform.SetParent (model.transform);
		RogoDigital.Lipsync.LipSync lip = body.AddComponent<RogoDigital.Lipsync.LipSync> ();
		object[] targets = { model.AddComponent<ModelInfoEditor> () };
		DortaviaSound s = Sound ();
		s.load (new ResTempData { url = Wav (dir, "a.wav", 2f), url2 = server.url + "a.lip", targets = targets });
		// The second load, without url2, starts before the first sound's lip data has downloaded.
		s.load (new ResTempData { url = Wav (dir, "b.wav", 2f), targets = targets });
		// Waits up to 100 frames in case lip_s gets set.
		for (int i = 0; i < 100 && s.resData.lip_s == null; i++) {
			PlayerLoop.Frame ();
			System.Threading.Thread.Sleep (5);
		}
		server.Stop ();
		// The late lip data is dropped and the lip component does not start.
		Assert.Null (s.resData.lip_s);
		Assert.False (lip.IsPlaying);
	}

	[Fact]
	public void MotionPlaysTheSignedFramesOfAnAtlasThenEnds ()
	{
		Engine.Start ();
		string file = Path.Combine (Directory.CreateDirectory (Application.persistentDataPath).FullName, "face.prefab");
		// The file only has to exist; the frames come from the atlas registered below.
		File.WriteAllText (file, "{}");
		UIAtlas atlas = new GameObject ("face").AddComponent<UIAtlas> ();
		// animSign "run" selects run_01, run_02 and xrun_03 but not idle_01, so sprite names are
		// matched by containing the sign rather than by prefix.
		atlas.sprites = System.Array.ConvertAll (new[] { "run_01", "idle_01", "run_02", "xrun_03" }, n => { Sprite sp = Sprite.Create (new Texture2D (4, 4), new Rect (0, 0, 4, 4), Vector2.zero); sp.name = n; return sp; });
		DortaviaThemeManager.addAtlas (new ResTempData { url = "face", atlas = "face" }, atlas);
		GameObject go = new GameObject ("motion", typeof(RectTransform), typeof(UnityEngine.UI.Image), typeof(UISpriteAnimation));
		DortaviaMotion m = go.AddComponent<DortaviaMotion> ();
		int ends = 0;
		m.addEventListener (DortaviaEventEnum.m_playEndEvent, e => ends++);
		m.animSign = "run";
		m.loadFromChat (new ResTempData { url = file, atlas = "face" });
		// At 15 fps each sprite holds for about two loop frames: 3 frames reach run_02, 2 more
		// reach xrun_03, and 2 more end the single run.
		m.setFps (15);
		m.setOnce ();
		m.play ();
		UnityEngine.UI.Image img = go.GetComponent<UnityEngine.UI.Image> ();
		Assert.Equal (3, m.getTotalFrames ());
		Assert.Equal ("run_01", img.sprite.name);
		PlayerLoop.Run (3);
		Assert.Equal ("run_02", img.sprite.name);
		PlayerLoop.Run (2);
		Assert.Equal ("xrun_03", img.sprite.name);
		Assert.Equal (0, ends);
		PlayerLoop.Run (2);
		Assert.Equal (1, ends);
		// Ending a single run deactivates the object.
		Assert.False (go.activeSelf);
		// In loop mode no end event fires over 20 frames.
		m.setLoop ();
		m.play ();
		PlayerLoop.Run (20);
		Assert.Equal (1, ends);
	}

	[Fact]
	public void ModelDragRotatesAndShortPressClicks ()
	{
		Engine.Start ();
		List<DortaviaEvent> clicks = Engine.Listen (DortaviaEventEnum.ModelClientEvent);
		// Clicks are raycast through this camera.
		DortaviaCore.popSceneCam = new GameObject ("cam", typeof(Camera)).GetComponent<Camera> ();
		GameObject model = new GameObject ("model");
		GameObject body = new GameObject ("body", typeof(BoxCollider));
		body.transform.SetParent (model.transform);
		body.transform.localPosition = new Vector3 (0, 0, 10);
		// A wide collider 10 units in front of the model lies under the screen centre, where the
		// presses land.
		body.GetComponent<BoxCollider> ().size = new Vector3 (100, 100, 1);
		DortaviaModelRotation rot = new GameObject ("rot", typeof(RectTransform)).AddComponent<DortaviaModelRotation> ();
		rot.dispatchClickModel = true;
		rot.setRotObj (model);
		PlayerLoop.Frame ();
		Vector2 p = new Vector2 (Screen.width / 2, Screen.height / 2);
		UnityEngine.EventSystems.EventSystem.PointerDown (rot.gameObject, p);
		PlayerLoop.Frame ();
		// A 12-pixel drag to the right turns the model by -12 degrees, to 348, and the press still
		// raises a click carrying the hit object's name.
		UnityEngine.EventSystems.EventSystem.PointerMove (rot.gameObject, p + new Vector2 (12, 0));
		UnityEngine.EventSystems.EventSystem.PointerUp (rot.gameObject, p + new Vector2 (12, 0));
		PlayerLoop.Frame ();
		Assert.Equal (348f, model.transform.localEulerAngles.y, 3);
		Assert.Single (clicks);
		Assert.Equal ("body", clicks [0].data);
		// A second press with a 5-pixel move raises two more clicks, and the last one has no data.
		UnityEngine.EventSystems.EventSystem.PointerDown (rot.gameObject, p);
		PlayerLoop.Run (2);
		UnityEngine.EventSystems.EventSystem.PointerUp (rot.gameObject, p + new Vector2 (5, 0));
		PlayerLoop.Run (2);
		Assert.Equal (3, clicks.Count);
		Assert.Null (clicks [2].data);
	}

	[Fact]
	public void BloomRunsDownsampleBlurAndCombinePasses ()
	{
		Engine.Fresh ();
		DortaviaPostProcessComp pp = new GameObject ("cam", typeof(Camera)).AddComponent<DortaviaPostProcessComp> ();
		// blurIterations sets how many blur pass pairs run.
		pp.blurIterations = 2;
		PlayerLoop.Frame ();
		// Passes recorded during setup are cleared, so only the two OnRenderImage calls below
		// count.
		Graphics.blitPasses.Clear ();
		PlayerLoop.Invoke (pp, "OnRenderImage", new object[] { RenderTexture.GetTemporary (1920, 1080), RenderTexture.GetTemporary (1920, 1080) });
		pp.bEnableBloom = false;
		PlayerLoop.Invoke (pp, "OnRenderImage", new object[] { RenderTexture.GetTemporary (1920, 1080), RenderTexture.GetTemporary (1920, 1080) });
		// With bloom on, the recorded passes are 1, then 2 and 3 once per blur iteration, then 0.
		// With bloom off there is a single blit with pass -1.
		Assert.Equal (new[] { 1, 2, 3, 2, 3, 0, -1 }, Graphics.blitPasses);
	}
}
