/*
 * One concat6 cache entry: the key, the filtered arguments and their joined result. check matches
 * when an array has the same length and equal strings in every position.
 */
using UnityEngine;

public class StringConcatData{
    public string key;
    public string[] array;
    public string concatstr;

    // 是否一致
    public bool check(string[] args){
        if(array.Length == args.Length)
        {
            bool isSame = true;
            for (int i = 0; i < array.Length; i++)
            {
                if (array[i] != args[i])
                {
                    isSame = false;
                    break;
                }
            }
            if (isSame)
            {
                return true;
            }
        }

        return false;

    }
}
