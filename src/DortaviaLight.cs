/*
 * Publishes the Light on this object through `DortaviaCore.light` and switches it off when the
 * component wakes.
 */
using UnityEngine;
using AssemblyCSharp;
public class DortaviaLight:DortaviaMonoBehaviour{
	public DortaviaLight()
	{
		
	}
	public void Awake()
	{
		DortaviaCore.light=GetComponent<Light>();
		// Starts disabled, so the light only shines after other code enables it through
		// `DortaviaCore.light`.
		DortaviaCore.light.enabled=false;
	}
}
