/*
 * Two page factories that build each WPF page once per ID and keep it in the inherited _cache:
 * VPages creates the SSID and password pages, and VNavigBottomFact creates only the bottom
 * navigation bar. Each int-based GetPageInstance checks the cache first and otherwise falls
 * through to the typed overload, which creates, caches and returns the page.
 */
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.View.BaseClasses;
using ObmeRia.View.Interfaces;
using System.Windows.Controls;
using WizOM2b_ConnectionNS;
using WizOM2b_ConnectionNS.Shared.View.Helper;

namespace WizOM2b_ConnectionNS
{
    class VPages : VPageFactoryBase, IPageFactory
    {
        public Page GetPageInstance(int id, VMPageBase vm)
        {
            Page p = null;
            // A cached page is returned as is, so the vm passed on later calls is ignored. For
            // example, a second request for the SSID page with a different view model still
            // returns the page bound to the first one.
            if (_cache.TryGetValue(id, out p)) if (p != null) return p;

            return GetPageInstance((PageIDWizOM2b_Connection)id, vm);
        }

        Page GetPageInstance(PageIDWizOM2b_Connection id, VMPageBase vm)
        {
            Page p = null;
            switch (id)
            {
                                
                case PageIDWizOM2b_Connection.PageWLAN_SSID:
                    p = new VPageWLAN_SSID(vm);
                    break;

                case PageIDWizOM2b_Connection.PageWLAN_Password:
                    p = new VPageWLAN_Password(vm);
                    break;
            }

            // Only created pages are cached; an unknown ID yields null and goes through creation
            // again on every call.
            if (p != null) _cache.Add((int)id, p);

            return p;
        }
        public bool SetFocus()
        {
            return false;
        }

    }

    class VNavigBottomFact : ObmeRia.View.BaseClasses.VPageFactoryBase, ObmeRia.View.Interfaces.IPageFactory
    {


        public System.Windows.Controls.Page GetPageInstance(int id, ObmeRia.MView.BaseClasses.VMPageBase vm)
        {
            System.Windows.Controls.Page p = null;

            if (_cache.TryGetValue(id, out p))
            {
                if (p != null) return p;
            }

            return GetPageInstance((WizOM2b_ConnectionNS.Shared.View.Helper.PageIDWizOM2b_Connection)id, vm);
        }

        public Page GetPageInstance(
            WizOM2b_ConnectionNS.Shared.View.Helper.PageIDWizOM2b_Connection id, ObmeRia.MView.BaseClasses.VMPageBase vm)
        {
            System.Windows.Controls.Page p = null;


            // Every ID other than NavigBottom yields null.
            if (id == WizOM2b_ConnectionNS.Shared.View.Helper.PageIDWizOM2b_Connection.NavigBottom)
            {
                p = new ObmeRia.View.Controls.VNavigBottom();
                // The bar gets the view model directly as its DataContext, while the wizard pages
                // set theirs on rootElement in their constructors.
                p.DataContext = vm;
            }

            if (p != null) _cache.Add((int)id, p);

            return p;
        }
        public bool SetFocus()
        {
            return false;
        }
    }
}
