/*
 * Builds one HTTP request from form fields, headers and an optional file, sends it with
 * UnityWebRequest inside a Task coroutine, and reports the outcome as dispatched events. Callers
 * fill the request through AddField, AddHeader, AddBinaryData or AddFilePath, then call post. post
 * adds the "local" language field and the optional verifyKey entry, starts a frame listener and
 * starts _post. The frame listener gives up on the request after a fixed number of frames and
 * sends upload progress each frame. _post chooses GET or POST, sends the request, dispatches a
 * complete or error event and calls stop, which clears the form so the instance can be reused.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SocialPlatforms;

public class DortaviaHttp : DortaviaDyMonoBehaviour
{
	/// <summary>
	/// form and header are created together by createForm and nulled together by ClearForm, so
	/// whenever form exists header exists too; addFilePart and _post depend on this.
	/// </summary>
	private WWWForm form = null;
	private Dictionary<string,string> header = null;
	/// <summary>
	/// A string copy of the fields for GetField, setVerifyKey and debug logging; only form is
	/// attached to the request.
	/// </summary>
	private Dictionary<string,string> bodyMap = null;
	private UnityWebRequest http = null;
	private	string httpURL = null;
	private Task task;
	private bool _isFile;
	private string filePath = string.Empty;
	private string fileKey = string.Empty;
	private string fileName = string.Empty;

	/// <summary>
	/// A non-empty key turns on setVerifyKey during post, but its value never appears in the
	/// generated string.
	/// </summary>
	public	string key = string.Empty;
	private int frameId;
	private int onFrame_n;

	/// <summary>
	/// stop calls this at the end of every request, so fields, headers and file settings from one
	/// request never carry into the next.
	/// </summary>
	public void ClearForm() {
		form = null;
		header = null;
		_isFile = false;
		
		filePath = string.Empty;
		fileKey = string.Empty;
		fileName = string.Empty;

		bodyMap = null;
	}
	
	private void createForm() {
		if (form == null)
			form = new WWWForm ();
		if(header == null)
			header = new Dictionary<string, string>();
	}
	
	public void AddHeader(string key, string val) {
		
		if(header == null)
			createForm ();
		
		header [key] = val;
	}
	
	public void AddField(string key, string val) {
		
		if(form == null)
			createForm ();
		
		if(string.IsNullOrEmpty(key))return;
		
		try{
			// A null or empty value goes into the form as an empty string, while bodyMap stores
			// the value exactly as passed.
			if(string.IsNullOrEmpty(val)){
				form.AddField(key,string.Empty);
			}else{
				form.AddField (key, val);
			}
			
			if(bodyMap == null)		
				bodyMap = new Dictionary<string, string>();	
			
			bodyMap.Add(key,val);
		}catch(Exception){}
	}

	public	string GetField(string key){
		if(bodyMap.ContainsKey(key)){
			return bodyMap[key];
		}
		return string.Empty;
	}
	
	public void AddBinaryData(string key, byte[] bs, string nm) {
		
		if(form == null)
			createForm ();
		
		_isFile = true;
		
		Debug.Log("文件长度:" + bs.Length);
		
		form.AddBinaryData(key, bs, nm);
		
	}	
	
	public void AddFilePath(string key, string path, string nm) {
		// This only records the path and name; addFilePart reads the file when the request is
		// built.
		if(!string.IsNullOrEmpty(path))	_isFile = true;
		filePath = path;
		fileKey = key;
		fileName = nm;
	}

	private void setVerifyKey(){
		if (string.IsNullOrEmpty (key))
			return;
		// Fields are sorted by key and concatenated as key, "= ", value with no separator, so b=2
		// and a=1 give "a= 1b= 2". The result is added to bodyMap only, not to the form.
		bodyMap = DortaviaMathUtils.DictionarySortByKey(bodyMap);
		string s = string.Empty;
		foreach (KeyValuePair<string,string> kv in bodyMap) {
			s = s + kv.Key + "= " + kv.Value;
		}
		
		bodyMap.Add("verifyKey",s);
	}
	
	private void addLocal ()
	{
		// "local" is added only if the caller has not set it already. Because AddField creates the
		// form, a form always exists after this step.
		if(bodyMap != null){
			if(!bodyMap.ContainsKey("local")){
				AddField("local",DortaviaVer.getSDKLanguage());
			}
		}else{
			AddField("local",DortaviaVer.getSDKLanguage());
		}
	}

	private void addFilePart ()
	{
		// When a caller forces multipart/form-data without supplying a file, an empty "file" part
		// is added so that WWWForm still builds a multipart body.
		if (!_isFile && header.ContainsKey ("Content-Type") && header ["Content-Type"] == "multipart/form-data") {
			AddBinaryData ("file", new byte[0], string.Empty);
		}
		
		if (_isFile) {
			if (!string.IsNullOrEmpty (filePath)) {
				
				// The whole file is read into one byte array before it is added to the form.
				byte[] bs = DortaviaIO.readFileByte (filePath);
				AddBinaryData (fileKey, bs, fileName);
				DortaviaDebug.loadLog ("http url", filePath);
			}
		}
	}

	public void post (string host)
	{
		httpURL = host;
		
		// Stopping the previous task leaves at most one _post coroutine running on this instance.
		if(task != null)
			task.Stop ();
		
		addLocal ();
		
		setVerifyKey();

		startFrame ();
		task = new Task (_post (), true);

		DortaviaDebug.loadLog("DortaviaHttp,",host);
	}

	private void startFrame ()
	{				
		// A nonzero frameId means a listener is already registered, so a repeated post does not
		// add a second one or reset the frame count.
		if (frameId > 0)
			return;
		onFrame_n = 0;
		frameId = addFrameListener (onFrame, "DortaviaHttp");			
		TimeManager.Instance().skipPause(frameId, true);
	}

	private void stopFrame ()
	{					
		removeFrameListener (frameId);
		frameId = 0;
		onFrame_n = -1;
	}
	
	private void onFrame (params object[] args)
	{		
		if(onFrame_n >= 0){
			onFrame_n ++;
			// At a target of 30 fps the request is dropped after 1800 frames. stop ends the task,
			// so this path dispatches neither a complete event nor an error event.
			if(onFrame_n >= DortaviaEngConfig.targetFrameRate * 60){
				onFrame_n = -1;
				stop();
				return;
			}
		}

		Update ();	
	}

	public override void Update ()	{

		base.Update ();

		if (http != null) {
			DortaviaEvent e = new DortaviaEvent(DortaviaEventEnum.onProgressEvent);
			// uploadProgress is a fraction from 0 to 1, sent on every frame while a request
			// exists.
			e.data = http.uploadProgress;
			dispatchEvent(e);
		}
	}
	
	public void stop ()	{

		ClearForm ();
		stopFrame ();

		if (http != null)
			http.Dispose ();

		http = null;

		if(task != null)
			task.Stop ();
	}
	
	private IEnumerator _post ()
	{

		
		// No fields sends a GET; an empty form body sends a plain POST; otherwise the form goes
		// out with the caller's headers and its own.
		if (form != null) {
			
			if (form.data.Length == 0) {

				try{
					http = UnityWebRequest.Post (httpURL, form);
					// Every branch sets the same timeout and a buffer download handler, so the
					// response text is available once the request is sent.
					http.timeout = DortaviaLoader.loadTimeout;
					http.downloadHandler = new DownloadHandlerBuffer ();


					DortaviaDebug.loadLog("DortaviaHttp1,",httpURL);
				}
				catch(Exception e){
					stop();
					yield break;
				}

			} else {
							
				addFilePart ();
				
				try{
					http = UnityWebRequest.Post (httpURL, form);
					http.timeout = DortaviaLoader.loadTimeout;
					http.downloadHandler = new DownloadHandlerBuffer ();
				}
				catch(Exception e){
					stop();
					yield break;
				}

				if (DortaviaDebug.enabled) {
					foreach (KeyValuePair<string,string> kv in bodyMap) {
						DortaviaDebug.Log ("post field,", kv.Key, kv.Value);
					}
				}
				
				// The caller's headers are applied first, so a form header with the same name
				// replaces the caller's value.
				foreach (KeyValuePair<string,string> kv in header) {
					http.SetRequestHeader (kv.Key, kv.Value);
				}

				// The form's own headers, including the Content-Type WWWForm generates, are copied
				// onto the request over the caller's.
				foreach (KeyValuePair<string,string> kv in form.headers) {
					
					string s = Convert.ToString (kv.Key);
					header [s] = Convert.ToString (kv.Value);
					http.SetRequestHeader (s, header [s]);
				}
				
				DortaviaDebug.loadLog ("DortaviaHttp2,", httpURL, form.data.Length);
			}			
		} else {

			try{
				http = UnityWebRequest.Get (httpURL);
				http.timeout = DortaviaLoader.loadTimeout;
				http.downloadHandler = new DownloadHandlerBuffer ();
			}
			catch(Exception e){
				stop();
				yield break;
			}

			DortaviaDebug.loadLog ("DortaviaHttp3,",httpURL);
		}

		yield return http.Send ();

		// An error string produces onErrorEvent carrying that string; otherwise onCompleteEvent
		// carries the response body as text.
		if(http.error != null){
			DortaviaDebug.LogWarning("http error",http.error,httpURL);

			DortaviaEvent e = new DortaviaEvent(DortaviaEventEnum.onErrorEvent);
			e.data = http.error;
			dispatchEvent(e);
		}else{
			
			DortaviaDebug.Log ("http complete", http.downloadHandler.text);
			
			DortaviaEvent e = new DortaviaEvent(DortaviaEventEnum.onCompleteEvent);
			e.data = http.downloadHandler.text;
			dispatchEvent(e);
		}
		
		// Ending with stop releases the request and clears the form, so a listener that calls post
		// again starts from empty fields.
		stop ();
	}

	public	override void Dispose (){
		base.Dispose ();
		stop ();
	}

	/// <summary>
	/// Unlike post, this path adds no verifyKey and starts no frame listener. The instance goes to
	/// SendHttpThreadPool, and getForm and getURL expose the prepared form and URL.
	/// </summary>
	public	void sendPostByThread(string url){
		httpURL = url;
		addLocal ();
		addFilePart ();
		SendHttpThreadPool.add (this);
	}

	public WWWForm getForm (){
		return form;
	}

	public string getURL (){
		return httpURL;
	}
}
