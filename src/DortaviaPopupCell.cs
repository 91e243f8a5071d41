/*
 * Panel visibility control. Unless visibleChangeNoMove is set, hiding moves the panel to a far
 * sentinel position, and showing restores the saved position.
 */
using UnityEngine;

public class DortaviaPopupCell:DortaviaComponent
{
	private bool _show = true;
	/**有些panel是不能直接切换的，
	 * 通过false改变panel状态需要移动其位置
	 * true仅仅改变panel显示状态
	 * **/
	public bool visibleChangeNoMove;
	/// <summary>
	/// Last position before hiding. The sentinel z of 1002 means nothing has been saved yet, so
	/// show leaves the position alone.
	/// </summary>
	private Vector3 _cachePos = new Vector3(1002,1002,1002);

	public DortaviaPopupCell()
	{
				
	}
	
	/// <summary>
	/// In move mode, an inactive GameObject always counts as hidden, whatever _show says.
	/// </summary>
	public override bool isShow ()
	{
		if(visibleChangeNoMove)
		{
			return base.isShow();
		}
		if(gameObject.activeSelf==false)
		{
			return false;
		}
		return _show;
	}

	public override void show (bool isFirst = false)
	{
		if(visibleChangeNoMove)
		{
			base.show(isFirst);
			return;
		}
		if(gameObject.activeSelf==false)
		{
			gameObject.SetActive(true);
		}
		// If already shown, only the activation above takes effect.
		if(_show)
		{		
			return;
		}			
		_show = true;
		if(_cachePos.z!=1002)
		{
			transform.localPosition = _cachePos;
		}
		showRenderAlpha();
	}
	
	public override void hide()
	{
		if(visibleChangeNoMove)
		{
			base.hide();
			return;
		}
		if(_show==false)
		{			
			return;
		}	
		_show = false;	
		// A disposed cell is marked hidden without being moved or having its renderers changed.
		if(isDispose)
		{
			return;
		}
		_cachePos = transform.localPosition;
		transform.localPosition = new Vector3(1002,1002,1002);		
		hideRenderAlpha();
	}
}
