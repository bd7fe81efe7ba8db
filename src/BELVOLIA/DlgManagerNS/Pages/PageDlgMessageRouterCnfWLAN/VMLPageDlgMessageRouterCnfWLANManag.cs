using System.Collections;
using System.Collections.Generic;
using System.Windows;
using DlgManagerNS.Pages.PageDlgMessageRouterCnfWLAN;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using DlgManagerNS.Shared.View.Helper;

namespace DlgManagerNS.Pages.PageDlgMessageRouterCnfWLAN
{
	/// <summary>
	/// Page manager for the router WLAN message box. It builds the single page and lays out the
	/// bottom buttons from the parameter's MsgBoxButton. It writes the user's choice back into
	/// MsgBoxResult on that same parameter object.
	/// </summary>
	class VMLPageDlgMessageRouterCnfWLANManag : VMLPageManagBase
	{
		private DlgMessageRouterCnfWLANParameter _para;

        public VMLPageDlgMessageRouterCnfWLANManag() 
        
        {
           
        }

        public override bool Create()
		{
		    VMLPageDlgMessageRouterCnfWLAN page = new VMLPageDlgMessageRouterCnfWLAN();
            page._PM = this;
            // The page must be registered under its PageNames id before SetActivePage at the end
            // can find it.
            AddPage(page, (int)PageIDDlgManager.PageDlgMessageRouterCnfWLAN);

            // A missing parameter, or one of another type, gives null here. The buttons are then
            // left as they were, and no choice is ever written back.
            DlgMessageRouterCnfWLANParameter para = _ivmFactory.GetParameter() as DlgMessageRouterCnfWLANParameter;
           _para = para;

            if (_para != null)
            {
                // All four slots are collapsed first, so only the buttons set by the matching
                // branch below stay visible. A MsgBoxButton value that matches no branch leaves
                // the page with no buttons.
                DisableAllButtons();

                if (_para.MsgBoxButton == MessageBoxButton.OK)
                {
                    OnRealizeBottomButton(ObmeRia.View.Helper.NavigBottomBtnID.NavCommit, new ObmeRia.MView.Helper.NavigBottomParameter("OK", Visibility.Visible, true, true, false));
                }
                else if (_para.MsgBoxButton == MessageBoxButton.OKCancel)
                {
                    OnRealizeBottomButton(ObmeRia.View.Helper.NavigBottomBtnID.NavCommit, new ObmeRia.MView.Helper.NavigBottomParameter("OK", Visibility.Visible, true, true, false));
                    OnRealizeBottomButton(ObmeRia.View.Helper.NavigBottomBtnID.NavAbort, new ObmeRia.MView.Helper.NavigBottomParameter("Abbrechen", Visibility.Visible, true, false, true));
                }
                else if (_para.MsgBoxButton == MessageBoxButton.YesNo)
                {
                    // Ja sits on the OK slot so that ImformCmdReqApplyOK can turn it into Yes.
                    // Nein uses the EXPERTHELP slot.
                    OnRealizeBottomButton(ObmeRia.View.Helper.NavigBottomBtnID.NavCommit, new ObmeRia.MView.Helper.NavigBottomParameter("Ja", Visibility.Visible, true, true, false));
                    OnRealizeBottomButton(ObmeRia.View.Helper.NavigBottomBtnID.NavFinish, new ObmeRia.MView.Helper.NavigBottomParameter("Nein", Visibility.Visible, true, false, true));
                }
                else if (_para.MsgBoxButton == MessageBoxButton.YesNoCancel)
                {
                    // With three choices, Ja, Abbrechen and Nein take the OK, CANCEL and
                    // EXPERTHELP slots.
                    OnRealizeBottomButton(ObmeRia.View.Helper.NavigBottomBtnID.NavCommit, new ObmeRia.MView.Helper.NavigBottomParameter("Ja", Visibility.Visible, true, false, false));
                    OnRealizeBottomButton(ObmeRia.View.Helper.NavigBottomBtnID.NavAbort, new ObmeRia.MView.Helper.NavigBottomParameter("Abbrechen", Visibility.Visible, true, false, true));
                    OnRealizeBottomButton(ObmeRia.View.Helper.NavigBottomBtnID.NavFinish, new ObmeRia.MView.Helper.NavigBottomParameter("Nein", Visibility.Visible, true, false, false));
                }
            }

            // Buttons are configured before activation, and Create reports whatever SetActivePage
            // returns.
            return SetActivePage((int)PageIDDlgManager.PageDlgMessageRouterCnfWLAN);
		}

        /// <summary>
        /// One shared parameter object (no text, collapsed, all flags false) is used for every
        /// slot.
        /// </summary>
        private void DisableAllButtons()
        {
            ObmeRia.MView.Helper.NavigBottomParameter para = new ObmeRia.MView.Helper.NavigBottomParameter(null, Visibility.Collapsed, false, false, false);
            OnRealizeBottomButton(ObmeRia.View.Helper.NavigBottomBtnID.NavNext, para);
            OnRealizeBottomButton(ObmeRia.View.Helper.NavigBottomBtnID.NavCommit, para);
            OnRealizeBottomButton(ObmeRia.View.Helper.NavigBottomBtnID.NavAbort, para);
            OnRealizeBottomButton(ObmeRia.View.Helper.NavigBottomBtnID.NavFinish, para);

        }

        /// <summary>
        /// The OK slot was pressed. For YesNo and YesNoCancel it is labelled Ja, so those record
        /// Yes. OK and OKCancel record OK.
        /// </summary>
        public override bool ImformCmdReqApplyOK()
        {
            if (_para != null)
            {
                if ((_para.MsgBoxButton == MessageBoxButton.YesNo) ||
                    (_para.MsgBoxButton == MessageBoxButton.YesNoCancel))
                {
                    _para.MsgBoxResult = MessageBoxResult.Yes;
                }
                else
                {
                    _para.MsgBoxResult = MessageBoxResult.OK;
                }
            }
            return base.ImformCmdReqApplyOK();
        }
        /// <summary>
        /// An OK-only box has no Cancel answer, so cancelling it records OK, as the WPF MessageBox
        /// does.
        /// </summary>
        public override bool ImformCmdReqCancel()
        {
            if (_para != null)
            {
                if (_para.MsgBoxButton == MessageBoxButton.OK)
                {
                    _para.MsgBoxResult = MessageBoxResult.OK;
                }
                else
                {
                    _para.MsgBoxResult = MessageBoxResult.Cancel;
                }
            }
            return base.ImformCmdReqCancel();
        }
        /// <summary>
        /// Records No, then closes through the base cancel path. Afterwards only MsgBoxResult tells
        /// No apart from Cancel.
        /// </summary>
        public override bool ImformCmdReqFinish()
        {
            if (_para != null)
            {
                _para.MsgBoxResult = MessageBoxResult.No;
            }
            return base.ImformCmdReqCancel();
        }

        /// <summary>
        /// Page Calling: VM-Navigation-NextButton
        /// </summary>
        /// <param name="actPage">the actual VL-Page</param>
        /// <returns>true, if operation is successuly</returns>
        public override bool OnRealizePageCMDDirectNavig(VMLPageBase actPage)
        {
            // Direct navigation applies the same check as Next: only a null page is refused.
            return (PageCalledOnNext(actPage));
        }

        /// <summary>
        /// Page Calling: Next-Button
        /// </summary>
        /// <param name="actPage">the actual VL-Page</param>
        /// <returns>true, if operation is successuly</returns>
        public override bool PageCalledOnNext(VMLPageBase actPage)
        {
            if (actPage == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Page Calling: BACK-Button
        /// </summary>
        /// <param name="page">the actual VL-Page</param>
        /// <returns>true, if operation is successful</returns>
        public override bool PageCalledOnBack(VMLPageBase page)
        {
            // Back navigation is always refused for this page.
            return false;
        }

        /// <summary>
        /// Page Calling: FINISH-Button
        /// </summary>
        /// <param name="page">the actual VL-Page</param>
        /// <returns>true, if operation is successful</returns>
        public override bool PageCalledOnFinish(VMLPageBase page)
        {
            if (page == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// LogicControll: VM-Page initializing Page Calling: _SetActivePage
        /// </summary>
        /// <param name="page">the actual VL-Page</param>
        public override void PageCalledOnInitPage(VMLPageBase page)
        {
            // will change the BottomButtons.
            base.PageCalledOnInitPage(page);
        }

        /// <summary>
        /// Page Calling: _SetActivePage
        /// </summary>
        /// <param name="page">the actual VL-Page</param>
        /// <returns>true, if operation is successful</returns>
        public override bool PageCalledOnSetActive(VMLPageBase page)
        {
            return true;
        }

        /// <summary>
        /// Page Calling: activate
        /// </summary>
        /// <param name="page">the actual VL-Page</param>
        public override void PageCalledOnShowPage(VMLPageBase page)
        {
        }

        /// <summary>
        /// Page Calling: _KillActivePage
        /// </summary>
        /// <param name="page">the actual VL-Page</param>
        /// <returns>true, if operation is successful</returns>
        public override bool PageCalledOnKillActive(VMLPageBase page)
        {
            return true;
        }

        /// <summary>
        /// Page Calling: desactivate
        /// </summary>
        /// <param name="page">the actual VL-Page</param>
        public override void PageCalledOnHidePage(VMLPageBase page)
        {
        }

        /// <summary>
        /// Page Calling: desactivate
        /// </summary>
        /// <param name="page">the actual VL-Page</param>
        public override void PageCalledOnCleanupPage(VMLPageBase page)
        {
         }

        /// <summary>
        /// Page Calling: QueryCancel Handle, query Data is modified
        /// </summary>
        /// <param name="page">the actual VL-Page</param>
        /// <returns>true, data is modified</returns>
        public override bool PageCalledOnQueryIsModified(VMLPageBase page)
        {
            if (page != null)
            {
                // A null page counts as unmodified.
                return page.IsModified;
            }
            return false;
        }

        /// <summary>
        /// Page calling: QueryCancel Handle, Query the Page Data is ready for cancel operation
        /// </summary>
        /// <param name="page">the actual VL-Page</param>
        /// <returns>true, if the page is ready for a cancel operation</returns>
        public override bool PageCalledOnQueryCancel(VMLPageBase page)
        {
            return true;
        }

        /// <summary>
        /// Page calling: PSN_Cancel: import cancel data
        /// </summary>
        /// <param name="page">the actual VL-Page</param>
        public override void PageCalledOnCancel(VMLPageBase page)
         {
            
        }

        /// <summary>
        /// Page calling: PSN_Apply: export apply data
        /// </summary>
        /// <param name="page">the actual VL-Page</param>
        /// <returns>true, if operation is successuly</returns>
        public override bool PageCalledOnApply(VMLPageBase page)
        {
                      return true;
        }

        /// <summary>
        /// Page calling: PSN_Apply: import applied data
        /// </summary>
        /// <param name="page">the actual VL-Page</param>
        public override void PageCalledOnOK(VMLPageBase page)
        {
        }


        /// <summary>
        /// Anzeigen einer Seite
        /// </summary>
        /// <param name="newPage">neue Seite</param>
        /// <returns>TRUE, wenn erfolgreich</returns>
        public override bool OnRealizePageView(VMLPageBase newPage)
        {
            return base.OnRealizePageView(newPage);
        }

        /// <summary>
        /// Anzeige des BackStacks
        /// </summary>
        /// <param name="stack">Stack</param>
        /// <returns>TRUE, wenn Werte gueltig waren</returns>
        public override bool OnRealizePageBackStackView(Stack pageBackStack, VMLPageBase actPage)
        {
            // An empty stack is passed instead of pageBackStack, so no back history is shown for
            // this dialog.
            ObmeRia.View.Helper.VPageBackStackInfoStack b = new ObmeRia.View.Helper.VPageBackStackInfoStack();
            
            return _vmlMainBase.OnSetStack(b, actPage);
        }

        /// <summary>
        ///     Aufraeumen beim Schliessen des Wizards
        /// </summary>
        /// <param name="closedState">Kriterium fuer das Schliessen</param>
        public override void OnRealizeClose(ObmeRia.MView.Helper.WizCloseState closedState)
        {
            _vmlMainBase.OnRealizeClose(closedState);
        }

        /// <summary>
        /// Every bottom-button change is forwarded to the main view model, and its return value is
        /// passed through.
        /// </summary>
        public override bool OnRealizeBottomButton(ObmeRia.View.Helper.NavigBottomBtnID id, ObmeRia.MView.Helper.NavigBottomParameter bpara)
        {
            return _vmlMainBase.OnSetButtonNavigation(id, bpara);
        }

	}

}
