/*
 * Downloads one patch file with resume support and checks its checksum on a persistent singleton
 * GameObject. Public commands reach private handlers through `SendMessage`, and every handler
 * calls `ForceStop` first to release the active request, file stream and coroutine.
 * `DownloadPatch` reads the total size with a HEAD request, then issues Range GETs that append to
 * `LocalPath + ".tmp"` until the whole size is written. On completion it moves the temporary file
 * into place, computes CRC32 or MD5, compares the result with `Crc`, and reports the outcome to
 * `m_UpdateListener`.
 */
using System.Collections;
using System.IO;
using System.Diagnostics;
using System;
using UnityEngine;
using UnityEngine.Networking;


namespace ElviLix
{
	internal class UpdateManager : MonoBehaviour
	{
		public IUpdateListener m_UpdateListener;

		private string m_RemoteUrl;
		private string m_LocalPath;
		private string m_FileName;
		private string _crc;

		private string downfileCrc;
		/// <summary>
		/// Chooses an MD5 hex digest over CRC32 when verifying the file.
		/// </summary>
		public bool isEXP;

		private static GameObject m_GameObject;

		private UnityWebRequest m_CurrentDownload;
		private FileStream m_CurrentStream;
		private Coroutine download_cor;

		public static UpdateManager instan;
		public static bool collectEnabled;
		
		public string Crc
		{
			get
			{
				return _crc;
			}
			set
			{
				_crc = value;
			}
		}

		public string RemoteUrl
		{
			get
			{
				return m_RemoteUrl;
			}
			set
			{
				m_RemoteUrl = value;
			}
		}

		public string LocalPath
		{
			get
			{
				return m_LocalPath;
			}
			set
			{
				m_LocalPath = value;
			}
		}

		public string FileName
		{
			get{ return m_FileName; }
			set{ m_FileName = value; }
		}

		public IUpdateListener UpdateListener
		{
			get
			{
				return m_UpdateListener;
			}
			set
			{
				m_UpdateListener = value;
			}
		}

		/// <summary>
		/// Creates the host object only once, stores the component in `instan`, and keeps it alive
		/// across scene loads.
		/// </summary>
		public static void Initialize()
		{
			if (m_GameObject == null)
			{
				m_GameObject = new GameObject("UpdateManager", typeof(UpdateManager));
				instan = m_GameObject.GetComponent<UpdateManager>();
				DontDestroyOnLoad(m_GameObject);
			}
		}

		public static void Deinitialize()
		{
			if (m_GameObject != null)
			{
				Destroy(m_GameObject);
			}
			m_GameObject = null;
		}

		internal static void Log(string text)
		{
			UnityEngine.Debug.Log("[UpdateManager] " + text);
		}

		//开始下载
		public void StartDownload()
		{
			DortaviaDebug.Log("download pkg", RemoteUrl, LocalPath);
			// Relies on `Initialize` having run, because `m_GameObject` is used without a null
			// check.
			m_GameObject.SendMessage("OnStartDownload");
		}

		public void Reset()
		{
			m_GameObject.SendMessage("OnReset");
		}

		public static void StopUpdate()
		{
			m_GameObject.SendMessage("OnStopUpdate");
		}

		/// <summary>
		/// Shared teardown: stops every coroutine on this component and releases whichever request
		/// or stream is current.
		/// </summary>
		public void ForceStop()
		{
			if (download_cor != null)
				StopCoroutine (download_cor);
			download_cor = null;
			StopAllCoroutines();
			if (m_CurrentDownload != null)
			{
				m_CurrentDownload.Dispose();
				m_CurrentDownload = null;
			}
			if (m_CurrentStream != null)
			{
				m_CurrentStream.Close();
				m_CurrentStream = null;
			}
		}

		private void OnDestroy()
		{
			ForceStop();
		}

		/// <summary>
		/// Deletes the finished file at `LocalPath`, not the `.tmp` partial file, and ignores any
		/// deletion error.
		/// </summary>
		private void OnReset()
		{
			ForceStop();
			try
			{
				File.Delete(m_LocalPath);
			}
			catch (Exception e)
			{
				
			}
		}

		private void OnStartDownload()
		{
			DortaviaDebug.loadLog ("OnStartDownload",RemoteUrl);
			ForceStop();
			download_cor = StartCoroutine (DoDownload());
		}
		/// <summary>
		/// Only clearing `download_cor` stops the download: `DownloadPatch` runs as its own
		/// coroutine, sees the null at the top of its next loop pass, closes the writer and exits.
		/// </summary>
		public void pause()
		{
			if (download_cor != null)
				StopCoroutine (download_cor);
			download_cor = null;

		}
		/// <summary>
		/// Starts a fresh pass that repeats the HEAD request and resumes from the current `.tmp`
		/// length.
		/// </summary>
		public void resume()
		{
			if (download_cor != null)
				StopCoroutine (download_cor);
			download_cor = StartCoroutine (DoDownload());
		}
		public bool isDownloading()
		{
			return download_cor!=null;
		}
		private void OnStopUpdate()
		{
			ForceStop();
			if (m_UpdateListener != null)
				m_UpdateListener.OnUpdateStop();
		}

		private IEnumerator DoDownload()
		{
			yield return StartCoroutine(DownloadPatch());
		}

		/// <summary>
		/// Waits one second and then resumes.
		/// </summary>
		private IEnumerator DoDownloadLater()
		{
			yield return new WaitForSeconds(1);
			resume ();
		}
		private IEnumerator DownloadPatch()
		{
			DortaviaDebug.loadLog ("DownloadPatch",RemoteUrl);
			// A HEAD request reads the file size without the body; an empty Accept-Encoding asks
			// the server not to compress, so byte offsets match the file.
			UnityWebRequest head = UnityWebRequest.Head(m_RemoteUrl);
			head.SetRequestHeader("Accept-Encoding", string.Empty);
			head.timeout = 30;
			yield return head.Send();
			if (head.isError)
			{
				DortaviaDebug.Log("ReceiveDataAction error2", head.error);
				head.Dispose();
				ForceStop();
				if (m_UpdateListener != null)
				{
					m_UpdateListener.OnDownloadError(ErrorEnum.error_head_code);
				}
				yield break;
			}

			long contentLength = 0, startBytes = 0;
			// Stored so that `ForceStop` disposes the HEAD request when the Content-Length header
			// is missing.
			m_CurrentDownload = head;

			string contentLengthHeader = head.GetResponseHeader("Content-Length");
			
			//检查服务端下载包是否存在
			if (contentLengthHeader != null)
			{
				// If parsing fails, `contentLength` stays 0, the loop never runs, and control goes
				// straight to the completion step.
				long.TryParse(contentLengthHeader, out contentLength);
			}
			else
			{
				DortaviaDebug.Log("DownloadPatch error1");
				ForceStop();
				if (m_UpdateListener != null)
				{
					m_UpdateListener.OnDownloadError(ErrorEnum.error_head_code);
				}
				yield break;
			}
			head.Dispose();

			//检查本地断点
			string tmp = m_LocalPath + ".tmp";
			if (File.Exists(tmp))
			{
				FileInfo i = new FileInfo(tmp);
				startBytes = i.Length;
				if (m_UpdateListener != null)
					m_UpdateListener.OnUpdatePatchBreakPointDownload(m_FileName);
				DortaviaDebug.Log("Exists file",startBytes);
				CollectionManager.OnPatchDownloadFromBreakPoint(m_FileName, startBytes);
			}else{
				// Creates an empty file, and its directory if needed, so appending starts from 0.
				CreateFile(tmp);
				DortaviaDebug.Log("not Exists file",tmp);
			}

			// Unbuffered, so a failed write (a full disk) shows in ReceiveDataAction and not at Close.
			m_CurrentStream = new FileStream(tmp, FileMode.Append, FileAccess.Write, FileShare.Read, 1);
			BinaryWriter bw = new BinaryWriter(m_CurrentStream);
			// One 1 MiB buffer is reused by every handler created in the loop.
			const int preallocatedSize = 1024 * 1024;
			var preallocatedBuffer = new byte[preallocatedSize];

			var sw = Stopwatch.StartNew();
			// Ring of the last five speed samples, averaged for progress reports.
			long[] speeds = new long[5];
			long speedIndex = 0;
			long downloadedSize = 0;
			Exception writeError = null;
			// Each pass sends one Range request from the current offset; if a request breaks, the
			// next pass continues from the bytes already written.
			while (startBytes < contentLength)
			{
				if(download_cor==null)
				{
					bw.Close();
					yield break;
				}
				var downloader = new PatchDownloadHandler(preallocatedBuffer);

				UnityWebRequest req = new UnityWebRequest(m_RemoteUrl, UnityWebRequest.kHttpVerbGET, downloader, null);
				req.SetRequestHeader("Range", "bytes=" + startBytes + "-");
				req.SetRequestHeader("Accept-Encoding", string.Empty);
				
				m_CurrentDownload = req;
				try{
					downloader.ReceiveDataAction = (data, dataLength) => 
					{
						// After a write failure, later chunks are dropped, so `startBytes` still
						// matches the data on disk.
						if (writeError != null)
							return;
						try{
							bw.Write(data, 0, dataLength);
						}catch(Exception e){
							writeError = e;
							return;
						}

						startBytes += dataLength;
						downloadedSize += dataLength;

						float progress = (float)startBytes / contentLength;
						// Progress is reported after at least 200 ms have passed, and once more
						// when the file is complete.
						if (sw.ElapsedMilliseconds >= 200 || progress >= 1)
						{
							//计算速度
							if (sw.ElapsedMilliseconds > 0)
							{
								// Example: 600,000 bytes in 250 ms gives 2,400,000 bytes per
								// second.
								speeds[speedIndex] = downloadedSize * 1000 / (sw.ElapsedMilliseconds);
							}
							speedIndex = (speedIndex + 1) % 5;
							downloadedSize = 0;
							// Empty slots count as 0, so one 2,400,000 sample averages to 480,000.
							long newSpeed = (speeds[0] + speeds[1] + speeds[2] + speeds[3] + speeds[4]) / 5;

							sw.Reset();
							sw.Start();

							m_UpdateListener.OnDownloadProgress(m_FileName, startBytes, contentLength, newSpeed);
						}
					};
				}
				catch(Exception e){
					DortaviaDebug.Log("Disk full"+e.ToString());
					if(e.ToString().IndexOf("Disk full")!=-1){
						DortaviaDebug.Log("ReceiveDataAction error3");
						ForceStop();
						if (m_UpdateListener != null)
						{
							m_UpdateListener.OnDownloadError(ErrorEnum.error_fullDisk_code);
						}
						yield break;
					}
				}
				yield return req.Send();
				// Write failures are reported to the listener as a full-disk error.
				if (writeError != null)
				{
					DortaviaDebug.Log("ReceiveDataAction error3", writeError.ToString());
					ForceStop();
					if (m_UpdateListener != null)
					{
						m_UpdateListener.OnDownloadError(ErrorEnum.error_fullDisk_code);
					}
					yield break;
				}
				// A failed request is logged, reported with speed 0 and retried after one second
				// on the next pass.
				if (req.isError)
				{
					Log(req.error + " " + req.responseCode);
					m_UpdateListener.OnDownloadProgress(m_FileName,startBytes, contentLength, 0);
					yield return new WaitForSeconds(1);
				}
				req.Dispose();
			}

			// The writer and stream must be closed before the file can be moved.
			bw.Close();
			m_CurrentStream.Close();
			m_CurrentStream = null;
			// `isDownloading` reports false while the checksum is computed.
			download_cor = null;

			//完成下载
			if (startBytes >= contentLength)
			{
				try
				{			
					// Overwrites any existing file at `LocalPath`; a failure here is ignored, and
					// the checksum step then reads whatever file is there.
					File.Move(tmp, m_LocalPath, true);
				}
				catch (Exception e)
				{
					
				}
				// Fills `downfileCrc`, which the comparison below depends on.
				yield return StartCoroutine(CheckCrc(m_LocalPath));
				DortaviaIO.DeleteFile(tmp);
				// On a mismatch the file is deleted, so the next attempt downloads it again from
				// the start.
				if (downfileCrc != Crc)
				{
					DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame,"UpdateManager.crc1","","");
					DortaviaDebug.Log("crc error", downfileCrc, Crc, m_LocalPath);
					ForceStop();
					DortaviaIO.DeleteFile(m_LocalPath);
					if (m_UpdateListener != null)
						m_UpdateListener.OnPatchCrcInvalid(FileName);
					yield break;
				}
				
				if (m_UpdateListener != null)
				{
					DortaviaLuaIO.gameFullBehaviourReport(GameCustomBehaviourEventContants.behEvt_enterGame,"UpdateManager.m_UpdateListener","","");
					m_UpdateListener.OnDownloadFinish(m_FileName);
				}
			}
		}
		
		/// <summary>
		/// Reads in 2 MiB chunks and yields one frame per chunk, feeding both hashes. If the file
		/// does not exist, `downfileCrc` keeps its previous value.
		/// </summary>
		private IEnumerator CheckCrc(string patch)
		{
			if (!File.Exists(patch))
				yield break;

			const int size = 1024 * 1024 * 2;

			byte[] bytes = new byte[size];
			// Kept in the shared field so that `ForceStop` can close it partway through.
			m_CurrentStream = new FileStream(patch, FileMode.Open, FileAccess.Read);
			
			CRC32 crc32 = new CRC32();
			System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
			int bytesRead;
			while ((bytesRead = m_CurrentStream.Read(bytes, 0, size)) > 0)
			{
				crc32.Update(bytes, bytesRead);
				md5.TransformBlock(bytes, 0, bytesRead, null, 0);
				yield return null;
			}
			m_CurrentStream.Close();
			m_CurrentStream = null;
			// A zero-length final block finishes the MD5 so that `Hash` can be read.
			md5.TransformFinalBlock(bytes, 0, 0);
			// `BitConverter` gives "AB-CD" style output, and removing the dashes yields "ABCD".
			downfileCrc = isEXP ? BitConverter.ToString(md5.Hash).Replace("-", "") : crc32.Final();
		}

		/// <summary>
		/// Creates an empty file and any missing directory; an existing file or an empty path is
		/// left alone.
		/// </summary>
		private void CreateFile(string path)
		{
			if( string.IsNullOrEmpty(path))
			{
				return;
			}
			
			FileInfo t = new FileInfo(path );
			StreamWriter sw;
			
			if (!t.Exists)
			{
				//检查目录
				if(!t.Directory.Exists){
					Directory.CreateDirectory(t.Directory.FullName);
				}
				sw = t.CreateText();
			}
			else
			{
				return;
			}
			
			sw.Close();
			sw.Dispose();
		}
	}
}
