using System;
using System.Collections.Generic;

namespace ObmeRia.View.Interfaces
{
    /// <summary>
    /// Deep copies of view model data: each entry is copied with the given function; null stays
    /// null.
    /// </summary>
    public static class CloneHelpers
    {
        /// <summary>
        /// Each entry copied or converted by cloneEntry.
        /// </summary>
        public static TResult[] CloneArray<TSource, TResult>(this TSource[] source, Func<TSource, TResult> cloneEntry)
        {
            if (source == null)
                return null;
            TResult[] copy = new TResult[source.Length];
            for (int i = 0; i < source.Length; i++)
                copy[i] = cloneEntry(source[i]);
            return copy;
        }

        public static List<T> CloneList<T>(List<T> source, Func<T, T> cloneEntry)
        {
            if (source == null)
                return null;
            List<T> copy = new List<T>(source.Count);
            foreach (T entry in source)
                copy.Add(cloneEntry(entry));
            return copy;
        }

        public static T Clone<T>(T source, Func<T, T> clone) where T : class
        {
            return source == null ? null : clone(source);
        }
    }
}
