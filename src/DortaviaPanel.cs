/*
 * Fades a UI subtree as one unit and plays a dissolve effect across it. myAwake gathers every
 * Image, RawImage and Text beneath this object once, inactive ones included. The alpha setter
 * pushes its value into those cached graphics, so graphics added after the first awake are not
 * faded. The mask toggle works only on a RectMask2D on this same object, and playDissolve looks up
 * its Dortavia children again on every call.
 */
using UnityEngine;
using UnityEngine.UI;

public class DortaviaPanel : DortaviaComponent
{
    Image[] mImages;
    RawImage[] mRawImages;
    Text[] mTexts;
    RectMask2D mRectMask2D;

    /// <summary>
    /// Holds the last alpha that was set. The getter returns it without reading the children, so a
    /// child's alpha changed elsewhere does not show here.
    /// </summary>
    public float _alpha = 1f;

    public DortaviaPanel ()
	{

	}

    protected override void myAwake()
    {
        // The guard stops the child lists from being rebuilt. The alpha and mask accessors call
        // myAwake each time, so they also work before Unity's own awake.
        if (_myAwake)
            return;

        base.myAwake();
        mImages = GetComponentsInChildren<Image>(true);
        mRawImages = GetComponentsInChildren<RawImage>(true);
        mTexts = GetComponentsInChildren<Text>(true);
        mRectMask2D = GetComponent<RectMask2D>();
    }

    public float alpha
    {
        get 
        {
            return _alpha;
        }
        set 
        {
            myAwake();
            _alpha = value;

            if (mImages != null)
            {
                for (int i = 0; i < mImages.Length; ++i)
                {
                    Image img = mImages[i];
                    Color col = img.color;
                    // Color is written back only for graphics whose alpha differs, and their RGB
                    // is left as it was.
                    if (col.a != value)
                    {
                        col.a = _alpha;
                        img.color = col;
                    }
                }
            }
            if (mRawImages != null)
            {
                for (int i = 0; i < mRawImages.Length; ++i)
                {
                    RawImage img = mRawImages[i];
                    Color col = img.color;
                    if (col.a != value)
                    {
                        col.a = _alpha;
                        img.color = col;
                    }
                }
            }
            if (mTexts != null)
            {
                for (int i = 0; i < mTexts.Length; ++i)
                {
                    Text img = mTexts[i];
                    Color col = img.color;
                    if (col.a != value)
                    {
                        col.a = _alpha;
                        img.color = col;
                    }
                }
            }
        }
    }

    public bool bEnableRectMask2D
    {
        get
        {
            myAwake();
            // Reports false when this object has no RectMask2D; in that case the setter does
            // nothing.
            return mRectMask2D != null && mRectMask2D.enabled;
        }
        set
        {
            myAwake();
            if (mRectMask2D != null)
            {
                mRectMask2D.enabled = value;
            }
        }
    }

	/// <summary>
	/// 播放溶解效果
	/// </summary>
    public void playDissolve()
    {
        // These are queried on each call rather than cached, so children created since the last
        // call also dissolve.
        m_dortaviaImages = GetComponentsInChildren<DortaviaImage>(true);
        m_dortaviaTexts = GetComponentsInChildren<DortaviaText>(true);

        for (int i = 0; i < m_dortaviaImages.Length; ++i)
        {
            DortaviaImage img = m_dortaviaImages[i];
            img.playDissolve();
        }
        for (int i = 0; i < m_dortaviaTexts.Length; ++i)
        {
            DortaviaText img = m_dortaviaTexts[i];
            img.playDissolve();
        }

        // The material manager's dissolve starts after every child has been started.
        UIMaterialManager.instance.playDissolve();	
    }

    private DortaviaImage[] m_dortaviaImages;
    private DortaviaText[] m_dortaviaTexts;
}
