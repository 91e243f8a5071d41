/*
 * Routes package downloads to one of two loader backends, picked by the static userCURL flag. load
 * stores the request, runs StringUtils.remove2Line over its url and clientURL, then hands it to
 * the chosen loader. Every other method follows the same pattern: read userCURL, create that
 * loader if it is still null, then forward the call or return its result. No download logic lives
 * here.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.Networking;
using ICSharpCode.SharpZipLib.Zip;

public class DortaviaLoadPKGManager : DortaviaDyComponent
{       
    /// <summary>
    /// Static, so it applies to every manager at once. It is read on each call rather than saved at
    /// load time. Changing it after load sends later calls to the other loader, which may be newly
    /// created and never given the request.
    /// </summary>
    public static bool userCURL = false;

    public DortaviaLoaderPKG pkgLoader;
    public DortaviaLoaderPKGCURL pkgCURL;

    /// <summary>
    /// Yields an empty string until load has set resData, so callers need not check for null.
    /// </summary>
    public string url{
        get{
            if (resData != null)
            {

                return resData.url;
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// The loader's manager back-reference is set on every load, before load is forwarded. This
    /// also covers a loader that was created earlier by a status or control call.
    /// </summary>
    public void load(ResTempData _resData)
    {
        resData = _resData;
        resData.url = StringUtils.remove2Line(resData.url);
        resData.clientURL = StringUtils.remove2Line(resData.clientURL);
        if (userCURL)
        {
            if (pkgCURL == null)
                pkgCURL = new DortaviaLoaderPKGCURL();
            pkgCURL.manager = this;
            pkgCURL.load(resData);
        }
        else
        {
            if (pkgLoader == null)
                pkgLoader = new DortaviaLoaderPKG();
            pkgLoader.manager = this;
            pkgLoader.load(resData);
        }                
    }

    public void shutDown(){
        if (userCURL)
        {
            if (pkgCURL == null)
                pkgCURL = new DortaviaLoaderPKGCURL();
            pkgCURL.shutDown();
        }
        else
        {
            if (pkgLoader == null)
                pkgLoader = new DortaviaLoaderPKG();
            pkgLoader.stop();
        }                
    }

    public void stop(){
        if (userCURL)
        {
            if (pkgCURL == null)
                pkgCURL = new DortaviaLoaderPKGCURL();
            pkgCURL.stop();
        }
        else
        {
            if (pkgLoader == null)
                pkgLoader = new DortaviaLoaderPKG();
            pkgLoader.stop();
        }                
    }

    public void resume(){
        if (userCURL)
        {
            if (pkgCURL == null)
                pkgCURL = new DortaviaLoaderPKGCURL();
            pkgCURL.resume();
        }
        else
        {
            if (pkgLoader == null)
                pkgLoader = new DortaviaLoaderPKG();
            pkgLoader.resume();
        }                
    }

    public void pause(){
        if (userCURL)
        {
            if (pkgCURL == null)
                pkgCURL = new DortaviaLoaderPKGCURL();
            pkgCURL.pause();
        }
        else
        {
            if (pkgLoader == null)
                pkgLoader = new DortaviaLoaderPKG();
            pkgLoader.pause();
        }
    }

    public void Reset()
    {
        if (userCURL) 
        {
            if (pkgCURL == null) pkgCURL = new DortaviaLoaderPKGCURL();
            pkgCURL.Reset();
        }
        else 
        {
            if (pkgLoader == null) pkgLoader = new DortaviaLoaderPKG();
            pkgLoader.Reset();
        }
    }

    /// <summary>
    /// On a manager that has never loaded, this creates a fresh loader and returns that loader's
    /// answer rather than failing.
    /// </summary>
    public bool isDownloading()
    {
        if (userCURL)
        {
            if (pkgCURL == null)
                pkgCURL = new DortaviaLoaderPKGCURL();
            return pkgCURL.isDownloading();
        }
        else
        {
            if (pkgLoader == null)
                pkgLoader = new DortaviaLoaderPKG();
            return pkgLoader.isDownloading();
        }
    }

    /// <summary>
    /// Asks only the loader that userCURL currently selects, so errors held by the other loader are
    /// not seen.
    /// </summary>
    public string getError()
    {
        if (userCURL)
        {
            if (pkgCURL == null)
                pkgCURL = new DortaviaLoaderPKGCURL();
            return pkgCURL.getError();
        }
        else
        {
            if (pkgLoader == null)
                pkgLoader = new DortaviaLoaderPKG();
            return pkgLoader.getError();
        }
    }
}
