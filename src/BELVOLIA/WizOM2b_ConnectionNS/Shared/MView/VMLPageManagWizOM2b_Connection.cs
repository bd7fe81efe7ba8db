/*
 * Wires the two-page WLAN wizard into the generic page manager. Create builds the SSID and
 * password page models, registers them under their page IDs and makes the SSID page active first.
 * Back-stack, close and bottom-button events are passed on to the main view model in _vmlMainBase.
 * Text and resource lookups go through the shared factory singleton. Most per-page hooks simply
 * return true or do nothing; only the Back hook and the modified query carry logic.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ObmeRia.MView.Helper;
using ObmeRia.MView.BaseClasses;
using WizOM2b_ConnectionNS.Shared.MView;
using ObmeRia.MView;
using ObmeRia.View.Helper;
using WizOM2b_ConnectionNS.Shared.View.Helper;

/// <summary>
/// Hier ist alles Was die Logik des PM und Wizard auf MV-Ebene angeht 
/// 
/// Der PM aendert und steuert den Aufbau eines Wizards, wie z.B. die Aktivierung
/// der einzelnen Module oder der Eigenschaften der Context-Schaltflaechen Back und Next.
/// </summary>
namespace WizOM2b_ConnectionNS.Shared.MView
{
    class VMLPageManagWizOM2b_Connection : VMLPageManagBase
    {
        public VMLPageManagWizOM2b_Connection()
        {



        }

        public override bool OnRealizePageView(VMLPageBase newPage)
        {


            return base.OnRealizePageView(newPage);
        }
        #region override  VMLPageManagBase


        public override bool Create()
        {
            bool returnValue = false;
            //Wechsel in wizard-mode
            returnValue = base.Create();
            // If the base setup fails, the method returns false before any page is added, so a
            // failed Create leaves the manager with no pages.
            if (returnValue == false) return returnValue;

            /// aufbau des jeweiligen models
            
            /// wizard
            WizOM2b_ConnectionNS.PageWLAN_SSID.VMLPageWLAN_SSID PageWLAN_SSID = new WizOM2b_ConnectionNS.PageWLAN_SSID.VMLPageWLAN_SSID();
            // The page's _PM reference to this manager is set before AddPage, so it is already in
            // place when the page is registered.
            PageWLAN_SSID._PM = this;
            base.AddPage(PageWLAN_SSID, (int)PageIDWizOM2b_Connection.PageWLAN_SSID);
            
            WizOM2b_ConnectionNS.PageWLAN_Password.VMLPageWLAN_Password PageWLAN_Password = new WizOM2b_ConnectionNS.PageWLAN_Password.VMLPageWLAN_Password();
            PageWLAN_Password._PM = this;
            base.AddPage(PageWLAN_Password, (int)PageIDWizOM2b_Connection.PageWLAN_Password);
            

            /// Initiale Seite ist die SSID-Seite
            returnValue = SetActivePage((int)PageIDWizOM2b_Connection.PageWLAN_SSID, false);


            // Create returns the result of SetActivePage for the SSID page, not the result of
            // registering the pages.
            return returnValue;
        }

        /// <summary>
        /// Hands the view a new stack instead of the real one. It holds one placeholder entry (-1,
        /// "dummy") when the back stack has any entries, and none otherwise. For example, a back
        /// stack of three pages yields one entry, so the view learns only whether the stack is
        /// empty, not which pages it holds.
        /// </summary>
        public override bool OnRealizePageBackStackView(Stack pageBackStack, VMLPageBase actPage)
        {
            VPageBackStackInfoStack backStack = new VPageBackStackInfoStack();

            // pusch dummy info wenn backstack nicht leer
            if (pageBackStack.Count > 0)
            {
                backStack.Push(-1, "dummy");
            }

            return _vmlMainBase.OnSetStack(backStack, actPage);

        }

        /// <summary>
        /// Looks up the key for the given page in the factory's language dictionaries; the
        /// as-string cast yields null for an entry that is not a string.
        /// </summary>
        public override string GetResourceString(int? pageid, string key)
        {
            return Shared.MView.WizOM2b_ConnectionVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry(pageid, key) as string;
        }

        /// <summary>
        /// Same lookup without the cast, so entries of any type are returned.
        /// </summary>
        public override object GetResourceObject(int? pageid, string key)
        {
            return Shared.MView.WizOM2b_ConnectionVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry(pageid, key);

        }

        public override void OnRealizeClose(WizCloseState closedState)
        {
            _vmlMainBase.OnRealizeClose(closedState);
        }



        public override bool OnRealizeBottomButton(NavigBottomBtnID id, NavigBottomParameter bpara)
        {
            return _vmlMainBase.OnSetButtonNavigation(id, bpara);
        }

        public override void PageCalledOnInitPage(VMLPageBase page)
        {
            base.PageCalledOnInitPage(page);
        }

        #region Seiten Methoden
        public override bool PageCalledOnSetActive(VMLPageBase page)
        {
            return true;
        }
        public override void PageCalledOnShowPage(VMLPageBase page)
        {
        }

        public override bool PageCalledOnKillActive(VMLPageBase page)
        {
            return true;
        }
        public override void PageCalledOnHidePage(VMLPageBase page)
        {
        }

        public override void PageCalledOnCleanupPage(VMLPageBase page)
        {
        }

        public override bool PageCalledOnQueryIsModified(VMLPageBase page)
        {
            // A null page counts as unmodified; otherwise the page's own IsModified flag decides.
            return page != null ? page.IsModified : false;
        }

        public override bool PageCalledOnQueryCancel(VMLPageBase page)
        {
            return true;
        }

        public override void PageCalledOnCancel(VMLPageBase page)
        {
        }

        public override bool PageCalledOnApply(VMLPageBase page)
        {
            return true;
        }

        public override void PageCalledOnOK(VMLPageBase page)
        {
        }

        public override bool PageCalledOnNext(VMLPageBase page)
        {
            return true;
        }

        /// <summary>
        /// Always returns false. When the back stack has entries, the manager itself activates the
        /// page taken from it; for a null page or an empty stack, nothing happens.
        /// </summary>
        public override bool PageCalledOnBack(VMLPageBase page)
        {

            if (page == null)
                return false;

            if (!IsPageBackStackEmpty())
            {
                SetActivePageFromBackStack();
            }
            return false;
        }

        public override bool PageCalledOnFinish(VMLPageBase page)
        {
            return true;
        }


        #endregion Seiten Methoden

        #endregion override VMLPageManagBase
    }
} // Ende namespace
