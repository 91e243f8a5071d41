/*
 * Plays a frame-by-frame animation on the attached RawImage, loading the textures named by
 * `source` plus a frame index from Resources. Assigning a new `source` starts playback, and each
 * Update shows one frame. Frames are loaded lazily the first time they are reached, then reused
 * from a cache until `unload` releases them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class DortaviaImageFrame:DortaviaComponent
{
    /// <summary>
    /// Number of frames in the sequence; while it is 0, `startLoad` does nothing and the cache is
    /// kept.
    /// </summary>
    public int totalImage;
    private RawImage img;
    private string _source = string.Empty;
    /// <summary>
    /// Holds frame textures in frame order; entry i is the texture for `_source + i`.
    /// </summary>
    private List<Texture2D> cacheimgs = new List<Texture2D>();
	/// <summary>
	/// -1 means stopped; Update ignores the component until this is 0 or more.
	/// </summary>
	private int imgIndex = -1;
    public DortaviaImageFrame()
		{		
		}
	public string source
	{
		get{ return _source;}
		set{
			if(_source == value) return;
			_source = value;
			startLoad();
		}		
	}
    private bool isPlaying;

    private void startLoad()
    {
        if (img == null)
            img = this.GetComponent<RawImage>();
        // The RawImage is looked up once and kept; if it is missing, setting `source` has no
        // effect.
        if (totalImage == 0 || img == null) return;
        if (string.IsNullOrEmpty(_source))
        {
            unload();
            return;
        }

        unload();
        imgIndex = 0;
        isPlaying = true;
        // Update is called right away so the first frame appears on assignment, not one frame
        // later.
        Update();
        if (img != null)
        {
            Color col = img.color;
            col.a = 1;
            img.color = col;

        }
    }
    
    void Update()
    {
        if (imgIndex == -1 || isPlaying == false || img == null) return;
        // Wraps back to the first frame once the index passes the last one.
        if (imgIndex >= totalImage) imgIndex = 0;
        Texture2D tt;
        // The index only ever rises by one from 0, so a cache miss always appends at the right
        // slot; with totalImage 3 the frames `source0`, `source1` and `source2` are loaded on the
        // first three Updates, and later Updates read them from the cache.
        if (cacheimgs.Count <= imgIndex)
        {
			tt = Resources.Load(_source + imgIndex , typeof(Texture2D) ) as Texture2D;		
           
            cacheimgs.Add(tt);
        }
        else
        {
            tt = cacheimgs[imgIndex];
        }
		if(img.texture != tt)
			img.texture = tt;
	
		imgIndex ++;

    }
    public override void OnDestroy()
    {
        if (img != null)
            img.texture = null;
        img = null;
        base.OnDestroy();       
    }
    public void unload()
    {
        this.stop();
        for (int i = 0; i < cacheimgs.Count; i ++)
        {
            UnityEngine.Resources.UnloadAsset(cacheimgs[i]);
        }
        cacheimgs.Clear();
    }
    public void play()
    {

        isPlaying = true;
        // The index restarts, but cached textures are kept, so a replay loads nothing new.
        imgIndex = 0;
    }
    public void stop()
    {
        isPlaying = false;
        imgIndex = -1;
    }
    private bool child_dispose;
    public override void Dispose()
    {
        // The flag makes a repeated Dispose return at once.
        if (this.child_dispose) return;
        this.child_dispose = true;
		this.unload ();
		base.Dispose();
	
	}
}
