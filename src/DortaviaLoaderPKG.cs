/*
 * Runs downloads through the static UpdateManager instance. load normalises both URLs, sets the
 * remote URL, local path, file name, CRC and isEXP on the instance, registers this object as its
 * listener and starts the download. pause, resume, Reset and isDownloading act on that same
 * instance.
 */
using UnityEngine;
using System;
using ElviLix;


/// <summary>
/// Adapter over the UpdateManager singleton. It turns its callbacks into DortaviaEvents, sent through
/// manager when one is set and otherwise dispatched on this component.
/// </summary>
public class DortaviaLoaderPKG : DortaviaDyComponent,ElviLix.IUpdateListener
{
    public DortaviaLoadPKGManager manager;
    public DortaviaLoaderPKG()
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
    }
    /// <summary>
    /// _resData must not be null. Its url and clientURL fields are reassigned by remove2Line, so
    /// the caller's object changes too.
    /// </summary>
    public void load(ResTempData _resData){
        resData = _resData;
        resData.url = StringUtils.remove2Line(resData.url);
        resData.clientURL = StringUtils.remove2Line(resData.clientURL);

        string _type = StringUtils.getTypeByURL(resData.url);
        string _sname = StringUtils.getNameByURL(resData.url);
        UpdateManager.Initialize();
        UpdateManager.instan.RemoteUrl = resData.url;
        UpdateManager.instan.LocalPath = resData.clientURL;
        UpdateManager.instan.FileName = _sname;
        UpdateManager.instan.UpdateListener = this;
        UpdateManager.instan.Crc = resData.crc;
        UpdateManager.instan.isEXP = resData.isEXP;
        UpdateManager.instan.StartDownload();
    }
    public void stop()
    {
        // Both stop and a finished download call Deinitialize; the other controls check instan for
        // null before using it.
        UpdateManager.Deinitialize();
    }
    public void resume()
    {
        if(UpdateManager.instan != null){
            UpdateManager.instan.resume();
        }
    }

    public void pause()
    {
        if(UpdateManager.instan != null){
            UpdateManager.instan.pause();
        }
    }
    public void Reset()
    {
        if(UpdateManager.instan != null){
            UpdateManager.instan.Reset();
            // The restart happens right here, unlike the curl loader, which restarts only after
            // its cancel callback.
            UpdateManager.instan.StartDownload();
        }
    }
    public bool isDownloading(){
        return UpdateManager.instan != null && UpdateManager.instan.isDownloading();
    }
    public void OnUpdatePatchBreakPointDownload(string patch){
        
    }
    
    public void OnDownloadProgress(string patch , long curBytes ,long totalBytes,long speed){
        DortaviaEvent evt = new DortaviaEvent(DortaviaEventEnum.onProgressEvent);
        //data表示速度
        if(speed > 0){
            // Speed is sent in whole KB/s: 2048 bytes/s gives 2.
            evt.data = (int)Math.Round(Convert.ToDouble(speed)/1024);
        }else{
            evt.data = 0;
        }
        if(curBytes > 0 && totalBytes > 0){
            //data2表示百分比
            double perc = Math.Round(Convert.ToDouble(curBytes)/Convert.ToDouble(totalBytes),2);
            if(perc > 1.5){
                return;
            }
            if(perc > 1){
                perc = 1;
            }
            evt.data2 = ((int)Math.Round(perc*100))+"%";
            evt.data3 = Convert.ToSingle(perc);
        }else{
            evt.data2 = "0%";
            evt.data3 = 0;
        }
        //data4表示string类型的名字
        evt.data4 = patch;
        // This is the raw byte total, not the KB figure the curl loader sends.
        evt.data5 = totalBytes;
        if(manager != null){
            manager.dispatchEvent(evt);
        }else{
            dispatchEvent(evt);
        }
    }
    public void OnDownloadFinish(string patch){
        // The UpdateManager instance is torn down before the completion event goes out.
        UpdateManager.Deinitialize();
        DortaviaEvent evt = new DortaviaEvent(DortaviaEventEnum.onCompleteEvent);
        evt.data3 = 0;
        evt.data4 = patch;
        if(manager != null){
            manager.dispatchEvent(evt);
        }else{
            dispatchEvent(evt);
        }
    }
    public void OnDownloadError(int et){
        DortaviaEvent evt = new DortaviaEvent(DortaviaEventEnum.onErrorEvent);
        // The error code travels in data3, the same field OnPatchCrcInvalid uses for the CRC error
        // code.
        evt.data3 = et;
        if(manager != null){
            manager.dispatchEvent(evt);
        }else{
            dispatchEvent(evt);
        }
    }
    /// <summary>
    /// Always empty; errors reach listeners only through onErrorEvent.
    /// </summary>
    public string getError(){
        return string.Empty;
    }
    public void OnUpdateStop(){
    }

    public void OnPatchCrcInvalid(string patch){
        DortaviaEvent evt = new DortaviaEvent(DortaviaEventEnum.onErrorEvent);
        evt.data3 = ErrorEnum.error_crc_code;
        if(manager != null){
            manager.dispatchEvent(evt);
        }else{
            dispatchEvent(evt);
        }
    }
    
}
