/*
 * Page factory for the top navigation area, built the same way as the other navigation factories.
 * The integer lookup returns a non-null cached page when there is one and otherwise delegates to
 * the typed overload. Only the NavigTop ID produces a page there, which is then cached. The
 * VNavigTop view uses its parameterless constructor, and the view model is attached only as its
 * DataContext.
 */
using System;
using System.Windows.Controls;

using ObmeRia;
using ObmeRia.MView;
using ObmeRia.MView.Helper;
using ObmeRia.MView.BaseClasses;
using ObmeRia.View.Interfaces;
using ObmeRia.View.BaseClasses;
using ObmeRia.View.Controls;

namespace BELVOLIA.Main
{
    internal class VNavigTopFact : VPageFactoryBase, IPageFactory
    {
        public VNavigTopFact()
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
            // Every other ID returns null and leaves the cache unchanged.
            if (id == BELVOLIA.Shared.View.Helper.PageIDApp.NavigTop)
            {
                page = new VNavigTop();
                page.DataContext = vm;
            }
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
