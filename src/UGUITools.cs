using UnityEngine;

public class UGUITools
{
	public static string GetHierarchy (GameObject obj)
	{
		if (obj == null) {
			return "";
		}
		string path = obj.name;
		for (Transform t = obj.transform.parent; t != null; t = t.parent) {
			path = t.name + "/" + path;
		}
		return path;
	}
}
