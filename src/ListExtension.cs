/*
 * Adds an in-place Fisher–Yates shuffle to any IList<T>.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public static class ListExtension
{
    public static void Shuffle<T> (this IList<T> list)  
    {  
        System.Random rng = new System.Random();
        int n = list.Count;  
        while (n > 1) {  
            n--;  
            // k ranges over 0..n inclusive, so an element may stay where it is.
            int k = rng.Next(n + 1);  
            T value = list[k];  
            list[k] = list[n];  
            list[n] = value;  
        }
    }
}
