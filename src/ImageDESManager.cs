/*
 * Loads an encrypted image file with WWW and decrypts it with DES. It then reads a width and
 * height header and hands the remaining bytes to a Texture2D passed to a callback. Loading and
 * texture creation run as coroutines on this singleton component. Download, decryption and
 * short-data failures call the callback with null.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System;

public class ImageDESManager : Singleton<ImageDESManager> {

	private const int INT_SIZE = 4;
	public const string DES_KEY = "DES_KEYS";
	public const string DES_IV = "DESIVKEY";

	public void loadImg(string fileName,Action<Texture2D> backHandler){
		StartCoroutine(waiteHandler(fileName,backHandler));
	}

	/// <summary>
	/// Waits until the end of the frame before starting the request. A WWW error passes null to the
	/// callback.
	/// </summary>
	IEnumerator  waiteHandler(string path,Action<Texture2D> backHandler){
		yield return new WaitForEndOfFrame ();
		WWW www = new WWW (path);
		yield return www;
		if (www.isDone && string.IsNullOrEmpty (www.error)) {
			Singleton<ImageDESManager>.Instance.DecryptStringFromBytes (www.bytes, backHandler);
		} else if (backHandler != null) {
			backHandler (null);
		}
		www.Dispose ();
	}

	#region DES通用解密

	public void DecryptStringFromBytes(byte[] allbytes, Action<Texture2D> backHandler){
		byte[] value;
		try{
			//解密图片
			DESCryptoServiceProvider des = new DESCryptoServiceProvider();  
			MemoryStream ms=new MemoryStream();
			// DES takes an 8-byte key and IV, which these 8-character ASCII constants give under
			// UTF-8. They must match the values used to encrypt the files.
			byte[] key = Encoding.UTF8.GetBytes(DES_KEY);   //加解密的密钥
			byte[] iv = Encoding.UTF8.GetBytes(DES_IV);   //加解密的IV
			 //后边的key值和源文件加密时候的key值需要一样
			CryptoStream s=new CryptoStream(ms,des.CreateDecryptor(key, iv),CryptoStreamMode.Write);
			s.Write(allbytes,0,allbytes.Length);
			s.FlushFinalBlock();
			value = ms.ToArray();
		}catch{
			if(backHandler != null){
				backHandler(null);
			}
			return;
		}
		// After decryption the layout is an Int32 width, an Int32 height, then the image bytes, so
		// a 1032-byte result leaves 1024 image bytes. A result of 8 bytes or fewer is rejected.
		int result =  value.Length-8;
		if (result <= 0) {
			if(backHandler != null){
				backHandler(null);
			}
			return;
		}
		byte[] newTex2dBytes = new byte[result];
		BinaryReader reader = new BinaryReader ( new MemoryStream(value) );
		int w = reader.ReadInt32();
		int h = reader.ReadInt32();
		newTex2dBytes = reader.ReadBytes(result);
		StartCoroutine(FormatTexture2D(newTex2dBytes,w,h,backHandler));
	}

	IEnumerator FormatTexture2D(byte[] bytes,int w,int h,Action<Texture2D> backHandler) {
		Texture2D texture2D = new Texture2D (w, h);
		// LoadImage replaces the texture's size with that of the decoded image, so w and h only
		// set its initial size.
		texture2D.LoadImage (bytes);
		yield return new WaitForEndOfFrame ();
		if(backHandler != null){
			backHandler(texture2D);
		}
	}

	#endregion
	/// <summary>
	/// On iOS, res is joined directly under persistentDataPath; elsewhere it goes under a res
	/// folder. For "a.png" that gives ".../a.png" on iOS and ".../res/a.png" elsewhere.
	/// </summary>
	public static string getLocalResPath(string res="")
	{
		string path =string.Empty;
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return Application.persistentDataPath+ "/" + res;
		}
		else {
			path = Application.persistentDataPath + "/res/" + res;
		}

		return path;
	}


}
