/*
 * Tracks how deeply profiling samples are nested: each BeginSample overload raises a shared depth
 * and EndSample lowers it, stopping at zero. Calls are dropped at compile time unless UNITY_EDITOR
 * is defined.
 */
using System.Collections.Generic;
using System.Diagnostics;

public static class ClientProfiler
{
    private static readonly Dictionary<int, string> _showNames = new Dictionary<int, string>();

    private static int _sampleDepth;

    [Conditional("UNITY_EDITOR")]
    public static void BeginSample(int id)
    {
        string str;
        _showNames.TryGetValue(id, out str);
        str = str ?? string.Empty;
        _sampleDepth++;
    }

    [Conditional("UNITY_EDITOR")]
    public static void BeginSample(int id, string name)
    {
        name = name ?? string.Empty;
        // A later call with the same id replaces the stored name.
        _showNames[id] = name;
        _sampleDepth++;
    }

    [Conditional("UNITY_EDITOR")]
    internal static void BeginSample(string name)
    {
        name = name ?? string.Empty;
        _sampleDepth++;
    }

    [Conditional("UNITY_EDITOR")]
    public static void EndSample()
    {
        // An unmatched EndSample leaves the depth at zero.
        if (_sampleDepth > 0)
        {
            _sampleDepth--;
        }
    }
}
