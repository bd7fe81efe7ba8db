/*
 * Manages the cards of one column on the network overview. The constructor ties it to the main
 * page's main view model. Create(iOrder) registers the card pages for the left, middle or right
 * column and activates any start pages from the factory parameter. UpdateCurrentCard pushes a
 * router state into one registered card, and ResizeFrameSizeOnPage delegates frame resizing to the
 * main page.
 */
using ObmeRia.MView.BaseClasses;
using System;
using BELVOLIA.Pages.Card_Network_Devices;
using BELVOLIA.Pages.Card_Network_Notification;
using BELVOLIA.Pages.Card_Network_Speed_Pwd;
using BELVOLIA.Pages.Card_Network_Speedport;
using BELVOLIA.Pages.Card_Network_Speedport_Offline;
using BELVOLIA.Pages.Card_Network_Speedport_Offline_Help;
using BELVOLIA.Pages.Card_Network_WLAN_AP;
using BELVOLIA.Pages.PageOM2b_main;
using BELVOLIA.Shared.View.Helper;
namespace BELVOLIA.Shared.MView
{
    class VML_Network_PageManagApp : VML_OM2b_CardManagBase
    {
        /// <summary>
        /// Main page kept so that ResizeFrameSizeOnPage can delegate to it.
        /// </summary>
        public VMLPageOM2b_main _pVMLMainPage;

        /// <summary>
        /// Both main and its _PM must be non-null, because the base constructor call dereferences
        /// them before the body runs.
        /// </summary>
        public VML_Network_PageManagApp(VMLPageOM2b_main main)
            : base(main._PM.GetVMLMainBase())
        {
            _pVMLMainPage = main;
        }

        public bool Create(int iOrder)
        {
            Boolean fResult = false;

            // Runs the parameterless Create first; if it fails, no cards are added and false is
            // returned.
            fResult = Create();

            if (!fResult) return fResult;

            // Order: left - middle - right
            if (iOrder == 0)
            {
                // Column 0 registers the Speedport, Speed_Pwd and Offline cards. An iOrder other
                // than 0, 1 or 2 registers no cards but still runs the start-page step.
                VMLCard_Network_Speedport _p203 = new VMLCard_Network_Speedport();
                _p203._PM = this;
                Boolean bOk = AddPage(_p203, (int)PageIDApp.Card_Network_Speedport);

                VMLCard_Network_Speed_Pwd _p205 = new VMLCard_Network_Speed_Pwd();
                _p205._PM = this;
                AddPage(_p205, (int)PageIDApp.Card_Network_Speed_Pwd);

                VMLCard_Network_Speedport_Offline _p208 = new VMLCard_Network_Speedport_Offline();
                _p208._PM = this;
                Boolean bOkc = AddPage(_p208, (int)PageIDApp.Card_Network_Speedport_Offline);
            }
            else if (iOrder == 1)
            {
                VMLCard_Network_Devices _p204 = new VMLCard_Network_Devices();
                _p204._PM = this;
                AddPage(_p204, (int)PageIDApp.Card_Network_Devices);
            }
            else if (iOrder == 2)
            {
                VMLCard_Network_Notification _p206 = new VMLCard_Network_Notification();
                _p206._PM = this;
                Boolean bOk2 = AddPage(_p206, (int)PageIDApp.Card_Network_Notification);


                VMLCard_Network_WLAN_AP _p207 = new VMLCard_Network_WLAN_AP();
                _p207._PM = this;
                Boolean bOk3 = AddPage(_p207, (int)PageIDApp.Card_Network_WLAN_AP);


                VMLCard_Network_Speedport_Offline_Help _p209 = new VMLCard_Network_Speedport_Offline_Help();
                _p209._PM = this;
                Boolean bOk4 = AddPage(_p209, (int)PageIDApp.Card_Network_Speedport_Offline_Help);
            }

            // Same start-page rule as VMLPageManagApp: the first id is activated with false and
            // later ones with true. Here a failed activation only stops the loop with no fallback
            // page, and the return value stays the Create result.
            PageIDApp[] pageArray = null;
            if (this._ivmFactory != null)
            {
                LORRAVEXAppParameter prm = this._ivmFactory.GetParameter() as LORRAVEXAppParameter;
                if (prm != null)
                {
                    pageArray = prm.StartPages;
                }
            }
            if (pageArray != null && pageArray.Length > 0)
            {   // all pageids must be set visible (first=main, second = card1, third=card 2,...)
                Boolean fMainPage = false;
                foreach (PageIDApp pg in pageArray)
                {
                    Boolean bOk = SetActivePage((int)pg, fMainPage);
                    fMainPage = true;
                    if (bOk == false)
                    {
                        break;
                    }
                }
            }
            return fResult;
        }
        /// <summary>
        /// Does nothing when no page is registered under id, or when the id is not one of the
        /// listed cards; the WLAN_AP case is matched but makes no update. Every other case casts
        /// with as and calls UpdateState directly, so it relies on the page registered under that
        /// id being of the matching card type.
        /// </summary>
        public void UpdateCurrentCard(PageIDApp id, ObmeRia.MView.VMDRouter rt)
        {
            VMLPageBase wPage = GetPageObj((int)id);
            if (wPage != null)
            {
                switch (id)
                {
                    case PageIDApp.Card_Network_WLAN_AP:
                        {
                            break;
                        }
                    case PageIDApp.Card_Network_Devices:
                        {
                            var a = wPage as BELVOLIA.Pages.Card_Network_Devices.VMLCard_Network_Devices;
                            a.UpdateState(rt);
                            break;
                        }
                    case PageIDApp.Card_Network_Notification:
                        {
                            var a = wPage as BELVOLIA.Pages.Card_Network_Notification.VMLCard_Network_Notification;
                            a.UpdateState(rt);
                            break;
                        }
                    case PageIDApp.Card_Network_Speed_Pwd:
                        {
                            var a = wPage as BELVOLIA.Pages.Card_Network_Speed_Pwd.VMLCard_Network_Speed_Pwd;
                            a.UpdateState(rt);
                            break;
                        }
                    case PageIDApp.Card_Network_Speedport:
                        {
                            var a = wPage as BELVOLIA.Pages.Card_Network_Speedport.VMLCard_Network_Speedport;
                            a.UpdateState(rt);
                            break;
                        }
                    case PageIDApp.Card_Network_Speedport_Offline:
                        {
                            var a = wPage as BELVOLIA.Pages.Card_Network_Speedport_Offline.VMLCard_Network_Speedport_Offline;
                            a.UpdateState(rt);
                            break;
                        }
                    case PageIDApp.Card_Network_Speedport_Offline_Help:
                        {
                            var a = wPage as BELVOLIA.Pages.Card_Network_Speedport_Offline_Help.VMLCard_Network_Speedport_Offline_Help;
                            a.UpdateState(rt);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Returns whatever VMLPageOM2b_main.ResizeFrameSize reports for the given card id and
        /// width.
        /// </summary>
        public bool ResizeFrameSizeOnPage(PageIDApp pageCardID, VMLPageOM2b_main.Framewidth newWidth)
        {
            return _pVMLMainPage.ResizeFrameSize(pageCardID, newWidth);
        }
    }
}
