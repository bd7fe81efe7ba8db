/*
 * Page factory that turns card page IDs into their WPF views, passing each view its view model
 * through the constructor. The integer lookup returns a non-null page from the inherited cache and
 * otherwise casts the ID to PageIDApp and calls the typed overload. That overload creates the view
 * for any of the seventeen listed card IDs and caches it, so later lookups reuse the same
 * instance. IDs without a case return null and are not cached, so a later call tries again.
 */
using System;
using System.Windows.Controls;

using ObmeRia.View.BaseClasses;
using ObmeRia.MView.BaseClasses;
using BELVOLIA.Pages.Card_Network_Speedport;
using ObmeRia.View.Interfaces;
using BELVOLIA.Shared.View.Helper;
using ObmeRia.MView;
using BELVOLIA.Pages.Card_Network_Devices;
using BELVOLIA.Pages.Card_Network_Speed_Pwd;
using BELVOLIA.Pages.Card_Network_Notification;
using BELVOLIA.Pages.Card_Network_WLAN_AP;
using BELVOLIA.Pages.Card_Network_Speedport_Offline;
using BELVOLIA.Pages.Card_Network_Speedport_Offline_Help;
using BELVOLIA.OM2bPages.Card_MeinSpeedport_Manual;
using BELVOLIA.OM2bPages.Card_Apollo;
using BELVOLIA.Pages.Card_HotSpot_Services;
using BELVOLIA.Pages.Card_HotSpot_Details;
using BELVOLIA.OM2bPages.Card_Settings_Hotspot;
using BELVOLIA.OM2bPages.Card_NetworkOverview;
using BELVOLIA.OM2bPages.Card_Settings_General;
using BELVOLIA.OM2bPages.Card_Mobile_Services;
using BELVOLIA.OM2bPages.Card_MeinSpeedport_Devices;
using BELVOLIA.OM2bPages.Card_MeinSpeedport_WLAN;





namespace BELVOLIA.Main
{
    internal class VPagesforCards : VPageFactoryBase, IPageFactory
    {
        public VPagesforCards()
        {
        }

        /// <summary>
        /// A null entry in the cache counts as a miss, so the page is created again.
        /// </summary>
        public Page GetPageInstance(Int32 id, VMPageBase vm)
        {
            Page page;
            if (this._cache.TryGetValue(id, out page) && page != null)
            {
                return page;
            }
            return GetPageInstance((PageIDApp)id, vm);
        }

        public Page GetPageInstance(PageIDApp id, VMPageBase vm)
        {
            Page page = null;
            switch (id)
            {
                case PageIDApp.Card_Network_Overview:
                    page = new VCardNetworkOverview(vm);
                    break;
                case PageIDApp.Card_Network_Speedport:
                    page = new VCard_Network_Speedport(vm);
                    break;
                case PageIDApp.Card_Network_Devices:
                    page = new VCard_Network_Devices(vm);
                    break;
                case PageIDApp.Card_Network_Speed_Pwd:
                    page = new VCard_Network_Speed_Pwd(vm);
                    break;
                case PageIDApp.Card_Network_Notification:
                    page = new VCard_Network_Notification(vm);
                    break;
                case PageIDApp.Card_Network_WLAN_AP:
                    page = new VCard_Network_WLAN_AP(vm);
                    break;
                case PageIDApp.Card_Network_Speedport_Offline:
                    page = new VCard_Network_Speedport_Offline(vm);
                    break;
                case PageIDApp.Card_Network_Speedport_Offline_Help:
                    page = new VCard_Network_Speedport_Offline_Help(vm);
                    break;
                case PageIDApp.Card_MeinSpeedport_Manual:
                    page = new VCard_MeinSpeedport_Manual(vm);
                    break;
                case PageIDApp.Card_Apollo:
                    page = new VCardApollo(vm);
                    break;
                case PageIDApp.Card_Settings_Hotspot:
                    page = new VCard_Settings_Hotspot(vm);
                    break;
                case PageIDApp.Card_Settings_General:
                    page = new VCard_Settings_General(vm);
                    break;
                case PageIDApp.Card_HotSpot_Details:
                    page = new VCard_HotSpot_Details(vm);
                    break;
                case PageIDApp.Card_HotSpot_Services:
                    page = new VCard_HotSpot_Services(vm);
                    break;
                case PageIDApp.Card_Mobile_Services:
                    page = new VCard_MobileServices(vm);
                    break;
                case PageIDApp.Card_MeinSpeedport_WLAN:
                    page = new VCard_MeinSpeedport_WLAN(vm);
                    break;
                case PageIDApp.Card_MeinSpeedport_Devices:
                    page = new VCard_MeinSpeedport_Devices(vm);
                    break;
                default:
                    break;
            }
            // Only created pages are cached; for an unlisted ID the method returns null and leaves
            // the cache as it was.
            if (page != null)
            {
                _cache.Add((int)id, page);
            }
            return page;
        }

        /// <summary>
        /// Returns false.
        /// </summary>
        public bool SetFocus()
        {
            return false;
        }
    }
}
