/*
 * Scrolls a container's ScrollRect so that the selected item is fully visible, on each axis the
 * ScrollRect enables. For each axis, the item's span comes from its index and the fixed item size,
 * shifted by the content's anchored position. If that span leaves the viewport, a normalized
 * position is computed and given both to the container through setTargetPos and to the ScrollRect.
 */
using UnityEngine;
using UnityEngine.UI;

public class DortaviaSelectWarpScroll : DortaviaSelectWarpBaseScroll {
	public DortaviaSelectWarpScroll (DortaviaContainerComponent _container) : base (_container) {
	}
	protected override void scrollToSelectItem() {
		ScrollRect sr = container.getScrollRectComponent ();
		if (sr == null) {
			return;
		}
		if (sr.horizontal) {
			scrollH (sr, container.selectedIndex);
		}
		if (sr.vertical) {
			scrollV (sr, container.selectedIndex);
		}
	}

	/// <summary>
	/// Assumes a DortaviaScrollContainerBase laid out in columns of viewportRow items. Example:
	/// viewportRow 2, itemWidth 100, view 300, content 1000 gives offset 700; item 9 sits in column
	/// 4 at 400..500, so its right edge is aligned: (500-300)/700 ≈ 0.29.
	/// </summary>
	void scrollH(ScrollRect sr, int dataID){
		DortaviaScrollContainerBase con = container as DortaviaScrollContainerBase;
		RectTransform perentRect = sr.viewport;
		RectTransform rt = sr.content;
		float vpWidth = perentRect.rect.size.x;
		float totalWidth = rt.rect.size.x;
		float offset = totalWidth - vpWidth;
		// Content no wider than the viewport cannot scroll, and returning here also keeps the
		// later division off a zero or negative offset.
		if (offset <= 0) {
			return;
		}
		float viewLeft = 0;
		float viewRight = vpWidth;
		int column = dataID / con.viewportRow;
		float wLeft = column * con.itemWidth;
		float wRight = wLeft + con.itemWidth;
		float itemLeft = (wLeft + rt.anchoredPosition.x);
		float itemRight = (wRight + rt.anchoredPosition.x);
		if (itemLeft >= viewLeft && itemRight <= viewRight) {
			return;
		}
		// An item cut off on the left is aligned to the left edge: its left offset divided by the
		// scroll range, capped at 1.
		if (itemLeft < viewLeft) {
			float result = wLeft;
			float fraction = result / offset;
			if (fraction > 1) {
				fraction = 1;
			}
			con.setTargetPos (fraction);
			sr.horizontalNormalizedPosition = fraction; 
		}else if(itemRight > viewRight){
			float result = wRight - viewRight;
			float fraction = result / offset;
			if (fraction < 0) {
				fraction = 0;
			}
			con.setTargetPos (fraction);
			sr.horizontalNormalizedPosition = fraction ; 
		}
	}
	void scrollV(ScrollRect sr, int dataID){
		DortaviaScrollContainerBase con = container as DortaviaScrollContainerBase;

		RectTransform rt = sr.content;
		// The height comes from the container's getViewHeight, not from the viewport rect as in
		// scrollH.
		float vpHeight = con.getViewHeight();
		float totalHeight = rt.rect.size.y;
		float offset = totalHeight - vpHeight;
		if (offset <= 0) {
			return;
		}
		float viewTop = 0;
		// Vertical positions grow downward, so the view runs from 0 at the top to -vpHeight.
		float viewBottom = -vpHeight;
		// Each row holds viewportCol items: with viewportCol 3 and itemHeight 50, item 7 is in row
		// 2 and spans -100 to -150.
		int row = dataID / con.viewportCol;
		float hTop = -(row * con.itemHeight);
		float hBottom = hTop - con.itemHeight ;

		float itemTop = (hTop + rt.anchoredPosition.y);
		float itemBottom = (hBottom + rt.anchoredPosition.y);
		if (itemTop <= viewTop && itemBottom >= viewBottom) {//可视区域
			return;
		}
		if (itemTop > viewTop) {
			float result = -hTop;
			float fraction = result / offset;
			if (fraction > 1) {
				fraction = 1;
			}
			// Normalized vertical position is 1 at the top and 0 at the bottom, so the measure
			// from the top is inverted. With content 1000 and view 300, an item whose top is at
			// -100 gives 100/700 ≈ 0.14, which is set as 0.86.
			fraction = 1 - fraction;
			con.setTargetPos (fraction);
			sr.verticalNormalizedPosition = fraction;
		}else if(itemBottom < viewBottom){
			// An item cut off at the bottom has its bottom edge aligned to the viewport's bottom.
			float result = viewBottom - hBottom ;
			float fraction = result / offset;
			if (fraction < 0) {
				fraction = 0;
			}
			fraction = 1 - fraction;
			con.setTargetPos (fraction);
			sr.verticalNormalizedPosition = fraction; 
		}
	}
}
