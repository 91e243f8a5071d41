/*
 * Represents one named event with up to eight payload slots, and also serves as a listener record.
 * EventDispatcher stores instances that carry either a C# delegate or a Lua proxy id, and calls
 * Execute on them with the event being dispatched. For Lua listeners, cacheEvent gives the event a
 * rising index and keeps it in a static list, so getCurrEvent can turn that number back into the
 * object. The cache, its counter and its switches are static and shared by every dispatcher.
 */
using System.Collections.Generic;
/**
 * 事件
 * */
public class DortaviaEvent
{
    public static bool sendCacheIndexToLua = true;
    /// <summary>
    /// The list is trimmed only when it already holds more than max_total entries. With 10 it
    /// settles at 11: at 11 entries the next add first drops the oldest.
    /// </summary>
    public static int max_total = 10;
    /// <summary>
    /// Only grows, and the first issued index is 1, so an index of 0 means the event was never
    /// cached.
    /// </summary>
    private static int cacheEvt_total = 0;
    private static List<DortaviaEvent> cachelist = new List<DortaviaEvent>();
    public static bool reuseCacheIndex = true;
    /// <summary>
    /// 后期考虑必不可少 ,
    /// 先保持原状
    /// </summary>
    public static bool poolDispatchers = false;
    public delegate void EventCallback(DortaviaEvent evt);
    public EventCallback mCachedCallback = null;
    /// <summary>
    /// A value above zero marks a Lua listener. Execute ignores it whenever mCachedCallback is set.
    /// </summary>
    public int mCachedCallbackProxyId = 0;
    public int index = 0;
    public long time = 0;
    public string name;
    public object data;
    public object data2;
    public object data3;
    public object data4;
    public object data5;
    public object data6;
    public object data7;
    public object data8;
    public object target = null;
    public object parent = null;
    public string sign;
    public object target2 = null;
    public DortaviaEvent(string n, object d = null, object d2 = null)
    {
        this.name = n;
        this.data = d;
        this.data2 = d2;
    }


    /// <summary>
    /// A native callback wins over the proxy id. It is skipped when its target is a
    /// DortaviaMonoBehaviour whose doEventListener returns false.
    /// </summary>
    public void Execute(DortaviaEvent evt)
    {
        if (mCachedCallback != null)
        {
            if ((mCachedCallback.Target) is DortaviaMonoBehaviour)
            {
                if ((!(mCachedCallback.Target as DortaviaMonoBehaviour).doEventListener()))
                {
                    DortaviaDebug.LogWarning("DortaviaEvent,", evt.name);
                    return;
                }
            }
            mCachedCallback(evt);

        }
        else if (mCachedCallbackProxyId > 0)
        {

            if (sendCacheIndexToLua)
            {

                // Lua gets a number instead of the object. getCurrEvent resolves that number only
                // while the event is still in cachelist, that is until enough newer events push it
                // out.
                DortaviaCallLuaTool.callLua("LuaDataProxy.callFunc_event", mCachedCallbackProxyId, cacheEvent(evt), sign);
            }
            else
            {
                DortaviaCallLuaTool.callLua("LuaDataProxy.callFunc_event", mCachedCallbackProxyId, evt, sign);
            }

        }

    }
    /// <summary>
    /// 缓存 n 个事件  , 因为lua 获取事件对象费时，要大概0.05秒左右，所有直接取出来
    /// </summary>
    /// <param name="evt"></param>
    /// <returns></returns>
    private static int cacheEvent(DortaviaEvent evt)
    {
        if (reuseCacheIndex)
        {
            for (int i = 0; i < cachelist.Count; i++)
            {
                // With reuseCacheIndex, one event object delivered to several Lua listeners keeps one index
                // instead of taking a new one each time.
                if (cachelist[i] == evt && cachelist[i].index > 0)
                {
                    return cachelist[i].index;
                }
            }
        }

        // Reached when reuse is off or evt is not yet listed. With reuse off, the same event gets
        // a fresh index and another list entry on every call.
        evt.index = ++cacheEvt_total;
        if (cachelist.Count > max_total)
        {
            cachelist.RemoveAt(0);
        }
        cachelist.Add(evt);
        return evt.index;
    }

    /// <summary>
    /// Linear scan of cachelist. Returns null for an index that was evicted or never issued, such
    /// as 0.
    /// </summary>
    public static DortaviaEvent getCurrEvent(int n)
    {
        for (int i = 0; i < cachelist.Count; i++)
        {
            if (cachelist[i].index == n)
            {
                return cachelist[i];
            }
        }
        return null;
    }

}
