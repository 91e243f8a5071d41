/*
 * Builds a request from form fields, headers and binary parts and sends it with Unity's WWW inside
 * a coroutine run by a Task. The result comes back through dispatchEvent: onCompleteEvent carries
 * the response text and onErrorEvent carries the error text. Callers add headers and fields first,
 * then call post or gett, and each of these stops any previous task before it starts a new one.
 * post also adds a "local" field and a verifyKey entry to bodyMap. After a post, form and bodyMap
 * are cleared, but header stays until ClearForm.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DortaviaHttp2 : DortaviaDyMonoBehaviour
{
    public string key = string.Empty;

    private WWWForm form;
    private Dictionary<string, string> header;
    private Dictionary<string, string> bodyMap;
    private WWW http;

    private string httpURL;
    private Task task;

    public bool isJson;

    public DortaviaHttp2()
    {

    }

    public void ClearForm()
    {
        form = null;
        header = null;
        _isFile = false;
        bodyMap = null;
    }

    private void createForm()
    {
        form = new WWWForm();
        if (header == null)
            header = new Dictionary<string, string>();
    }

    public void AddHeader(string key, string val)
    {
        if (header == null)
        {
            createForm();
        }

        header[key] = val;
    }

    public void AddField(string key, string val)
    {
        if (form == null)
        {
            createForm();
        }

        if(string.IsNullOrEmpty(key))
        {
            return;
        }

        try
        {
            // A null or empty value is sent as an empty string, but bodyMap keeps the original
            // value, so a null adds nothing after "= " in verifyKey.
            if (string.IsNullOrEmpty(val))
            {
                form.AddField(key, string.Empty);
            }
            else
            {
                form.AddField(key, val);
            }

            if (bodyMap == null)
                bodyMap = new Dictionary<string, string>();
            // A repeated key makes Add throw, and the empty catch swallows it. By then the form
            // already holds the second field, while bodyMap keeps the first value.
            bodyMap.Add(key, val);

        }
        catch (Exception)
        {

        }

    }

    private bool _isFile;
    public void AddBinaryData(string key, byte[] bs, string nm)
    {
        if(form == null)
        {
            createForm();
        }
        // Tells _post that a real binary part exists, so it does not add the empty "file"
        // placeholder.
        _isFile = true;
        form.AddBinaryData(key, bs, nm);
    }
    
    /// <summary>
    /// Sorts bodyMap by key and sets its verifyKey entry, built from key + "= " + value per pair, e.g.
    /// {b:2, a:1} gives "a= 1b= 2". Skipped when key is empty; the entry goes into bodyMap only.
    /// </summary>
    private void setVerifyKey()
    {
        if (string.IsNullOrEmpty(key))
        {
            return;
        }
        bodyMap = DortaviaMathUtils.DictionarySortByKey(bodyMap);
        string _body = string.Empty;
        foreach (KeyValuePair<string, string> kvp in bodyMap)
        {
            _body = _body + kvp.Key + "= " + kvp.Value;
        }
        bodyMap["verifyKey"] = _body;
    }

    public void post(string host)
    {
        httpURL = host;
        
        if (task != null)
        {
            task.Stop();
        }
        // "local" is added only when missing and before setVerifyKey, so it is always part of the
        // verifyKey string.
        if (bodyMap != null)
        {
            if (!bodyMap.ContainsKey("local"))
            {
                AddField("local", DortaviaVer.getSDKLanguage());
            }
        }
        else
        {
            AddField("local", DortaviaVer.getSDKLanguage());
        }
        setVerifyKey();
        task = new Task(_post(), true);
        task.setSkipPause(true);
        DortaviaDebug.loadLog("DortaviaHttp,", host);

    }

    IEnumerator _post()
    {
        // The form is read only after this wait, so AddField calls made after post in the same
        // frame are still sent.
        yield return new WaitForEndOfFrame();
		if(form != null)
		{
			if(form.data.Length == 0)
			{
				// A form with no encoded data is sent with null post data and only the collected
				// headers.
				http = new WWW(httpURL, null, header);
			}
			else
			{
			
                // Adding any binary part makes WWWForm encode as multipart, so a caller who asks
                // for multipart/form-data without a file gets an empty "file" part.
                if(!_isFile && header.ContainsKey("Content-Type") && header["Content-Type"] == "multipart/form-data")
                {
                    //multipart/form-data
                    AddBinaryData("file", new byte[] { }, "");
                    Debug.Log(" AddBinaryData(file, new byte[] { })");
                }

				// The form's own headers, such as its Content-Type with the multipart boundary,
				// overwrite matching entries in header.
				Dictionary<string, string>.Enumerator enumerator = form.headers.GetEnumerator ();
				while(enumerator.MoveNext())
				{
					KeyValuePair<string, string> current = enumerator.Current;
					string k = Convert.ToString(current.Key);
					header[k] = Convert.ToString(current.Value);
				}

				http = new WWW (httpURL, form.data,header);
			}
		}
		else
		{			
			http = new WWW (httpURL);
		}
        yield return http;

        if (http.error != null)
        {
            DortaviaDebug.LogWarning("http error", http.error, httpURL);
            DortaviaEvent se = new DortaviaEvent(DortaviaEventEnum.onErrorEvent, null);
            se.data = http.error;
            dispatchEvent(se);
        }
        else
        {
            DortaviaDebug.Log("http complete", http.text);
            DortaviaEvent se = new DortaviaEvent(DortaviaEventEnum.onCompleteEvent, null);
            se.data = http.text;
            dispatchEvent(se);
        }
        // form and bodyMap are reset here, so the next post builds its fields and verifyKey anew;
        // header and _isFile stay until ClearForm.
        form = null;
        bodyMap = null;
        http.Dispose();
        http = null;
	
        task.Stop();
    }

    public void gett(string host)
    {
        httpURL = host;

        if (task != null)
        {
            task.Stop();
        }
        setVerifyKey();
        task = new Task(_gett(),true);
        task.setSkipPause(true);
        DortaviaDebug.loadLog("DortaviaHttp,", host);
    }

    IEnumerator _gett()
    {
        // Sends a plain request to httpURL and ignores form and header; bodyMap is not cleared
        // here, so the verifyKey entry stays in it.
        http = new WWW(httpURL);
        yield return http;
        if (http.error != null)
        {
            DortaviaEvent se = new DortaviaEvent(DortaviaEventEnum.onErrorEvent, null);
            se.data = http.error;
            dispatchEvent(se);
            DortaviaDebug.LogError("http error", http.error, httpURL);
        }
        else
        {
            DortaviaEvent se = new DortaviaEvent(DortaviaEventEnum.onCompleteEvent, null);
            se.data = http.text;
            dispatchEvent(se);
            DortaviaDebug.Log("http complete",http.text);
        }
        http.Dispose();
        http = null;
        task.Stop();

    }	
}
