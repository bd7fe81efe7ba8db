using System.Collections.Generic;

namespace ObmeRia.View.Interfaces
{
    /// <summary>
    /// Null-safe equality of single values and of sequences (same length, equal entries in the
    /// same order).
    /// </summary>
    public static class EqualityHelpers
    {
        public static bool AreEqual<T>(T x, T y, IEqualityComparer<T> comparer)
        {
            if (x == null || y == null)
                return x == null && y == null;
            return comparer.Equals(x, y);
        }

        public static bool AreEqual<T>(IEnumerable<T> x, IEnumerable<T> y, IEqualityComparer<T> comparer)
        {
            if (x == null || y == null)
                return x == null && y == null;
            using (IEnumerator<T> ex = x.GetEnumerator())
            using (IEnumerator<T> ey = y.GetEnumerator())
            {
                while (true)
                {
                    bool hasX = ex.MoveNext();
                    bool hasY = ey.MoveNext();
                    if (hasX != hasY)
                        return false;
                    if (!hasX)
                        return true;
                    if (!comparer.Equals(ex.Current, ey.Current))
                        return false;
                }
            }
        }

        public static bool AreEqual<T>(IEnumerable<T> x, IEnumerable<T> y)
        {
            return AreEqual(x, y, EqualityComparer<T>.Default);
        }
    }
}
