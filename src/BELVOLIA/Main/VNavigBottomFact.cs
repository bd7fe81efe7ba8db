/*
 * Page factory for the bottom navigation area. The integer lookup first returns a non-null page
 * from the inherited cache and otherwise passes the ID, cast to PageIDApp, to the typed overload.
 * That overload adds a non-null result to the cache before returning it. SetFocus returns false.
 */
using System;
using System.Windows.Controls;

using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.View.Interfaces;
using ObmeRia.View.BaseClasses;
using BELVOLIA.Shared.View.Helper;


namespace BELVOLIA.Main
{
    internal class VNavigBottomFact : VPageFactoryBase, IPageFactory
    {
        public VNavigBottomFact()
        {
        }

        /// <summary>
        /// A cached entry that is null is treated as a miss and falls through to the typed
        /// overload.
        /// </summary>
        public Page GetPageInstance(Int32 id, VMPageBase vm)
        {
            Page page = null;
            if (this._cache.TryGetValue(id, out page) && page != null)
            {
                return page;
            }
            return GetPageInstance((PageIDApp)id, vm); 
        }

        public Page GetPageInstance(PageIDApp id, VMPageBase vm)
        {
            Page page = null;
            if (page != null)
            {
                _cache.Add((int)id, page);
            }
            return page;
        }

        public bool SetFocus()
        {
            return false;
        }
    }
}
