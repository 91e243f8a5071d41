/*
 * Keeps one static BundleGroupLoader per resIdNoScene key, shared by every caller. newLoader
 * reuses the stored loader for that key or creates and stores one, then replaces its resData with
 * the new data and calls relive. removeLoader disposes a loader but keeps its dictionary entry;
 * only removeLoaderByMyself drops the entry.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BundleGroupLoaderTask:DortaviaDyMonoBehaviour
{
    /// <summary>
    /// Keyed by ResTempData.resIdNoScene, so the url arguments of both remove methods must be that
    /// same key.
    /// </summary>
    private static Dictionary<string,BundleGroupLoader> loaders = new Dictionary<string, BundleGroupLoader>();
    public BundleGroupLoaderTask()
    {
   
    }
    

    public static BundleGroupLoader newLoader(ResTempData url){

       BundleGroupLoader l;
       if(loaders.ContainsKey(url.resIdNoScene)){
           l = loaders[url.resIdNoScene];
       }else{
            l = new BundleGroupLoader();
            loaders.Add(url.resIdNoScene,l);
       }
        l.resData = url;
       l.relive();
       return l;
    }
    //只会释放自己
    public static void removeLoaderByMyself(string url){
        if(loaders.ContainsKey(url)){
            loaders.Remove(url);
        }
    }
    /// <summary>
    /// 需要移除加载器
    /// </summary>
    /// <param name="url"></param>
    public static void removeLoader(string url,bool immdel = false){
        if(loaders.ContainsKey(url)){
            // The dispose is immediate when immdel is set or the loader's loadType is LOAD_WWW;
            // any other load type goes through laterDispose.
            if(immdel){
                loaders[url].Dispose(string.Empty, true);
            }else if(loaders[url].loadType == BundleGroupLoader.LOAD_WWW){
                loaders[url].Dispose(string.Empty, true);
            }else{
                loaders[url].laterDispose(string.Empty);
            }
        }
    }

    /// <summary>
    /// Returns a "count:" line followed by one log line per stored loader.
    /// </summary>
    public static List<string> logs(){
        List<string> res = new List<string>();
        res.Add("count:" + loaders.Count);
        Dictionary<string,BundleGroupLoader>.Enumerator em = loaders.GetEnumerator();
        while(em.MoveNext()){
            res.Add(em.Current.Value.log());
        }
        em.Dispose();
        return res;
    }

}
