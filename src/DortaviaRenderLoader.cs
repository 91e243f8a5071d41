/*
 * Runs a list of render loaders one after another. start rewinds the cursor and calls _startNext,
 * which skips disposed items and items with an empty loadGroup. For any other item it listens for
 * onCompleteEvent and then calls startLoadInQueue; onLoadEnd unhooks that listener and advances
 * again. The queue ends once the cursor passes the last item.
 */
using UnityEngine;
using System.Collections.Generic;

public class DortaviaRenderLoader
{
    public string group = string.Empty;
    public string scene;
    private List<IDortaviaRenderLoader> loaders = new List<IDortaviaRenderLoader>();
    private IDortaviaRenderLoader current;
    private int currentIndex = 0;
    private int reflashDataTime = 0;
    public bool haveRunned = false;
    public DortaviaRenderLoader(){
    }

    public void Dispose(){
        loaders.Clear();
        if(current != null){
            current.removeLoadInQueue();
        }
        current = null;
    }

    /// <summary>
    /// Null, disposed and duplicate items are ignored. Items are read as DortaviaComponent
    /// throughout, so each one must be one.
    /// </summary>
    public void add(IDortaviaRenderLoader sr){
        if(sr == null){
            return ;
        }
        if((sr as DortaviaComponent).isDispose){
            return;
        }
        if(loaders.IndexOf(sr) == -1){
            loaders.Add(sr);
        }
    }
    private void onLoadEnd(DortaviaEvent evt){
        (evt.target as DortaviaComponent).removeEventListener(DortaviaEventEnum.onCompleteEvent,onLoadEnd,string.Empty);
        _startNext();
    }

    public void start(){
        if(!ToolUtils.isRelease()){
            // Outside release builds, calling start within 5 frames of the previous call logs an
            // error, as with frames 100 then 104. The first call never logs, because the stored
            // frame starts at 0.
            if(reflashDataTime > 0 && DortaviaTimeUtils.frameCount() - reflashDataTime <= 5){
                DortaviaDebug.LogError("DortaviaRenderLoader too much",group);
            }
            reflashDataTime = DortaviaTimeUtils.frameCount();
        }
        DortaviaDebug.Log("start group queue",group);
        currentIndex = -1;
        haveRunned = true;
        _startNext();
    }
    public void remove(IDortaviaRenderLoader rs){
        // Moving the cursor back for an item at or before it keeps the next advance from skipping
        // an item.
        if(loaders.IndexOf(rs) != -1 && loaders.IndexOf(rs) <= currentIndex){
            currentIndex--;
        }
        loaders.Remove(rs);
        if(current != null && current == rs){
            current.removeLoadInQueue();
        }
    }
    private void _startNext(){
        current = null;
        if(loaders.Count == 0){
            return;
        }
        currentIndex ++;
        if(currentIndex >= loaders.Count){
            return;
        }
        current = loaders[currentIndex];
        
        if((current as DortaviaComponent).isDispose){
            // Skipped items recurse: with A disposed, B without a group and C loading, one call
            // walks indices 0, 1 and 2 and then waits on C.
            _startNext();
            return ;
        }
        if(string.IsNullOrEmpty((current as DortaviaComponent).loadGroup)){
            _startNext();
        }else{
            (current as DortaviaComponent).addEventListener(DortaviaEventEnum.onCompleteEvent,onLoadEnd,string.Empty);
            current.startLoadInQueue();
        }
    }
    public void stop(){
        for(int i=0;i<loaders.Count;i++){
            (loaders[i] as DortaviaComponent).removeEventListener(DortaviaEventEnum.onCompleteEvent,onLoadEnd,string.Empty);
        }
        current = null;
        currentIndex = -1;
    }
}
