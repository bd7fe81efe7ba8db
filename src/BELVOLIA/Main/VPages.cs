using ObmeRia;
using ObmeRia.MView.BaseClasses;
using ObmeRia.View.BaseClasses;
using ObmeRia.View.Helper;
using ObmeRia.View.Interfaces;
using System.Windows.Controls;

using BELVOLIA.Pages.PageOM2b_main;
using BELVOLIA.Pages.PageOM2b_meinSpeedport;
using BELVOLIA.Pages.PageOM2b_nospeedport;
using BELVOLIA.Pages.PageOM2b_online_nospeedport;
using BELVOLIA.Pages.PageOM2b_Settings;

using BELVOLIA.OM2bPages.PageOM2b_Loading;
using BELVOLIA.OM2bPages.PageOM2b_feedback;
using BELVOLIA.OM2bPages.PageOM2b_NetworkOverview;


using BELVOLIA.OM2bPages.PageOM2b_Security;

using BELVOLIA.Shared.View.Helper;

namespace BELVOLIA.Main
{
    /// <summary>
    /// Builds pages by ID and caches them, so each ID gets a single page instance for the factory's
    /// lifetime.
    /// </summary>
    class VPages : VPageFactoryBase, IPageFactory
    {
        public VPages()
        {

        }


        public new Page GetPageInstance(int id, VMPageBase vm)
        {
            Page result = null;

            // A cached page is returned without using vm, so a later call with a different view
            // model gets the page built with the first one.
            if (_cache.TryGetValue(id, out result))
            {
                if (result != null)
                {
                    return result;
                }
            }

            // The cast has no range check; an ID not handled below gives null.
            return GetPageInstance((PageIDApp)id, vm);
        }

        /// <summary>
        /// Calling this overload directly skips the cache lookup, and Dictionary.Add then throws
        /// for an ID that is already cached.
        /// </summary>
        public Page GetPageInstance(PageIDApp id, VMPageBase vm)
        {
            Page result = null;

            switch (id)
            {
                case PageIDApp.PageOM2b_main:
                    {
                        result = new VPageOM2b_main(vm);
                    }
                    break;
                case PageIDApp.PageOM2b_nospeedport:
                    {
                        result = new VPageOM2b_nospeedport(vm);
                    }
                    break;
                case PageIDApp.PageOM2b_online_nospeedport:
                    {
                        result = new VPageOM2b_online_nospeedport(vm);
                    }
                    break;
                case PageIDApp.PageOM2b_meinSpeedport:
                    {
                        result = new VPageOM2b_meinSpeedport(vm);
                    }
                    break;
                case PageIDApp.PageOM2b_Settings:
                    {
                        result = new VPageOM2b_Settings(vm);
                    }
                    break;
                case PageIDApp.PageOM2b_Loading:
                    {
                        result = new VPageOM2b_Loading(vm);
                    }
                    break;
                case PageIDApp.PageOM2b_feedback:
                    {
                        result = new VPageOM2b_feedback(vm);
                    }
                    break;
                case PageIDApp.PageOM2b_NetworkOverview:
                    {
                        result = new VPageOM2b_NetworkOverview(vm);
                    }
                    break;


                case PageIDApp.PageOM2b_Security:
                    {
                        result = new VPageOM2b_Security(vm);
                    }
                    break;

                // IDs without a case, such as the card and frame pages, give null and are not
                // cached.
                default: break;
            }

            if (result != null)
            {
                _cache.Add((int)id, result);
            }

            return result;
        }


        #region Implementation of IPageFactory

        /// <summary>
        /// Always reports that no focus was set.
        /// </summary>
        public bool SetFocus()
        {
            return false;
        }

        #endregion Implementation of IPageFactory
    }
}
