using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Dispatcher pool, used only when DortaviaEvent.poolDispatchers is true.
/// </summary>
public class EventDispatcherCache
{
    private static List<EventDispatcher> eventDis_cache = new List<EventDispatcher>();



    public static int getCount()
    {
        return eventDis_cache.Count;
    }

    /// <summary>
    /// With poolDispatchers at its initial false, every call returns a new dispatcher.
    /// </summary>
    public static EventDispatcher getEvt()
    {
        if (DortaviaEvent.poolDispatchers)
        {
            EventDispatcher evtdis;
            if (eventDis_cache.Count > 0)
            {
                evtdis = eventDis_cache[0];
                eventDis_cache.RemoveAt(0);
            }
            else
            {
                evtdis = new EventDispatcher();
            }

            return evtdis;
        }
        return new EventDispatcher();
    }

    /// <summary>
    /// A returned dispatcher is pooled with its listeners still registered.
    /// </summary>
    public static void delEvt(EventDispatcher evd)
    {
        if (DortaviaEvent.poolDispatchers)
        {
            eventDis_cache.Add(evd);
        }

    }

}
