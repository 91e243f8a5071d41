/*
 * Static string-joining variants that share static buffers and caches, so calls must stay on one
 * thread. concat2 and concat3 each reuse one StringBuilder. concat6 memoizes joined results in
 * str_cache under the first raw argument and builds misses through concat2. ToLower memoizes
 * lowercased strings. Each cache is emptied all at once when it reaches its limit from
 * StringUtils.cache_str_len.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

using LitJson;

public class StringConcat
{

	/// <summary>
	/// Used by concat2, and through it by concat6 on every cache miss.
	/// </summary>
	private static StringBuilder builder = new StringBuilder(1024);
    
    // 常用字符串 优化
    private static StringBuilder my_stringbuilder = new StringBuilder();
    /// <summary>
    /// Keyed by the first raw argument; each list holds every distinct filtered argument set seen
    /// with that key.
    /// </summary>
    public static Dictionary<string, List<StringConcatData>> str_cache = new Dictionary<string, List<StringConcatData>>();

    private static Dictionary<string, string> tolower_cache = new Dictionary<string, string>();

    // 字符串concat优化 开关
    public static bool cacheToLower = true;
    
    public StringConcat(){
    }

	// 字符串concat 1
	public static string concat1(params string[] args)
	{
        string res = string.Empty;

        for (int i = 0; i < args.Length; i++)
        {
            res+= args[i];
        }
        return res;
    }

    public static string concat2(params string[] args)
    {

		// Clearing the shared builder does not touch earlier results, because ToString returned a
		// separate string.
		builder.Remove(0, builder.Length);
		builder.Length = 0;

        for (int i = 0; i < args.Length; i++)
        {
            builder.Append(args[i]);
        }
		return builder.ToString();
    }

    // 字符串
    public static string concat3(string[] args)
    {
        if (args.Length == 0)
        {
            return string.Empty;
        }

        // 预处理 不为空的字符串
        int str_count = 0;
        for (int i = 0; i < args.Length; i++)
        {
            // Only exact empty strings are dropped; null entries are kept and append as nothing.
            if (args[i] != string.Empty)
            {
                str_count++;
            }
        }

        string[] real_args = new string[str_count];
        int j = 0;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] != string.Empty)
            {
                real_args[j] = args[i];
                j++;
            }
        }

        // A single argument comes back as given, even when empty or padded, and skips the trim
        // below.
        if (args.Length == 1)
        {
            return args[0];
        }


        my_stringbuilder.Length = 0;
        for (int i = 0; i < real_args.Length; i++)
        {
            my_stringbuilder.Append(real_args[i]);
        }

        string s = GarbageFreeString(my_stringbuilder);
        // Only this variant trims: {" a", "", "b "} joins to " ab " and returns "ab".
        s = s.Trim();
        return s;
    }

    public static string concat5(params string[] args)
    {
        if (args.Length == 0)
        {
            return string.Empty;
        }

        // 预处理 不为空的字符串
        int str_count = 0;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] != string.Empty)
            {
                str_count++;
            }
        }

        string[] real_args = new string[str_count];
        int j = 0;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] != string.Empty)
            {
                real_args[j] = args[i];
                j++;
            }
        }

        if (args.Length == 1)
        {
            return args[0];
        }
        // string.Join treats null entries as empty.
        return string.Join("",real_args);
    }

    // 垃圾回收 StringBuilder => String
    public static string GarbageFreeString(StringBuilder sb)
    {
        return sb.ToString();
    }

    public static string concat6(params string[] args)
    {
        // The check uses >, so this cache can hold one entry above the limit before it is cleared.
        if (str_cache.Count > StringUtils.cache_str_len)
        {
            str_cache.Clear();
        }

        if (args.Length == 0)
        {
            return string.Empty;
        }

        // 预处理 不为空的字符串
        int str_count = 0;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] != string.Empty)
            {
                str_count++;
            }
        }

        string[] real_args = new string[str_count];
        int j = 0;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] != string.Empty)
            {
                real_args[j] = args[i];
                j++;
            }
        }

        if (args.Length == 1)
        {
            return args[0];
        }

        // The key is the raw first argument, empty or not; a null first argument makes ContainsKey
        // throw.
        string k = args[0];
        List<StringConcatData> list = null;
        if (str_cache.ContainsKey(k))
        {
            list = str_cache[k];
        }
        else
        {
            list = new List<StringConcatData>();
            str_cache.Add(k, list);
        }

        int length = list.Count;
        StringConcatData one;
        // Scans the entries under this key in order. concat6("a", "", "b") stores "ab" under "a".
        // A later concat6("a", "b") filters to the same array, so it returns that cached "ab".
        for (var i = 0; i < length; i++)
        {
            one = list[i];
            if (one.check(real_args))
            {
                return one.concatstr;
            }
        }

        one = new StringConcatData();
        one.key = k;
        one.array = real_args;
        one.concatstr = concat2(real_args);
        list.Add(one);

        return one.concatstr;
    }

    /// <summary>
    /// When cacheToLower is off, this is plain ToLower. Otherwise null and "" come back as they are, and
    /// other inputs are cached. ToLower follows the current culture, so a cached result keeps the
    /// culture that was active when it was first lowered.
    /// </summary>
    public static string ToLower(string s)
    {
        if (!cacheToLower)
        {
            return s.ToLower();
        }

        if (string.IsNullOrEmpty(s))
        {
            return s;
        }

        // 控制长度
        if (tolower_cache.Count >= StringUtils.cache_str_len)
        {
            tolower_cache.Clear();
        }

        if (tolower_cache.ContainsKey(s))
        {
            return tolower_cache[s];
        }

        string tmp = s.ToLower();
        tolower_cache.Add(s, tmp);
        return tmp;
    }


}
