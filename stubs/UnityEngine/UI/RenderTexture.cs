// Stand-in for the Unity engine's RenderTexture, Graphics and GL calls of the screenshot path: sizes only, nothing is drawn.
namespace UnityEngine
{
	public partial class RenderTexture : Texture
	{
		public static RenderTexture GetTemporary (int width, int height, int depthBuffer = 0)
		{
			return new RenderTexture { width = width, height = height };
		}

		public static void ReleaseTemporary (RenderTexture temp)
		{
		}

		public void DiscardContents ()
		{
		}
	}

	public static partial class Graphics
	{
		public static void SetRenderTarget (RenderTexture rt)
		{
		}

		public static void DrawTexture (Rect screenRect, Texture texture)
		{
		}
	}

	public static partial class GL
	{
		public static void LoadPixelMatrix (float left, float right, float bottom, float top)
		{
		}

		public static void Clear (bool clearDepth, bool clearColor, Color backgroundColor)
		{
		}
	}
}
