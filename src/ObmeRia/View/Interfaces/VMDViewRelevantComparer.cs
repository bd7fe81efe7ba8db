using System.Collections.Generic;

namespace ObmeRia.View.Interfaces
{
    /// <summary>
    /// Compares view model data by what the view shows (VMDViewRelevantEquals); two nulls are
    /// equal.
    /// </summary>
    public class VMDViewRelevantComparer<T> : IEqualityComparer<T> where T : class, IVMDEquals
    {
        public bool Equals(T x, T y)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;
            return x.VMDViewRelevantEquals(y);
        }

        /// <summary>
        /// Equal data are of one type, so the type is the hash.
        /// </summary>
        public int GetHashCode(T obj)
        {
            return obj == null ? 0 : obj.GetType().GetHashCode();
        }
    }
}
