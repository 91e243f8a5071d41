/*
 * Drives a sprite-sheet animation on a UISpriteAnimation, with a UI Image that is shown, hidden
 * and cleared. `load` and `loadFromChat` skip the load if the same resource is already set;
 * otherwise they store a copy of the data and call `loadSpriteAnimation`. That path either reads
 * the atlas at once, when the shown sprite already comes from it, or starts a shared
 * DortaviaLoader. Either way it ends in `onLoaderComplete`, which resolves the atlas by name
 * through DortaviaThemeManager. `setAltas` then fills the frames, keeping only names that contain
 * `animSign` when it is set. When playback ends, `OnCallback` hides the object and dispatches
 * m_playEndEvent.
 */
using UnityEngine;
using System;
using System.Collections;
	

/// <summary>
/// Loads an atlas through DortaviaLoader, fills UISpriteAnimation with its sprites and dispatches
/// onCompleteEvent after every load attempt, whether it succeeded or not.
/// </summary>
public class DortaviaMotion:DortaviaComponent
{

	public UISpriteAnimation movieCp;
	public DortaviaLoader loader;
	public bool isPlaying;
	private float _alpha = 1;
	private int cache_fps;
	public UnityEngine.UI.Image image;
	/// <summary>
	/// When true, each instance dispatches one cached event object per event type instead of
	/// building a new one on every dispatch.
	/// </summary>
	public static bool reuseEvents = true;

	/// <summary>
	/// The url of the last load, including the version prefix that `load` adds.
	/// </summary>
	public string cache_source = string.Empty;
	/// <summary>
	/// The `animSign` used by the last `loadFromChat`, compared so that a changed filter forces a
	/// reload.
	/// </summary>
	public string cache_animSign = string.Empty;
    /// <summary>
    /// When true, the end of playback hides the object before m_playEndEvent is sent.
    /// </summary>
    public bool hidePlayEndEnabled = true;

	private DortaviaEvent completeEvt;

	/// <summary>
	/// 图片序列渐变显示（key值）
	/// </summary>
	public string animSign = string.Empty;

	#region alpha

	public float alpha
	{
		get
		{
			return _alpha;
		}
		// The value is stored even without an Image; the colour is only written when its alpha
		// differs.
		set
		{
			myAwake();
            
			_alpha = value;
			if (image != null)
			{
				Color a = image.color;
                if (a.a != value)
                {
                    a.a = value;
                    image.color = a;
                }
			}
		}
	}

	#endregion

	/// <summary>
	/// Unlike `setFps`, this also records the rate and finds the UISpriteAnimation on first use,
	/// linking it back to this component.
	/// </summary>
	public void setFPS (int n)
	{
		cache_fps = n;
		if (movieCp == null) {
			movieCp = this.GetComponent<UISpriteAnimation> ();
			if (movieCp != null)
				movieCp.motion = this;
		}
		if (movieCp != null)
			movieCp.framesPerSecond = n;
	}

	public DortaviaMotion ()
	{		
	}

	protected override void myAwake ()
	{
		if (_myAwake)
			return;

		base.myAwake ();

		try {
			if (movieCp == null) {
				movieCp = this.GetComponent<UISpriteAnimation> ();
			}

			// Removing before adding keeps one subscription, however often this runs.
			movieCp.playEndHandle -= this.OnCallback;		
			movieCp.playEndHandle += this.OnCallback;
		} catch (Exception) {
			return;
		}

		try {
			image = this.GetComponent<UnityEngine.UI.Image> ();
		} catch (Exception) {
			return;
		}
		//开启ETC支持AlphaSplit
		if(image != null && image.sprite!=null)
		{
			// The ETC1 keyword is turned on only for sprites that have an alpha-split texture.
			if(image.sprite.associatedAlphaSplitTexture!=null)
			{
				image.material.EnableKeyword(UIMaterialManager.instance.getETC1KeyWordStr());
			}
			else
			{
				image.material.DisableKeyword(UIMaterialManager.instance.getETC1KeyWordStr());
			}
		}

	}
	
	public override void OnDestroy ()
	{
		isPlaying = false;
		
		if (image != null)
			image.sprite = null;
		image = null;
		base.OnDestroy ();
	}
	
	/**
   * loader需要加载的资源url 
   * */
	public void load (ResTempData d)
	{
		// A null argument means clear: the resource is dropped and the animation stopped.
		if (d == null) {
			this.unload ();
			return;
		}

		if (d.type != U3dObjectEnum.Gameobject_t) {
			DortaviaDebug.Assert (false, "DortaviaMotion11111 load ResTempData type must be U3dObjectEnum.Gameobject_t !!!");
			return;
		}

		// The version prefix goes into a copy, so the caller's object keeps its url for the next call.
		if(!string.IsNullOrEmpty(d.url))
		{
			d = d.createCopyData ();
			d.url = DortaviaVer.res_v + d.url;
		}
		
		this.myAwake ();
		// The same resId as the current data counts as already loaded; listeners still receive
		// onCompleteEvent at once.
		if (resData != null && resData.resId == d.resId) {	
			if(reuseEvents){
				if(this.completeEvt == null)
				{
					completeEvt = new DortaviaEvent(DortaviaEventEnum.onCompleteEvent, null, null);					
				}
				this.dispatchEvent (this.completeEvt);
			} else {
				this.dispatchEvent (DortaviaEventEnum.onCompleteEvent);
			}
			return;
		}
		
		cache_source = d.url;

		// The stored data is its own copy, marked for Resources loading.
		this.resData = d.createCopyData ();
		this.resData.userResourcesLoad = true;


		this.loadSpriteAnimation ();
		
	}

	public void loadFromChat (ResTempData d)
	{
		if (d == null) {
			this.unload ();
			return;
		}
 
		if (d.type != U3dObjectEnum.Gameobject_t) {
			DortaviaDebug.Assert (false, "DortaviaMotion22222 load ResTempData type must be U3dObjectEnum.Gameobject_t !!!");
			return;
		}

		this.myAwake ();
		// Unlike `load`, this path adds no version prefix, and it also reloads when `animSign` has
		// changed, because the chosen frames depend on it.
		if (resData != null && resData.resId == d.resId && cache_animSign==animSign) {
			if(reuseEvents){
				if(this.completeEvt == null)
				{
					completeEvt = new DortaviaEvent(DortaviaEventEnum.onCompleteEvent, null, null);					
				}
				this.dispatchEvent (this.completeEvt);
			} else {
				this.dispatchEvent (DortaviaEventEnum.onCompleteEvent);
			}
			return;
		}
		
		cache_source = d.url;
		cache_animSign = animSign;
		this.resData = d.createCopyData ();
		this.resData.userResourcesLoad = true;

		this.loadSpriteAnimation ();		
		
	}
	
	private void loadSpriteAnimation ()
	{
		// An empty scene or scene50 is replaced with the bound pop-up when there is one.
		if (string.IsNullOrEmpty (resData.scene) || resData.scene == DortaviaSceneEnum.scene50) {
			string bindPop = this.bindPop;
			if (!string.IsNullOrEmpty (bindPop)) {
				resData.scene = bindPop;
			}
		}
		
		//当前图片的图集与需要加载的图集相同时，不再加载
		if (image.sprite != null && image.sprite.texture.name == resData.atlas) {
			// The atlas is already on screen, so the loader is skipped and the sprites are read
			// from DortaviaThemeManager directly.
			onLoaderComplete(null);
			// The null event tells `onLoaderComplete` that no loader ran.
			return;
		}			
		this._unload ();
		// The loader and its listener are created once and reused for later loads, until
		// `UnloadAsset` or `Dispose` clears them.
		if (loader == null) {
			loader = new DortaviaLoader ();			
			loader.addEventListener(DortaviaEventEnum.onCompleteEvent, onLoaderComplete);		
		}

		loader.loadTarget = this;
		loader.fromImage = true;
		loader.load (this.resData);

	}

	/// <summary>
	/// Reports that loading is still needed while no frames are set.
	/// </summary>
	public override bool needCheckLoad ()
	{
		if (movieCp.sprites == null) {
			return true;
		}
		
		return false;
	}
	
	private void onLoaderComplete (DortaviaEvent evt)
	{
		if (resData == null || movieCp == null)
			return;
		bool loadSuccess = true;
		//图片加载失败
		if(loader == null && evt != null)
		{
			loadSuccess = false;
			DortaviaMonoBehaviour.LogWarning("DortaviaMotion error loader is null");
		}
		
		UIAtlas config =  DortaviaThemeManager.getAtlas( resData.atlas );
		//动画序列加载失败
		if (config == null) {
			loadSuccess = false;
			DortaviaMonoBehaviour.trace("DortaviaMotion error DortaviaSpriteAnimationConfig is null ",resData.url);
		}

		// On failure, onCompleteEvent is still dispatched, so listeners waiting for the load are
		// released.
		if(!loadSuccess)
		{
			this.movieCp.playEndHandle -= this.OnCallback;		
			this.movieCp.playEndHandle += this.OnCallback;
			
			if(reuseEvents){
				if(this.completeEvt == null)
				{
					completeEvt = new DortaviaEvent(DortaviaEventEnum.onCompleteEvent, null, null);					
				}
				this.dispatchEvent (this.completeEvt);
			} else {
				this.dispatchEvent (DortaviaEventEnum.onCompleteEvent);
			}
			return;
		}

		setAltas (config);
	}

	private void setAltas(UIAtlas config)
	{
		
		// An atlas without sprites leaves no frames but still counts as a completed load.
		if (config.sprites == null || config.sprites.Length == 0) {
			movieCp.sprites = null;
		} else {

			if (!string.IsNullOrEmpty (animSign)) {
				// This is a substring match in atlas order: with sprites walk_1, run_1 and walk_2
				// and animSign walk, the frames become walk_1 and walk_2.
				ArrayList a = new ArrayList ();
				
				for (int i = 0; i < config.sprites.Length; i ++) {					
					if (config.sprites [i].name.IndexOf (animSign) != -1)
						a.Add (config.sprites [i]);
			
				}			
				movieCp.sprites = new Sprite[a.Count];
				
				for (int i = 0; i < a.Count; i ++) {
					movieCp.sprites [i] = a [i] as Sprite;
					
				}
			} else {
				movieCp.sprites = new Sprite[config.sprites.Length];
				
				for (int i = 0; i < config.sprites.Length; i ++) {
					movieCp.sprites [i] = config.sprites [i];
					
				}				
			}
			
			movieCp.onLoadSpritesOK ();
			// If playback was requested before the frames arrived, the object is shown now.
			if (isPlaying)
				this.show (false);
		}
		
		UGUIstatistics.addAtlas (config, resData);
		
		this.movieCp.playEndHandle -= this.OnCallback;		
		this.movieCp.playEndHandle += this.OnCallback;
		
		if(reuseEvents){
			if(this.completeEvt == null)
			{
				completeEvt = new DortaviaEvent(DortaviaEventEnum.onCompleteEvent, null, null);					
			}
			this.dispatchEvent (this.completeEvt);
		} else {
			this.dispatchEvent (DortaviaEventEnum.onCompleteEvent);
		}
	}

	public int getTotalFrames ()
	{
		if (movieCp != null)
			return movieCp.frames;
		return 0;
	}

	DortaviaEvent playEndEvt;
	/// <summary>
	/// Runs when UISpriteAnimation raises playEndHandle.
	/// </summary>
	private void OnCallback ()
	{
        if (this.hidePlayEndEnabled)
        {
		    this.forceHide ();
        }
		if(reuseEvents){
			if(this.playEndEvt == null)
			{
				playEndEvt = new DortaviaEvent(DortaviaEventEnum.m_playEndEvent, null, null);				
			}
			this.dispatchEvent (this.playEndEvt);
		} else {
			this.dispatchEvent (DortaviaEventEnum.m_playEndEvent);
		}
	}
	
	public void setLoop ()
	{
		if (movieCp != null)
			movieCp.loop = true;
	}
	
	public void setFps (int n)
	{
		if (movieCp != null)
			movieCp.framesPerSecond = n;
	}
	
	public void setOnce ()
	{
		if (movieCp != null)
			movieCp.loop = false;
	}

	public void play ()
	{
		
		this.isPlaying = true;
		if (movieCp != null)
			movieCp.Play ();
		
		this.show (false);
	}

	/// <summary>
	/// Sets the playing flag, but unlike `play` it does not show the object.
	/// </summary>
	public void ResetToBeginning()
	{
		
		this.isPlaying = true;
		if (movieCp != null)
			movieCp.ResetToBeginning();
	}
	
	public void stop ()
	{
		this.isPlaying = false;
		if (movieCp != null)
			movieCp.Pause();
		
		this.hide ();
	}
	
	/// <summary>
	/// Passes both indices straight to UISpriteAnimation with no checks.
	/// </summary>
	public void setPlayRange (int n1, int n2)
	{
		if (movieCp != null) {
			movieCp.startIndex = n1;
			movieCp.endIndex = n2;
		}
	}

	/// <summary>
	/// 卸接资源。
	/// 该函数不会释放image.sprite中的图集，如果需要流量优化的场景
	/// 请使用UnloadAsset实现。
	/// </summary>
	public void unload()
	{
		// Clearing resData means a later load with the same resId really reloads.
		isPlaying = false;
		this.resData = null;
		_unload();
	}

	/// <summary>
	/// Keeps resData, because `loadSpriteAnimation` calls this just before it starts a new load for
	/// that data.
	/// </summary>
	private void _unload ()
	{
		this.stop ();
		if (image != null && image.sprite != null) {
			image.sprite = null;
		}
		
		if (movieCp != null)
			movieCp.unload ();
		
		if (loader!=null) {
			loader.unload ();
		}
	}

	/// <summary>
	/// 卸载资源
	/// 该函数会释放image.sprite中的图集
	/// 不会删除对象，你可以继续使用这个对象，重新装载资源
	/// 通过UnloadAsset能够降低内存
	/// </summary>
	public void UnloadAsset()
	{
		// On PC this returns at once, so nothing is released and the loader is kept.
		if (ToolUtils.isPC()) {
			return;
		}

		if (image != null && image.sprite != null)
        {

			Texture tex = image.sprite.texture;
			image.sprite = null;
			UnityEngine.Resources.UnloadAsset( tex );
		}

        if (loader != null)
        {
			// The loader is dropped, so the next load creates a new one with a new listener.
			loader.disposeAndDelCache( false );
        }
        loader = null;
        unload();
	}
	
    private bool child_dispose;
	/// <summary>
	/// The flag makes a repeated Dispose return at once.
	/// </summary>
	public override void Dispose ()
	{
		if (this.child_dispose)
			return;
		this.child_dispose = true;
		isPlaying = false;
		if (movieCp != null)
			movieCp.Dispose ();
		
		if (loader != null)
			loader.Dispose ();
		loader = null;
		unload ();
		base.Dispose ();
	}

	public void disposeAndDelCache ()
	{
		if (loader != null)
			loader.disposeAndDelCache ( false );
		Dispose ();
	}

	/// <summary>
	/// Each of the six pointer and drag events turns on raycastTarget so the Image can receive
	/// pointer input; the base class then handles the event.
	/// </summary>
	protected override void _callMouseEvt(string evtName)
	{
		if(evtName == DortaviaEventEnum.onClickEvent)
		{
			myAwake ();
			if(image != null)
			{
				image.raycastTarget = true;
			}
		}
		if(evtName == DortaviaEventEnum.onMouseUpEvent)
		{
			myAwake ();
			if(image != null)
			{
				image.raycastTarget = true;
			}
		}
		if(evtName == DortaviaEventEnum.onMouseDownEvent)
		{
			myAwake ();
			if(image != null)
			{
				image.raycastTarget = true;
			}
		}
		if(evtName == DortaviaEventEnum.onDragStart)
		{
			myAwake ();
			if(image != null)
			{
				image.raycastTarget = true;
			}
		}
		if(evtName == DortaviaEventEnum.onDragDropMove)
		{
			myAwake ();
			if(image != null)
			{
				image.raycastTarget = true;
			}
		}
		if(evtName == DortaviaEventEnum.onDragDropRelease)
		{
			myAwake ();
			if(image != null)
			{
				image.raycastTarget = true;
			}
		}


		base._callMouseEvt(evtName);
	}
}

public class DortaviaMotion_bone:DortaviaComponent
{
	public DortaviaMotion_bone ()
	{
	}
}
