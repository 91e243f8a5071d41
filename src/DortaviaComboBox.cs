/*
 * Wraps a Unity Dropdown. It fills the options from a list of strings and exposes the selection as
 * a 1-based index. Setting dataProvider rebuilds all options. A change in the dropdown raises
 * onChangeEvent carrying the 1-based index, and value reads or writes the shown label text.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System.Linq;

public class DortaviaComboBox : DortaviaComponent
{
	private Dropdown _dropdown;
	private Text _textComp;
	ArrayList _dataProvider;
	private string _value;
	[HideInInspector]
	protected int _selectedIndex = -1;
	public DortaviaComboBox()
	{
	}
	
	protected override void myAwake()
	{
		if (_myAwake) {
			return;
		}
		base.myAwake();
		
		_dropdown = gameObject.GetComponent<Dropdown>();
		
		if (_textComp == null) {
			_textComp = transform.Find("Label").GetComponent<Text>();
		}
		// The listener ignores its argument and reads _dropdown.value in onChangeHandle.
		_dropdown.onValueChanged.AddListener((int a)=>{onChangeHandle();});
	}
	
	public virtual void Start()
	{
		if (_textComp == null) {
			_textComp = transform.Find("Label").GetComponent<Text>();
		}
	}
	
	/// <summary>
	/// Splits on '|', so "a|b|c" gives three options, and an empty string gives one empty option.
	/// </summary>
	public void setDataProviderLua(string t)
	{
		string[] p = t.Split ('|');
		ArrayList al = new ArrayList(p);
		dataProvider = al;
	}
	
	public ArrayList dataProvider
	{
		get { 
			return _dataProvider;
		}
		set { 
			myAwake();
			_dataProvider = value;
			addItemRenderers();
		}
	}
	
	 public string value
	{
		get { 
			if (_textComp != null) {
				_value = _textComp.text;
			}
			return _value;
		}
		set { 
			myAwake();
			_value = value;
			if (_textComp != null) {
				_textComp.text = _value;
			}
		}
	}
	 
	/// <summary>
	/// The index is 1-based: a dropdown value of 0 reads as 1, and setting 3 selects option index
	/// 2.
	/// </summary>
	public int selectedIndex
	{
		get { 
			if (_dropdown != null) {
				_selectedIndex = _dropdown.value;
			}
			return _selectedIndex+1;
		}
		set { 
			myAwake();
			_selectedIndex = value-1;
			setSelectedIndex(_selectedIndex);
		}
	}
	
	private void onChangeHandle()
	{
		if (_dropdown == null) {
			return ;
		}
		_selectedIndex = _dropdown.value;
		DortaviaEvent e = new DortaviaEvent(DortaviaEventEnum.onChangeEvent);
		e.data = _selectedIndex+1;
		dispatchEvent(e);
	}
	
	private void setSelectedIndex(int index)
	{
		if (_dropdown == null) {
			return ;
		}
		
		// An out-of-range index, such as 0 from the public setter, leaves the selection unchanged.
		if (index<0 || index>=_dropdown.options.Count) {
			return  ;
		}
		_dropdown.value = index;
	}

	private void addItemRenderers()
	{
		if (_dropdown == null || dataProvider==null) {
			return;
		}
		_dropdown.ClearOptions();
		List<string> datas = new List<string>();
		for (int i=0; i<_dataProvider.Count; i++) {
			// Each entry is cast to string, so entries must be strings or null.
			datas.Add((string)_dataProvider[i]);
		}
		_dropdown.AddOptions(datas);
	}
}
