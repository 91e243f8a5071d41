/*
 * A clickable check box that reports its checked state through onChangeEvent and can belong to a
 * group that enforces a single selection. DortaviaCheckBox wraps a Unity Toggle. When
 * pointer-click handling is set up, each click dispatches onChangeEvent with isOn. Once set up, it
 * registers with the DortaviaCheckGroup found on the Toggle's group object. The group holds every
 * registered box. Selecting a box through selected first clears all boxes in the group. The group
 * re-dispatches only checked-state changes from its members.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

/// <summary>
/// Check box that sends onChangeEvent with its isOn state, and may join a DortaviaCheckGroup found
/// through the Toggle's group.
/// </summary>
public class DortaviaCheckBox : DortaviaComponent
{
	/// <summary>
	/// Shared by every box: when true, the Toggle graphic's active state is forced to match the
	/// check state on each click and each programmatic select.
	/// </summary>
	public static bool syncCheckGraphic = true;
	public Toggle _checkBox;
	public Text _text;
	public DortaviaCheckGroup _checkGroup;
	private string _label = string.Empty;
	/// <summary>
	/// Keeps the PointerClick entry from being added more than once.
	/// </summary>
	private bool _bCreateButtonDownUpOut = false;
	/// <summary>
	/// Serialized initial state, applied in myAwake; the selected getter later overwrites it with
	/// the Toggle's isOn.
	/// </summary>
	public bool _selected;
	public DortaviaCheckBox()
	{
	}
	public virtual void Start()
	{
		myAwake();
	}
	protected override void myAwake()
	{
		if (_myAwake) {
			return;
		}
		base.myAwake();
		
		_checkBox = gameObject.GetComponent<Toggle>();
		_text = transform.Find("Label").GetComponent<Text>();
		
		_createEventDownUpOut();
		
		// Runs before getGroup, so the group is cleared here only if _checkGroup was already
		// assigned, for example in the inspector.
		selected = _selected;
		
		getGroup();
		
		// After registration the group can deselect this box and relay its checked events.
		if (_checkGroup != null) {
			_checkGroup.addGroupItem(this);
		}
	}
	
	protected void _createEventDownUpOut()
	{
		if (_bCreateButtonDownUpOut) {
			return ;
		}
		
		addEventTrigger();
		// With no trigger the flag stays false, so a later call retries the setup.
		if (_eventTrigger == null) {
			return;
		}
		//事件对象
		EventTrigger.Entry ee = new EventTrigger.Entry();
		UnityAction<BaseEventData> ua = new UnityAction<BaseEventData>(_onValueChangeHandle);
		_addCallback(ee,EventTriggerType.PointerClick, ua);
		
		_bCreateButtonDownUpOut = true;
	}
	
	private void _onValueChangeHandle(BaseEventData bed)
	{
		if(syncCheckGraphic&&_checkBox.graphic!=null)
			_checkBox.graphic.gameObject.SetActive(_checkBox.isOn);
		DortaviaEvent e = new DortaviaEvent(DortaviaEventEnum.onChangeEvent);
		e.target = this;
		e.data = _checkBox.isOn;
		dispatchEvent(e);
	}
	
	/// <summary>
	/// Returns the cached group if there is one. Otherwise it reads DortaviaCheckGroup from the
	/// Toggle's group object, and returns null when the Toggle has no group.
	/// </summary>
	public DortaviaCheckGroup getGroup()
	{
		myAwake();
		if (_checkGroup!=null) {
			return _checkGroup;
		}
		
		if (_checkBox.group == null) {
			return null;
		}
		_checkGroup = _checkBox.group.GetComponent<DortaviaCheckGroup>();
		return _checkGroup;
	}
	
	public string label
	{
		get { 
			myAwake();
			if (_text != null) {
				_label = _text.text;
			}
			return _label;
		}
		set {
			myAwake();
			_label = value;
			if (_text != null) {
				_text.text = _label;
			}
		}
	}
	
	override public void setSelected(bool v)
	{
		myAwake();
		selected = v;
	}
	
	public bool selected
	{
		get { 
			myAwake();
			if (_checkBox != null) {
				_selected = _checkBox.isOn;
			}
			return _selected;
		}
		set { 
			myAwake();
			// The order matters: closeAllCB also deselects this box, and _groupCallSelect(true)
			// then turns it back on.
			if (value && _checkGroup != null) {
				_checkGroup.closeAllCB();
			}
			_groupCallSelect(value);
		}
	}
	
	/// <summary>
	/// Sets state without dispatching onChangeEvent, since dispatch happens only in the click
	/// handler. isOn is written only when it differs.
	/// </summary>
	public void _groupCallSelect(bool bSelect)
	{
		_selected = bSelect;
		
		if (_checkBox != null) {
			
			if (_checkBox.isOn != bSelect) {
				_checkBox.isOn = bSelect;
			}
			if(syncCheckGraphic&&_checkBox.graphic!=null)
				_checkBox.graphic.gameObject.SetActive(bSelect);
		}
	}
}

public class DortaviaCheckGroup : DortaviaComponent
{
	private ToggleGroup _checkGroup;
	/// <summary>
	/// Holds the value until myAwake finds the ToggleGroup, where it is applied.
	/// </summary>
	private bool _allowSwitchOff = false;
	private List<DortaviaCheckBox> m_CBList = new List<DortaviaCheckBox>();
	public DortaviaCheckGroup()
	{
	}
	protected override void myAwake()
	{
		if (_myAwake) {
			return;
		}
		base.myAwake();
		
		_checkGroup = gameObject.GetComponent<ToggleGroup>();
		_checkGroup.allowSwitchOff = allowSwitchOff;
	}
	
	public bool allowSwitchOff
	{
		get { 
			return _allowSwitchOff;
		}
		set { 
			_allowSwitchOff = value;
			if (_checkGroup != null) {
				_checkGroup.allowSwitchOff = value;
			}
		}
	}
	
	/// <summary>
	/// Clears every registered box, including the one being selected.
	/// </summary>
	public void closeAllCB()
	{
		for (int i=0; i<m_CBList.Count; i++) {
			var item = m_CBList[i];
			item._groupCallSelect(false);
		}
	}
	
	public void addGroupItem(DortaviaCheckBox cb)
	{
		myAwake();
		// Adding the same box twice registers a second listener for it.
		m_CBList.Add(cb);
		cb.addEventListener(DortaviaEventEnum.onChangeEvent,_itemCheckChangeHandle);
	}
	
	private void _itemCheckChangeHandle(DortaviaEvent e)
	{
		// Only changes to checked are relayed; unchecking a member raises nothing from the group.
		if ((bool)e.data) {
			DortaviaEvent evt = new DortaviaEvent(DortaviaEventEnum.onChangeEvent);
			evt.target = e.target;
			evt.data = e.data;
			dispatchEvent(evt);
		}
	}
}
