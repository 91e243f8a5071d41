/*
 * Extends Unity's ScrollRect so a two-finger pinch scales the content around the fingers while
 * one-finger drags still scroll. Update reads two moving touches each frame. Within the
 * MinScale/MaxScale and canZoomOut limits, it calls ZoomAtPositon1, which moves the content pivot
 * to the pinch point through setPiovt and then applies the new scale. The drag overrides hold
 * scrolling back while more than one finger is down. rt holds the content RectTransform from Start
 * and is shared by the zoom helpers.
 */
using UnityEngine;
using UnityEngine.UI;

public class override_ScrollRect  : ScrollRect
{
    /// <summary>
    /// Touch count recorded during a multi-finger drag; a value above 1 tells OnDrag that a pinch
    /// has just ended.
    /// </summary>
    int touchNum;

    public float ScaleSpeed = 0.01f;
    public float MinScale = 0.3f;
    public float MaxScale = 3.0f;
    private RectTransform rt;

    private Vector2 lastDelta = Vector2.zero;
    private Vector2 curDelta = Vector2.zero;
    private Vector2 centerPos = Vector2.zero;
    private Vector2 oldCenterPos = Vector2.zero;
    private float scaleBeforeZoom = 1;
    private Vector3 originalPos = Vector3.zero;
    protected override void Start()
    {
        rt = content;
    }
    public override void OnBeginDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        // Returning without the base call keeps ScrollRect from starting a scroll while a pinch is
        // under way.
        if (Input.touchCount > 1)
            return;
        base.OnBeginDrag(eventData);
    }
    public override void OnDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (Input.touchCount > 1)
        {
            touchNum = Input.touchCount;
            return;
        }
        else if (Input.touchCount == 1 && touchNum > 1)
        {
            // When a pinch drops to one finger mid-drag, restarting the base drag gives ScrollRect
            // a fresh start point at the remaining finger.
            touchNum = Input.touchCount;
            base.OnBeginDrag(eventData);
            return;
        }
        base.OnDrag(eventData);
    }

    public void setScaleParameter(float scale)
    {
        // Max zoom becomes three times the fit scale given by the caller; e.g. 0.5 allows up to
        // 1.5, and MinScale is left as it is.
        MaxScale = scale * 3;
    }

    private void ScaleAtPos(Vector3 scale, Vector3 center) {
        Vector3 oldPos = rt.transform.position;
        rt.transform.position = center;
        var dV3 = rt.transform.position - oldPos;
        var changeScale = new Vector3(-dV3.x / rt.transform.localScale.x, -dV3.y / rt.transform.localScale.y, transform.position.z);
        transform.localPosition = new Vector3(transform.localPosition.x + changeScale.x, transform.localPosition.y + changeScale.y, changeScale.z);
        rt.transform.localScale = scale;
    }

    private bool CheckMaxScale()
    {
        var s = rt.transform.localScale;
        // True while either axis is below MaxScale; ZoomAtPositon1 sets x and y to the same value,
        // so both normally agree.
        return s.x < MaxScale || rt.transform.localScale.y < MaxScale;
    }

    private bool CheckMinScale()
    {
        var s = rt.transform.localScale;
        return s.x > MinScale || rt.transform.localScale.y > MinScale;
    }

    private bool canZoomOut()
    {
        float height;
        height = rt.rect.height * rt.localScale.y;
        float width;
        width = rt.rect.width * rt.localScale.x;
        // Content narrower than 640 units after scaling may not shrink further.
        if (width < 640)
        {
            return false;
        }
        // The anchoredPosition and pivot terms cancel, so h is the scaled height minus 670 and w
        // the scaled width minus 670; e.g. a scaled height of 800 gives h = 130. Shrinking is
        // allowed only while both sizes exceed 670.
        float h = height * (1 - rt.pivot.y) - (320 - rt.anchoredPosition.y) + height * rt.pivot.y - (350 + rt.anchoredPosition.y);
        float w = width * (1 - rt.pivot.x) - (320 + rt.anchoredPosition.x) + width * rt.pivot.x - (350 - rt.anchoredPosition.x);
        if (h > 0 && w > 0)
        {
            return true;
        }
        return false;
    }

    private void ZoomAtPositon(RectTransform imageRt, Vector2 center, float scale)
    {

        Vector3 vecScale = new Vector3(scale, scale, 1);
        Vector3 vPos = (Vector3)center - (Vector3)imageRt.anchoredPosition;

        Matrix4x4 mTrans = Matrix4x4.TRS(vPos, Quaternion.identity, Vector3.one);
        Matrix4x4 mScale = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, vecScale);
        Matrix4x4 mTrans2 = Matrix4x4.TRS(-vPos, Quaternion.identity, Vector3.one);
        Matrix4x4 m = imageRt.localToWorldMatrix * mTrans * mScale * mTrans2;

        imageRt.localScale = new Vector3(m.m00, m.m11, m.m22);
        imageRt.position = new Vector3(m.m03, m.m13, m.m23);
    }
    /// <summary>
    /// The factor multiplies the current x scale. scaleBeforeZoom holds the current scale for setPiovt, so the
    /// pivot maths uses the size on screen before this step.
    /// </summary>
    private void ZoomAtPositon1(RectTransform imageRt, Vector2 center, float scale)
    {
        scale = rt.localScale.x * scale;

        scaleBeforeZoom = rt.localScale.x;
        setPiovt(center);
        // Both axes take the value derived from x, so any difference in y scale is dropped here.
        rt.localScale = new Vector3(scale, scale, 1);
        // Assigning the normalized positions after the scale change runs ScrollRect's setter
        // against the new content size. The 0.00001 shift is too small to see.
        horizontalNormalizedPosition -= 0.00001f;
        verticalNormalizedPosition -= 0.00001f;
    }

    private void setPiovt(Vector2 center)
    {
        // Normalized positions can leave 0..1 while the content overshoots, so they are clamped
        // before use.
        float left = horizontalNormalizedPosition;
        float bottom = verticalNormalizedPosition;
        if (left < 0)
        {
            left = 0;
        }
        if (left > 1)
        {
            left = 1;
        }
        if (bottom < 0)
        {
            bottom = 0;
        }
        if (bottom > 1)
        {
            bottom = 1;
        }
        var _rt = this.GetComponent<RectTransform>();
        float selfWitdth = _rt.rect.width;
        float selfHeight = _rt.rect.height;
        float contentWitdth = rt.rect.width * scaleBeforeZoom;
        float contentHeight = rt.rect.height * scaleBeforeZoom;

        // ex and ey are how far the viewport is scrolled into the content, from the left and from
        // the top, measured at the pre-zoom size.
        float ex = (contentWitdth - selfWitdth) * left;
        float ey = (contentHeight - selfHeight) * (1 - bottom);

        float dx = ex + center.x;
        // center is in screen pixels with y up, so Screen.height - center.y turns it into a
        // distance from the top; this treats viewport units as screen pixels.
        float dy = (ey + (Screen.height - center.y));

        // x and y are the pinch point as a fraction of the content; e.g. content 1000 wide,
        // viewport 500, left 0.5 and center.x 100 give ex 250, dx 350 and x 0.35.
        float x = (dx) / contentWitdth;
        float y = 1 - (dy) / contentHeight;

        var tempX = rt.rect.width * scaleBeforeZoom;
        var tempY = rt.rect.height * scaleBeforeZoom;

        var tempAP = rt.anchoredPosition;
        var tempPV = rt.pivot;

        // Shifting anchoredPosition by the pivot change times the scaled size keeps the content in
        // place on screen as the pivot moves, so the scale that follows grows around the pinch
        // point.
        rt.anchoredPosition = new Vector2(tempAP.x + (x - tempPV.x) * tempX, tempAP.y + (y - tempPV.y) * tempY);
        rt.pivot = new Vector2(x, y);
    }



    void Update()
    {
        if (Input.touchCount == 2)
        {
            Touch touchZero = Input.GetTouch(0);//获取第一个点  
            Touch touchOne = Input.GetTouch(1);//获取第二个点  
            // delta compares the finger spacing now with the spacing before this frame's movement.
            if (touchZero.phase == TouchPhase.Moved && touchOne.phase == TouchPhase.Moved)//当有两点触摸版上，并且有移动时  
            {
                centerPos = (touchZero.position + touchOne.position) / 2;
                // oldCenterPos is the midpoint before this frame's movement; the zoom centre is
                // the average of the old and new midpoints.
                oldCenterPos = (touchZero.position - touchZero.deltaPosition) / 2 + (touchOne.position - touchOne.deltaPosition) / 2;
                curDelta = touchZero.position - touchOne.position;//两个点的坐标差  
                lastDelta = (touchZero.position - touchZero.deltaPosition) - (touchOne.position - touchOne.deltaPosition);//上一次，两个点的坐标差  
                float delta = curDelta.magnitude - lastDelta.magnitude;
                if (delta > 0 ) //放大
                {
                    if(CheckMaxScale())
                    {
                        // Each qualifying frame applies a fixed 3.5% step, however far the fingers
                        // moved.
                        ZoomAtPositon1(rt, (centerPos + oldCenterPos) / 2, 1.035f);  //缩放比例
                    }
                }   
                else if (delta < 0) //缩小
                {
                    if (CheckMinScale())
                    {
                        if(canZoomOut())
                        {
                            // 0.966 is close to 1/1.035 (0.9662), so one shrink step roughly
                            // undoes one grow step.
                            ZoomAtPositon1(rt, (centerPos + oldCenterPos) / 2, 0.966f);
                        }
                    }
                }
            }
        }
    }
}
