/*
 * Loads the scene named by resData.url asynchronously inside a Task coroutine. Activation is held
 * back while Unity reports progress below 0.9, and a progress event goes out each frame. It then
 * sends 100%, waits one more frame, allows activation and dispatches onCompleteEvent with itself
 * as target.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class DortaviaSceneLoader : DortaviaDyComponent
{
    public DortaviaSceneLoader()
    {
    }
    
    //当前正在加载的任务

    private Task loadTask;

    public void load(ResTempData dat)
    {
        resData = dat;
        loadTask = new Task(_loading(),true);
        loadTask.setSkipPause(true);
        loadTask.Start();
        DortaviaDyMonoBehaviour.trace("DortaviaSceneLoader",dat.url);
    }
    
    

	private System.Collections.IEnumerator _loading()
	{
        AsyncOperation op = SceneManager.LoadSceneAsync(resData.url);
        op.allowSceneActivation = false;
        // With allowSceneActivation off, Unity holds progress at 0.9, so this loop ends there
        // rather than at 1.
        while (op.progress < 0.9f)
        {
            SetLoadingPercentage (op.progress);
            yield return new WaitForEndOfFrame();
        }
        SetLoadingPercentage (1);
        yield return new WaitForEndOfFrame();
        op.allowSceneActivation = true;
        dispatchComplete();
	}
    private void SetLoadingPercentage(float v){
        // The percent is truncated: 0.456 gives data 0.456 and data2 "45%".
        string vs = ((int)(v * 100)) + "%";
        DortaviaEvent evt = new DortaviaEvent(DortaviaEventEnum.onProgressEvent,null,null);
        evt.data = v;
        evt.data2 = vs;
        dispatchEvent(evt);
    }

    private void dispatchComplete(){
        loadTask.Stop();
        loadTask = null;
        DortaviaDyMonoBehaviour.trace("DortaviaSceneLoader end",resData.url);
        DortaviaEvent evt = new DortaviaEvent(DortaviaEventEnum.onCompleteEvent,null,null);
        evt.target = this;
        dispatchEvent(evt);
    }
}
