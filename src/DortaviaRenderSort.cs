/*
 * Applies the chosen sorting layer and order to this object's Renderer on Awake and whenever
 * inspector values change; without a Renderer it does nothing.
 */
using UnityEngine;

public class DortaviaRenderSort : MonoBehaviour
{
	public string layerName;
	public int order;
	private Renderer rend;
	public DortaviaRenderSort ()
	{
	}

	void resetSort ()
	{
		rend = GetComponent<Renderer> ();
		if (rend == null) {
			return;
		}
		rend.sortingLayerName = layerName;
		rend.sortingOrder = order;
	}

	void Awake ()
	{
		resetSort ();
	}

	public void OnValidate ()
	{
		resetSort ();
	}
}
