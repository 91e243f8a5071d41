/*
 * Downloads files on a background thread, one queued job at a time, with HttpWebRequest, and
 * resumes from a partial file already on disk. push adds a job under a lock from any thread.
 * HandleLog polls every 100 ms and calls download, which takes the first job, opens or creates the
 * local file, requests the remaining byte range and streams it to disk in 512-byte chunks.
 * Progress, completion and errors go back through the job's RequestMessageQueue objects. stop
 * resets all per-job state, and its _stop flag both ends the read loop and silences later error
 * reports for that job.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Net.Security;
using System.Text;

public class DownloadFile2 : ThreadBase
{
	private string httpURL = string.Empty;
	/// <summary>
	/// Each job is a six-slot ArrayList: besides the four slots listed above download, slot 4 holds
	/// the error queue and slot 5 an expected CRC string.
	/// </summary>
	private List<ArrayList> downs = new List<ArrayList> ();
	private RequestMessageQueue progressCall;
	private RequestMessageQueue completeCall;
	private RequestMessageQueue errorCall;
	private bool isrun = true;
	public	int downThreadIndex;

	private string clientURL;
	public	float progress;

	public	Exception error;

	private	string crc;
	private	string tmp_url = string.Empty;
	
	public DownloadFile2 ()
	{
	}
	
	private void stopAndClear ()
	{
		retry = 0;
		stop ();
	}

	/// <summary>
	/// Detects a stalled transfer: each call compares count with its value at the previous call,
	/// and five calls in a row without new bytes report an error. startTime is set to 0 first, so
	/// the next call resets the counters instead of reporting again.
	/// </summary>
	public void checkTimeout(){

		if (killed)
			return;

		if (startDownBool) {
			if (startTime > 0) {
				if (lastCheckCount == count) {
					count_same_n++;
					if(count_same_n >= 5){
						startTime = 0;
						trace("down timeout",httpURL);
						reportError();
					}
				} else {
					count_same_n = 0;
				}
				lastCheckCount = count;
			} else {
				count = 0;
				count_same_n = 0;
				lastCheckCount = 0;
			}
		} 
	}

	/// <summary>
	/// A server certificate is accepted only when there are no SSL policy errors.
	/// </summary>
	private bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors) {
		return errors == SslPolicyErrors.None;
	}

	public	int getDownTotal ()	{
		return downs.Count;
	}

	public void push (ArrayList dd)	{
		lock (downs)
			downs.Add (dd);
	} 

	public void HandleLog ()
	{
		isrun = true;
		while (isrun) {

			if (thread == null)
				break;
					
			download ();		

			Thread.Sleep(100);		
		}
	}

	//httpURL:0 clientURL:1 progressCall:2 completeCall:3
	private void download (ArrayList all = null)
	{

		if (tmp_url != string.Empty) {
		}

		// The whole transfer runs inside one download call, and startDownBool stays true until
		// stop clears it.
		if (startDownBool)
			return;
		if (downs.Count == 0) 
			return;

		// stop clears anything left from the previous job and sets _stop; _stop is cleared again
		// below once a new job is taken.
		stop ();

		ArrayList dd = null;
				
		// The lock matches the one in push, because jobs are added from other threads.
		lock (downs) {
			if (downs.Count > 0) {
				dd = downs [0];
				downs.RemoveAt (0);
			}
		}
		
		if (dd == null)
			return;

		error = null;
		startDownBool = true;
		_stop = false;
		
		if (dd [0] != null) httpURL = dd [0].ToString ();
		if (dd[1] != null) clientURL = dd[1].ToString ();
		if (dd[2] != null) progressCall = dd[2] as RequestMessageQueue;
		if (dd[3] != null) completeCall = dd[3] as RequestMessageQueue;
		if (dd[4] != null) errorCall = dd[4] as RequestMessageQueue;
		if (dd[5] != null) crc = dd[5].ToString ();

		tmp_url = httpURL;
		
		trace ("DownloadFile2:"+downThreadIndex, downs.Count, httpURL, "/client:"+clientURL);
		try {
			//文件存在
			if (System.IO.File.Exists (clientURL) && getFileSize(clientURL) > 10) {
				
				trace ("DownloadFile2: Exists", httpURL);
				
				FStream = File.OpenWrite (clientURL);
				sPosstion = FStream.Length;
				FStream.Seek (sPosstion, SeekOrigin.Current);
			} else {
				//文件不存在
				DeleteFile (clientURL);
				
				trace ("DownloadFile2: create new", httpURL);
				
				CreateFile (clientURL);
				
				FStream = File.OpenWrite (clientURL);
				sPosstion = 0;
			} 
		} catch (Exception w) {
			trace ("file error3",httpURL,w);
			error = w;
			retryDown(true);
			return;
		}
		
		
		try {
			lastCheckCount = 0;
			count_same_n = 0;
			count = 0;

			// ServerCertificateValidationCallback is static, so this callback applies to every
			// HttpWebRequest in the process, not only to this downloader.
			ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);

			startTime = getNowSecond();
			myRequest = (HttpWebRequest)WebRequest.Create (httpURL);
			myRequest.ProtocolVersion = HttpVersion.Version10;
			myRequest.AllowAutoRedirect = false;
			myRequest.Accept = "*/*";
			myRequest.Headers.Add ("Accept-Language", "zh-cn"); 
			myRequest.Headers.Add ("Accept-Encoding", "gzip, deflate"); 
			myRequest.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.1.4322)";
			myRequest.KeepAlive = true;
			// 300000 ms (five minutes) bounds the wait for the response; a stall while reading is
			// left to checkTimeout.
			myRequest.Timeout = 300000;

			//GET  
			myRequest.Method = "GET";
			myRequest.Proxy = null;
			// sPosstion is the file length or 0 here, and a range from 0 asks for the file from
			// its first byte.
			if (sPosstion >= 0) {
				myRequest.AddRange ((int)sPosstion);
			}
						
			webResponse = (HttpWebResponse)myRequest.GetResponse ();
			// A server that ignores the range sends the whole file, which then replaces the part on disk.
			if (webResponse.StatusCode == HttpStatusCode.OK) {
				FStream.SetLength (0);
				sPosstion = 0;
			}

			// Example: with 4000 bytes on disk and a 206 reply of ContentLength 6000, FileLength
			// becomes 10000 and count starts at 4000, so the first progress report is 40. An
			// unknown length uses 1000000 until the stream ends.
			FileLength = webResponse.ContentLength;
			if (FileLength == -1)
				FileLength = 1000000;

			trace ("DownloadFile2:", FileLength, sPosstion, _stop, httpURL);

			FileLength += sPosstion;
			myStream = webResponse.GetResponseStream ();
			byte[] bt = new byte[512];
			if (count <= 0)
				count += sPosstion;
			client_DownloadProgressChanged ();

			// _stop is checked before each read, so stopload or reportError ends the loop after
			// the current chunk.
			while (!_stop && (CompletedLength = myStream.Read (bt, 0, 512)) > 0) {
				try {
					FStream.Write (bt, 0, CompletedLength);
				} catch (Exception) {
					// A write failure keeps the partial file on disk, because del is false.
					retryDown(false);
					return;
				}
				count += CompletedLength;
				client_DownloadProgressChanged ();
			}
			// Without a length the file is whole once the stream ends.
			if (!_stop && webResponse.ContentLength == -1)
				FileLength = count;

		} catch (Exception wn) {

			if (killed)
				return;

			string s = wn.ToString();
			// An exception whose text contains "Satisfiable" is taken to mean the requested range
			// starts at the end of the data, so the bytes on disk count as the whole file.
			// FileLength and count both become sPosstion, and the completion check sees 100
			// percent.
			if(s.IndexOf("Satisfiable") != -1){
				FileLength = count = sPosstion;
				client_DownloadFileCompleted();
				return;
			}else{
				trace(wn.ToString());
				error = wn;
				retryDown();
				return;
			}
		}
		
		if (!_stop)
			client_DownloadFileCompleted ();
	}
	
	private double getNowSecond ()
	{
		// The time value is in seconds, derived from DateTime ticks. startTime only needs to be
		// nonzero while a job runs, for checkTimeout.
		System.TimeSpan ts = new System.TimeSpan (DateTime.Now.Ticks);
		return ts.TotalMilliseconds / 1000;
	}
	
	private void client_DownloadProgressChanged ()
	{
		progress = (float)((double)count / (double)FileLength * 100);
		if (progressCall != null)
			progressCall.push (new RequestMessage (this, progress));
	}
	
	private void client_DownloadFileCompleted ()
	{
		if (killed)
			return;
		
		if (FileLength == 0 || count == 0) {
			trace ("file error2",httpURL);
			retryDown(true);
			return;
		}
		
		// progress is truncated to an integer, so 9990 of 10000 bytes gives 99. The rounded
		// schedule is then 99 and the job is reported as an error; count must reach FileLength.
		progress = (int)((double)count / (double)FileLength * 100);
		
		double d = 0;
		d = Math.Round (Convert.ToDouble (progress) / Convert.ToDouble (100), 2);
		int schedule = (int)(d * 100);
		
		if (schedule < 100) {
			trace ("file error", schedule, count, FileLength,httpURL);
			retryDown();
			return;
		}
		
		//生成文件
		downComplete ();
	}
	
	private void downComplete ()
	{
		if (killed)
			return;
		
		// The data is flushed and the streams closed before the CRC and size checks read the file
		// from disk.
		if (FStream != null)
			FStream.Flush ();
		
		clearStream ();

		// The CRC check runs only when the job supplied a CRC string; a mismatch deletes the file.
		if(!string.IsNullOrEmpty(crc)){
			CRC.Crc32 c = new CRC.Crc32();
			string id = c.createCRC(clientURL);

			if(crc != id){
				trace ("crc error",retry,id,httpURL);
				retryDown(true);
				return;
			}
		}
		
		if (getFileSize (clientURL) < 10) {
			trace ("file error4",httpURL);
			retryDown (true);
			return;
		}
		
		retry = 0;
		tmp_url = string.Empty;
		
		if (completeCall != null) {
			// Only paths containing .txt, .xml or .json send their contents to the complete queue;
			// every other file sends an empty string.
			if (clientURL.IndexOf (".txt") != -1 || clientURL.IndexOf (".xml") != -1 || clientURL.IndexOf (".json") != -1) {
				string s = LoadFile (clientURL);
				completeCall.push (new RequestMessage (this, s));
			} else {
				completeCall.push (new RequestMessage (this, string.Empty));
			}
		}
		stop ();
	}

	/// <summary>
	/// This only forwards to reportError; del = true deletes the local file, so a later job for
	/// that path starts from byte 0.
	/// </summary>
	private	void retryDown (bool del=false)	{
		reportError (del);
	}

	private	void reportError (bool del=false){
		// A job already stopped (by checkTimeout or stopload) reports nothing more.
		if (_stop)
			return;
		if (del)
			DeleteFile (clientURL);
		tmp_url = string.Empty;
		// The error is pushed after stopAndClear, so by the time the queue is read this downloader
		// is already free for the next job.
		stopAndClear();
		if (errorCall != null)
			errorCall.push (new RequestMessage (this, error));
	}
	
	//清空数据
	private void clearStream ()
	{
		
		progress = 0;
		sPosstion = 0;
		FileLength = 0;
		count = 0;
		CompletedLength = 0;

		// Close errors are swallowed, and all four fields are nulled afterwards, so a later call
		// never closes the same objects twice.
		try {
		
			if (FStream != null)
				FStream.Close ();
			if (webResponse != null)
				webResponse.Close ();
			if (myRequest != null)
				myRequest.Abort ();
			if (myStream != null)
				myStream.Close ();

		} catch (Exception) {
		
		}

		FStream = null;
		myStream = null;
		webResponse = null;
		myRequest = null;
	}
	
	//只停止当前uri
	public void stopload (string hurl,string curl)
	{
		if (string.IsNullOrEmpty(httpURL))
			return;
		if (string.IsNullOrEmpty(clientURL))
			return;
		
		// Stopping happens only when both URLs match the job in progress; a queued job that has
		// not started stays in downs.
		if (httpURL == hurl && clientURL == curl) {
			if(tmp_url == hurl){
				tmp_url = string.Empty;
			}
			stopAndClear ();
		}
	}

	
	private HttpWebRequest myRequest;
	private HttpWebResponse webResponse;
	private FileStream FStream;
	private Stream myStream;
	private long sPosstion;

	public	bool startDownBool;
	private long FileLength;
	public	long count;
	private int CompletedLength;
	private double startTime; //下载开始时间
	private bool _stop;
	private int retry = 0;
	
	private long lastCheckCount = 0;
	private int count_same_n = 0;

	private void stop ()	{

		count = 0;
		count_same_n = 0;
		lastCheckCount = 0;
		// _stop must be true before the streams close: the read loop exits, and the reportError
		// call that the broken stream may trigger returns early.
		_stop = true;
		startTime = 0;
		httpURL = string.Empty;
		clientURL = string.Empty;
		crc = string.Empty;
		clearStream ();
		// startDownBool is cleared last, which allows download to take the next job.
		startDownBool = false;
	}

	public override void killThread ()
	{
		if (killed)
			return;

		stop ();
		base.killThread ();
	}

	private void CreateFile (string path)
	{
		if(string.IsNullOrEmpty(path))return;

		// A missing directory is created, and the new file gets a single line break. An existing
		// file is left unchanged.
		FileInfo f = new FileInfo (path);
		StreamWriter w;
		
		if (!f.Exists) {
			if(!f.Directory.Exists) System.IO.Directory.CreateDirectory(f.Directory.FullName);
			w = f.CreateText ();
		} else {
			return;
		}

		w.WriteLine (string.Empty);
		w.Close ();
		w.Dispose ();
	}

	private string LoadFile (string path)
	{
		if(string.IsNullOrEmpty(path))return string.Empty;
		// Asset bundles and zips return empty without being read, and a read failure is logged and
		// also returns empty.
		if(path.IndexOf(".assetbundle") != -1)return string.Empty;
		if(path.IndexOf(".zip") != -1)return string.Empty;

		StreamReader r = null;
		string str = string.Empty;

		try{
			r = File.OpenText (path);
			str = r.ReadToEnd ();
		}catch(Exception e){
			trace("error",e.ToString());
		}
		if (r != null) {
			r.Close ();
			r.Dispose();
		}
		
		return str;
	}

	private long getFileSize(string path){
		if(string.IsNullOrEmpty(path))return 0;
		// An empty path or a missing file gives 0.
		FileInfo f = new FileInfo (path);
		if (f.Exists) {
			return f.Length;
		}
		return 0;
	}

	private	void DeleteFile(string path){
		if(string.IsNullOrEmpty(path))return;
		
		try {
			FileInfo f = new FileInfo (path);
			if (f.Exists) {
				
				File.Delete(path);
				
			}
		} catch (Exception) {
		}
	}
}
