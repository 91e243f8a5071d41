using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class testAltas : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
}
