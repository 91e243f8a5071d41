// Stand-in for the Unity engine's RenderTexture, Graphics and GL calls of the screenshot path: sizes only, nothing is drawn; released temporaries are pooled by size.
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class RenderTexture : Texture
	{
		static List<RenderTexture> pool = new List<RenderTexture> ();

		public static RenderTexture GetTemporary (int width, int height, int depthBuffer = 0)
		{
			RenderTexture rt = pool.Find (t => t.width == width && t.height == height);
			if ((object)rt == null) {
				return new RenderTexture { width = width, height = height };
			}
			pool.Remove (rt);
			return rt;
		}

		public static void ReleaseTemporary (RenderTexture temp)
		{
			pool.Add (temp);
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
