/*
 * After time seconds, calls Play on the assigned Animator and activates effectObj. Either
 * reference may be left null.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class testPlay : MonoBehaviour {

	public float time;
	public Animator animator;
	public GameObject effectObj;

	// Use this for initialization
	void Start () {

		// A time of zero or less starts nothing, so neither step runs.
		if(time > 0)
			StartCoroutine(WaitAndPrint(time));

	}


	IEnumerator WaitAndPrint(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		if (animator != null) {
			animator.Play (0);
		}
		if (effectObj != null) {
			effectObj.SetActive (true);
		}
	}



}
