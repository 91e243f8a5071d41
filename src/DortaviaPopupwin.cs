/*
 * A popup panel that hides by moving itself to a far-off position instead of deactivating, unless
 * visibleChangeNoMove is set, in which case the base panel's show and hide are used. On hide it
 * saves its current local position and calls hideRenderAlpha. On show it moves back to the saved
 * position and calls showRenderAlpha. Awake marks the panel as a popup and sets itself as its
 * scene. addAnim lazily creates an Animation filled by DortaviaCore.copyPopAnim, and playAnim
 * restarts a clip on it.
 */
using UnityEngine;

public class DortaviaPopupwin: DortaviaPanel, IDortaviaBehaviourContext
{
    public Animation popAnim;
	public GameObject[] bindGos;
    public int startTime;//窗口打开等待事件
    public DortaviaPopupwinData popData;
    [Header("模式透明度")]
    public float modelContainerAlpha = 1f;
    [Header("全屏,关闭上一个窗口")]
    public bool isFullscreen = false;    // 全屏
	[Header("隐藏renderCam")]
	public bool hideRenderCam = false;
    [Header("模式")]
    public bool isModel = false;        // 是遮罩层
    [Header("有3d场景")]
    public bool have3DScene = false;    // 3d场景
    [Header("和其他窗口有公用3d场景")]
    public bool commHave3DScene = false;    // 3d场景
    [Header("是否用全局的3d相机")]
    public bool useGlobalCam = false;
    [Header("是否确定框")]
    public bool isConfirm = false;//是否是确认窗口
    [Header("全屏，隐藏ui")]
    public bool hideUI = false;	// 放在全屏才有效的
    [Header("隐藏主场景")]
	public bool hideScene = false;
	[Header("窗口动画")]
	public int openTween = 0;//窗口开启背板动画
	[Header("显示在最顶部")]
	public bool isTop = false;
    [Header("点击空白关闭")]
    public bool closeByClick = true;
	[Header("由窗口自身决定是否关闭窗口")]
    public bool closeBySelf = false;
	[Header("返回键")]
    public int backBtnEnabled = 2;//-1没有,0此界面back键无效,1robot,2此界面back键有效
	[Header("优化后面的场景")]
	public bool optBackCam = false;//简化后面的相机
	public bool visibleChangeNoMove = false;//隐藏的时候只是渲染位置偏移

	private bool _show = true;
	/// <summary>
	/// z of 1002 marks a position that hide has never saved. A saved position whose z is exactly
	/// 1002 would also not be restored by show.
	/// </summary>
	private Vector3 _cachePos = new Vector3(1002, 1002, 1002);
	public virtual void Awake()
	{
		isPopwin = true;
        scene = this;
	}

	
	// 统一动画播放
	public void addAnim(){
		// The component is only created and filled once; later calls keep whatever popAnim already
		// holds.
		if (popAnim == null) {
			popAnim = this.gameObject.AddComponent<Animation> ();
			popAnim.playAutomatically = false;

            DortaviaCore.copyPopAnim(popAnim);
        }
	}

	public void playAnim(string s){
		// This does nothing if addAnim was never called and no Animation was assigned.
		if (popAnim == null) {
			return;
		}
		// Stopping first makes a clip that is already playing start again from its beginning.
		popAnim.Stop ();
		popAnim.Play (s);
	}

    public override bool isShow()
    {
        if (visibleChangeNoMove)
        {
            return base.isShow();
        }
        // An inactive GameObject always counts as hidden, whatever _show says.
        if (!this.gameObject.activeSelf)
        {//未激活状态
            return false;
        }
        return _show;
    }
    public override void show(bool isFirst = false)
    {
        if (visibleChangeNoMove)
        {
            base.show(isFirst);
            return;
        }
        // Activation happens before the _show check, so a deactivated window whose _show is still
        // true becomes visible just by SetActive.
        if (!this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(true);
        }
        if (_show)
        {
            return;
        }
        _show = true;
        if (_cachePos.z != 1002)
        {
            this.transform.localPosition = _cachePos;
        }

        showRenderAlpha();
    }
    public override void hide()
    {
        if (visibleChangeNoMove)
        {
            base.hide();
            return;
        }
        if (!_show)
        {
            return;
        }
        _show = false;

        // The position must be saved before the move below, or show would restore the off-screen
        // position.
        _cachePos = this.transform.localPosition;

        this.transform.localPosition = new Vector3(1002, 1002, 1002);

        hideRenderAlpha();
    }
    //----------------------end win----------------------
}
