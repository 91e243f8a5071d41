/*
 * Base for tweens on one GameObject. The constructor registers the tween with the target's
 * DortaviaMonoBehaviour and keeps its DortaviaComponent. Subclasses override play to call the base
 * play, which stops the tween and marks it running, and then start their own driver, which must
 * end in onFinishHandle. onFinishHandle dispatches onCompleteEvent and replays or reverses the
 * tween when a repeat flag is set. From and to positions can be set as vectors or as strings
 * parsed on first read.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 组件和3Dmodel均适用动画类
/// </summary>
public class DortaviaTweenBase : DortaviaDyMonoBehaviour
{
    private static List<DortaviaTweenBase> playingTweens = new List<DortaviaTweenBase>();
    protected DortaviaMonoBehaviour mono;
    protected DortaviaComponent comp;
    public GameObject target;
    private Vector3 _fromPos;
    private Vector3 _toPos;
    private float _duration;
    private float _delay;
    protected int _methodType;
    protected bool isRunningBool;
    //是否需要重复
    public bool repeatBool;
    //是否循环播放动画
    public bool repeatReverseBool;
    public int tweenIndex;
    public bool reverseBool;

    protected bool unscaledTime = false;
    public DortaviaTweenBase(GameObject ob, float _duration)
    {
        target = ob;
        duration = _duration;
        // With a null target the constructor stops here, leaving mono and comp null, though
        // duration is already set.
        if (target == null)
        {
            return;
        }
        //维护渲染队列
        mono = target.GetComponent<DortaviaMonoBehaviour>();
        if (mono != null)
        {
            mono.addTween(this);
        }
        comp = target.GetComponent<DortaviaComponent>();
    }

    public override void Dispose()
    {
        base.Dispose();
        stop();
        target = null;
        comp = null;
        mono = null;
    }

    public Vector3 fromPos
    {
        get
        {
            // A non-empty string is parsed once, cached in the vector and cleared, so later reads
            // return the vector. Setting the string again overrides, on the next read, any vector
            // set in the meantime.
            if (!string.IsNullOrEmpty(fromPoss))
            {
                _fromPos = DortaviaMathUtils.strtoVector3(fromPoss);
                fromPoss = string.Empty;
            }
            return _fromPos;
        }
        set { _fromPos = value; }
    }
    public Vector3 toPos
    {
        get
        {
            if (!string.IsNullOrEmpty(toPoss))
            {
                _toPos = DortaviaMathUtils.strtoVector3(toPoss);
                toPoss = string.Empty;
            }
            return _toPos;
        }
        set { _toPos = value; }
    }
    public string fromPoss;
    public string toPoss;

    public float duration
    {
        get { return _duration; }
        set { _duration = value; }
    }

    public float delay
    {
        get { return _delay; }
        set { _delay = value; }
    }

    public int methodType
    {
        get { return _methodType; }
        set { _methodType = value; }
    }

    protected void resetTweenMethod(UITweener tween)
    {
        // Values 0 to 5 map straight onto UITweener.Method; anything else, such as -1 or 7, falls
        // back to Linear.
        if (_methodType >= 0 && _methodType <= 5)
        {
            tween.method = (UITweener.Method)_methodType;
        }
        else
        {
            tween.method = UITweener.Method.Linear;
        }
    }
    /// <summary>
    /// 设置动画的空闲时间
    /// </summary>
    public virtual void setUnscaledTime()
    {
        // Only addFinish reads this flag, so it must be set before play to affect the next run.
        unscaledTime = true;
    }

    protected void addFinish(UITweener tw)
    {
        if (tw == null) { return; }
        tw.ignoreTimeScale = unscaledTime;
        // Clearing first leaves this tween's handler as the only finish callback on that tweener.
        tw.onFinished.Clear();
        EventDelegate.Add(tw.onFinished, onFinishHandle);
    }
    protected void delFinish(UITweener tw)
    {
        if (tw == null) { return; }
        tw.onFinished.Clear();
        EventDelegate.Remove(tw.onFinished, onFinishHandle);
    }

    protected virtual void onFinishHandle()
    {
        isRunningBool = false;
        //当前有继续循环，则继续执行 
        DortaviaEvent evt = new DortaviaEvent(DortaviaEventEnum.onCompleteEvent);
        evt.target = this;
        // Completion is dispatched before any replay, so listeners see every cycle. repeatBool
        // takes precedence over repeatReverseBool.
        dispatchEvent(evt);

        if (repeatBool)
        {
            repeatTween();
        }
        else if (repeatReverseBool)
        {
            reverse();
        }
    }

    protected virtual void repeatTween()
    {
        // Reassigns the same from and to values, then plays again from the start.
        Vector3 temp = DortaviaMathUtils.cloneVector3(fromPos);
        Vector3 temp2 = DortaviaMathUtils.cloneVector3(toPos);
        fromPos = temp;
        toPos = temp2;
        play();
    }

    public static void addTween(DortaviaTweenBase bs)
    {
    }

    /// <summary>
    /// 播放tween动画
    /// </summary>
    public virtual void play()
    {
        stop();
        isRunningBool = true;
        reverseBool = false;
    }
    /// <summary>
    /// 读取当前tween是否正在执行中
    /// </summary>
    public virtual bool isRunning()
    {
        // True from play until stop or the finish handler runs.
        return isRunningBool;
    }
    /// <summary>
    /// 停止当前动画播放，并且会自动注销
    /// </summary>
    public virtual void stop()
    {
        isRunningBool = false;
        removeTween(this);
    }

    public virtual void reverse()
    {
        Vector3 temp = DortaviaMathUtils.cloneVector3(toPos);
        Vector3 temp2 = DortaviaMathUtils.cloneVector3(fromPos);
        fromPos = temp;
        toPos = temp2;
        play();
        // Set after play because play resets it to false. For example, from (0,0,0) to (1,0,0)
        // becomes from (1,0,0) to (0,0,0). With repeatReverseBool, each finish swaps the values
        // again, giving a back-and-forth loop.
        reverseBool = true;
    }


    public static void removeTween(DortaviaTweenBase bs)
    {
    }

    public static void stopAllTweens()
    {
        DortaviaDebug.profileLog("tween current run", playingTweens.Count);
        List<DortaviaTweenBase> temp = new List<DortaviaTweenBase>();
        for (int i = 0; i < playingTweens.Count; i++)
        {
            if (ToolUtils.isEditor())
            {
                DortaviaDebug.profileLog("tween ", playingTweens[i].mono);
            }
            temp.Add(playingTweens[i]);
        }
        for (int i = 0; i < temp.Count; i++)
        {
            temp[i].stop();
        }
        playingTweens.Clear();
    }
    public virtual void pause()
    {

    }
    public virtual void resume()
    {

    }
}
