using System.Collections.Generic;
using ObmeRia.MView;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.View.Interfaces;

namespace ObmeRia.View.Helper
{
    /// <summary>
    /// Brings a bound list in line with a freshly read buffer without refilling it, so entries
    /// that stay keep their place in the view (and the selection): entries are matched by
    /// VMDEquals (the same object of the service), each held in the MViewType the view binds to, and replaced only when what the view shows
    /// differs (VMDViewRelevantEquals).
    /// </summary>
    public static class Buffer2ViewListMerger
    {
        /// <summary>
        /// True when the view list was changed.
        /// </summary>
        public static bool MergeBufferList2ViewList<T>(IList<T> buffer, CustomObservableCollection<MViewType<T>> view)
            where T : class, IVMDEquals
        {
            bool changed = false;
            for (int i = view.Count - 1; i >= 0; i--)
            {
                if (IndexOf(buffer, view[i].Value, 0) < 0)
                {
                    view.RemoveAt(i);
                    changed = true;
                }
            }

            for (int i = 0; i < buffer.Count; i++)
            {
                T entry = buffer[i];
                int idx = IndexOfView(view, entry, i);
                if (idx < 0)
                {
                    view.Insert(i, new MViewType<T>(entry));
                    changed = true;
                    continue;
                }
                if (idx != i)
                {
                    view.Move(idx, i);
                    changed = true;
                }
                if (!view[i].Value.VMDViewRelevantEquals(entry))
                {
                    view[i].Value = entry;
                    changed = true;
                }
            }
            return changed;
        }

        private static int IndexOfView<T>(IList<MViewType<T>> list, T entry, int start) where T : class, IVMDEquals
        {
            for (int i = start; i < list.Count; i++)
            {
                if (list[i] != null && list[i].Value != null && list[i].Value.VMDEquals(entry))
                    return i;
            }
            return -1;
        }

        private static int IndexOf<T>(IList<T> list, T entry, int start) where T : class, IVMDEquals
        {
            for (int i = start; i < list.Count; i++)
            {
                if (list[i] != null && list[i].VMDEquals(entry))
                    return i;
            }
            return -1;
        }
    }
}
