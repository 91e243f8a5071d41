/*
 * Shows either a sprite from an atlas on a UGUI Image or a loaded texture on a RawImage, and picks
 * the path by whether myAwake found an Image component. Setting source may add the
 * DortaviaVer.res_v prefix. If the value is unchanged it dispatches onCompleteEvent at once;
 * otherwise it stops pending work and calls loadImg. The Image path looks the atlas up in
 * DortaviaThemeManager, fetches it through atlasloader when it is missing, and picks the sprite in
 * checkInAtlas. The RawImage path builds a ResTempData for loader, and checkIsLoadSame filters
 * that loader's completion, progress and error callbacks against the current resData. Downloads,
 * delayed loads and retries run as Task coroutines kept in fields, so clearSource, unLoad and
 * Dispose can stop them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.IO;
using System;
using DG.Tweening;


public class DortaviaImage : DortaviaComponent , IResRef
{


	/// <summary>
	/// Base names, with the extension removed, whose non-asset sources get the res_v prefix outside
	/// CN. addResLang fills the list and skips duplicates.
	/// </summary>
	public static List<string> resLang = new List<string> ();

	/// <summary>
	/// When true, downloadImg and downloadImg2 set isCompress on the instance, which sends imgSizeW
	/// and imgSizeH with the texture request.
	/// </summary>
	public static bool downloadNeedCompress = false;

	/// <summary>
	/// Gates the component checks in loadAssetImg and _loadImg. Both branches of the extension
	/// stripping in _loadImg do the same thing.
	/// </summary>
	public static bool strictComponentCheck = true;

	/// <summary>
	/// Set by setNativeSize. After it is set, each successful load in _loadAssetImg,
	/// onLoaderComplete and onLoadComplete applies the native size again.
	/// </summary>
	private bool bNative;



	private string _source;
	
	/// <summary>
	/// Last requested value. It is written even when source is unchanged, and downloadImg writes it
	/// before any download starts. UnloadAsset logs it.
	/// </summary>
	public string cache_source = string.Empty;

	//需要解压
	public bool isCompress;

	//20140724 扩展网络加载图片 图片已经加载了个bind
	public string loadimgFromBind ;

	/// <summary>
	/// A value of -1 means fillAmount was never set. myAwake copies a non-negative value onto the
	/// Image once it finds one.
	/// </summary>
	private float _fillAmount = -1;


	/// <summary>
	/// Empty strings are ignored, and IndexOf keeps each name in the list once.
	/// </summary>
	public static void addResLang(string s)
	{
		if (!string.IsNullOrEmpty (s)) 
		{
			if(DortaviaImage.resLang.IndexOf(s) == -1)
			{
				DortaviaImage.resLang.Add(s);
			}
		}
	}

	/** 图片来源，可以是http地址或者assets图片地址 
	  * 
	  * 
	 */
	public string source 
	{ 
		get
		{
			return _source;
		}
		set
		{
            // myAwake must run first so that isAssetImage below reflects whether an Image
            // component exists.
            myAwake();

			if (!string.IsNullOrEmpty (DortaviaVer.res_v)) {

					// Asset sources always get the prefix unless they already start with it, so
					// setting the same prefixed value twice does not double it.
					if(isAssetImage ())
					{
						if(!string.IsNullOrEmpty(value))
						{
							if(!value.StartsWith(DortaviaVer.res_v))
							{
								value = DortaviaVer.res_v + value;
							}
						}
					}
					else
					{
						// Outside CN, the extension is removed before the lookup. For example,
						// "bg.png" becomes "bg"; if "bg" is in resLang, value becomes res_v +
						// "bg.png", with its extension kept.
						if(!DortaviaVer.isCN())
						{
							string s = value;

							if (s.IndexOf (".png") != -1) {
								s = s.Replace(".png" , string.Empty);
							}
							if (s.IndexOf (".jpg") != -1) {
								s = s.Replace(".jpg" , string.Empty);
							}

							if(resLang.IndexOf(s) != -1)
							{
								if(!string.IsNullOrEmpty(s))
								{
									if(!s.StartsWith(DortaviaVer.res_v))
									{
										value = DortaviaVer.res_v + value;
									}                                   
								}								
							}
						}
					}

			}

			cache_source = value;

			// The comparison uses the value after prefixing. An unchanged source reloads nothing
			// but still raises onCompleteEvent, so listeners hear completion either way.
			if(source == value)
			{
				DortaviaEvent evt = new DortaviaEvent (DortaviaEventEnum.onCompleteEvent);
				evt.target = this;
				dispatchEvent(evt);
				return;
			}

			_source = value;

			// Resets the retry count so the new source gets its full set of attempts in _loadImg.
			loadTimes = 0;

			// Stops pending downloads, delayed asset loads and retries. Each of these writes
			// _source or source when it fires, so a stale one would replace the new source.
			clearSource();

			loadImg();
		}
	}

	/// <summary>
	/// Touches only coroutines and loadimgFromBind. Loaders and the displayed sprite or texture are
	/// left as they are.
	/// </summary>
	public void clearSource()
	{
		loadimgFromBind = string.Empty;

		clearDownloadImgCoroutine();
        
		clearLoadAssetImgCoroutine();
        
		stopLoadImgErrorCor();
	}


	/// <summary>
	/// RawImage has no fill amount, so without an Image the value is only stored, and myAwake
	/// applies it if an Image is found later.
	/// </summary>
	public override float fillAmount 
	{
	

		get
		{
			
			if( image != null )
			{
				return image.fillAmount;
			}
			
			return _fillAmount;
		}
		
		set
		{
            myAwake();
            if( image != null )
			{
				image.fillAmount = value;
			}
			
			_fillAmount = value;
		}
	}


	/// <summary>
	/// Writes straight to the RawImage and bypasses the loader. It forces alpha to 1 and then
	/// raises onCompleteEvent as a normal load would.
	/// </summary>
	public void setTexture( Texture t )
	{
		myAwake();

		texture.texture = t;

		alpha = 1 ;

		show (false);

		DortaviaEvent evt = new DortaviaEvent (DortaviaEventEnum.onCompleteEvent);
		evt.target = this;
		dispatchEvent(evt);
	}
	public void setTextureFromScreenShot()
	{
		setTexture (ScreenShotTools.Instance ().getSpecialScreenTex ());
	}
	public void setTextureByByte( byte[] b ,int w , int h)
	{
		myAwake();
		
		// The width and height only size the texture at first; LoadImage resizes it to the decoded
		// image.
		Texture2D tempTex = new Texture2D(w,h);
		tempTex.LoadImage(b);
		
		setTexture( tempTex );
	}

	/// <summary>
	/// When tp is 0, encodes as JPG with quality q; any other value encodes as PNG and ignores q.
	/// getData supplies the pixels.
	/// </summary>
	public void addPhotoBytes(int tp , int q)
	{
		if( getData () != null)
		{

			if(tp == 0)
			{
				uploadingPhoto.addPhotoBytes( getData ().EncodeToJPG(q));
			}
			else
			{
				uploadingPhoto.addPhotoBytes( getData ().EncodeToPNG());
			}
		}
	}
	/// <summary>
	/// n indexes uploadingPhoto.photoBytesList. The bytes are decoded and shown through setTexture,
	/// which also raises onCompleteEvent.
	/// </summary>
	public void setTextureFromUploadByte(int n , int w , int h)
	{
		myAwake();

		Texture2D tempTex = new Texture2D(w,h);
		tempTex.LoadImage(uploadingPhoto.photoBytesList[n]);
		setTexture( tempTex );
	}
	
	
	public Texture getTexture()
	{
		myAwake();

		return texture.texture;
	}
	
	
	public bool baseOnWidth 
	{
		set
		{
		}
	}

	/// <summary>
	/// Decides between the atlas path and the texture path. It is meaningful only after myAwake has
	/// looked for the Image.
	/// </summary>
	public bool isAssetImage()
	{
		return image != null;
	}


	/// <summary>
	/// Prefers the loader's texture. Only when there is no loader does it fall back to the RawImage
	/// texture, and the as cast gives null for a texture that is not a Texture2D.
	/// </summary>
	public Texture2D getData()
	{
		if(loader == null)
		{
			if(texture != null )
			{
				return texture.texture as Texture2D;
			}

			return null;
		}
		return loader.getTexture ();
	}

	public Sprite getSprite()
	{
		if(image == null)
		{
			return null;
		}
		
		return image.sprite;
	}


	/// <summary>
	/// Called after every sprite or material change on the Image so the base helpers can adjust the
	/// material to the current sprite.
	/// </summary>
	public void checkMaterialKeyword()
	{
		_checkImageSpriteEmptyUseMaterial(image);

		_checkMaterialKeyword (image);

	}


	public DortaviaImage():base()
	{
	
	}
	

	/// <summary>
	/// The _myAwake flag makes repeat calls return at once. If both components exist, the Image's
	/// material replaces the RawImage's as org_material. An exception during the RawImage lookup
	/// returns before the Image lookup runs.
	/// </summary>
	protected override void myAwake()
	{
		if(_myAwake)
		{
			return;
		}
		
		base.myAwake ();
		
		try
		{
			if(texture == null  )
			{
				texture =  this.GetComponent<RawImage>();
				
				if(texture != null  )
				{
					org_material = texture.material;
				}
			}
		
		}
		catch (Exception)
		{
			return;
		}
		
		if(image == null )
		{
			image = this.GetComponent<Image>();
			
			if(image != null )
			{
				org_material = image.material;

				checkMaterialKeyword();
			}
		}
		
		// Applies a fill amount that was set before the Image was found.
		if(_fillAmount >= 0 && image != null )
		{
			image.fillAmount = _fillAmount;
		}
	
		UGUIstatistics.setImageSprite(image);

		checkMaterialKeyword ();
	}
	
	/// <summary>
	/// Clears the sprite and texture references on the components before the base teardown.
	/// </summary>
	public override void OnDestroy ()
	{
		if(image != null)
		{
			image.sprite = null;
		}
		image = null;
		
		if(texture != null)
		{
			texture.texture = null;
		}
		texture = null;
		
		base.OnDestroy ();
	}


	/// <summary>
	/// Texture loader for the RawImage path. _loadImg creates it with three listeners and replaces
	/// it once child_Dispose_b is set.
	/// </summary>
	public DortaviaLoader loader;

	/// <summary>
	/// Loads an atlas that DortaviaThemeManager does not yet hold. loadImgAtlas creates it once and
	/// reuses it for later requests.
	/// </summary>
	public DortaviaLoader atlasloader;

	//UGUI
	public RawImage texture;
	
	public Image image;
	
	/// <summary>
	/// Non-null only after checkInAtlas has found a sprite in the looked-up atlas. The load paths
	/// test it to tell success from failure.
	/// </summary>
	private Sprite[] sprites;
	
	/// <summary>
	/// Material captured in myAwake. resetShader, toGray(false) and checkInAtlas restore it, which
	/// drops any gray material.
	/// </summary>
	private Material org_material;
	
	/// <summary>
	/// Text after the last dot of the source; checkInAtlas uses it as the key into the atlas's
	/// sprite map.
	/// </summary>
	private string _spriteName = string.Empty;

	public int imgSizeW;
	public int imgSizeH;

	[HideInInspector]
	public bool loadasync = true;

	[HideInInspector]
	public bool immLoad = false;

	
	/// <summary>
	/// loadImage_async sets the async flag for texture requests, and loadAtlas_async sets it for
	/// atlas requests.
	/// </summary>
	public bool loadImage_async = true;
	public bool loadAtlas_async = true;

	/// <summary>
	/// When not empty, it overrides any scene chosen from bindPop on asset and texture requests.
	/// </summary>
	[HideInInspector]
	public string loadBindScene = string.Empty;

	//尝试加载次数大于3的时候
	public int loadTimes =  0;

	private void loadImgFromBindfun()
	{
		if( string.IsNullOrEmpty(loadimgFromBind))
		{
			return;
		}


	}
	
	/// <summary>
	/// Clearing resData first makes progress and error callbacks that arrive before the new request
	/// exists return early.
	/// </summary>
	private void loadImg()
	{
		resData = null;



		if( isAssetImage() )
		{
			loadAssetImg();
		}
		else
		{
			_loadImg();
		}
	}
	
	/// <summary>
	/// An empty source unloads everything instead of loading. Because _loadAssetImg reads source,
	/// this must run after the setter has stored _source.
	/// </summary>
	private void loadAssetImg()
	{
		if(string.IsNullOrEmpty( source ))
		{
			unLoad ();
			return;
		}

		// With strictComponentCheck set, an asset image needs an Image and no RawImage. Its source must not name
		// a .jpg or .png file; those belong to the RawImage path.
		if (strictComponentCheck) {

			if (image == null) {
				
				DortaviaDebug.LogError ("not find Image",source);
				
				return;
			}
			
			if (texture != null) {
				
				DortaviaDebug.LogError ("not find Image222",source);

				return;
			}

			if (source.IndexOf (".jpg") != -1 || source.IndexOf (".png") != -1) {
				
				DortaviaDebug.LogError ("not find Image3333",source);

				return;
			}
		}
		
		// Splits at the last dot. For example, "ui/main.icon" gives _spriteName "icon" and atlas
		// path "ui/main".
		string  s = _source;
		
		int  i = s.LastIndexOf(".");
		
		if( i != -1 )
		{
			_spriteName = s.Substring(i + 1 );
			
			s = s.Substring( 0 , i );
		}
		
		_loadAssetImg( s );
	}
	
	/// <summary>
	/// With the atlas already registered, checkInAtlas assigns the sprite, and a resource reference
	/// is added in ResLoadScene for the request's scene. A missing atlas goes to loadImgAtlas,
	/// which finishes in onLoaderComplete.
	/// </summary>
	private void _loadAssetImg( string s  )
	{
		sprites = null;

		UIAtlas config = DortaviaThemeManager.getAtlas( s );

		if (config == null) 
		{
			//原子路径作为纯粹偷懒的方法做法不推荐，添加图片只需要选中对应的原子路径，无需单张添加原子路径！
            //因此如果找不到原子，我们开始尝试加载原子路径里面的名字。 当然也有一种清空，就是要找的名字刚好跟原子路径一模一样！
			//应该没人会这么蛋疼吧！
			loadImgAtlas ();
			
			return;
		}


		//加载assets 图片有时候是跟atlas图片用的。需要先加载原子，那样图片都存储在原子里面了。
		if( checkInAtlas(config) )
		{
			sprites = config.sprites;

			// The url is the text before the first dot, and the atlas name is its last path part.
			// For example, "ui/main.icon" gives url "ui/main" and atlas "main".
			string[] tempArr = StringUtils.split(source, '.');

			ResTempData  _resData = DortaviaUITools.createResData();
            _resData.type = U3dObjectEnum.Gameobject_t;
			_resData.url = tempArr[0];
			
			tempArr = StringUtils.split(tempArr[0] , '/');
			_resData.atlas = tempArr[tempArr.Length - 1];


			_resData.userResourcesLoad = true;

			
			_resData.async = loadAtlas_async;

			_resData.immLoad =  immLoad;

			//增加支持场景加载 调用这个方法的时候需要确定打开的scene，这样可以执行unload
			if (string.IsNullOrEmpty (_resData.scene) || _resData.scene == DortaviaSceneEnum.scene50) {
				
				string p = bindPop;
				
				if( !string.IsNullOrEmpty(p))
				{
					_resData.scene = p;
				}
			}
			
			if( !string.IsNullOrEmpty(loadBindScene))
			{
				_resData.scene = loadBindScene;
			} 

			if(ResLoadScene.getResLoad (_resData) != null)
			{
				ResLoadScene.getResLoad (_resData ).addResRef (_resData );
			}
		}

		// Reached with sprites null when the atlas was found but had no matching sprite. No
		// complete event is raised in that case.
		if (sprites == null) 
		{

			DortaviaDebug.Log("DortaviaImage loadAssetImg UIAtlas is not add DortaviaThemeManager -> "
			               , this.name , s , _source);

			return;
		}

		// A preSet_alpha of 0 or more overrides the current alpha. The default of -1 reapplies
		// _alpha to the graphic.
		if (preSet_alpha >= 0) {
			alpha = preSet_alpha;

		} else {
			alpha = _alpha;
		}

		show (false);
		
		if (bNative) {
			setNativeSize ();
		}

		DortaviaEvent completeEvt = new DortaviaEvent (DortaviaEventEnum.onCompleteEvent);
		completeEvt.target = this;
		dispatchEvent(completeEvt);
	}
	
	/// <summary>
	/// A source with no dot is only logged. The split then returns the whole source, which becomes
	/// both url and atlas name.
	/// </summary>
	private void loadImgAtlas()
	{

		if (source.IndexOf(".") == -1) {
		
			DortaviaDebug.LogError("image source is error" , source , gameObject.name);
			
		}



		string[] tempArr = StringUtils.split(source, '.');
		
		ResTempData  _resData = DortaviaUITools.createResData();
		_resData.type = U3dObjectEnum.Gameobject_t;
		_resData.url = tempArr[0];
		
		tempArr = StringUtils.split(tempArr[0] , '/');
		_resData.atlas = tempArr[tempArr.Length - 1];
		
		_resData.userResourcesLoad = true;

		
		_resData.async = loadAtlas_async;

		_resData.immLoad = immLoad;

		resData = _resData;
		
		//增加支持场景加载 调用这个方法的时候需要确定打开的scene，这样可以执行unload
		setDataScene ();
		
		// If the atlas loader already holds the same url, nothing is reloaded. Listeners are
		// attached only when the loader is first created.
		if (atlasloader != null ) {
			
			if( atlasloader.url == _resData.url )
			{
				return ;
			}
		}
		
		if (atlasloader == null) {
			
			atlasloader = new DortaviaLoader ();
			atlasloader.addEventListener(DortaviaEventEnum.onCompleteEvent , new DortaviaEvent.EventCallback(onLoaderComplete)) ;
			atlasloader.addEventListener(DortaviaEventEnum.onErrorEvent , new DortaviaEvent.EventCallback(onLoadAtlasError)) ;
		}

		atlasloader.fromImage = true;

		atlasloader.load( resData );
	}
	
	
	/// <summary>
	/// Reading gameObject sits in a try because it can throw on a destroyed object. A url check
	/// drops completions for an atlas that is no longer the requested one.
	/// </summary>
	private void onLoaderComplete(DortaviaEvent  e)
	{
		if( isDispose || destroyFromSys )
		{
			return  ;
		}

		try
		{
			if(gameObject == null)
			{
				return;
			}
		}
		catch( Exception )
		{
			return;
		}

		if (resData == null) {
			return;
		}

		if( atlasloader != null && atlasloader.url != resData.url ){return ;}
		
		sprites = null;
		
		string  s = _source;
		
		if (string.IsNullOrEmpty (s)) {
			return;
		}
		
		int  i = s.LastIndexOf(".");
		
		if( i != -1 )
		{
			_spriteName = s.Substring(i + 1 );
			
			s = s.Substring( 0 , i );
		}
		
		// Looks the atlas up again in DortaviaThemeManager and uses the same sprite selection as
		// _loadAssetImg.
		UIAtlas config = DortaviaThemeManager.getAtlas( s );
		
		//始终从 assetloader获取数据
		if( config != null )
		{
			if( checkInAtlas(config) )
			{
				sprites = config.sprites;
			}
		}
		
		if (sprites == null) 
		{	

			DortaviaDebug.LogWarning("DortaviaImage loadAssetImg UIAtlas is not add DortaviaThemeManager -> "
			                      , this.name , s , _source);
			
			return;
		}

		if (preSet_alpha >= 0) {
			alpha = preSet_alpha;
		
		} else {
			alpha = _alpha;
		}

		show (false);

		if (bNative) {
			setNativeSize ();
		}

		DortaviaEvent completeEvt = new DortaviaEvent (DortaviaEventEnum.onCompleteEvent);
		completeEvt.target = this;
		dispatchEvent(completeEvt);
	}
	
	
	
	private void onLoadAtlasError(DortaviaEvent  e)
	{
		DortaviaDebug.LogWarning( "load atlas error" ,source);
	}
	
	/// <summary>
	/// Without a sprite name, it takes the first non-null sprite. With a name, it calls
	/// config.parser(false) and requires an exact key in sprite_map. It returns false when there is
	/// no Image, so the callers leave sprites null.
	/// </summary>
	private bool checkInAtlas( UIAtlas  config )
	{
		if( image == null )
		{
			return false;
		}
		
		if( config == null)
		{
			return false;
		}
		
		Sprite[]  sp = config.sprites;
		
		if( sp != null && sp.Length > 0  )
		{
			if( string.IsNullOrEmpty(  _spriteName))
			{
				int  n = sp.Length;
				
				for(int i = 0; i< n ; i++)
				{
					if( sp[i] != null)
					{
						image.sprite = sp[i] ;
						image.material = org_material;
	
						checkMaterialKeyword();
	
	
	
						return  true;
					}
				}
			}
			else
			{
				//json的图片匹配方式需要大小写敏感，有些精灵命名是带大写的。精灵加载在ios上又是大小写敏感的。如果json的key变为小写，ios使用就会找不到图片。
				//添加了解析的不同大小写测试
				config.parser(false);

				if(config.sprite_map != null)
				{

					if(config.sprite_map.ContainsKey( _spriteName ))
					{
						
						image.sprite = config.sprite_map[ _spriteName ];
						
						image.material = org_material;

						checkMaterialKeyword();
						

						return  true;

					}
				}
				
				
			}
		}
		
		
		return  false;
	}
	
		
	/// <summary>
	/// Records the wish for native size so later loads apply it again, and applies it now to
	/// whichever components exist.
	/// </summary>
	public  void  setNativeSize()
	{
		bNative = true;
		if( image != null )
		{
			image.SetNativeSize();
		}
		
		if(  texture != null )
		{
			texture.SetNativeSize();
		}
	}
	
	/// <summary>
	/// force is true, so a missing RawImage or an empty source still raises onCompleteEvent and a
	/// caller waiting on completion gets an event.
	/// </summary>
	public   override  void  startLoadInQueue( ) 
	{
		_loadImg( true );
	}

	public  override  void  stopLoadInQueue( ) 
	{
		unLoad();
	}

	/// <summary>
	/// Unloads the image and then raises onCompleteEvent, the same event a finished load sends.
	/// </summary>
	public  override  void  removeLoadInQueue( ) 
	{

		unLoad();
		
		DortaviaEvent evt = new DortaviaEvent (DortaviaEventEnum.onCompleteEvent);
		evt.target = this;
		dispatchEvent(evt);
	}
	


	/// <summary>
	/// The enumerator holds a prepared coroutine until checkStartDownloadingIEnumerator wraps it in
	/// the Task.
	/// </summary>
	private Task m_curDownloadImgCoroutine;
	private IEnumerator m_curDownloadingIEnumerator;

	/// <summary>
	/// Any exception from Stop is swallowed, and both fields are cleared either way.
	/// </summary>
	public void clearDownloadImgCoroutine ()
	{	
		try{
		
			if (this.m_curDownloadImgCoroutine != null) {
				this.m_curDownloadImgCoroutine.Stop();
			}
			
		}catch(Exception)
		{
			
		}

		this.m_curDownloadImgCoroutine = null;
		m_curDownloadingIEnumerator = null;
		
	}
	
	
	/// <summary>
	/// A time of 0 or less starts the download synchronously in this call; any earlier pending
	/// download is cleared first.
	/// </summary>
	private  void delayDownloadImgCoroutine(string httpUrl,string localURL, float time)
	{
		
		clearDownloadImgCoroutine();
		
		if (time <= 0) {
			
			startDownloadImg(httpUrl, localURL);
			
		} else {
			
			m_curDownloadingIEnumerator = _delayDownloadImgCoroutine(httpUrl, localURL, time );
			
			checkStartDownloadingIEnumerator();
		}
		
	}
	
	private IEnumerator _delayDownloadImgCoroutine (string httpUrl, string localURL, float time)
	{
		
		yield return new WaitForSeconds (time);
		
		// Clears the Task field once the download has started, so a later clear does not stop the
		// finished coroutine.
		startDownloadImg(httpUrl, localURL);
		
		m_curDownloadImgCoroutine = null;
		
	}
	
	
	/// <summary>
	/// Drops the enumerator reference after wrapping it, so the same enumerator is not wrapped
	/// twice.
	/// </summary>
	private void checkStartDownloadingIEnumerator()
	{
		
		if( m_curDownloadingIEnumerator != null )
		{
			
			m_curDownloadImgCoroutine = new Task(m_curDownloadingIEnumerator, true);
			
			m_curDownloadingIEnumerator = null;
		}
		
		
	}






	/// <summary>
	/// An existing cached file of under 10 bytes is deleted and fetched again from httpUrl, with
	/// localURL as the cache target. For example, a 4-byte file leads to _loadImg(false, localURL)
	/// with _source set to httpUrl. A file of 10 bytes or more loads from localURL with no cache
	/// target. Writing _source directly skips the setter's prefixing, and an unchanged source
	/// returns with no event.
	/// </summary>
	private void startDownloadImg(string httpUrl, string localURL)
	{

		loadTimes = 0;


		if (DortaviaIO.exitFile (localURL)) {
			if (source == localURL) {

				return;
			}
			
			_source = localURL;

			bool redownload = false;

			try
			{
				if(DortaviaIO.getFileSize(localURL) < 10)
				{
					DortaviaIO.DeleteFile(localURL);

					redownload = true;
				}
			}
			catch( Exception )
			{

			}

			DortaviaDebug.loadLog ("download img1111", httpUrl , localURL  , redownload);

			if(redownload)
			{
				_source = httpUrl;

				_loadImg (false, localURL);
			}
			else
			{
				_loadImg (false, string.Empty);			
			}
			
		} else {

			DortaviaDebug.loadLog ("download img2222", httpUrl , localURL );

			if (source == httpUrl) {
				
				return;
			}
			
			_source = httpUrl;
			
			_loadImg (false, localURL);
		}
	}
	
	/// <summary>
	/// Starts at once. cache_source is the HTTP url even when the cached local file ends up being
	/// shown.
	/// </summary>
	public void downloadImg(string httpUrl, string localURL)
	{

		if( DortaviaImage.downloadNeedCompress )
		{
			isCompress = true;
		}


		cache_source = httpUrl;

		myAwake();
		
		delayDownloadImgCoroutine(httpUrl, localURL, 0);
	}
	
	/// <summary>
	/// When maxtime is above 0, the delay is random between time and maxtime; for example, 0.5 and
	/// 2 give a delay in [0.5, 2]. Otherwise time is used as given.
	/// </summary>
	public void downloadImg2(string httpUrl, string localURL, float time , float  maxtime)
	{
		if( DortaviaImage.downloadNeedCompress )
		{
			isCompress = true;
		}


		cache_source = httpUrl;

		myAwake();
		
		if (maxtime > 0) {
			
			delayDownloadImgCoroutine(httpUrl, localURL, UnityEngine.Random.Range (time , maxtime) );	
		}
		else
		{
			delayDownloadImgCoroutine(httpUrl, localURL, time );	
		}
		
	}
	
	/// <summary>
	/// Uses a random delay only when both bounds are positive. Otherwise it assigns source at once,
	/// which loads through the setter.
	/// </summary>
	public void delayLoadAssetImg(string localURL, float time , float  maxtime)
	{
		myAwake();
		
		if (time > 0 && maxtime > 0 ) {
			
			delayLoadAssetImgCoroutine(localURL, UnityEngine.Random.Range (time , maxtime) );
			
		} else {
			
			source = localURL;
		}
		
	}
	

	private Task m_curLoadAssetImgCoroutine;
	
	private IEnumerator m_curLoadAssetIEnumerator;
	
	/// <summary>
	/// Any exception from Stop is swallowed, and both fields are cleared either way.
	/// </summary>
	public void clearLoadAssetImgCoroutine ()
	{
		try {

			if (m_curLoadAssetImgCoroutine != null) {
				m_curLoadAssetImgCoroutine.Stop();
			}
			
		} catch (Exception) {
			
		}

		m_curLoadAssetIEnumerator = null;
		m_curLoadAssetImgCoroutine = null;
		
	}
	
	
	/// <summary>
	/// Clears any earlier pending asset load first. A time of 0 or less assigns source
	/// synchronously.
	/// </summary>
	private void delayLoadAssetImgCoroutine(string localURL, float time)
	{
		
		clearLoadAssetImgCoroutine();
		
		if (time <= 0) {
			source = localURL;
			
		} else {
			
			m_curLoadAssetIEnumerator = _delayLoadAsssetImgCoroutine(localURL, time);
			checkStartLoadAssetIEnumerator();
		}
		
	}

	/// <summary>
	/// Assigning source after the wait goes through the setter, so prefixing and the
	/// unchanged-value shortcut both apply.
	/// </summary>
	private IEnumerator  _delayLoadAsssetImgCoroutine(string  localURL, float time)
	{
		yield return new WaitForSeconds (time);
		
		source = localURL;
		
		m_curLoadAssetIEnumerator = null;
	}
	
	
	
	private void checkStartLoadAssetIEnumerator()
	{
		
		if (m_curLoadAssetIEnumerator != null) {
			
			m_curLoadAssetImgCoroutine = new Task(m_curLoadAssetIEnumerator, true);
			
			m_curLoadAssetIEnumerator = null;
		}		
	}
	
	//===================
	//清楚本地缓存
	public void deleteFile(string localURL)
	{
		DortaviaIO.DeleteFile(localURL);
	}
	

	//====================
	//写 png 优化图片功能
	//@url  png路径
	public void writePng(string url)
	{	
		
		if (DortaviaIO.exitFile (url)) {

			return;
		}
		
		if (getData () == null) {
			return;
		}
		
		//png数据
		byte[] val =  getData().EncodeToPNG();
		
		FileInfo file;
		try {
			file = new FileInfo(url);
			DortaviaIO.createDirectory(file.Directory.FullName);
		} catch (Exception) {
			
			DortaviaMonoBehaviour.LogWarning("not write" , url);
			
			return;
		}
		
		FileStream stream = new FileStream(url, FileMode.CreateNew, FileAccess.Write);
		BinaryWriter writer = new BinaryWriter(stream);
		
		writer.Write(val, 0, val.Length);
		
		writer.Close ();
		
		stream.Close ();
	}
	
	//===========================
	//加载图片
	
	private void _loadImg(bool force = false ,  string localURL  = "")
	{
		
		if(isDispose || destroyFromSys)
		{
			return;
		}

		// With strictComponentCheck set, texture loading needs a RawImage and no Image on this object.
		if (strictComponentCheck) {

			if (texture == null) {
				
				DortaviaDebug.LogError ("not find rawImage", source);

				if (force) {
					DortaviaEvent evt = new DortaviaEvent (DortaviaEventEnum.onCompleteEvent);
					evt.target = this;
					dispatchEvent (evt);
				}
				
				return;
			}
			
			if (image != null) {
				
				DortaviaDebug.LogError ("not find rawImage22", source);
				
				return;
			}
		}

		

		
		// Stops pending coroutines only after the component checks pass.
		clearSource ();

		if (texture == null) {
			return;
		}


		if (string.IsNullOrEmpty(source))
		{
			unLoad();
			
			if(force )
			{
				DortaviaEvent evt = new DortaviaEvent (DortaviaEventEnum.onCompleteEvent);
				evt.target = this;
				dispatchEvent(evt);
			}

			return;
		}
		
		// With retries counted in onErrorHandle, this fires on the fourth call: after the first
		// load and two retries have failed. It then raises onErrorEvent and resets the count.
		if( loadTimes >= 3 )
		{
			loadTimes = 0;
			
			DortaviaDebug.loadLog( "image load error" );
			
			DortaviaEvent evt = new DortaviaEvent (DortaviaEventEnum.onErrorEvent);
			evt.target = this;
			dispatchEvent( evt );
			
			return;
		}
		
		
		// A loader flagged as disposed is dropped and a new one gets listeners. An existing loader
		// is reused after unload2 releases its previous image.
		if( loader != null )
		{
			if( loader.child_Dispose_b )
			{
				loader = null;
			}
		}
		
		if (loader == null) 
		{
			
			loader = new DortaviaLoader ();
			loader.addEventListener(DortaviaEventEnum.onCompleteEvent , new DortaviaEvent.EventCallback(onLoadComplete)) ;
			loader.addEventListener(DortaviaEventEnum.onErrorEvent , new DortaviaEvent.EventCallback(onErrorHandle)) ;
			loader.addEventListener(DortaviaEventEnum.onProgressEvent , new DortaviaEvent.EventCallback(onProgressHandle)) ;
		}
		else
		{
			//已经加载过了，但是不同图片
			loader.unload2();
		}
		
		resData = DortaviaUITools.createResData();
		resData.type = U3dObjectEnum.Texture2D_t;
		
		//**20140928 修复新手引导功能
		setDataScene ();


		string url = _source;

		// Both branches strip the extension from non-HTTP paths containing res/img/ or res/img2.
		// For example, "res/img/bg.png" becomes "res/img/bg".
		if (strictComponentCheck) {
			if (url.LastIndexOf (".") != -1 && isImgFromResource (url)  && !StringUtils.isHTTP(url) ) {
				
				url = url.Substring (0, url.LastIndexOf ("."));
				
			}
		} else {
			
			//没有资源的情况下才压缩 否则只取  .@ 之前的名字 读取
			if (url.LastIndexOf (".") != -1 && isImgFromResource (url)  && !StringUtils.isHTTP(url) ) {

				url = url.Substring (0, url.LastIndexOf ("."));
			}
			
		}

		resData.async = loadImage_async;
		resData.url = StringUtils.remove2Line( url );
		
		//添加缓存到本地的URL
		resData.clientURL = localURL;
		resData.isCompress2 = isCompress;

		resData.userResourcesLoad = true;

		if( isCompress )
		{
			resData.imgSizeW = imgSizeW;
			resData.imgSizeH = imgSizeH;
		}

		loader.fromImage = true;
		
		loader.load(  resData  );
		
		// loadGroup is cleared once the request has been issued.
		loadGroup = string.Empty;
		
	}
	
	
	/// <summary>
	/// bindPop fills the scene when it is empty or scene50, and loadBindScene, when set, replaces
	/// either.
	/// </summary>
	private  void  setDataScene()
	{
		
		if (string.IsNullOrEmpty (resData.scene) || resData.scene == DortaviaSceneEnum.scene50) {
			
			string p = bindPop;
			
			if( !string.IsNullOrEmpty(p))
			{
				resData.scene = p;
			}
		}
		
		
		if( !string.IsNullOrEmpty(loadBindScene))
		{
			resData.scene = loadBindScene;
		}
	}
	
	/// <summary>
	/// The match is on a substring anywhere in the path, and "res/img2" has no trailing slash.
	/// </summary>
	private bool isImgFromResource(string s)
	{
		//只作为路径用  带上资源后缀吗？  .atf .dds .s3tc res/img/
		
		if( s.IndexOf("res/img/") != -1
		   || s.IndexOf("res/img2") != -1 ) {
			return true;
		}
		
		return false;
	}

	//增加到队列
	public void loadImgInQueue()
	{
		
		if(loader == null )
		{
			return;
		}
		
		if(resData == null  )
		{
			return;
		}
		
		loader.load (resData);
	}
	
	
	/// <summary>
	/// Forwards progress data without setting a target on the event. Events from other requests are
	/// dropped.
	/// </summary>
	private void onProgressHandle(DortaviaEvent evt)
	{
		if (resData == null) {
			return;
		}
		
		if (!checkIsLoadSame (evt)) {
			return;
		}

		DortaviaEvent _event = new DortaviaEvent (DortaviaEventEnum.onProgressEvent);
		_event.data = evt.data; /// 第一个是进度 0-1 
		_event.data2 = evt.data2;	//第二个表达 200 kb
		
		dispatchEvent(_event);
	}

	
	/// <summary>
	/// With a cache target, it schedules a retry after one second. Without one, it raises
	/// onErrorEvent at once. Disposal, a missing resData or a mismatched request makes it return
	/// silently.
	/// </summary>
	private void onErrorHandle(DortaviaEvent evt )
	{
		
		if(isDispose)
		{
			return;
		}
		
		if (resData == null) {
			return;
		}
		
		if (!checkIsLoadSame (evt)) {
			return;
		}
		
		if( !string.IsNullOrEmpty(resData.clientURL) )
		{
			loadTimes ++;
			try
			{
				loadImgErrorCor = new Task( later_loadAgin() , true );
			}
			catch(Exception)
			{
				
			}
		}
		else
		{
			DortaviaEvent errEvt = new DortaviaEvent (DortaviaEventEnum.onErrorEvent);
			errEvt.target = this;
			dispatchEvent(errEvt);
		}
	}
	

	private Task  loadImgErrorCor;  

	/// <summary>
	/// Checks resData again after the wait, since a new source may have replaced the request that
	/// failed.
	/// </summary>
	private IEnumerator  later_loadAgin()
	{
		yield return new WaitForSeconds(1.0f);
		loadImgErrorCor = null;
		
		if( !isDispose && resData != null && !string.IsNullOrEmpty (resData.clientURL))
		{
			DortaviaDebug.forceLog("img load error " ,resData.url);
			_loadImg(false , resData.clientURL );
		}
	}

	/// <summary>
	/// Stops the pending retry; any exception from Stop is swallowed.
	/// </summary>
	public void stopLoadImgErrorCor()
	{
		try{
			if(loadImgErrorCor != null)
			{
				loadImgErrorCor.Stop();
			}
			
			loadImgErrorCor = null;
		}catch(Exception)
		{
			
		}

	}


	/// <summary>
	/// Returns false only when the event came from a loader whose resData differs from the current
	/// one. A missing target or resData counts as a match.
	/// </summary>
	private bool checkIsLoadSame(DortaviaEvent evt)
	{
		if (resData != null  && evt != null) {
			
			if( evt.target  != null )
			{
				DortaviaLoader evtLoader = evt.target as DortaviaLoader;
				
				if( evtLoader != null )
				{
					if( evtLoader.resData != null)
					{
						if( !evtLoader.resData.equal(resData))
						{
							
							DortaviaDebug.loadLog("not find" , resData.url);
							return false;
						}
					}
					
				}
				
			}
			
		}

		return true;
	}

	/// <summary>
	/// Names the texture after the url. If the loader produced no texture, it returns with no event
	/// and no error.
	/// </summary>
	private void onLoadComplete(DortaviaEvent evt) 
	{
		
		if(isDispose ||destroyFromSys )
		{
			return;
		}


		if( texture == null  )
		{
			return;
		}


		if (!checkIsLoadSame (evt)) {
			return;
		}


		string s = string.Empty;
		
		if (resData != null) {
			s = StringUtils.getNameByURL(resData.url);
		}

		Texture2D  t = getData ();

		texture.texture = t;
		
		if (resData != null  && t != null) {
			t.name = s;
		}

		if( texture.texture == null)
		{
			return;
		}
		
		show (false);
		
		if (bNative) {
			setNativeSize ();
		}

		if (preSet_alpha >= 0)
		{
			alpha = preSet_alpha;
		} else {
			alpha = _alpha;
		}

		
		DortaviaEvent completeEvt = new DortaviaEvent (DortaviaEventEnum.onCompleteEvent);
		completeEvt.target = this;
		dispatchEvent(completeEvt);
	}
	
	


	/// <summary>
	/// Changes the shader on the RawImage's assigned material. It skips the change when the shader
	/// name already matches or ShaderManager finds nothing.
	/// </summary>
	public void setShader(string s)
	{
		if (texture == null) {
			

			return;
		}
		
		if (texture.material == null) {

			return;
		}

		if (  texture.material.shader.name == s) {
			return ;
		}

		Shader sh = ShaderManager.Find ( s );

		if (sh == null) {
			
			return;
		}

		texture.material.shader = sh;

	}
	
	/// <summary>
	/// Both graphics get org_material back; the Image also gets its keyword check again.
	/// </summary>
	public void resetShader()
	{
		if (texture != null) {
			
			texture.material = org_material;
		}
		
		if (image != null) {			
			image.material = org_material;
			checkMaterialKeyword();
		}
	}
	
	
	//=============================
	//@b ｔｒｕｅ　　爲　灰色　　ｆａｌｅ　　　恢複
	public void toGray(bool b)
	{
		myAwake ();

		if (b) {

			if (texture != null) {
				
				
				texture.material = UIMaterialManager.instance.getMaterialUIGray ();
				
			}
			
			if (image != null) {
				

				if(image.sprite != null)
				{
					
					if (image.sprite.associatedAlphaSplitTexture != null)
					{
						
						image.material = UIMaterialManager.instance.getMaterialUIGrayETC1 ();
						
					}
					else
					{
						image.material = UIMaterialManager.instance.getMaterialUIGray ();
					}
				}
				else
				{
					image.material = UIMaterialManager.instance.getMaterialUIGray ();
				}
				
			}
			
			return;
		}
		
		if (texture != null) {
			
			texture.material = org_material;
		}
		
		if (image != null) {
			
			image.material = org_material;
			checkMaterialKeyword();
		}
	}
	
	/// <summary>
	/// Clearing _source means setting the same source again reloads it instead of taking the
	/// setter's unchanged-value shortcut.
	/// </summary>
	public void unLoad()
	{		

		loadTimes = 0;

		stopLoadImgErrorCor ();
		
		
		clearDownloadImgCoroutine();
		
		ImageLoadQueue.removeImage (this);


		

		_source = string.Empty;
		
		_spriteName = string.Empty;
		
		_unLoad (true);	
	}


	/// <summary>
	/// When un is true, the loaders release their resources; otherwise they are only detached.
	/// Listeners are removed and references dropped in both cases, so late loader callbacks never
	/// reach this instance.
	/// </summary>
	private   void    _unLoad(bool un = true)
	{
		
		clearDownloadImgCoroutine();
		
		if (image != null) {				
			image.sprite = null;
		}
		
		if (texture != null) {	
			texture.texture = null;
		}
		
		if (loader != null) {

			if(un)
			{
				loader.unload();
			}

			loader.removeAllEventListener();
		}
		
		loader = null;
		
		
		if ( atlasloader != null) {
			if(un )
			{
				atlasloader.unload();
			}

			atlasloader.removeAllEventListener();
		}
		
		atlasloader = null;
		
		
		
		resetShader();
		
		_unloadSprite ();
		
		resData = null;
	}
	
	
	private void _unloadSprite()
	{
		sprites = null;
	}

	
	//强制卸载 从内存中删除 如果共享的情况下 需要_unload
	public void UnloadAsset( bool imm = false)
	{
		
		DortaviaDebug.loadLog ("UnloadAsset" , cache_source);
		
		if( ToolUtils.isPC() )
		{
			return ;
		}


		clearDownloadImgCoroutine();
		
		if (texture != null  && texture.texture != null)
		{
			Texture temp = texture.texture;	
			
			texture.texture = null;
			
			
			
			
			if (loader != null && loader.isHttp  ) {
				
				UnityEngine.Object.Destroy (temp);
				
				temp = null;
			}		
			
			
			if (temp != null) 
			{		
				try{
					Resources.UnloadAsset (temp);
				}
				catch(Exception)
				{
					
					
				}
			}
			
		}
		
		if (loader !=  null) {
			
			loader.disposeAndDelCache (imm);			
			loader = null;
			
			unLoad();
		}
	}

	/// <summary>
	/// Guards against running Dispose twice separately from isDispose, because base.Dispose runs
	/// partway through the method.
	/// </summary>
	private bool child_dispose;

	private Material m_saveMaterial;
	
	/// <summary>
	/// Stops coroutines, destroys the QR texture and leaves the load queue before base.Dispose
	/// runs. Loaders are disposed after it.
	/// </summary>
	public override void Dispose ()
	{
		
		if (isDispose) {
			return;
		}
		if (child_dispose) {
			return;
		}
		
		child_dispose = true;

		stopLoadImgErrorCor ();

		clearDownloadImgCoroutine();
		
		if (encodedTxt != null) {
			
			UnityEngine.Object.Destroy(encodedTxt);
		}
		encodedTxt = null;
		
		
		clearDownloadImgCoroutine();		
		ImageLoadQueue.removeImage (this);
		
		
		if (image != null) {
			
			image.sprite = null;
		}
		
		if (texture != null) {
			
			texture.texture = null;
		}
		
		
		base.Dispose ();
		
		if (loader != null) {
			loader.Dispose ();
		}
		
		loader = null;
		
		if (atlasloader != null) {
			atlasloader.Dispose ();
		}
		
		atlasloader = null;
		
		resData = null;
		
		sprites = null;
		
		image = null;

		m_saveMaterial = null;
		
		org_material = null;
		
		_unloadSprite ();
	}
	
	/// <summary>
	/// Both loaders are nulled here, so the Dispose call at the end skips their Dispose calls.
	/// </summary>
	public	void	disposeAndDelCache ()
	{
		
		clearDownloadImgCoroutine();
		
		ImageLoadQueue.removeImage (this);
		
		
		if (loader != null) {
			loader.disposeAndDelCache ( );
		}	
		loader = null;
		
		if (atlasloader != null)
			atlasloader.disposeAndDelCache( false);
		
		atlasloader = null;
		
		
		
		Dispose (  );
	}
	

	//====================
	//设置图片的透明度	
	
	private float _alpha = 1f;
	
	/// <summary>
	/// Writes to the RawImage when one exists and to the Image otherwise. Only the alpha channel
	/// changes, and it is assigned only when it differs.
	/// </summary>
	public float   alpha 
	{ 
		get
		{
			return _alpha;
		}
		set
		{
			myAwake();

			_alpha = value;
			
			if (texture != null) {
				
				Color c = texture.color;

				if( c.a != value )
				{
					c.a = value;
					
					texture.color = c;
				}

				
			} else if ( image != null) {
				
				Color c = image.color;
				
				if( c.a != value )
				{
					c.a = value;
					
					image.color =  c;
				}
				
			}
		}
	}
	
	/// <summary>
	/// -1 means no preset. A value of 0 or more replaces alpha when a load finishes.
	/// </summary>
	public float preSet_alpha = -1;

	//============================
	//
	//特别注意
	//prefab 不会调用这个地方。 只有动态添加的图片才能调用
	public void createQRcode(string url , int w , int h)
	{
		myAwake();

		

		if (texture != null) {
			
			if( qrController == null )
			{
				qrController = gameObject.AddComponent<QRCodeEncode>();
			}
			
			
			if( qrController != null )
			{
				qrController.onQREncodeFinished -= qrEncodeFinished;
				qrController.onQREncodeFinished += qrEncodeFinished;
			}
			
			
			
			qrController.Encode( url , w , h );
		}
	}
	
	//=================
	//生成的二维码
	private Texture2D encodedTxt;
	
	//二维码控制器
	private QRCodeEncode qrController;
	
	/// <summary>
	/// Destroys the previous QR texture before keeping the new one. Dispose destroys the one kept
	/// in encodedTxt.
	/// </summary>
	private void qrEncodeFinished(Texture2D tex)
	{
		if( tex != null )
		{
			if( encodedTxt != null )
				UnityEngine.Object.Destroy( encodedTxt );
			encodedTxt = tex;
			
			texture.texture = tex;
		}
		else
		{
			DortaviaDebug.LogWarning("createQRcode error");
		}
	}
	
	
	//======================
	//@b UGUI
	
	private	Color _color = Color.white;
	
	/// <summary>
	/// _color is stored before myAwake. Setting it replaces the graphic's alpha too, while _alpha
	/// stays unchanged.
	/// </summary>
	public	Color	color
	{
		get
		{
			return _color;
		}
		set
		{
			
			_color = value;
			
			myAwake();
			
			if ( texture != null) {
				
				texture.color = value;
			}
			else if (  image != null) {
				
				image.color = value;
			}
			
		}
	}
	
	public void setImageRaycastTarget(bool _value)
	{
		
		myAwake();

		if( image != null) 
		{
			image.raycastTarget = _value;
			
		}

		if(texture != null) 
		{
			texture.raycastTarget = _value;
		}
	}

	
	/// <summary>
	/// For click, mouse up, mouse down and drag events, it turns on raycastTarget for the Image so
	/// the Image receives pointer events. A RawImage is not changed.
	/// </summary>
	protected override void  _callMouseEvt(string evtName)
	{
		if (evtName == DortaviaEventEnum.onClickEvent) {

			myAwake();

			if( image != null) 
			{
				image.raycastTarget = true;
				
			}
		}
		
		if (evtName == DortaviaEventEnum.onMouseUpEvent) {

			myAwake();

			if( image != null) 
			{
				image.raycastTarget = true;
				
			}
		}
		
		if (evtName == DortaviaEventEnum.onMouseDownEvent) {
			
			myAwake();

			if( image != null) 
			{
				image.raycastTarget = true;
				
			}
		}
		
		if (evtName == DortaviaEventEnum.onDragStart) {

			myAwake();

			if( image != null) 
			{
				image.raycastTarget = true;
				
			}
		}
		
		if (evtName == DortaviaEventEnum.onDragDropMove) {

			myAwake();

			if( image != null) 
			{
				image.raycastTarget = true;
				
			}
		}
		
		if (evtName == DortaviaEventEnum.onDragDropRelease) {

			myAwake();

			if( image != null) 
			{
				image.raycastTarget = true;
				
			}
		}
		
		base._callMouseEvt (evtName);
		
	}
	
	public void playDissolve()
	{

	}
	
	public void restoreMaterial()
	{	

	}
	

	/// <summary>
	/// Created once and reused. Each call rewrites its duration and end points, and the fill amount
	/// travels in the x component.
	/// </summary>
	private DortaviaTweenImageFillAmount fillAmountTween;
	
	public void playFillAmount(float from , float  to , float time)
	{
		
		myAwake ();
		
		if (fillAmountTween == null) {
			
			fillAmountTween = new DortaviaTweenImageFillAmount (gameObject  ,time);
			fillAmountTween.addEventListener (DortaviaEventEnum.onCompleteEvent , new DortaviaEvent.EventCallback(onFillAmountEnd));
			
		}
		
		fillAmountTween.duration = time;
		fillAmountTween.fromPos = new Vector3 (from   ,0,0);
		fillAmountTween.toPos = new Vector3 (to  ,0,0);		
		fillAmountTween.play ();
	}
	
	/// <summary>
	/// Raises onFillAmountEndEvent only when the fill has reached 1 or more. A tween ending at 0.5
	/// raises nothing.
	/// </summary>
	private void onFillAmountEnd(DortaviaEvent e)
	{
		
		if (fillAmount >= 1) {
			
			DortaviaEvent evt = new DortaviaEvent (DortaviaEventEnum.onFillAmountEndEvent);
			evt.target = this;
			dispatchEvent(evt);
			
		}
		
		
	}	
	
}
