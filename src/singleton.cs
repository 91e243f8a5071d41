/*
 * Gives a MonoBehaviour type T one shared instance, found in the scene on first access and cached
 * separately for each T.
 */
using UnityEngine;

public class Singleton<T>:MonoBehaviour where T : MonoBehaviour {
	protected virtual void Awake()
	{
		CheckInstance();
	}
	
	protected bool CheckInstance()
	{
		if(this == Instance)
		{
			return true;
		}
		// Removes only this component and leaves its GameObject in place.
		Destroy(this); 
		return false;
	}
	
	private static T instance=null;
	
	public static T Instance
	{
		get
		{
			if(instance==null)
			{
				instance= GameObject.FindObjectOfType(typeof(T)) as T;
				// With no such object in the scene, the getter logs an error, returns null and
				// searches again on the next access.
				if(instance == null)
					Debug.LogError(typeof(T)+" was no attached GameObject");
			}
			return instance;
		}
	}
}
