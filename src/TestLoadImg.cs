/*
 * Test component that loads one encrypted image through ImageDESManager and shows it in a
 * RawImage. It logs Time.time before the request and again in the callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Security.Cryptography;

public class TestLoadImg : MonoBehaviour {

	public RawImage img;

	void Start () {
		
	}

	private void loadBackHandler(Texture2D texture) {
		Debug.Log(Time.time);
		// A failed load passes null, which clears the texture shown.
		img.texture = texture;
	}
	public void loadStart() {
		string path = "file://" + Application.streamingAssetsPath + "/Resources/res/img/flowericon/6001.im";
		Debug.Log(Time.time);
		Singleton<ImageDESManager>.Instance.loadImg(path,loadBackHandler);
	}
	void Update () {
		
	}
}
