/*
 * Captures the screen area inside the UI root's side or top margins into a texture, rescales it to
 * the design resolution, and can crop it and save it as JPG. genScreenTex starts _getScreenTex as
 * a Task. That coroutine waits for the end of the frame, frees the previous textures, reads and
 * rescales the pixels, crops to shotRect if its width is set, and then sends
 * getScreenShotBackEvent. getSpecialScreenTex returns the crop if there is one, otherwise the full
 * texture, and saveScreenTexFile encodes that result. A single lazily created instance holds the
 * textures between calls.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;

public class ScreenShotTools {
	private static ScreenShotTools s_ScreenShotTools;
	public static ScreenShotTools Instance(){
		if (s_ScreenShotTools == null) {
			s_ScreenShotTools = new ScreenShotTools ();
		}
		return s_ScreenShotTools;
	}

	protected Texture2D m_curTex;
	protected Texture2D m_cropTex;
	public Texture2D getSpecialScreenTex(){
		if (m_cropTex != null) {
			return m_cropTex;
		}
		return m_curTex;
	}

	/// <summary>
	/// Crop rectangle in design-resolution pixels, measured from the texture's bottom-left as
	/// GetPixels expects; a width of 0 or less turns cropping off.
	/// </summary>
	public Rect shotRect = new Rect ();

	IEnumerator _getScreenTex()  
	{  
		// ReadPixels reads the finished frame, so it has to run after rendering.
		yield return new WaitForEndOfFrame ();
		destoryScreenTex();
		int curScreenW = Screen.width;
		int curScreenH = Screen.height;
		int x = (int)DortaviaUIRoot.Instance().screenLeftWidth;
		int y = (int)DortaviaUIRoot.Instance().screenTopHeight;
		// The capture size is the root rect minus the margin on both sides.
		int w = (int)DortaviaUIRoot.Instance ().m_rootRT.rect.width - x - x;
		int h = (int)DortaviaUIRoot.Instance ().m_rootRT.rect.height - y - y;
		Rect readRect ;
		// Margins in UI units are turned into screen pixels by the height ratio. With no top
		// margin, a root height of 720 on a 1080-pixel screen gives per 0.667, so x 90 becomes 135
		// pixels and width 1100 becomes 1650, read over the full screen height.
		if (DortaviaUIRoot.Instance ().bCanvasScalerWidth) {
			float per = (float)h/(float)curScreenH;
			h = curScreenH;
			w = (int)(w/per);
			x = (int)(x/per);
			readRect = new Rect(x,0,w,h);
		}else{
			// Otherwise the width ratio is used in the same way, reading the full screen width and
			// starting y pixels up.
			float per = (float)w/(float)curScreenW;
			w = curScreenW;
			h = (int)(h/per); 
			y = (int)(y/per);
			readRect = new Rect(0,y,w,h);
		}
		m_curTex = new Texture2D(w, h, TextureFormat.RGB24, false);  
		m_curTex.filterMode = FilterMode.Bilinear;
		m_curTex.ReadPixels(readRect,0,0,false);  
		m_curTex.Apply();


		/////屏幕缩放 stage不变
		int width = DortaviaUIRoot.c_DesignScreenWidth;
		int height = DortaviaUIRoot.c_DesignScreenHeight;
		// The capture is stretched over a design-size temporary target; the unit pixel matrix
		// makes Rect(0,0,1,1) cover the whole target.
		RenderTexture rtt = RenderTexture.GetTemporary (width, height, 0);
		Graphics.SetRenderTarget (rtt);
		GL.LoadPixelMatrix (0, 1, 1, 0);
		GL.Clear (true, true, new Color(0f,0f,0f,0f));
		Graphics.DrawTexture (new Rect (0, 0, 1, 1), m_curTex);
		// The texture is resized to the design size before reading back from the active temporary
		// target, so the output size does not depend on the screen size.
		m_curTex.Resize (width, height);
		m_curTex.ReadPixels (new Rect (0, 0, width, height), 0, 0, false);
		m_curTex.Apply ();
		// The screen target is restored only after the read, and then the temporary texture is
		// released.
		Graphics.SetRenderTarget (null);
		rtt.DiscardContents (); 
		RenderTexture.ReleaseTemporary (rtt); 
		DortaviaDebug.Log ("_getScreenTex");
		rtt = null;
		m_Task.Stop (); 
		///屏幕缩放 stage不变    

		if (shotRect.width > 0) {
			int ww = ConvertUtils.floatToint (shotRect.width);
			int hh = ConvertUtils.floatToint (shotRect.height);
			m_cropTex = new Texture2D(ww, hh, TextureFormat.RGB24, false);  
			m_cropTex.filterMode = FilterMode.Bilinear;
			Color[] cs = m_curTex.GetPixels(ConvertUtils.floatToint(shotRect.x), ConvertUtils.floatToint(shotRect.y), ww, hh);   
			m_cropTex.SetPixels(0,0,ww,hh,cs);
			m_cropTex.Apply();
		}
		// Sent once the crop exists, so a listener gets the texture getSpecialScreenTex promises.
		DortaviaCore.game.sendAppEvent (DortaviaEventEnum.getScreenShotBackEvent);

		// In the editor, the crop is also written as PNG to a fixed local path.
		if (ToolUtils.isEditor() && m_cropTex != null) {
			byte[] pngbytes = m_cropTex.EncodeToPNG();
			DortaviaIO.writePngBytes(pngbytes,"C:\\1.png");
		}
	}  


	Task m_Task;
	/// <summary>
	/// Destroys both textures and nulls the fields, so getSpecialScreenTex returns null until a new
	/// capture finishes.
	/// </summary>
	public void destoryScreenTex(){
		DortaviaDebug.Log ("destoryScreenTex");
		if (m_curTex) {
			UnityEngine.Object.Destroy(m_curTex);
			m_curTex = null;
		}
		if (m_cropTex) {
			UnityEngine.Object.Destroy(m_cropTex);
			m_cropTex = null;
		}
	}

	/// <summary>
	/// Returns at once; the texture is ready only when getScreenShotBackEvent arrives.
	/// </summary>
	public void genScreenTex(){
		DortaviaDebug.Log ("genScreenTex");
		m_Task = new Task (_getScreenTex (),true);
	}
	public void saveScreenTexFile(string filepath, int quality,bool toPhoto = false){
		
		if (getSpecialScreenTex () == null) {
			DortaviaDebug.LogWarning ("saveScreenTexFile error1");
			return;
		}
		if (string.IsNullOrEmpty (filepath)) {
			DortaviaDebug.LogWarning ("saveScreenTexFile error2");
			return;
		}

		// Encoding and write errors are logged and swallowed, and the final log line runs even
		// after a failure.
		try{
			byte[] bytes;
			bytes = getSpecialScreenTex().EncodeToJPG(quality);
			File.WriteAllBytes(    filepath, bytes);
			bytes = null;
		}catch(Exception){
			DortaviaDebug.loadLog("get screen png error");
		}
		DortaviaDebug.Log (string.Format("截屏了一张图片: {0}", filepath));
	}
}
