/*
 * Loads one asset bundle in one of three ways: straight from a file, from a package file at a byte
 * offset or from an in-memory byte array, or by downloading bytes over HTTP and saving them to a
 * local file. Each way runs as a coroutine wrapped in a Task. Results go out as complete or error
 * events that carry the create request, the source URL and the client path. A load that finishes
 * after Dispose has marked the loader dead releases itself instead of dispatching. Deferred
 * disposal registers with ResManager and counts frames until a random limit is passed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
public class BundleGroupLoader : DortaviaDyMonoBehaviour,IlaterDispose
{
    /// <summary>
    /// When true, a finished file or memory load whose bundle is null raises the error event
    /// instead of the complete event.
    /// </summary>
    public static bool errorOnNullBundle = true;
    public static bool loadFromPkgFile = true;
    public string pkgPath;//包路径

    /// <summary>
    /// Offset into pkgPath where the bundle's bytes begin; it is used only on the package-file path
    /// of the memory load.
    /// </summary>
    private ulong byteStart;
    private byte[] bytes;
    private Task loadTask;
    private string newURL;
    private string clientURL;
    /// <summary>
    /// Stops a second load from starting while one is running; it is cleared when the coroutine
    /// ends or unload is called.
    /// </summary>
    private bool isloading;
    public int loadType;
    const int LOAD_NORMAL = 1;
    const int LOAD_FROM_MEMORY = 2;
    public const int LOAD_WWW = 3;
    AssetBundleCreateRequest assetBundleCreateRequest;

    private bool isDead;
    /// <summary>
    /// Set when a load finishes, even with a null bundle, or by unload; _dispose releases the
    /// request only once this is set.
    /// </summary>
    private bool isCompleteBool;
    public int dispose_total = 0;
    /// <summary>
    /// A value of -1 means no deferred disposal is pending; otherwise it counts the frames since
    /// laterDispose.
    /// </summary>
    private int dispose_n = -1;
    private bool isCompress;
    private UnityWebRequest request;
    /// <summary>
    /// A null resd falls back to the global flag. Audio clips and text assets always take the
    /// byte-array path, so with loadFromPkgFile true a TextAsset gives false and a texture gives
    /// true.
    /// </summary>
    public static bool checkLoadFromPkgFile(ResTempData resd)
    {
        if (resd == null) return loadFromPkgFile;
        if (loadFromPkgFile && resd.type != U3dObjectEnum.AudioClip_t && resd.type != U3dObjectEnum.TextAsset_t) return true;
        return false;
    }
    public string log()
    {
        return newURL + "/" + isComplete + "/" + isDead;
    }

    public AssetBundle assetBundle
    {
        get { return assetBundleCreateRequest!=null? assetBundleCreateRequest.assetBundle:null; }
    }

    bool isComplete
    {
        get { 
            return isCompleteBool;
        }
    }

    public void LoadFromFileAsync(string s)
    {
        // A finished loader does not reload: repeated calls just fire the complete event again
        // with the same data.
        if (isComplete)
        {
            dispatchComplete();
            return;
        }
        if (isloading) return;
        loadType = LOAD_NORMAL;
        newURL = s;
        isCompleteBool = false;
        clientURL = string.Empty;
        bytes = null;
        isloading = true;
        loadTask = new Task(_loadFromFile(),true);
    }
    public void LoadFromMemoryAsync(string s, UpdateVerFile uvf)
    {
        if (isComplete)
        {
            dispatchComplete();
            return;
        }
        if (isloading) return;
        loadType = LOAD_FROM_MEMORY;
        {
            newURL = s;
            // The package path keeps the file path and offset, and the other path keeps the byte
            // array, so each source needs only its own fields.
            if (checkLoadFromPkgFile(resData))
            {
                pkgPath = uvf.updateFile;
                byteStart = uvf.start;
            }
            else
            {
                pkgPath = uvf.fullPath;
                bytes = uvf.fileBy;
            }
        }
        isCompleteBool = false;
        clientURL = string.Empty;
        isloading = true;
        loadTask = new Task(_loadFromMemory(),true);
    }
    public void LoadFromWWW(string s,string c, bool compress)
    {
        if (isComplete)
        {
            trace("LoadFromWWW11",s);
            dispatchComplete();
            return;
        }
        if (isloading)
        {
            trace("LoadFromWWW22",s);
            return;
        }
        // An empty URL or client path is dropped with a warning and raises no event, so listeners
        // are never told.
        if (string.IsNullOrEmpty(s) || string.IsNullOrEmpty(c))
        {
            DortaviaDebug.LogWarning("www down empy,",s,c);
            return;
        }
        isCompress = compress;
        loadType = LOAD_WWW;
        isCompleteBool = false;
        newURL = s;
        clientURL = c;
        bytes = null;
        isloading = true;
        loadTask = new Task(_loadFromWWW(),true);
    }
    IEnumerator _loadFromWWW()
    {
        if (ToolUtils.isPC())DortaviaDebug.loadLog(">>>_load ab3,",newURL,clientURL);
        try
        {
            request = UnityWebRequest.Get(newURL);
            request.timeout = DortaviaLoader.loadTimeout;//最长网络处理时间
        }
        catch (System.Exception)
        {
            // unload stops the task and clears the loading flag; resetting isCompleteBool
            // afterwards lets a later call start a fresh download.
            unload();
            dispatchError();
            isCompleteBool = false;
            yield break;
        }
        yield return request.Send();
        if (request.isError)
        {
            DortaviaDebug.LogWarning(request.error);
            unload();
            if (isDead)
            {
                _dispose();
            }
            else
            {
                dispatchError();
            }
            // Nothing was written, so a later load downloads again instead of reporting complete.
            isCompleteBool = false;
            yield break;
        }
        {
            // The downloaded bytes are compressed first when isCompress is set, then written to
            // clientURL; no bundle is created on this path.
            byte[] bys = request.downloadHandler.data;
            if (isCompress)
            {
                bys = DortaviaLuaUtil.compressBytes(bys);
            }
            DortaviaIO.CreateFileByByte(clientURL, bys);
        }
        
        // The flags are set before dispatching, so a handler that calls a Load method again gets
        // an immediate complete event.
        isCompleteBool =true;
        isloading = false;
        stopFrame();
        if (isDead)
        {
            _dispose();
        }
        else
        {
            dispatchComplete();
        }
    }
    IEnumerator _loadFromMemory()
    {
        if (checkLoadFromPkgFile(resData))
        {
            DortaviaDebug.loadLog(">>>pkg _load ab1,",newURL,pkgPath,byteStart);
            assetBundleCreateRequest = AssetBundle.LoadFromFileAsync(pkgPath,0,byteStart);
        }
        else
        {
            assetBundleCreateRequest =  AssetBundle.LoadFromMemoryAsync(bytes);
        }
        yield return assetBundleCreateRequest;
        // The byte array reference is dropped once the request has finished, and the loading state
        // is cleared before events fire.
        bytes = null;
        isloading = false;
        stopFrame();
        isCompleteBool = true;
        // With load_flag3 on, the update-file entry for the package path is disposed once the
        // bundle has loaded.
        if (DortaviaLoader.load_flag3 && !string.IsNullOrEmpty(pkgPath) && UpdateVerControl.getFile(pkgPath) != null)
        {
            UpdateVerControl.getFile(pkgPath).Dispose();
        }
        if (isDead)
        {
            _dispose();
        }
        else
        {
            // With errorOnNullBundle off, a bundle that failed to load is still reported as complete, with a
            // null bundle.
            if (errorOnNullBundle && assetBundleCreateRequest.assetBundle == null)
            {
                dispatchError(); 
                yield break;
            }
            dispatchComplete(); 
        }
    }

    public void clearResRef()
    {

    }

    IEnumerator _loadFromFile()
    {
        if (ToolUtils.isPC())DortaviaDebug.loadLog(">>>_load ab2,", newURL);
        assetBundleCreateRequest = AssetBundle.LoadFromFileAsync(newURL);
        yield return assetBundleCreateRequest;
        // An unfinished request is only logged; the null-bundle check below decides between error
        // and complete.
        if (!assetBundleCreateRequest.isDone)
        {
            DortaviaDebug.loadLog("load error", newURL);
        }
        isloading = false;
        stopFrame();
        isCompleteBool = true;
        if (isDead)
        {
            _dispose();
        }
        else
        {
            if (errorOnNullBundle && assetBundleCreateRequest.assetBundle == null)
            {
                dispatchError();
                yield break;
            }
            dispatchComplete();
        }
    }

    /// <summary>
    /// Nothing is unloaded here; marking the loader complete and stopping its task is what later
    /// lets _dispose release it.
    /// </summary>
    public void unload()
    {
        
        isloading = false;
        stopFrame();
        isCompleteBool = true;
    }
    /// <summary>
    /// Cancels the dead state and any pending deferred disposal, and takes the loader off
    /// ResManager's list, keeping whatever it has loaded.
    /// </summary>
    public void relive()
    {
        isDead = false;
        dispose_n = -1;
        ResManager.removeResAssets(this);      
        if (!string.IsNullOrEmpty(newURL))
        {
            DortaviaDebug.loadLog("relive bundle",newURL);
        }
    }

    void stopFrame()
    {
        if (loadTask != null)
        {
            loadTask.Stop();
        }
        loadTask = null;
    }
    void dispatchComplete()
    {
        DortaviaEvent sEvent = new DortaviaEvent(DortaviaEventEnum.onCompleteEvent);
        sEvent.data = assetBundleCreateRequest;
        sEvent.data2 = newURL;
        sEvent.data3 = clientURL;
        dispatchEvent(sEvent);
    }
    void dispatchError()
    {
        DortaviaDebug.loadLog("bundleGroupLoader error",newURL);
        DortaviaEvent sEvent = new DortaviaEvent(DortaviaEventEnum.onErrorEvent);
        sEvent.data2 = newURL;
        sEvent.data3 = clientURL;
        dispatchEvent(sEvent);
    }
    public bool laterDispose(string sc = "")
    {
        dispose_n = 0;
        // The delay is a random frame count from targetFrameRate times the two dispose times; for
        // example, 30 frames per second with 2 and 4 gives between 60 and 120 frames.
        dispose_total = Random.Range(DortaviaEngConfig.targetFrameRate * DortaviaCore.disposeTime1, DortaviaEngConfig.targetFrameRate * DortaviaCore.disposeTime2);
        ResManager.addResAssets(this);
        return true;
    }
    /// <summary>
    /// Each call advances the counter; once it passes dispose_total, the loader disposes without
    /// removing itself from ResManager's list and returns true.
    /// </summary>
    public bool checkDispose(int f)
    {
        if (dispose_n == -1) return false;
        
        dispose_n++;
        if (dispose_n > dispose_total)
        {
            Dispose(string.Empty, false);  
            return true;
        }
        return false;
    }
    /// <summary>
    /// Marking the loader dead first means a load still running calls _dispose itself when it
    /// finishes.
    /// </summary>
    public bool Dispose(string sc = "",bool b=true)
    {
        isDead = true;
        _dispose(b);
        return false;
    }

    void _dispose(bool delfromlist=true)
    {
        dispose_n = -1;
        if (delfromlist)
        {
            ResManager.removeResAssets(this);
        }
        bytes = null;
        // Only a finished and completed request is released; Unload(true) also destroys objects
        // loaded from the bundle. The loader is then removed from the task registry under both its
        // URL and its resource id.
        if (assetBundleCreateRequest!=null && assetBundleCreateRequest.isDone && isCompleteBool )
        {
            if (assetBundleCreateRequest.assetBundle != null)
            {
                assetBundleCreateRequest.assetBundle.Unload(true);
                DortaviaDebug.loadLog("unload bundle",newURL);
            }
            assetBundleCreateRequest = null;
            BundleGroupLoaderTask.removeLoaderByMyself(newURL);
            if (resData!=null) BundleGroupLoaderTask.removeLoaderByMyself(resData.resIdNoScene);
        }
        // The web request is released under the same completion conditions and removed from the
        // registry in the same two ways.
        if (request!=null && request.isDone && isCompleteBool )
        {
            request.Dispose();
            request=null;
            DortaviaDebug.loadLog("unload  www ",newURL);
            BundleGroupLoaderTask.removeLoaderByMyself(newURL);
            if (resData!=null) BundleGroupLoaderTask.removeLoaderByMyself(resData.resIdNoScene);
        }
    }
    public bool disposeNow(int cufff)
    {
        return false;
    }
    public void checkAdd(int c)
    {
        // Advances a pending disposal counter without checking the limit; disposal only happens in
        // checkDispose.
        if (dispose_n == -1) return;

        dispose_n++;
    }
}
