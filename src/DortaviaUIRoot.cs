using UnityEngine;

public class DortaviaUIRoot : MonoBehaviour
{
	public static DortaviaUIRoot root;

	public static DortaviaUIRoot Instance ()
	{
		return root;
	}

	void Awake ()
	{
		root = this;
		DortaviaCore.uiRoot = this;
	}
}
