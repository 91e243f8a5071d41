/*
 * Base for scrolling text-and-image areas, holding a ScrollRect, a list of item renders and a
 * lazily fetched content RectTransform.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DortaviaTextImgAreaBase : DortaviaComponent
{
	protected ScrollRect scrollRect;
	protected RectTransform _scrollRectTran = null;

    protected List<DortaviaItemRender> items = new List<DortaviaItemRender>();

	public DortaviaTextImgAreaBase ()
	{
		
	}
	
	protected override void myAwake ()
	{
		if (_myAwake)
			return;
		
		base.myAwake ();
	}

    protected RectTransform getScrollRectTran()
    {
        // The content transform is cached after the first successful lookup; this returns null
        // while the scroll rect or its content is missing.
        if (_scrollRectTran == null && scrollRect != null && scrollRect.content != null)
        {
            _scrollRectTran = scrollRect.content.GetComponent<RectTransform>();
        }
        return _scrollRectTran;
    }
}
