/*
 * Downloads one package through a shared XCurlDownloader that lives on a persistent GameObject
 * created by Initialize. load cancels any task this object holds, points the downloader's listener
 * at itself, reports any partial .tmp file at the destination and starts a task, keeping its id in
 * m_TaskId. The downloader then calls back OnStart, OnProgress, OnFinish, OnCancelled, OnError and
 * the CRC callbacks. Each callback that forwards something builds a DortaviaEvent and dispatches
 * it through manager when one is set, otherwise on this component. Reset and OnCancelled together
 * restart a download.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

public class DortaviaLoaderPKGCURL : DortaviaDyComponent,XCurlDownloader.IListener
{
    /// <summary>
    /// These four static switches are shared by all instances. The first three decide which errors
    /// OnError forwards, and useStartDownloadEx picks the start call used in load.
    /// </summary>
    public static bool forwardAllErrors = false;
    public static bool forwardKnownErrors = true;
    public static bool forwardInvalidUrl = true;
    public static bool useStartDownloadEx = true;
    public DortaviaLoadPKGManager manager;
    /// <summary>
    /// Id of the task this instance started, where 0 means none; stop, OnFinish and OnCancelled
    /// reset it.
    /// </summary>
    private uint m_TaskId = 0;
    /// <summary>
    /// Static and shared, so whichever instance called load last receives the callbacks.
    /// </summary>
    public static XCurlDownloader downloader;
    private static GameObject m_GameObject = null;
    
    public DortaviaLoaderPKGCURL()
    {
    }

    public string url
    {
        get{
            if(resData != null){
                return resData.url;
            }
            return string.Empty;
        }
        set{
            // A value assigned while resData is null is dropped.
            if(resData != null){
                resData.url = value;
            }
        }
    }

    /// <summary>
    /// The downloader object is created only once. DontDestroyOnLoad keeps it alive across scene
    /// loads until Deinitialize destroys it.
    /// </summary>
    public static void Initialize() {
        if (null == m_GameObject)
        {
            trace("xcurl version", XCurl.GetDownloaderVersion());
            m_GameObject = new GameObject("XCurlDownloader", typeof(XCurlDownloader));
            downloader = m_GameObject.GetComponent<XCurlDownloader>();
            MonoBehaviour.DontDestroyOnLoad(m_GameObject);
        }
    }

    public static void Deinitialize() {
        if (null != m_GameObject) {
            GameObject.Destroy(m_GameObject);
        }
        // Set to null even when it already was, so the next Initialize builds a new object.
        m_GameObject = null;
    }
    public void load(ResTempData _resData){
        if(_resData == null)
            return;
        // Cancels any task this instance already owns before starting another, which also clears
        // isReStartDownload.
        stop();
        Initialize();
        downloader.Listener = this;
        resData = _resData;
        resData.url = StringUtils.remove2Line(resData.url);
        resData.clientURL = StringUtils.remove2Line(resData.clientURL);
        string tmpPath = resData.clientURL + ".tmp";
        // If clientURL + ".tmp" exists, its size is reported to CollectionManager as a break-point
        // download before the task starts.
        if(File.Exists(tmpPath)){
            FileInfo fi = new FileInfo(tmpPath);
            long fileSize = fi.Length;
            DortaviaDebug.Log("Exists file",fileSize);
            ElviLix.CollectionManager.OnPatchDownloadFromBreakPoint(resData.url,fileSize);
        }
        string _type = StringUtils.getTypeByURL(resData.url);
        string _sname = StringUtils.getNameByURL(resData.url);

        // A task is started only when no id is held. The CRC is set on the shared downloader
        // before either start call.
        if(m_TaskId == 0)
        {
            List<string> headers = new List<string>();
            // Important: remove "Accept-Encoding:" header if decompression not daired
            headers.Add("Accept-Encoding;");
            downloader.Crc = resData.crc;
            if(useStartDownloadEx)
            {
                trace("DortaviaLoaderPKGCURL StartDownloadEx",resData.url);
                downloader.isEXP = _resData.isEXP;
                // The returned id lets stop cancel exactly this task and lets OnCancelled match
                // the callback against it.
                m_TaskId = downloader.StartDownloadEx(resData.url, string.Empty, 10, 1024*10, 5, headers,resData.clientURL);
                
            }else
            {
                trace("DortaviaLoaderPKGCURL StartDownload",resData.url);
                m_TaskId = downloader.StartDownload(resData.url, string.Empty, 10, headers,resData.clientURL);
            }
                
        }
    }
    /// <summary>
    /// Cancels the task and destroys the shared downloader object, which affects every instance
    /// using it.
    /// </summary>
    public void shutDown()
    {
        stop();
        Deinitialize();
    }
    public void stop()
    {
        DortaviaDebug.Log("DortaviaLoaderPKGCURL.stop m_TaskId : " , m_TaskId.ToString());
        // Cleared before cancelling, so a plain stop never triggers the reload in OnCancelled.
        isReStartDownload = false;
        if(downloader == null)
            return;
        if ( m_TaskId > 0) {
            downloader.CancelDownload(m_TaskId);
        }
        m_TaskId = 0;
    }
    public void resume()
    {
    }

    public void pause()
    {

    }
    bool isReStartDownload = false;
    public void Reset()
    {
        // The flag is set after stop because stop clears it. The cancel callback that follows sees
        // the flag and reloads.
        stop();
        isReStartDownload = true;
    }
    public string getError(){
        return downloader.getError();
    }
    public bool isDownloading(){
        return downloader != null && downloader.isDownloading();
    }

    public void OnStart(uint taskId)
    {
        DortaviaDebug.Log("Download task started, taskId: " + taskId);        
    }

    public void OnFinish(uint taskId)
    {
        DortaviaDebug.Log("Download task finished, taskId: " + taskId);
        // Clears the id and restart flag and destroys the shared downloader before dispatching, so
        // a listener's next load builds a new object through Initialize.
        m_TaskId = 0;
        isReStartDownload = false;
        Deinitialize();
        DortaviaEvent evt = new DortaviaEvent(DortaviaEventEnum.onCompleteEvent);
        evt.data3 = 0;
        evt.data4 = resData.url;
        
        if(manager != null){
            manager.dispatchEvent(evt);
        }else{
            dispatchEvent(evt);
        }
    }

    public void OnPatchDownloadComplete(long localFileSize)
    {
        // This is a separate event type from the onCompleteEvent in OnFinish, and it carries the
        // local file size in data5.
        DortaviaEvent evt = new DortaviaEvent(DortaviaEventEnum.OnDownloadCompleteEvent);
        evt.data5 = localFileSize;
        if(manager != null){
            manager.dispatchEvent(evt);
        }else{
            dispatchEvent(evt);
        }
    }

    public void OnCancelled(uint taskId)
    {
        DortaviaDebug.Log("Download task cancelled, taskId: " + taskId + ", isReStartDownload : " + isReStartDownload);
        // The reload reuses the same resData. load calls stop, which clears the flag, so one Reset
        // gives exactly one restart. A late cancel of an older task leaves the running task's id.
        if(taskId == m_TaskId)
            m_TaskId = 0;
        if(isReStartDownload){
            load(resData);
        }
    }

    /// <summary>
    /// With forwardAllErrors set, every error except curl code 42 is forwarded. With forwardKnownErrors set, only a full
    /// disk, the not-found or not-published HTTP codes, an invalid URL (-1, when forwardInvalidUrl is set) and
    /// an unresolved host are forwarded. Any other error dispatches nothing here.
    /// </summary>
    public void OnError(uint taskId, int curlCode, int httpCode)
    {
        DortaviaDebug.LogError("Download task error, taskId: " + taskId + " curl code: " + curlCode +" http code: " + httpCode );
        DortaviaDebug.LogError("Will auto retry after 1s...");
        if(forwardAllErrors){
            if(curlCode == 42){
                DortaviaDebug.Log("DortaviaLoaderPKGCURL.OnError stop");
                return;
            }
            disposeErrorEvt(curlCode,httpCode);
        }
        else if(forwardKnownErrors){
            
            trace("DortaviaLoaderPKGCURL.OnError2");
            //磁盘满
            if(curlCode == ErrorEnum.error_fullDisk_code){
                disposeErrorEvt(curlCode,httpCode);
                return ;
            }
            //服务端报的错误
            if(httpCode == ErrorEnum.error_noFind_code || httpCode == ErrorEnum.error_notPub_code){
                disposeErrorEvt(curlCode,httpCode);
                return;
            }
            
            //url不合法
            if(forwardInvalidUrl && curlCode == -1){
                // An invalid URL is reported with the not-found HTTP code in place of the received
                // one, so listeners handle it like a missing file.
                disposeErrorEvt(curlCode,ErrorEnum.error_noFind_code);
                return;
            }
            //域名无法解析
            if(curlCode == ErrorEnum.CURLE_COULDNT_RESOLVE_HOST){
                disposeErrorEvt(curlCode,httpCode);
                return;
            }
        }
    }
    /// <summary>
    /// Every error that OnError forwards goes out through this one event shape.
    /// </summary>
    private void disposeErrorEvt(int curlCode,int httpCode){
        DortaviaEvent evt = new DortaviaEvent(DortaviaEventEnum.onErrorEvent);
        evt.data2 = httpCode;
        evt.data3 = curlCode;

        if(manager != null){
            manager.dispatchEvent(evt);
        }else{
            dispatchEvent(evt);
        }
    }
    public void OnProgress(uint taskId, long curBytes, long totalBytes, long speed,long sizeDelta)
    {
        DortaviaEvent evt = new DortaviaEvent(DortaviaEventEnum.onProgressEvent);
        //data表示速度
        if(speed > 0){
            evt.data = (int)Math.Round(Convert.ToDouble(speed)/1024);
        }else{
            evt.data = 0;
        }
        // These are in KB and stay 0 when either byte count is not positive.
        int cut = 0, tot = 0,sizeDelt = 0;
        if(curBytes > 0 && totalBytes > 0){
            //data2表示百分比
            double perc = Math.Round(Convert.ToDouble(curBytes)/Convert.ToDouble(totalBytes),2);
            if(perc > 1.5){
                return ;
            }
            if(perc > 1){
                perc = 1;
            }
            cut = (int)Math.Round(Convert.ToDouble(curBytes)/1024);
            tot = (int)Math.Round(Convert.ToDouble(totalBytes)/1024);
            sizeDelt = (int)Math.Round(Convert.ToDouble(sizeDelta)/1024);
            evt.data2 = DortaviaMathUtils.toPKGSize(cut)+"/"+DortaviaMathUtils.toPKGSize(tot);
            //剩余时间 
            if(speed > 0){
                // Integer division of the remaining bytes by the byte speed; data6 is left unset
                // when speed is 0.
                evt.data6 = (totalBytes - curBytes)/speed;
            }
            evt.data3 = Convert.ToSingle(perc);
        }else{
            // Until both byte counts are positive, data2 is a percent string rather than the size
            // text built above.
            evt.data2 = "0%";
            evt.data3 = 0;
        }
        //data4表示string类型的名字
        evt.data4 = resData.url;
        evt.data5 = tot;
        evt.data7 = cut;
        evt.data8 = sizeDelt;
        if(manager != null){
            manager.dispatchEvent(evt);
        }else{
            dispatchEvent(evt);
        }
    }
    public void onCheckCrcProgress(long readLen,long totalLen){
        DortaviaEvent evt = new DortaviaEvent(DortaviaEventEnum.onCheckCrcProgressEvent);
        // Uses the same two-place rounding as the download progress: 3 of 4 bytes read gives data2
        // "75%" and data3 0.75.
        double perc = Math.Round(Convert.ToDouble(readLen)/Convert.ToDouble(totalLen),2);
        evt.data2 = ((int)Math.Round(perc*100))+"%";
        evt.data3 = Convert.ToSingle(perc);
        if(manager != null){
            manager.dispatchEvent(evt);
        }else{
            dispatchEvent(evt);
        }
    }

    public void OnPatchCrcInvalid(string patch)
    {
        DortaviaEvent evt = new DortaviaEvent(DortaviaEventEnum.onErrorEvent);
        evt.data3 = ErrorEnum.error_crc_code;
        if(manager != null){
            manager.dispatchEvent(evt);
        }else{
            dispatchEvent(evt);
        }
        // The log upload is triggered after the CRC error has been dispatched.
        NetUtils.uploadLog(false);
    }
    public void OnStartPatchCrc(){
        // Carries no data; listeners only learn that the CRC check has started.
        DortaviaEvent evt = new DortaviaEvent(DortaviaEventEnum.startCrcCheckEvent);
        if(manager != null){
            manager.dispatchEvent(evt);
        }else{
            dispatchEvent(evt);
        }
    }
}
