/*
 * Carries the settings for one popup request: its sign and instance count, anchors, parent,
 * payloads, callbacks and sort order, plus de-duplicated lists of atlas and XML resources.
 * getLoadTotal sums these two lists.
 */
using UnityEngine;
using System;
using System.Collections;

public class DortaviaPopupwinData
{
    public delegate bool ConfirmWinCallback(object obj);
    public ConfirmWinCallback confirmWinCallback = null;
	public bool isConfirm = false;//是否是确认窗口
	public bool forceUserResouces = false;//数据是否强制更新
	public int popId=0;
	public bool checkURLBool = true;//是否检查窗口dll
	public bool fromLua = false;
	string _popSign;
	// 添加锚点支持
	public int anchorLeftVal,anchorRightVal,anchorBottomVal,anchorTopVal;
	public float anchorLeft=0f;
	public float anchorRight=1f;
	public float anchorBottom=0f;
	public float anchorTop=1f;
	public bool anchorEnabled=true; 	
	public GameObject parent;
	public string bindScene;
	public string popCls;
	public string popSign {
		get {
			return _popSign;

		}
		set {
			_popSign = value;
			// bindScene is the text after the last '/'. For example, "ui/shop" gives "shop", and a
			// sign with no slash gives the whole string.
			string[] ss = _popSign.Split('/');
			this.bindScene = ss [ss.Length - 1];
		}
	}
	/// <summary>
	/// 窗口id带个记数。
	/// </summary>
	/// <returns>The total.</returns>
	// 添加序号，多个窗口均显示问题 ：调用SandyPopupwinManager的显示隐藏生效
	public int popTot=-1;
	public string popSignTot{
		get {
			// The default popTot of -1 adds no suffix. With popTot 3, "ui/shop" becomes
			// "ui/shop#3", which tells instances of the same window apart.
			if (this.popTot >= 0) {
				return this.popSign + "#" + this.popTot;
			}
			return this.popSign;
		}
	}
	public bool addCollider = false;
	public object data;
	public object data2;
	// 增加弹窗等待时间
	public int startTime;
	// 增加数据加载过程回调
	public ResTempData.DataCallback dataCallback;
	public int dataProxyId = 0;
	public int loadingPopAtlas=0;
	public int loadingPopxml=0;
	public ArrayList popAtlas = new ArrayList();
	public void addAtlas(string s)
	{
		// ArrayList.IndexOf compares with Equals, so a string equal to one already in the list is
		// not added again.
		if(this.popAtlas.IndexOf(s)==-1)
		{
			this.popAtlas.Add(s);
		}
	}
	public ArrayList popXML = new ArrayList();
	public void addXML(string s)
	{
		if(this.popXML.IndexOf(s)==-1)
		{
			this.popXML.Add(s);
		}
	}
	// 加载总数
	public int getLoadTotal()
	{
        // Counts distinct entries only, because addAtlas and addXML skip duplicates. For example,
        // two atlases and one XML give 3.
        return popAtlas.Count + popXML.Count;
	}
	int _sortOrder = 0;//排序使用，自动是@本身SortOrder value加上bgSortOrder+layerIdx*100
	/// <summary>
	/// The getter and setter only store _sortOrder; being virtual lets subclasses change this.
	/// </summary>
	public virtual int sortOrder
	{
		set
		{
			this._sortOrder = value;
		}
		get
		{
			return this._sortOrder;
		}
	}
	public string showNPC;//戳那个npc，进入界面，通常由服务器传输，当前使用的是动态任务系统
	public bool isTop = false;//窗口在最上层显示
}
