/*
 * Collects a scene's materials and drives shader floats on them. refreshRenderLevel gathers the
 * shared materials of all mesh renderers under SceneAssets, split by render queue into opaque and
 * blended lists, and collects skinned mesh materials as roles. It also reads _FunID for every
 * opaque and blended material. The constructor snapshots the first opaque list and its _FunID
 * values, so resetNormalMap can write them back after setFuncTexLightMap overwrites them.
 */
using System.Collections.Generic;
using UnityEngine;

public class DortaviaSceneRenderManager
{
	public SceneAssets m_SceneAssets;
	public PrefabLightmapData m_PrefabLightmapData;
	public MeshRenderer[] m_meshRenders;
	public SkinnedMeshRenderer[] m_skinnedMeshRenders;
	public Material[] m_materialFirsts;
	public Material[] m_materials;
	public Material[] m_materialAlphaBlends;
	public Material[] m_materialRoles;
	public float[] m_funIDFirsts;
	public float[] m_funIDs;
	public float[] m_funIDAlphaBlends;

	public DortaviaSceneRenderManager (SceneAssets sceneAssets, PrefabLightmapData prefabLightmapData)
	{
		m_SceneAssets = sceneAssets;
		m_PrefabLightmapData = prefabLightmapData;
		refreshRenderLevel ();
		m_materialFirsts = m_materials;
		// m_funIDs is cloned because setFuncTexLightMap writes into it in place. The material
		// array is only ever replaced, never edited, so it is kept without a copy.
		m_funIDFirsts = (float[])m_funIDs.Clone ();
	}

	public void refreshRenderLevel ()
	{
		m_meshRenders = m_SceneAssets.GetComponentsInChildren<MeshRenderer> (true);
		m_skinnedMeshRenders = m_SceneAssets.GetComponentsInChildren<SkinnedMeshRenderer> (true);
		List<Material> opaque = new List<Material> ();
		List<Material> alpha = new List<Material> ();
		List<Material> roles = new List<Material> ();
		foreach (MeshRenderer r in m_meshRenders) {
			foreach (Material m in r.sharedMaterials) {
				// Queue 3000 and above, Unity's transparent range, goes to the blended list. Null
				// slots are skipped, and a material shared by several renderers is listed once per
				// use.
				if (m != null) {
					(m.renderQueue >= 3000 ? alpha : opaque).Add (m);
				}
			}
		}
		foreach (SkinnedMeshRenderer r in m_skinnedMeshRenders) {
			// Skinned mesh slots are added as they are, nulls included.
			roles.AddRange (r.sharedMaterials);
		}
		m_materials = opaque.ToArray ();
		m_materialAlphaBlends = alpha.ToArray ();
		m_materialRoles = roles.ToArray ();
		m_funIDs = getFunIDs (m_materials);
		m_funIDAlphaBlends = getFunIDs (m_materialAlphaBlends);
	}

	private static float[] getFunIDs (Material[] mats)
	{
		float[] ids = new float[mats.Length];
		for (int i = 0; i < mats.Length; i++) {
			ids [i] = mats [i].GetFloat ("_FunID");
		}
		return ids;
	}

	private static void setFunIDs (Material[] mats, float[] ids)
	{
		// mats and ids must be the same length. Arrays paired by getFunIDs always are.
		for (int i = 0; i < mats.Length; i++) {
			mats [i].SetFloat ("_FunID", ids [i]);
		}
	}

	public void setFuncTexLightMap (int funID)
	{
		// Every opaque and blended material gets _FunID = funID, and the cached arrays are kept in
		// step with those values.
		for (int i = 0; i < m_funIDs.Length; i++) {
			m_funIDs [i] = funID;
		}
		for (int i = 0; i < m_funIDAlphaBlends.Length; i++) {
			m_funIDAlphaBlends [i] = funID;
		}
		setFunIDs (m_materials, m_funIDs);
		setFunIDs (m_materialAlphaBlends, m_funIDAlphaBlends);
	}

	public void resetNormalMap ()
	{
		// Only the opaque materials captured in the constructor get their values back. Blended
		// materials, and any found by a later refresh, keep their current _FunID, which the two
		// getFunIDs calls then reread.
		setFunIDs (m_materialFirsts, m_funIDFirsts);
		m_funIDs = getFunIDs (m_materials);
		m_funIDAlphaBlends = getFunIDs (m_materialAlphaBlends);
	}

	public void setFuncLerpValue (float value)
	{
		// _LerpValue goes to all three lists, role materials included, skipping null slots.
		foreach (Material[] mats in new Material[][] { m_materials, m_materialAlphaBlends, m_materialRoles }) {
			foreach (Material m in mats) {
				if (m != null) {
					m.SetFloat ("_LerpValue", value);
				}
			}
		}
	}
}
