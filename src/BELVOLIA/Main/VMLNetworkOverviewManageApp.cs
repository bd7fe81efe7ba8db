/*
 * Manages the cards of one network-overview page: the owning page is kept typed as
 * VMLPageOM2b_NetworkOverview, and Create registers the single overview card and then activates
 * the start pages from the factory parameter, in the same way as the other card managers.
 */
using BELVOLIA.OM2bPages.Card_NetworkOverview;
using BELVOLIA.Shared.MView;
using BELVOLIA.Shared.View.Helper;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using BELVOLIA.OM2bPages.PageOM2b_NetworkOverview;

namespace BELVOLIA.Main
{
    internal class VMLNetworkOverviewManageApp : VML_OM2b_CardManagBase
    {

        public VMLPageOM2b_NetworkOverview _pVMLPageOM2b_NetworkOverview;

        public VMLNetworkOverviewManageApp(VMLPageBase main)
            : base(main._PM.GetVMLMainBase())
        {
            // The as cast leaves the field null when main is some other page type, though the base
            // still uses main._PM.
            _pVMLPageOM2b_NetworkOverview = main as VMLPageOM2b_NetworkOverview;
        }
        /// <summary>
        /// Replaces the owning page after construction, with the same cast rule as the constructor.
        /// </summary>
        public void SetMain_VMLPage(VMLPageBase main)
        {
            _pVMLPageOM2b_NetworkOverview = main as VMLPageOM2b_NetworkOverview
;
        }
        /// <summary>
        /// Lädt alle Pages zur Navigation, *inkl.* der navigierten Seite selber.
        /// </summary>
        /// <returns></returns>
        public override bool Create()
        {
            bool bOk = false;

            bOk = base.Create();

            if (!bOk)
                return bOk;

            // Die Objekte müssen sich auch mit dem IViewManager verknüpfen, da dies in der Basisklasse passiert.
            #region load pages

            VMLCard_Network_Overview Card_NetworkOverview = new VMLCard_Network_Overview();
            // _PM is set before AddPage so the card is linked to this manager when it is
            // registered.
            Card_NetworkOverview._PM = this;
            AddPage(Card_NetworkOverview, (int)PageIDApp.Card_Network_Overview);
            #endregion load pages

            #region set active page to start values
            PageIDApp[] startValues = default(PageIDApp[]);
            if (_ivmFactory != null)
            {
                LORRAVEXAppParameter LORRAVEXParameter = _ivmFactory.GetParameter() as LORRAVEXAppParameter;
                if (LORRAVEXParameter != null)
                    startValues = LORRAVEXParameter.StartPages;
            }

            // Aktive Page setzen
            if (startValues != null && startValues.Length > 0)

            {
                bool bFirstDok = false;
                // The first start page is activated with false and later ones with true, and the
                // loop stops at the first page that fails to activate.
                foreach (PageIDApp id in startValues)
                {
                    bool bActivated = base.SetActivePage((int)id, bFirstDok);

                    bFirstDok = true;

                    if (!bActivated)
                        break;
                }
            }
            #endregion set active page to start values

            return bOk;
        }
    }
}
