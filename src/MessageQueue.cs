/*
 * Holds RequestMessage items in arrival order. Each Update call takes off at most one of them and
 * hands its target and data to the queue's queueFun delegate. When
 * DortaviaCore.RequestMessageQueueBool is true, push, Count, Update and clear lock on the queue
 * object so they serialize against one another; otherwise the list is used without a lock.
 * queueFun must be assigned before any Update that finds a message.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 请求消息队列，主要继承 IRequestMessage 这个接口即可
/// </summary>
public class RequestMessage
{
    public object data;

    public IRequestMessage target;
    public RequestMessage(IRequestMessage d, object obj = null)
    {
        target = d;
        data = obj;
    }

    public RequestMessage()
    {

    }

    public void Execute(RequestMessageQueue d)
    {
        // Invokes the owning queue's callback; if queueFun is null, the invocation throws.
        d.queueFun(target, data);
    }

}

public class RequestMessageQueue
{
    private List<RequestMessage> m_Event = new List<RequestMessage>();

    public delegate void QueueCallback(IRequestMessage f, object obj);
    public QueueCallback queueFun;
    public string name;

    public IRequestMessageQueue target;
    public RequestMessageQueue(IRequestMessageQueue d)
    {
        target = d;
    }

    /**
    * Push event  into the event queue
    * @param st the request message
    */
    public void push(RequestMessage st)
    {
        if (DortaviaCore.RequestMessageQueueBool)
        {
            lock (this)
            {
                m_Event.Add(st);
            }
        }
        else
        {
            m_Event.Add(st);
        }

    }


    public int Count
    {
        get
        {
            if (DortaviaCore.RequestMessageQueueBool)
            {
                lock (this)
                {
                    return m_Event.Count;
                }
            }
            else
            {
                return m_Event.Count;

            }

        }
    }



    /**
     * 执行该队列
     */
    public void Update()
    {
        if (DortaviaCore.RequestMessageQueueBool)
        {
            lock (this)
            {
                // Count locks on the same object again, which C# lock allows on the thread that
                // already holds it.
                if (Count > 0)
                {
                    // The head is read before it is removed and run afterwards, so a message
                    // pushed from inside the callback waits for a later Update.
                    RequestMessage mess = m_Event[0];

                    try
                    {
                        if (m_Event.Count > 0) m_Event.RemoveAt(0);
                    }
                    catch (System.Exception)
                    {
                    }

                    // A null entry is still dequeued, and it uses up this Update's single step.
                    if (mess != null) mess.Execute(this);

                }
            }
        }
        else
        {
            if (Count > 0)
            {
                RequestMessage mess = m_Event[0];

                try
                {
                    if (m_Event.Count > 0) m_Event.RemoveAt(0);
                }
                catch (System.Exception)
                {
                }

                // Without the switch, the same one-message step runs with no lock.
                if (mess != null) mess.Execute(this);

            }
        }
    }

    public void clear()
    {
        if (DortaviaCore.RequestMessageQueueBool)
        {
            lock (this)
            {
                // Drops all pending messages without running them.
                m_Event.Clear();
            }
        }
        else
        {
            m_Event.Clear();
        }

    }
}
