/*
 * Groups the popup cells created for one popup class. disposePopwin hides each cell, moves it
 * under the static delUIobj, stamps its dispose time and adds it to
 * DortaviaPopupwinManager.cachePopcells, then empties its own list. delUIobj must be set before
 * disposal.
 */
using UnityEngine;
using System.Collections.Generic;

public class DortaviaPopupwinCache {

	public static GameObject delUIobj;
	public string popCls;
    List<DortaviaPopupCell> cells = new List<DortaviaPopupCell>();
	public DortaviaPopupwinCache()
	{
		
	}

	public void add(DortaviaPopupCell cell)
	{
		this.cells.Add(cell); 
	}

	//释放，隐藏
	public void disposePopwin(){
		for (int i = 0; i < cells.Count; i++) {
			cells [i].hide ();
			cells[i].transform.parent = delUIobj.transform;
            cells[i].disposeTime = DortaviaTimeUtils.getRealTime();
            DortaviaPopupwinManager.cachePopcells.Add(cells[i]);
		}
		this.cells.Clear();
	}
}
