/*
 * Keeps a last-in, first-out list of page ID and title pairs, stored as VPageBackStackInfo
 * entries; Pop hands back the most recently pushed pair.
 */
using System;
using System.Collections.Generic;

namespace ObmeRia.View.Helper
{
    public class VPageBackStackInfoStack
    {
        /// <summary>
        /// 5 is only the starting capacity; the stack grows past it as more entries are pushed.
        /// </summary>
        private Stack<VPageBackStackInfo> _stackPgStkInfo = new Stack<VPageBackStackInfo>(5);

        /// <summary>
        /// Always returns true; a null ID or title is stored as given.
        /// </summary>
        public bool Push(int? pageID, string pgeStackTitle)
        {
            var entry = new VPageBackStackInfo();
            entry.StackTitle = pgeStackTitle;
            entry.PageID = pageID;
            _stackPgStkInfo.Push(entry);
            return true;
        }

        /// <summary>
        /// On an empty stack returns false with both outputs null, instead of throwing as Stack.Pop
        /// would.
        /// </summary>
        public bool Pop(out int? pageID, out string pgeStackTitle)
        {
            if (Count() == 0)
            {
                pgeStackTitle = null;
                pageID = null;
                return false;
            }
            var entry = new VPageBackStackInfo();
            entry = _stackPgStkInfo.Pop();
            pgeStackTitle = entry.StackTitle;
            pageID = entry.PageID;
            return true;
        }

        public Int32 Count()
        {
            return _stackPgStkInfo.Count;
        }
    }
}
