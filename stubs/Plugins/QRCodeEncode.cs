// Stand-in for the QR code encoder plug-in component, handing on to QRCoder.
using System.Collections;
using System.Collections.Generic;
using QRCoder;
using UnityEngine;

public class QRCodeEncode : MonoBehaviour
{
	public delegate void QREncodeFinished (Texture2D tex);

	public event QREncodeFinished onQREncodeFinished;

	public void Encode (string text, int w, int h)
	{
		Texture2D tex = null;
		if (!string.IsNullOrEmpty (text) && w > 0 && h > 0) {
			List<BitArray> m = new QRCodeGenerator ().CreateQrCode (text, QRCodeGenerator.ECCLevel.M).ModuleMatrix;
			int n = m.Count;
			Color32[] px = new Color32[w * h];
			for (int y = 0; y < h; y++) {
				for (int x = 0; x < w; x++) {
					byte v = m [(h - 1 - y) * n / h] [x * n / w] ? (byte)0 : (byte)255;
					px [y * w + x] = new Color32 (v, v, v, 255);
				}
			}
			tex = new Texture2D (w, h);
			tex.SetPixels32 (px);
			tex.Apply ();
		}
		if (onQREncodeFinished != null) {
			onQREncodeFinished (tex);
		}
	}
}
