/*
 * Shuffles a list in place with Fisher–Yates swaps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class IListExtensions {
    public static void Shuffle<T>(this IList<T> ts) {
        var count = ts.Count;
        var last = count - 1;
        for (var i = 0; i < last; ++i) 
        {
            // The int Range excludes count, so r runs from i to count-1; lists with fewer than two
            // items skip the loop.
            var r = UnityEngine.Random.Range(i, count);
            var tmp = ts[i];
            ts[i] = ts[r];
            ts[r] = tmp;
        }
    }
}
