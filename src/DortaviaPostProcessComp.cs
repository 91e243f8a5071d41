/*
 * Applies an optional bloom to the camera image. The source is downsampled through shader pass 1,
 * blurred by passes 2 and 3 once per iteration, and then pass 0 combines the source with the
 * blurred result bound as _Bloom. With bloom off, the image is copied unchanged.
 */
using UnityEngine;

public class DortaviaPostProcessComp : MonoBehaviour
{
	public bool _bEnableBloom = true;
	[Range (1.0f, 4.0f)]
	public int blurIterations = 1;
	[Range (2.0f, 4.0f)]
	public int downsampleSize = 2;

	/// <summary>
	/// Static, so every instance shares the material built by the first Start.
	/// </summary>
	static Material s_ppMaterial;

	public bool bEnableBloom {
		get {
			return _bEnableBloom;
		}
		set {
			_bEnableBloom = value;
		}
	}

	void Start ()
	{		
		if (s_ppMaterial == null) {
			Shader shader = ShaderManager.Find ("dortavia/DortaviaPostProcessShader");
			s_ppMaterial = new Material (shader);
		}
	}

	void Update ()
	{
	}
	void OnEnable ()
	{
	}
	void OnDisable ()
	{
	}
	void OnRenderImage (RenderTexture source, RenderTexture destination)
	{
		if (bEnableBloom) {
			// Integer division: a 1920x1080 source with downsampleSize 2 gives a 960x540 buffer.
			int rtW = source.width / downsampleSize;
			int rtH = source.height / downsampleSize;
			RenderTexture buffer = RenderTexture.GetTemporary (rtW, rtH, 0, source.format);
			buffer.filterMode = FilterMode.Bilinear;
			Graphics.Blit (source, buffer, s_ppMaterial, 1);
			for (int i = 0; i < blurIterations; i++) {
				RenderTexture tempBuffer = RenderTexture.GetTemporary (rtW, rtH, 0, source.format);
				tempBuffer.filterMode = FilterMode.Bilinear;
				buffer.filterMode = FilterMode.Bilinear;
				Graphics.Blit (buffer, tempBuffer, s_ppMaterial, 2);
				// Each temporary is released as soon as the next pass has read it, so only the
				// final buffer is left to release after compositing.
				RenderTexture.ReleaseTemporary (buffer);
				buffer = tempBuffer;

				tempBuffer = RenderTexture.GetTemporary (rtW, rtH, 0, source.format);
				tempBuffer.filterMode = FilterMode.Bilinear;
				buffer.filterMode = FilterMode.Bilinear;
				Graphics.Blit (buffer, tempBuffer, s_ppMaterial, 3);
				RenderTexture.ReleaseTemporary (buffer);
				buffer = tempBuffer;
			}

			s_ppMaterial.SetTexture ("_Bloom", buffer);
			Graphics.Blit (source, destination, s_ppMaterial, 0);

			RenderTexture.ReleaseTemporary (buffer);
		} else {
			Graphics.Blit (source, destination);
		}
	}
}
