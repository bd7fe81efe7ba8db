/*
 * Manages the cards of one page: the constructor keeps the owning page and hands its main base to
 * the base class, and Create, after base.Create succeeds, registers three cards with this manager
 * as their _PM and then activates the start pages supplied by the factory parameter. Afterwards,
 * UpdateCurrentCard passes a router to the registered card that matches a page id.
 */
using BELVOLIA.Pages.PageOM2b_meinSpeedport;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using BELVOLIA.OM2bPages.Card_MeinSpeedport_Manual;
using BELVOLIA.OM2bPages.Card_MeinSpeedport_WLAN;
using BELVOLIA.OM2bPages.Card_MeinSpeedport_Devices;
using BELVOLIA.Shared.MView;
using BELVOLIA.Shared.View.Helper;

namespace BELVOLIA.Main
{
    internal class VMLMeinSpeedportManageApp : VML_OM2b_CardManagBase
    {
        public VMLPageOM2b_meinSpeedport _pVMLPageOM2b_meinSpeedport;

        /// <summary>
        /// The owning page's _PM must already be set, because the base constructor needs
        /// main._PM.GetVMLMainBase().
        /// </summary>
        public VMLMeinSpeedportManageApp(VMLPageOM2b_meinSpeedport main)
            :
            base(main._PM.GetVMLMainBase())
        {
            #region create pages for navigation..
            _pVMLPageOM2b_meinSpeedport = main;
            #endregion create pages for navigation..
        }

        /// <summary>
        /// Lädt alle Pages zur Navigation, *inkl.* der navigierten Seite selber.
        /// </summary>
        /// <returns></returns>
        public override bool Create()
        {
            bool bOk = false;

            // When base setup fails, nothing is registered and false is returned.
            bOk = base.Create();

            if (!bOk)
                return bOk;

            // Die Objekte müssen sich auch mit dem IViewManager verknüpfen, da dies in der Basisklasse passiert.
            #region load pages

            VMLCard_MeinSpeedport_Manual Card_MeinSpeedport_Manual = new VMLCard_MeinSpeedport_Manual();
            // _PM is assigned before AddPage so that each card is linked to this manager when it
            // is registered.
            Card_MeinSpeedport_Manual._PM = this;
            AddPage(Card_MeinSpeedport_Manual, (int)PageIDApp.Card_MeinSpeedport_Manual);

            VMLCard_MeinSpeedport_WLAN Card_MeinSpeedport_WLAN = new VMLCard_MeinSpeedport_WLAN();
            Card_MeinSpeedport_WLAN._PM = this;
            AddPage(Card_MeinSpeedport_WLAN, (int)PageIDApp.Card_MeinSpeedport_WLAN);

            VMLCard_MeinSpeedport_Devices Card_MeinSpeedport_Devices = new VMLCard_MeinSpeedport_Devices();
            Card_MeinSpeedport_Devices._PM = this;
            AddPage(Card_MeinSpeedport_Devices, (int)PageIDApp.Card_MeinSpeedport_Devices);

            #endregion load pages

            #region set active page to start values
            PageIDApp[] startValues = default(PageIDApp[]);
            if (_ivmFactory != null)
            {
                // If there is no factory, or its parameter is not a LORRAVEXAppParameter,
                // startValues stays null and no page is activated.
                LORRAVEXAppParameter LORRAVEXParameter = _ivmFactory.GetParameter() as LORRAVEXAppParameter;
                if (LORRAVEXParameter != null)
                    startValues = LORRAVEXParameter.StartPages;
            }

            // Aktive Page setzen
            if (startValues != null && startValues.Length > 0)

            {
                bool bFirstDok = false;
                // The first id is activated with false and the rest with true; the loop stops at
                // the first failure, so for [WLAN, Devices] a failed WLAN means Devices is never
                // tried.
                foreach (PageIDApp id in startValues)
                {
                    bool bActivated = base.SetActivePage((int)id, bFirstDok);

                    bFirstDok = true;

                    if (!bActivated)
                        break;
                }
            }
            #endregion set active page to start values

            // The result depends only on base.Create, so a failed page activation does not make
            // Create return false.
            return bOk;
        } 
        #region navigation operations

        /// <summary>
        /// Ids without a registered page, or not handled by the switch, do nothing; each cast
        /// matches the card type that Create registered under that id.
        /// </summary>
        public void UpdateCurrentCard(PageIDApp id, ObmeRia.MView.VMDRouter rtr)
        {

            VMLPageBase page = GetPageObj((int)id);


            if (page != null)
                switch (id)
                {
                    case PageIDApp.Card_MeinSpeedport_Manual:
                        if (page != null)
                        {
                            ((VMLCard_MeinSpeedport_Manual)page).UpdateState(rtr);
                        }
                        break;
                    case PageIDApp.Card_MeinSpeedport_WLAN:
                        if (page != null)
                            ((VMLCard_MeinSpeedport_WLAN)page).UpdateState(rtr);
                        break;
                    case PageIDApp.Card_MeinSpeedport_Devices:
                        if (page != null)
                        {
                            ((VMLCard_MeinSpeedport_Devices)page).UpdateState(rtr);
                        }
                        break;
                }
        }
         #endregion navigation operations
    }
}
