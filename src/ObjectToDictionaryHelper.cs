/*
 * Converts an untyped object into a typed Dictionary. It returns the same instance when the object
 * already is one, copies a non-generic IDictionary entry by entry, and otherwise returns null.
 */
using System.Collections;
using System.Collections.Generic;

public static class ObjectToDictionaryHelper
{
    public static Dictionary<TKey, TValue> MyMethod<TKey, TValue>(object obj)
    {
        Dictionary<TKey, TValue> dict = obj as Dictionary<TKey, TValue>;

        if(dict != null)
            return dict;

        IDictionary idict = obj as IDictionary;
        
        if (idict != null)
        {
            Dictionary<TKey, TValue> dic = new Dictionary<TKey, TValue>();
            foreach (DictionaryEntry entry in idict)
            {
                // Any entry of the wrong type makes the whole result null; a null value also
                // fails, since an is-test on null is false.
                if(!(entry.Value is TValue))
                    return null;

                if (!(entry.Key is TKey))
                    return null;

                dic.Add((TKey)entry.Key, (TValue)entry.Value);
            }
            return dic;
        }

        return null;
    }
}
