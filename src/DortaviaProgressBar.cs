/*
 * Wraps a UI Slider and its fill Image, both found on first use by `myAwake`, and re-dispatches
 * slider changes as onChangeEvent with the current value. `tweenToVal` animates the value through
 * one reused DortaviaTweenBarValue and forwards its progress and completion events. Setting
 * `value` directly stops any running tween first.
 */
using UnityEngine;
using UnityEngine.UI;

public class DortaviaProgressBar:DortaviaComponent
{	
	public Slider slider;
	public Image overlay;
	private DortaviaTweenBarValue barTween;
	private float nextValue;
	public DortaviaProgressBar()
	{		
	}
	protected override void myAwake ()
	{
		if(_myAwake)
			return;
		base.myAwake ();
		
		slider = this.GetComponent<Slider>();

		slider.onValueChanged.AddListener (delegate(float a) {
			onSliderChange();
		});

		// Expects a child Fill Area with a child Fill that has an Image; any other layout fails
		// here.
		overlay = transform.Find ("Fill Area").Find("Fill").GetComponent<Image> ();
		UGUIstatistics.setImageSprite (overlay);
	}

	public override void OnDestroy ()
	{ 
		if (overlay != null)
			overlay.sprite = null;
		overlay = null;
		base.OnDestroy ();
	}

	public float value {
		get {
			this.myAwake ();
			return slider.value;
		}
		// Stopping the tween first keeps a running animation from overwriting the new value.
		set {
			myAwake();

			this.stopTween ();
			slider.value = value;
		}
	}

	public float maxValue {
		get {
			this.myAwake ();
			return slider.maxValue;
		}
		set {
			this.myAwake ();
			slider.maxValue = value;
		}
	}

	public float minValue {
		get {
			this.myAwake ();
			return slider.minValue;
		}
		set {
			this.myAwake ();
			slider.minValue = value;
		}
	}

	/// <summary>
	/// val 范围为0-1
	/// </summary>
	/// <param name="v">V.</param>
	public void setValue(float v)
	{
		this.myAwake ();
		slider.value = v;
	}

	public override float fillAmount 
    {
		get { return overlay.fillAmount; }
		set { this.myAwake(); overlay.fillAmount = value;}
	}

	private void onSliderChange()
	{
		// Each change builds a new event whose data is the slider value read after the change.
		DortaviaEvent evt= new DortaviaEvent(DortaviaEventEnum.onChangeEvent, null,null) ;
		evt.data = this.value;
		this.dispatchEvent (evt);
	}

	public void tweenToVal(float val,float tim)
	{
		this.myAwake ();
		// If the bar is already at the target, nothing plays and no onCompleteEvent is sent.
		if(this.value == val)
			return;
		if (barTween == null) {		
			barTween = new DortaviaTweenBarValue (this.gameObject, tim);
			barTween.addEventListener (DortaviaEventEnum.onCompleteEvent, onBarEnd);
			barTween.addEventListener (DortaviaEventEnum.onProgressEvent, onBarProgress);
		} else {
			barTween.duration = tim;
		}
		// The tween runs on the x component only; from 0.2 to 0.8 it goes from (0.2,0,0) to
		// (0.8,0,0) over `tim`.
		barTween.fromPos = new Vector3 (this.value, 0, 0);
		barTween.toPos = new Vector3 (val, 0, 0);
		
		barTween.play ();
	}
	
	void onBarProgress (DortaviaEvent e)
	{
		// Progress is sent on as a new event that carries the tween's own data.
		DortaviaEvent evt = new DortaviaEvent (DortaviaEventEnum.onProgressEvent, null, null);
		evt.data = e.data;
		dispatchEvent (evt);
	}
	
	void onBarEnd (DortaviaEvent e)
	{
		this.dispatchEvent (DortaviaEventEnum.onCompleteEvent);
	}
	
	public void stopTween ()
	{
		if (null != barTween) {
			barTween.stop ();
		}
	}


	public void setSelectedEnabled(bool bEnable)
	{
		myAwake ();
		slider.interactable = bEnable;
	}

	
	public bool getSelectedEnabled()
	{
		myAwake ();

		return slider.interactable;
	}

	

}
