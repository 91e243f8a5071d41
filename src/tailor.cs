/*
 * Shows an image in a RawImage for the player to place, then cuts out a 600-unit square centred on
 * the parent's origin. It scales the cut to a square icon of 512, 256 or 128 pixels, chosen by
 * GameMain's scaleTextureType, and writes it to icon_head.jpg. The icon is then either uploaded or
 * reported through the tailor-end event. Init loads the image through setResRender and hooks btn1
 * to the cut handler. That handler uses the whole image when it is shorter than 640 units and
 * otherwise works out the crop origin for ScaleTextureCutOut. Instance points at the enabled
 * component, and OnDisable destroys the textures it holds.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using UnityEngine.UI;
using System;
public class tailor:MonoBehaviour
{
	/// <summary>
	/// Set from res.texture once loading finishes; it is the pixel source for the cut and is
	/// destroyed on disable.
	/// </summary>
	public Texture2D originalTexture;
	public RawImage res;
    public DortaviaButton btn1;

    public DortaviaButton btn2;
	/// <summary>
	/// Crop size in parent units; the click handler resets it to 600 and divides it by the image
	/// scale to get texture pixels.
	/// </summary>
	private float originalWidth=600;
	private float originalHeight=600;

    public GameObject objLoading;
    void OnEnable()
	{
        // OnDisable clears Instance, so each enable sets it again.
        tailor.Instance = this;
	}

    private float pos_x;
    private float pos_y;
    /// <summary>
    /// Cleared by the first click so that later clicks are ignored; Init sets it back to true.
    /// </summary>
    private bool isUp = true;

    static public tailor Instance;
    /// <summary>
    /// When false, the icon is only written and queued, and the tailor-end event is raised instead
    /// of an upload.
    /// </summary>
    static public bool uploadEnabled = true;
    //初始化
	public void Init(string path=null)
	{
        objLoading.SetActive(false);
		// StartCoroutine runs setResRender up to its first yield at once, and all of its work
		// comes before that yield, so the image is sized when this returns.
		StartCoroutine (setResRender (path));
        btn1.addEventListener(DortaviaEventEnum.onClickEvent, btn_onClick_ScaleTextureCutOut);

        isUp = true;
	}
	void OnDisable()
    {
        try
        {
            StopAllCoroutines(); 
        }
        catch (Exception){ }
        tailor.Instance = null;
        if (res != null)
        {
            Destroy(res.texture);
            res.texture = null;
        }
        if (originalTexture != null)
        {
            Destroy(originalTexture);
        }
        originalTexture = null;
    }
    /// <summary>
    /// Unity also calls OnDisable before OnDestroy, so this runs twice. The nulled fields make the
    /// second run do nothing. The serialized res is let go only here, as a re-enabled tailor needs it.
    /// </summary>
    void OnDestroy()
    {
        OnDisable();
        res = null;
    }
    #region 设置底图
    IEnumerator setResRender(string path=null)
	{
        
        if (path == null)
        {
            // With no path, the image comes from GameMain's _OriginalTexture instead of a file.
            res.texture = GameMain.Instance()._OriginalTexture;
        }
        else
        {
            // LoadImage resizes the texture to the decoded image, so these dimensions do not last.
            Texture2D tex = new Texture2D(1136, 640);
            byte[] bytes;
            // On iPhone, unless SDK.iosSelectImg_flag is set, path carries the image as Base64
            // text instead of a file path.
            if (ToolUtils.isIphone() && !SDK.iosSelectImg_flag)
            {
                bytes = Convert.FromBase64String(path);
            }
            else
            {
                bytes = ReadPNG(path);
            }

            tex.LoadImage(bytes);
            bytes = null;
            path = null;
            res.texture = tex;
            // Alpha is forced to 1 so the loaded image shows fully opaque.
            Color textureColor = res.color;
            textureColor.a = 1;
            res.color = textureColor;
        }
        //根据图片确定打下
		res.SetNativeSize();
		//根据限制大小，确定图片缩放比例
        setResSize();
        // Read back after sizing so the cut uses the same texture that res shows.
        originalTexture = (Texture2D)res.texture;
		yield return 0;
	}
	byte[] getBytes (string path)
	{
		FileStream files=new FileStream (path, FileMode.Open, FileAccess.Read);
		byte[] b =new byte[files.Length];
		files.Read (b, 0, (int)files.Length);
		files.Close ();
		files = null;
		return b;
	}
    /// <summary>
    /// 读取PNG
    /// </summary>
    /// <returns>The PNG.</returns>
    /// <param name="path">File path.</param>
    byte[] ReadPNG(string path)
    {
        // Reads the file's raw bytes; LoadImage decodes them as PNG or JPG.
        FileStream fs = new FileStream(path , FileMode.Open, FileAccess.Read);
        byte[] bytes = new byte[fs.Length];
        fs.Read(bytes, 0, (int)fs.Length);
        fs.Close();
        fs = null;
        return bytes;
    }

    #endregion
    #region 设置图片尺寸与缩放比例
    void setResSize()
    {
        float lenX = 640;
        // The scale makes the image 640 units wide; e.g. a native width of 1280 gives 0.5.
        float scale = lenX / res.rectTransform.sizeDelta.x;
        res.rectTransform.localScale = new Vector3(scale, scale, 0);
        res.rectTransform.anchoredPosition = Vector3.zero;
        override_ScrollRect _myScrollRect = this.gameObject.GetComponent<override_ScrollRect>();
        if (_myScrollRect != null)
        {
            // The pinch maximum becomes three times this fit scale.
            _myScrollRect.setScaleParameter(scale);
        }
    }
    #endregion
    #region 缩放功能
    public void btn_onClick_ScaleTextureCutOut(DortaviaEvent evt)
    {
        if (!isUp)
            return;
        isUp = false;
        // Images under 640 units tall after scaling skip the crop and are used whole.
        if (upLoadOriginalIcon())
        {
            StartCoroutine(CountDown());
            return;
        }
        
        //在缩放比例为1的情况下，原始纹理坐标得点和追加缩放后纹理坐标得点差
        this.originalWidth = 600;
        this.originalHeight = 600;
        // offsetX/Y is the image's bottom-left corner in parent units: anchoredPosition minus the
        // pivot's share of the scaled size.
        float offsetX = res.rectTransform.anchoredPosition.x - res.rectTransform.sizeDelta.x * res.rectTransform.pivot.x * res.rectTransform.localScale.x;//左下角坐标
        float offsetY = res.rectTransform.anchoredPosition.y - res.rectTransform.sizeDelta.y * res.rectTransform.pivot.y * res.rectTransform.localScale.y;
          
        // Dividing by the scale turns the 600-unit frame into texture pixels; e.g. at scale 0.5
        // the crop is 1200 pixels.
        this.originalWidth /= res.rectTransform.localScale.x;
        this.originalHeight /= res.rectTransform.localScale.y;
          

        // pos_x/y is the crop origin in texture pixels, centring the frame on the parent's origin;
        // e.g. offsetX -640 at scale 0.5 gives 1280 - 600 = 680.
        pos_x = -offsetX / res.rectTransform.localScale.x - originalWidth / 2;
        pos_y = -offsetY / res.rectTransform.localScale.y - originalHeight / 2;
        ScaleTextureCutOut();
        StartCoroutine(CountDown());
    }

    IEnumerator CountDown()
    {
        // The label counts from 1% to 99% over about two seconds and is not tied to the upload.
        for (int i=1; i < 100; i++)
        {
            btn1.label = i+ "%";
            yield return new WaitForSeconds(0.02f);
        }
    }
    private bool upLoadOriginalIcon()
    {
        float height = res.rectTransform.sizeDelta.y * res.rectTransform.localScale.y;
        if (height < 640)
        {
            // Type 2 gives 512 pixels, type 3 gives 256, and any other value gives 128.
            int scaleSize = GameMain.Instance().scaleTextureType;
            Texture2D iconTex = null;
            if (scaleSize == 2)
                iconTex = ScaleTex((Texture2D)res.texture, 512, 512, FilterMode.Bilinear);
            else
                if (scaleSize == 3)
                iconTex = ScaleTex((Texture2D)res.texture, 256, 256, FilterMode.Bilinear);
            else
                iconTex = ScaleTex((Texture2D)res.texture, 128, 128, FilterMode.Bilinear);
            byte[] _bytes = iconTex.EncodeToJPG();
            // Each cut overwrites the same file in persistentDataPath.
            string path = Application.persistentDataPath + "/icon_head.jpg";
            File.WriteAllBytes(path, _bytes);
            // The bytes are also queued in uploadingPhoto, whose count afterTailor reports.
            uploadingPhoto.addPhotoBytes(_bytes);
            if (uploadEnabled)
                GameMain.Instance().uploadIcon(path);
            else
                afterTailor();
            if (iconTex != null)
            {
                Destroy(iconTex);
            }
            iconTex = null;
            _bytes = null;
            return true;
        }
        return false;
    }
    /// <summary>
    /// 功能：图片截取并等比缩放
    /// 大概的思路是把原图先放大为中间结果图，然后截取中间图中间部分
    /// </summary>
    public void ScaleTextureCutOut()
    {
        Color[] colorArray;
        Texture2D scaleTexture = new Texture2D((int)originalWidth, (int)originalHeight);
        

        try
        {
            // GetPixels throws when the rectangle reaches outside the texture. The fallback then
            // copies the whole image, resizing scaleTexture to match so that SetPixels gets an
            // array of the right size.
            colorArray = originalTexture.GetPixels((int)pos_x, (int)pos_y, (int)originalWidth, (int)originalHeight);
            scaleTexture.SetPixels(colorArray);
        }
        catch (Exception)
        {
            colorArray = originalTexture.GetPixels();
            scaleTexture.Resize(originalTexture.width, originalTexture.height);
            scaleTexture.SetPixels(colorArray);
        }
        scaleTexture.anisoLevel = 10;
        int scaleSize = GameMain.Instance().scaleTextureType;
        Texture2D iconTex = null;
        if (scaleSize == 2)
            iconTex = ScaleTex(scaleTexture, 512, 512, FilterMode.Bilinear);
        else if (scaleSize == 3)
            iconTex = ScaleTex(scaleTexture, 256, 256, FilterMode.Bilinear);
        else
            iconTex = ScaleTex(scaleTexture, 128, 128, FilterMode.Bilinear);
        byte[] _bytes = iconTex.EncodeToJPG();
        string path = Application.persistentDataPath+ "/icon_head.jpg";
        File.WriteAllBytes(path, _bytes);
        uploadingPhoto.addPhotoBytes(_bytes);
        if (uploadEnabled)
            GameMain.Instance().uploadIcon(path);
        else
            afterTailor();
        // The intermediate and icon textures exist only for this call, so both are destroyed once
        // the JPG bytes are written.
        if (scaleTexture != null)
        {
            Destroy(scaleTexture);
        }
        scaleTexture = null;
        if (iconTex != null)
        {
            Destroy(iconTex);
        }
        iconTex = null;
        _bytes = null;
        colorArray = null;
    }

    private static void afterTailor()
    {
        // The event data is the number of photos queued in uploadingPhoto.
        DortaviaEvent _evt = new DortaviaEvent(DortaviaEventEnum.OnTrailorEndEvent, null, null);
        _evt.data = uploadingPhoto.getCount();
        DortaviaCore.game.sendAppEvent(_evt);
    }

    public static Texture2D ScaleTex(Texture2D src, int width, int height, FilterMode fmode = FilterMode.Bilinear)
    {
        // Apply(true) uploads src's pixels and mipmaps to the GPU before drawing, since SetPixels
        // changes only the CPU copy.
        src.filterMode = fmode;
        src.Apply(true);
        RenderTexture rtt = RenderTexture.GetTemporary(width, height, 32);
        Graphics.SetRenderTarget(rtt);
        // The 0..1 pixel matrix maps the unit rectangle onto the whole render target, so
        // DrawTexture fills it at the requested size.
        GL.LoadPixelMatrix(0f, 1f, 1f, 0f);
        GL.Clear(true, true, new Color(0f, 0f, 0f, 0f));
        Graphics.DrawTexture(new Rect(0f, 0f, 1f, 1f), src);
        Texture2D scaledTex = new Texture2D(width, height, TextureFormat.ARGB32, false);
        scaledTex.Resize(width, height);
        // ReadPixels copies from the active render target, so the target is reset only after this
        // read.
        scaledTex.ReadPixels(new Rect(0f, 0f, width, height), 0, 0, true);
        Graphics.SetRenderTarget(null);
        // The temporary target goes back to Unity's pool; the returned texture belongs to the
        // caller, which destroys it after encoding.
        RenderTexture.ReleaseTemporary(rtt);
        return scaledTex;
    }
    #endregion
}
