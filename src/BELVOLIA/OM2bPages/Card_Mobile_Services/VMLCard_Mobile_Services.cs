/*
 * Page logic for the Mobile Services card, tied to VMCard_Mobile_Services through its generic
 * base. While the page lives it is registered with the window handling as a query-cancel target;
 * on activation it fills the view model's entries, and for a chosen entry it opens a browser
 * address. A set of flags decides whether leaving the page or closing is held back: while blocking
 * is on, the user is asked through an exit dialog, and confirming the discard lifts the block for
 * the rest of the page's life.
 */
using System;
using BELVOLIA.Shared.View.Helper;
using System.Windows;

using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.View.Helper;
using BELVOLIA.Shared;
using DlgManagerNS;
using ObmeRia.View.Controls;
using Fendavel.MSystemHlp;


namespace BELVOLIA.OM2bPages.Card_Mobile_Services
{
    class VMLCard_Mobile_Services : VMLOM2PageBase<VMLCard_Mobile_Services, VMCard_Mobile_Services>
    {
        /// <summary>
        /// Set once the user confirms discarding; from then on neither wrap_BlockClosing nor
        /// PreventKillAction holds anything back.
        /// </summary>
        private bool ignore_unsaved_changes = false;
        /// <summary>
        /// True while the exit dialog is open, so a second request does not open another one.
        /// </summary>
        private volatile bool isshowBlockDlg = false;
        /// <summary>
        /// Whether closing is currently blocked; set by wrap_BlockClosing and cleared by
        /// wrap_FreeClosing.
        /// </summary>
        private volatile bool killblocking = false;

        /// <summary>
        /// Konstruktor der VM form Wizard Page.
        /// </summary>
        public VMLCard_Mobile_Services()
            : base( PageIDApp.Card_Mobile_Services )
        {

        }

        #region INIT_STATE_MOB_ServiceS

        //---------------------
        public override void OnInitPage()
        {
            // Base setup runs before registering, and OnCleanupPage undoes the two steps in
            // reverse order.
            base.OnInitPage();

            // register query cancel signal
            _appxWindowHandling.RegisterQueryCancelTarget( this );
        }

        //---------------------
        public override void OnCleanupPage()
        {
            // unregister query cancel signal
            _appxWindowHandling.UnregisterQueryCancelTarget( this );

            base.OnCleanupPage();
        }

        //---------------------
        public void Pageloaded()
        {
        }

        //---------------------
        public override bool OnSetActive()
        {
            // The entries are built before base activation; Init_VM_Resources adds them only when
            // the list is empty.
            vm.Init_VM_Resources();
            // If Page is visible on start
            return base.OnSetActive();
        }

        //---------------------
        public override void OnShowPage()
        {
            base.OnShowPage();
        }

        //---------------------
        public void UpdateState( VMDMain mainState )
        {

        }

        #endregion

        #region prevent WizClosing

        /// <summary>
        /// Turns blocking on and gives BlockClosing HandleIsClosingBlocked as its callback; after a
        /// confirmed discard it does nothing.
        /// </summary>
        private void wrap_BlockClosing()
        {
            if ( !ignore_unsaved_changes )
            {
                killblocking = true;

                // set the unsaved state on
                BlockClosing( new VMLPageBase.OnIsClosingBlocked( HandleIsClosingBlocked ) );
            }
        }

        private void wrap_FreeClosing()
        {
            killblocking = false;

            // close blocking
            FreeClosing();
        }

        /// <summary>
        /// With a block in effect and no dialog open, it shows the exit dialog; confirming frees
        /// closing and sets the ignore flag. An exception is logged with its text and rethrown, and
        /// finally resets the dialog flag so a later request can show the dialog again.
        /// </summary>
        private void HandleIsClosingBlocked( bool isBlock )
        {
            if ( isBlock && !isshowBlockDlg )
            {
                isshowBlockDlg = true;
                try
                {
                    if ( DlgOM_om_exit_overlay.Show( SafeOwner() ) == DlgOM_om_exit_overlayResult.DiscardingConfirmed )
                    {
                        wrap_FreeClosing();
                        ignore_unsaved_changes = true;
                    }
                }
                catch ( Exception ex )
                {
                    OutputHelper.WriteLine( string.Format( A.R.B(70803), ex.ToString() ) );
                    throw;
                }
                finally
                {
                    isshowBlockDlg = false;
                }
            }
        }

        /// <summary>
        /// Returns true when the page must stay active. With the ignore flag set or no block it
        /// returns false. With a block and the dialog already open it returns true. Otherwise it
        /// asks the user: declining returns true, while confirming frees closing and returns false.
        /// </summary>
        private bool PreventKillAction()
        {
            // prevent kill
            if ( !ignore_unsaved_changes )
            {
                if ( killblocking && !isshowBlockDlg )
                {
                    isshowBlockDlg = true;
                    try
                    {
                        if ( DlgOM_om_exit_overlay.Show( SafeOwner() ) == DlgOM_om_exit_overlayResult.DiscardingConfirmed )
                        {
                            wrap_FreeClosing();
                            ignore_unsaved_changes = true;
                        }
                        else
                        {
                            return true;
                        }
                    }
                    finally
                    {
                        isshowBlockDlg = false;
                    }

                }
                else if ( killblocking )
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returning false refuses the page change, so base.OnKillActive is reached only when
        /// nothing holds the page.
        /// </summary>
        public override bool OnKillActive()
        {
            if ( PreventKillAction() )
            {
                return false;
            }

            // Page is killed!
            return base.OnKillActive();
        }
        #endregion

        #region Kommandos bearbeiten
        /// <summary>
        /// Do Action
        /// </summary>
        /// <param name="oM2ListItem"></param>
        internal void CMDHandleMenuCommandForEntry( OM2ListItem oM2ListItem )
        {
            // Clears the selection through the ListBox that the view handed over in its Loaded
            // handler.
            vm.ListBox.SelectedIndex = -1;
            // Item IDs without a case here do nothing.
            switch ( oM2ListItem.ID )
            {
                case OM2ListItem.ItemID.MobilePassBrirenix:
                    // The MobilePassBrirenix entry opens the bookings URL, not
                    // MobilePassBrirenixURL.
                    _om2bMM.BrowserOfflineStart( this.MobilePass_Buchungen );
                    break;
                case OM2ListItem.ItemID.openHsFinder:
                    _om2bMM.BrowserOfflineStart( this.HSFinderURL );
                    break;
            }
        }
        #endregion

        /// <summary>
        /// The three addresses are read from URIRedir.Table when the object is created.
        /// </summary>
        private string MobilePassBrirenixURL = BELVOLIA.Shared.URIRedir.Table[BELVOLIA.Shared.URIRedir.URIRedirect.CMobile_Services_MobilePassBrirenix];
        private string HSFinderURL = BELVOLIA.Shared.URIRedir.Table[BELVOLIA.Shared.URIRedir.URIRedirect.CMobile_Services_HSFinder];
        private string MobilePass_Buchungen = BELVOLIA.Shared.URIRedir.Table[BELVOLIA.Shared.URIRedir.URIRedirect.CMobile_Services_MobilePass_Buchungen];
    }
}
