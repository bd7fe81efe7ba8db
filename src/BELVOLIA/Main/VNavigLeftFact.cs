/*
 * Page factory for the left navigation area. Only the NavigLeft ID yields a page: a VNavigLeft
 * that receives the view model through its constructor and also as its DataContext. The integer
 * lookup returns a non-null cached page when there is one and otherwise builds the page through
 * the typed overload, which adds it to the cache. Other IDs return null and are not cached.
 */
using System;
using System.Windows.Controls;

using ObmeRia.View.BaseClasses;
using ObmeRia.View.Interfaces;
using ObmeRia.MView.BaseClasses;
using BELVOLIA.NavigLeft;


namespace BELVOLIA.Main
{
    internal class VNavigLeftFact : VPageFactoryBase, IPageFactory
    {
        public VNavigLeftFact()
        {
        }

        public Page GetPageInstance(Int32 id, VMPageBase vm)
	    {
            Page page = null;
            if (this._cache.TryGetValue(id, out page) && page != null)
            {
                return page;
            }
            return GetPageInstance((BELVOLIA.Shared.View.Helper.PageIDApp)id, vm); 
	    }

        public Page GetPageInstance(BELVOLIA.Shared.View.Helper.PageIDApp id, VMPageBase vm)
	    {
            Page page = null;
            // Any ID other than NavigLeft leaves page null, so nothing is cached and null is
            // returned.
            if (id == BELVOLIA.Shared.View.Helper.PageIDApp.NavigLeft)
            {
                page = new VNavigLeft(vm);
                page.DataContext = vm;
            }
            if (page != null)
            {
                _cache.Add((int)id, page);
            }
            return page;
	    }

        /// <summary>
        /// Returns false whether or not a left-navigation page is cached.
        /// </summary>
        public bool SetFocus()
        {
            Page page = null;
            if (this._cache.TryGetValue((int)BELVOLIA.Shared.View.Helper.PageIDApp.NavigLeft, out page))
            {
                if (page != null && page is BELVOLIA.NavigLeft.VNavigLeft)
                {
                }
            }
            return false;
	    }
    }
}
