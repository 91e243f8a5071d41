using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class Strings : ScriptableObject
{
    public static readonly string ASSET_PATH = "Lang";

    [HideInInspector]
    public List<string> Keys;
    [HideInInspector]
    public List<string> Values;

    private Dictionary<string, string> Map;

    private static Strings instance;

    public static Strings Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load(ASSET_PATH, typeof(Strings)) as Strings;
                if (instance == null)
                {
                    Debug.LogWarning(ASSET_PATH + " not exists");
                    instance = CreateInstance<Strings>();
                }
                instance.UpdateMap();
            }
            return instance;
        }
    }

#if UNITY_EDITOR
    public static void Refresh()
    {
        instance = null;
    }

    [UnityEditor.MenuItem("GDS/Edit language list")]
    private static void Select()
    {
        UnityEditor.Selection.activeObject = Instance;
    }
#endif


    private void UpdateMap()
    {
        if (Keys == null)
            return;

        Map = new Dictionary<string, string>(Keys.Count);
        for (int i = 0; i < Keys.Count; i++)
        {
            Map.Add(Keys[i], Values[i]);
        }

    }

    public void UpdateData(List<string> keys, List<string> values)
    {

        Keys = keys;
        Values = values;
        
        UpdateMap();
    }

    public string Get(string key)
    {
        string text;
        if (Map.TryGetValue(key, out text))
        {
            // 控制台输出一个问题 该换行符被显示为两个问题符
            text = text.Replace("℅", "\n");
            return text;
        }
        return key;
    }
}
