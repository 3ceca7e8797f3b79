/*
 * Linear search of an IList with the default equality comparer; true on the first match, false for
 * an empty list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class BaseExtensions {
    
    public static bool Contains<T> (this IList<T> list, T value) {
        for (int i = 0; i < list.Count; i++) {
            if (EqualityComparer<T>.Default.Equals(list[i], value))
                return true;
        }
        return false;
    }
}
