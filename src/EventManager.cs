using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// appevnet 事件列表 玩法管理，离开玩法删除这些事件
/// </summary>
public class EventManager
{
    /// <summary>
    /// Scene or game-mode key to the event names registered for it. Each name is stored once.
    /// </summary>
    private static Dictionary<string, ArrayList> dict = new Dictionary<string, ArrayList>();

    public static void addSceneEvent(string scene, string evt)
    {
        ArrayList list = new ArrayList();
        if (!dict.ContainsKey(scene))
        {
            list = new ArrayList();
            dict.Add(scene, list);
        }
        else
        {
            list = dict[scene];
        }


        if (list.IndexOf(evt) == -1)
        {
            list.Add(evt);
        }
    }


    /// <summary>
    /// Removes each recorded event through DortaviaCore.game but keeps the scene's list, so the names
    /// stay recorded.
    /// </summary>
    public static void removeAllEvent(string scene)
    {
        if (dict.ContainsKey(scene))
        {

            ArrayList list = dict[scene];
            for (int i = 0; i < list.Count; i++)
            {
                DortaviaCore.game.removeAppEvent((string)list[i]);
            }
        }
    }

}
