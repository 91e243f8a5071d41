/*
 * Adds a Transform extension method that only logs a fixed message.
 */
using UnityEngine;

public static class test1  {

	public static void test222(this Transform t){
		Debug.Log ("2222");
	}
}
