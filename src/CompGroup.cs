/*
 * Keeps one selected member among a list of components, like a radio group. add turns off each
 * member's disSelectEnabled and, when selectEnable is on, routes its clicks to onBtnClick.
 * onBtnClick looks up the clicked member's index and passes it to setSelectedIndex.
 * setSelectedIndex clears every member, marks the chosen one and dispatches onChangeEvent with the
 * index in data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class CompGroup:DortaviaDyMonoBehaviour {
	[HideInInspector]
	protected int _selectedIndex = -1;
	public int selectedIndex{
		get { return _selectedIndex;}
		set { setSelectedIndex(value); }
	}
	public bool selectSameEvt = false;
    /// <summary>
    /// Read only inside add, so changing it later neither hooks nor unhooks the click listener on
    /// members already added.
    /// </summary>
    public bool selectEnable = true;
	private List<DortaviaComponent>  ls = new List<DortaviaComponent>();
	public void add(DortaviaComponent comp){
		ls.Add(comp);
		comp.disSelectEnabled = false;
        if(selectEnable){
            comp.addEventListener(DortaviaEventEnum.onClickEvent,onBtnClick,string.Empty);
        }
	}
    public void remove(DortaviaComponent comp){
        if(ls.IndexOf(comp) != -1){
            // Removing an earlier member moves the selection down one; removing the selected one clears it.
            if(ls.IndexOf(comp) <= _selectedIndex){
                _selectedIndex = ls.IndexOf(comp) < _selectedIndex ? _selectedIndex - 1 : -1;
            }
            ls.Remove(comp);
        }
    }
	private void onBtnClick(DortaviaEvent evt){
		setSelectedIndex(getIndexByChild(evt.target as DortaviaComponent));
	}
	//设置选中状态
	public void setSelectedIndex(int ind){
		// Picking the index that is already selected does nothing unless selectSameEvt is set. An
		// out-of-range index is ignored and keeps the old selection; this includes the -1 returned
		// for a click target not in the list.
		if (selectedIndex == ind && !selectSameEvt) {
			return;		
		}
		if (ind < 0 || ls.Count <= ind) {
			return ;
		}
		_selectedIndex = ind;
		setAllEnabledFalse();
		setSelect(ls[selectedIndex]);
		DortaviaEvent evt = new DortaviaEvent(DortaviaEventEnum.onChangeEvent);
		evt.data = selectedIndex;
        dispatchEvent(evt);
	}
	/// <summary>
	/// 获取子控件的索引
	/// </summary>
	protected int getIndexByChild(DortaviaComponent ob){
		return ls.IndexOf(ob);
	}
	/// <summary>
	/// 设置所有子控件不选中
	/// </summary>
	protected void setAllEnabledFalse(){
        for(int len = ls.Count,i=0;i<len;i++){
            ls[i].setSelected(false);
		}
	}
	/// <summary>
	/// 设置指定子控件选中
	/// </summary>
	protected void setSelect(DortaviaComponent btn){
		btn.setSelected(true);
	}
}
