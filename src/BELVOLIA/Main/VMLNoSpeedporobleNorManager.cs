/*
 * Card manager for a nospeedport page that registers a different set of card view models depending
 * on an order index. After registering the cards, it activates the start pages given in the
 * factory's application parameter. The page passed to the constructor supplies the main view-model
 * base to the base class and is kept as the owning page. UpdateCurrentCard then passes main-state
 * updates to the matching card.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.Model;
using ObmeRia.View;
using ObmeRia.View.BaseClasses;
using BELVOLIA.OM2bPages.Card_Apollo;
using BELVOLIA.OM2bPages.Card_Mobile_Services;
using BELVOLIA.Pages.Card_HotSpot_Details;
using BELVOLIA.Pages.Card_HotSpot_Services;
using BELVOLIA.Pages.Card_Network_WLAN_AP;
using BELVOLIA.Pages.PageOM2b_nospeedport;
using BELVOLIA.Pages.PageOM2b_Settings;
using BELVOLIA.Shared.MView;
using BELVOLIA.Shared.View.Helper;


namespace BELVOLIA.Main
{
    internal class VMLNoSpeedporobleNorManager : VML_OM2b_CardManagBase
    {
        public VMLPageOM2b_nospeedport _pVMLPageOM2b_nospeedport;

        /// <summary>
        /// The cast to VMLPage2ManagWrapper throws if main is another type. The as-cast stores null
        /// when main is not a VMLPageOM2b_nospeedport.
        /// </summary>
        public VMLNoSpeedporobleNorManager(VMLPageBase main) : base(((VMLPage2ManagWrapper)main)._PM.GetVMLMainBase())
        {
            this._pVMLPageOM2b_nospeedport = (main as VMLPageOM2b_nospeedport);
        }

        public void SetMain_VMLPage(VMLPageBase main)
        {
            this._pVMLPageOM2b_nospeedport = (main as VMLPageOM2b_nospeedport);
        }

        /// <summary>
        /// iOrder 0 adds Apollo and then HotSpot_Details. 1 adds Mobile_Services and then
        /// HotSpot_Services, and 2 adds Network_WLAN_AP. Any other value adds no cards. Each card
        /// gets this manager as _PM before AddPage.
        /// </summary>
        public bool Create(Int32 iOrder)
        {
            bool flag = false;
            flag = base.Create();
            if (!flag)
            {
                return flag;
            }
            if (iOrder == 0)
            {
                VMLCardApollo vmlcardApollo = new VMLCardApollo();
                vmlcardApollo._PM = this;
                this.AddPage(vmlcardApollo, (int)PageIDApp.Card_Apollo);
            }
            if (iOrder == 1)
            {
                VMLCard_Mobile_Services mobileServices = new VMLCard_Mobile_Services();
                mobileServices._PM = this;
                this.AddPage(mobileServices, (int)PageIDApp.Card_Mobile_Services);
                VMLCard_HotSpot_Services hotSpotServices = new VMLCard_HotSpot_Services();
                hotSpotServices._PM = this;
                this.AddPage(hotSpotServices, (int)PageIDApp.Card_HotSpot_Services);
            }
            if (iOrder == 0)
            {
                VMLCard_HotSpot_Details hotSpotDetails = new VMLCard_HotSpot_Details();
                hotSpotDetails._PM = this;
                this.AddPage(hotSpotDetails, (int)PageIDApp.Card_HotSpot_Details);
            }
            if (iOrder == 2)
            {
                VMLCard_Network_WLAN_AP networkWlanAp = new VMLCard_Network_WLAN_AP();
                networkWlanAp._PM = this;
                this.AddPage(networkWlanAp, (int)PageIDApp.Card_Network_WLAN_AP);
            }
            PageIDApp[] startPages = null;
            if (this._ivmFactory != null)
            {
                LORRAVEXAppParameter lorravexAppParameter = this._ivmFactory.GetParameter() as LORRAVEXAppParameter;
                if (lorravexAppParameter != null)
                    startPages = lorravexAppParameter.StartPages;
            }
            // The first start page is activated without pushing the previous page, and later ones
            // push it. Example: [X, Y, Z] calls (X, false), (Y, true), (Z, true); if Y fails, Z is
            // not tried. The return value reflects only base.Create, not these activations.
            if (startPages != null && startPages.Length != 0)
            {
                bool includePrevPage2Stack = false;

                foreach (PageIDApp id in startPages)
                {
                    if (!this.SetActivePage((int)id, includePrevPage2Stack))
                        break;
                    else
                        includePrevPage2Stack = true;
                }
            }
            return flag;
        }

        /// <summary>
        /// Nothing happens if no page is registered under id, and IDs other than the four listed
        /// are ignored. Each cast throws if the page registered under that ID is not of the
        /// expected card type.
        /// </summary>
        public void UpdateCurrentCard(PageIDApp id, VMDMain mainState)
        {
            VMLPageBase currentCardObj = this.GetPageObj((int)id);
            if (currentCardObj != null)
            {
                switch (id)
                {
                    case PageIDApp.Card_Apollo:
                        ((VMLCardApollo)currentCardObj).UpdateState(mainState);
                        break;
                    case PageIDApp.Card_HotSpot_Details:
                        ((VMLCard_HotSpot_Details)currentCardObj).UpdateState(mainState);
                        break;
                    case PageIDApp.Card_HotSpot_Services:
                        ((VMLCard_HotSpot_Services)currentCardObj).UpdateState(mainState);
                        break;
                    case PageIDApp.Card_Mobile_Services:
                        ((VMLCard_Mobile_Services)currentCardObj).UpdateState(mainState);
                        break;
                }
            }
        }
    }
}
