using UnityEngine;
using UnityEngine.UI;

public class DortaviaInput:DortaviaComponent
{
	public static bool hideMobileInput = true;
	public InputField _inputField;

	public Text _textComp;
	public Text _placeholder;

	private bool _isPassword;
	private string _defaultText = string.Empty;	
	private string _text = string.Empty;
	private int _maxChar = -1;
	public bool _bFilterEmoji = true;
	public static bool reuseEndEvt = true;
	public static bool reuseChangeEvt = true;

	public DortaviaInput ()
	{		
	}

	protected override void myAwake ()
	{
		if (_myAwake)
			return;

		base.myAwake ();

		_inputField = this.gameObject.GetComponent<InputField> ();

		if (_textComp == null)
			_textComp = transform.Find ("Text").GetComponent<Text> ();

		if (_placeholder == null)
			_placeholder = transform.Find ("Placeholder").GetComponent<Text> ();

		_inputField.onValueChanged.AddListener (delegate(string a) {
			onTextChange();
		});

		_inputField.onEndEdit.AddListener (delegate(string a) {
			onSubmit();
		});

		#if UNITY_IPHONE
		if(hideMobileInput)
		{
			_inputField.shouldHideMobileInput = true;
		}
		#endif

	}
	
	private void Start ()
	{
		this.myAwake ();
	}

	public void isNumber ()
	{
		this.myAwake ();
		if (_inputField != null) {
			_inputField.contentType = InputField.ContentType.IntegerNumber;
		}
	}
	
	public bool readOnly {
		get {
			return _inputField != null && _inputField.readOnly;
		}
		set { 
			this.myAwake ();
			if (_inputField != null)
				_inputField.readOnly = value;
		}
	}
	
	public override void addEventListener (string evtName, int callback, string sign = "")
	{
		this.myAwake ();
		base.addEventListener (evtName, callback, sign);
	}

	public bool bFilterEmoji
	{
		get{ return _bFilterEmoji;}
		set{ _bFilterEmoji = value;}
	}

	DortaviaEvent changeEvt;
	public void onTextChange ()
	{		
		string text = _inputField.text;
		if (bFilterEmoji)
		{
			text = UGUITools.replaceIllegalText(text);
		}
		else
		{
			text = UGUITools.replaceIllegalTextWithoutEmoji(text);
		}

		if (text != _inputField.text) {
			_inputField.text = text;
		}else if(reuseChangeEvt){
			if(changeEvt == null){
				changeEvt = new DortaviaEvent(DortaviaEventEnum.onChangeEvent,null,null);
			}
			this.dispatchEvent(changeEvt);
		}else{
			this.dispatchEvent (DortaviaEventEnum.onChangeEvent);
		}	
	}

	DortaviaEvent endEvt;
	public void onSubmit ()
	{
		if(reuseEndEvt){
			if(endEvt == null){
				endEvt = new DortaviaEvent(DortaviaEventEnum.t_onEndEvent,null,null);
			}
			this.dispatchEvent (endEvt );
		}else{
			this.dispatchEvent (DortaviaEventEnum.t_onEndEvent);
		}		
	}

	public bool isPassword {
		get {
			if (_inputField != null) {
				_isPassword = _inputField.inputType == InputField.InputType.Password;
			}

			return _isPassword;
		}
		set {  
			this.myAwake ();
			_isPassword = value;
			if (_inputField != null) {
				if (_isPassword) {
					_inputField.inputType = InputField.InputType.Password;
				} else {
					_inputField.inputType = InputField.InputType.Standard;
				}
			}
		}
	}
	
	public string defaultText {
		get {
			if (_placeholder != null) {
				_defaultText = _placeholder.text;
			}

			return _defaultText;
		}
		set {  
			this.myAwake ();
			_defaultText = value;
			if (_placeholder != null) {
				_placeholder.text = _defaultText;
			}	
		}
	}
	
	public string text {
		get {
			this.myAwake ();
			if (_inputField != null) {
				_text = _inputField.text;
			}
			
			return _text;
		}
		set {  
			this.myAwake ();
			_text = value;
			if (_inputField != null) {
				_inputField.text = _text;
			}
		}
	}
	
	public int maxChar {
		get {
			if (_inputField != null) {
				_maxChar = _inputField.characterLimit;
			}
			
			return _maxChar;
		}
		set {  
			this.myAwake ();
			_maxChar = value;
			if (_inputField != null) {
				_inputField.characterLimit = _maxChar;
			}
		}
	}
	
	public void ActivateInputField ()
	{
		this.myAwake ();
		if (_inputField != null) {
			_inputField.ActivateInputField ();
		}

	}
	
	public void DeactivateInputField ()
	{
		this.myAwake ();
		if (_inputField != null) {
			_inputField.DeactivateInputField ();
		}
	}

	public void sendInputAdaption(float height)
	{
	}

	bool keyboardListened;
	public void openKeyboard()
	{
		// The end-edit listener stays on the field, so it is added once.
		if (keyboardListened)
			return;
		keyboardListened = true;
		_inputField.onEndEdit.AddListener(delegate (string a)
		{
			LockInput (_inputField);
		});
	}

	void LockInput (InputField input)
	{
	}
}
