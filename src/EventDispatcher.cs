/*
 * Keeps a list of listener records per event name and runs them when an event of that name is
 * dispatched; each record is a DortaviaEvent holding either a delegate or a Lua proxy id. Adding
 * first looks for a record with the same sign or the same callback, and refreshes its time instead
 * of duplicating it. Removing collects the matches, then releases each record's proxy id through
 * DortaviaCallLuaTool before deleting it. dispatchEvent snapshots eligible listeners before
 * calling any of them, and empty name lists stay in the map until clearNoUseEvent prunes them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/**
* 事件分发
* */
public class EventDispatcher
{


    /// <summary>
    /// A static stack shared by every dispatcher on the non-float path. Each dispatchEvent appends
    /// its snapshot at the end and later removes that same range. This works for nested dispatches
    /// because an inner call finishes before the outer one resumes.
    /// </summary>
    private static List<DortaviaEvent> dispatchEvent_cache_ls = new List<DortaviaEvent>();
    /// <summary>
    /// Keyed by event name. A key can map to an empty list after removals, until clearNoUseEvent
    /// runs.
    /// </summary>
    private Dictionary<string, List<DortaviaEvent>> registedCallbacksPending = new Dictionary<string, List<DortaviaEvent>>();

    public EventDispatcher()
    {
    }

    /// <summary>
    /// Still true for a name whose list was emptied, because removals keep the key.
    /// getEventListenerTotal then returns 0.
    /// </summary>
    public bool haveEventListener(string evtName)
    {
        return registedCallbacksPending.ContainsKey(evtName);
    }

    public int getEventListenerTotal(string evtName)
    {
        if (haveEventListener(evtName)) return registedCallbacksPending[evtName].Count();

        return 0;
    }

    /// <summary>
    /// A null or empty name clears every list and drops all keys. A given name only empties its own
    /// list and keeps the key. In both cases each record's proxy id is passed to removeByIdFromCS,
    /// including the 0 held by delegate listeners.
    /// </summary>
    public void removeAllEventListener(string evt = "")
    {
        if (string.IsNullOrEmpty(evt))
        {
            foreach (KeyValuePair<string, List<DortaviaEvent>> item in registedCallbacksPending)
            {
                for (int i = 0; i < item.Value.Count; i++)
                {
                    DortaviaCallLuaTool.removeByIdFromCS(item.Value[i].mCachedCallbackProxyId);
                }
            }

            registedCallbacksPending.Clear();
        }
        else
        {
            if (registedCallbacksPending.ContainsKey(evt))
            {
                List<DortaviaEvent> list = registedCallbacksPending[evt];

                for (int i = 0; i < list.Count; i++)
                {
                    DortaviaCallLuaTool.removeByIdFromCS(list[i].mCachedCallbackProxyId);
                }
                registedCallbacksPending[evt].Clear();
            }
        }


    }

    /**
     * Add event Listener,use string  to multicast targets
     * @param sEventName the string of event name
     * @param eventCallback the function of Handler
     * @return the EventDispatcher object
     *  
     */
    public DortaviaEvent addEventListener(string sEventName, DortaviaEvent.EventCallback eventCallback, string sign = "")
    {
        if (!registedCallbacksPending.ContainsKey(sEventName))
        {
            registedCallbacksPending.Add(sEventName, new List<DortaviaEvent>());
        }
        List<DortaviaEvent> list = registedCallbacksPending[sEventName];
        for (int i = 0; i < list.Count; i++)
        {
            // The first match wins. A non-empty sign equal to an existing record's sign returns
            // that record even when it holds a different callback, and the new callback is not
            // stored.
            if (!string.IsNullOrEmpty(sign) && list[i].sign == sign)
            {
                // Refreshing time matters because dispatchEvent runs only records whose time is
                // not later than the moment the dispatch started.
                list[i].time = DortaviaTimeUtils.getNowMillisecond2();
                return list[i];
            }
            // Delegate Equals compares both target and method, so the same method bound to the
            // same object counts as a duplicate.
            if (list[i].mCachedCallback != null && list[i].mCachedCallback.Equals(eventCallback))
            {
                list[i].time = DortaviaTimeUtils.getNowMillisecond2();
                return list[i];
            }
        }

        DortaviaEvent cachedCallback = new DortaviaEvent(sEventName);
        cachedCallback.mCachedCallback = eventCallback;
        cachedCallback.sign = sign;
        cachedCallback.time = DortaviaTimeUtils.getNowMillisecond2();
        list.Add(cachedCallback);
        return cachedCallback;
    }

    /// <summary>
    /// Lua overload. It uses the same lookup, but detects duplicates by proxy id and only for ids
    /// above zero, so several records with id 0 and different signs can coexist.
    /// </summary>
    public DortaviaEvent addEventListener(string sEventName, int eventCallback, string sign = "")
    {
        if (!registedCallbacksPending.ContainsKey(sEventName))
        {
            registedCallbacksPending.Add(sEventName, new List<DortaviaEvent>());
        }
        List<DortaviaEvent> list = registedCallbacksPending[sEventName];
        for (int i = 0; i < list.Count; i++)
        {
            if (!string.IsNullOrEmpty(sign) && list[i].sign == sign)
            {
                list[i].time = DortaviaTimeUtils.getNowMillisecond2();
                return list[i];
            }
            if (list[i].mCachedCallbackProxyId.Equals(eventCallback) && eventCallback > 0)
            {
                list[i].time = DortaviaTimeUtils.getNowMillisecond2();
                return list[i];
            }
        }

        DortaviaEvent cachedCallback = new DortaviaEvent(sEventName);
        cachedCallback.mCachedCallbackProxyId = eventCallback;
        cachedCallback.sign = sign;
        cachedCallback.time = DortaviaTimeUtils.getNowMillisecond2();
        list.Add(cachedCallback);
        return cachedCallback;
    }

    /**
     * remove event Listener
     * @param sEventName the event name
     * @param fHandler the function of Handler
     */
    public void removeEventListener(string sEventName, DortaviaEvent.EventCallback eventCallback, string sign = "")
    {
        if (!registedCallbacksPending.ContainsKey(sEventName)) return;
        List<DortaviaEvent> list = registedCallbacksPending[sEventName];
        List<DortaviaEvent> templist = new List<DortaviaEvent>();
        for (int i = 0; i < list.Count; i++)
        {

            if (!string.IsNullOrEmpty(sign) && list[i].sign == sign)
            {
                DortaviaDebug.Log("removeEventListener,", sEventName, sign);
                // A record that matches both the sign and the callback is still queued once,
                // because of the IndexOf guard.
                if (templist.IndexOf(list[i]) == -1)
                {
                    templist.Add(list[i]);
                }
            }
            if (list[i].mCachedCallback != null && list[i].mCachedCallback.Equals(eventCallback))
            {
                if (templist.IndexOf(list[i]) == -1)
                {
                    templist.Add(list[i]);
                }
            }

        }
        // Records are removed only after the scan, so the index loop above never walks a shrinking
        // list.
        for (int i = 0; i < templist.Count; i++)
        {
            DortaviaCallLuaTool.removeByIdFromCS(templist[i].mCachedCallbackProxyId);
            list.Remove(templist[i]);
        }

    }

    /// <summary>
    /// Same as the delegate overload, but keyed on proxy id. An id of zero or below removes records
    /// only by sign.
    /// </summary>
    public void removeEventListener(string sEventName, int eventCallback, string sign = "")
    {
        if (!registedCallbacksPending.ContainsKey(sEventName)) return;
        List<DortaviaEvent> list = registedCallbacksPending[sEventName];
        List<DortaviaEvent> templist = new List<DortaviaEvent>();
        for (int i = 0; i < list.Count; i++)
        {

            if (!string.IsNullOrEmpty(sign) && list[i].sign == sign)
            {

                if (templist.IndexOf(list[i]) == -1)
                {
                    templist.Add(list[i]);
                }
            }
            if (list[i].mCachedCallbackProxyId.Equals(eventCallback) && eventCallback > 0)
            {
                if (templist.IndexOf(list[i]) == -1)
                {
                    templist.Add(list[i]);
                }
            }

        }
        for (int i = 0; i < templist.Count; i++)
        {
            DortaviaCallLuaTool.removeByIdFromCS(templist[i].mCachedCallbackProxyId);
            list.Remove(templist[i]);
        }

    }

    /// <summary>
    /// Removes records whose sign equals the domain, or whose part at index 1 from
    /// StringUtils.split on '_' equals it. A null or empty domain removes nothing.
    /// </summary>
    public void removeAllAppEventByDomain(string sign)
    {
        if (string.IsNullOrEmpty(sign)) return;
        List<DortaviaEvent> templist = new List<DortaviaEvent>();
        foreach (KeyValuePair<string, List<DortaviaEvent>> item in registedCallbacksPending)
        {
            List<DortaviaEvent> list = item.Value;
            // One templist is reused for every key, so it is cleared before each list is scanned.
            templist.Clear();
            for (int i = 0; i < list.Count; i++)
            {
                if (!string.IsNullOrEmpty(list[i].sign))
                {
                    string str = list[i].sign;
                    if (str.IndexOf("_") != -1)
                    {
                        string[] parts = StringUtils.split(str, '_');
                        if (parts[1] == sign)
                        {
                            templist.Add(list[i]);
                        }
                    }

                    if (list[i].sign == sign)
                    {
                        templist.Add(list[i]);
                    }

                }

            }
            if (templist.Count > 0)
            {
                for (int i = 0; i < templist.Count; i++)
                {
                    DortaviaCallLuaTool.removeByIdFromCS(templist[i].mCachedCallbackProxyId);
                    list.Remove(templist[i]);
                }
            }
        }


    }

    /// <summary>
    /// Removes records whose sign contains an underscore and whose last split part is "lua". A sign
    /// of just "lua" has no underscore and stays.
    /// </summary>
    public void removeAllLua()
    {
        foreach (KeyValuePair<string, List<DortaviaEvent>> item in registedCallbacksPending)
        {
            List<DortaviaEvent> list = item.Value;
            List<DortaviaEvent> templist = new List<DortaviaEvent>();
            for (int i = 0; i < list.Count; i++)
            {
                if (!string.IsNullOrEmpty(list[i].sign))
                {
                    string str = list[i].sign;
                    if (str.IndexOf("_") != -1)
                    {
                        string[] parts = StringUtils.split(str, '_');
                        if (parts[parts.Length - 1] == "lua")
                        {
                            templist.Add(list[i]);
                        }
                    }
                }

            }
            if (templist.Count > 0)
            {
                for (int i = 0; i < templist.Count; i++)
                {
                    DortaviaCallLuaTool.removeByIdFromCS(templist[i].mCachedCallbackProxyId);
                    list.Remove(templist[i]);
                }
            }
        }


    }

    /**
     * remove event Listener
     * @param sEventName the event name
     */
    public void removeEventListener(string sEventName)
    {
        if (!registedCallbacksPending.ContainsKey(sEventName)) return;
        List<DortaviaEvent> list = registedCallbacksPending[sEventName];
        for (int i = 0; i < list.Count; i++)
        {
            DortaviaCallLuaTool.removeByIdFromCS(list[i].mCachedCallbackProxyId);
        }
        // Unlike removeAllEventListener with a name, this drops the key itself rather than leaving
        // an empty list.
        registedCallbacksPending.Remove(sEventName);

    }

    /// <summary>
    /// Static, so startTimer schedules the prune only once across all dispatchers. The interval is
    /// bound to clearNoUseEvent of the first instance that calls it.
    /// </summary>
    private static int pruneTimerId = 0;

    /**
     * dispatchEvent
     * @param evt the instance of DortaviaEvent or one of its subclass
     * @returns {bool}
     */
    public bool dispatchEvent(DortaviaEvent evt)
    {
        // Returns true only if at least one listener ran. It returns false for an unknown name, or
        // when every record's time is later than dispatchTime.
        if (registedCallbacksPending.ContainsKey(evt.name))
        {
            List<DortaviaEvent> list = registedCallbacksPending[evt.name];
            long dispatchTime = DortaviaTimeUtils.getNowMillisecond2();
            bool state = false;
            // The float path copies eligible listeners into a fresh list on each call; the other
            // path borrows a range of the shared static list.
            if (DortaviaCore.eventDispatcher_float)
            {
                List<DortaviaEvent> templist = new List<DortaviaEvent>();
                for (int i = 0; i < list.Count; i++)
                {
                    // A record whose time is later than the dispatch start is skipped, and a
                    // warning is logged.
                    if (list[i].time <= dispatchTime)
                    {
                        templist.Add(list[i]);
                    }
                    else
                    {
                        DortaviaDebug.LogWarning("event pass time", list[i].time, dispatchTime, evt.name);
                    }
                }
                for (int i = 0; i < templist.Count; i++)
                {
                    templist[i].Execute(evt);
                    state = true;

                }
                templist.Clear();
                return state;
            }

            int count = 0;
            // Example: an outer dispatch fills entries 0 to 2 and its first listener dispatches
            // again. The nested call adds entries 3 and 4 and removes them before the outer loop
            // moves on within its own range.
            int cacheStart = dispatchEvent_cache_ls.Count;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].time <= dispatchTime)
                {
                    dispatchEvent_cache_ls.Add(list[i]);
                    count++;
                }
                else
                {
                    DortaviaDebug.LogWarning("event pass time", list[i].time, dispatchTime, evt.name);
                }
            }
            try
            {
                for (int i = cacheStart; i < cacheStart + count; i++)
                {
                    dispatchEvent_cache_ls[i].Execute(evt);
                    state = true;
                }
            }
            finally
            {
                // Drops exactly this call's range, also when a listener throws. Nested dispatches
                // have already removed theirs above it.
                dispatchEvent_cache_ls.RemoveRange(cacheStart, count);
            }

            return state;
        }
        return false;
    }

    public void startTimer()
    {
        if (pruneTimerId == 0)
        {
            // The returned id is kept in the static field, so a second startTimer call from any
            // dispatcher schedules nothing new.
            pruneTimerId = TimeManager.Instance().setInterval(clearNoUseEvent, 60, "EventDispatcher");
            TimeManager.Instance().skipPause(pruneTimerId, true);

        }
    }


    private void clearNoUseEvent(params object[] args)
    {
        // Keys are collected first because removing from a Dictionary while enumerating it throws.
        ArrayList templist = new ArrayList();
        foreach (KeyValuePair<string, List<DortaviaEvent>> item in registedCallbacksPending)
        {
            if (item.Value.Count == 0) templist.Add(item.Key);
        }
        for (int i = 0; i < templist.Count; i++)
        {
            registedCallbacksPending.Remove((string)templist[i]);
        }


    }

    public List<string> logs()
    {
        // Prunes empty names first, so only names with at least one record are listed. Each name
        // is followed by its records' signs; delegate records added without a sign appear as empty
        // strings.
        clearNoUseEvent();
        List<string> resl = new List<string>();
        foreach (KeyValuePair<string, List<DortaviaEvent>> item in registedCallbacksPending)
        {
            resl.Add("++++++" + item.Key + "+++ ui  have +++");
            for (int i = 0; i < item.Value.Count; i++)
            {

                resl.Add(item.Value[i].sign);
            }
        }

        return resl;
    }




}
