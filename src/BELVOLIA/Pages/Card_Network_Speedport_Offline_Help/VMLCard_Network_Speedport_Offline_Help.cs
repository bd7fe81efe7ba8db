/*
 * Page logic for the offline help page. It registers as a query-cancel target on init and
 * unregisters on cleanup. While closing is blocked, both leaving the page and a blocked window
 * close show the exit overlay dialog. A confirmed discard frees closing and sets
 * ignore_unsaved_changes, which suppresses all later prompts. isshowBlockDlg stops a second dialog
 * from opening while one is already shown.
 */
namespace BELVOLIA.Pages.Card_Network_Speedport_Offline_Help
{
    using System;
    using ObmeRia.MView;
    using ObmeRia.MView.BaseClasses;
    using ObmeRia.View.Helper;
    using Fendavel.MSystemHlp;
    using BELVOLIA.Shared.View.Helper;
    using DlgManagerNS;
    using Fendavel.MCommon;

   /// <summary>
   /// Code Behind VModel Logic of Card_Network_Speedport_Offline_Help
   /// </summary>
   internal class VMLCard_Network_Speedport_Offline_Help : VMLOM2PageBase<VMLCard_Network_Speedport_Offline_Help, VMCard_Network_Speedport_Offline_Help>
    {
      /// <summary>
      /// Once set, it is never cleared, so for the rest of this instance's life closing is not
      /// blocked again and no exit dialog appears.
      /// </summary>
      private bool ignore_unsaved_changes;

      /// <summary>
      /// True only while an exit dialog is open; the finally blocks reset it even when the dialog
      /// throws.
      /// </summary>
      private volatile bool isshowBlockDlg;

      /// <summary>
      /// Set by wrap_BlockClosing and cleared by wrap_FreeClosing; PreventKillAction prompts only
      /// while it is true.
      /// </summary>
      private volatile bool killblocking;

         /// <summary>
         /// Initializes a new instance of the VMLCard_Network_Speedport_Offline_Help class.
         /// </summary>
         public VMLCard_Network_Speedport_Offline_Help()
            : base(PageIDApp.Card_Network_Speedport_Offline_Help)
         {
         }

         #region IVMLPage Interface

         /// <summary>
         /// Initializes Page Data.
         /// </summary>
         public override void OnInitPage()
         {
            base.OnInitPage();
            // Registers after base initialisation; OnCleanupPage undoes this before base cleanup,
            // mirroring the order.
            this._appxWindowHandling.RegisterQueryCancelTarget(this);
         }

         /// <summary>
         /// Cleanup & Unregister Events.
         /// </summary>
         public override void OnCleanupPage()
         {
            bool cancelingCanceld = this._appxWindowHandling.UnregisterQueryCancelTarget(this);
            base.OnCleanupPage();
         }

      #region OnSetActive

      public void Pageloaded()
      {
      }

      /// <summary>
      /// On Visibility Change to PageVisible
      /// </summary>
      /// <returns>true= can switch to Page, no = wrong animation</returns>
      public override bool OnSetActive()
      {
         return base.OnSetActive();
      }

      #endregion OnSetActive

      #region OnShowPage

      /// <summary>
      /// Is called when Page is set to visible and Animations are finished
      /// </summary>
      public override void OnShowPage()
      {
         base.OnShowPage();
      } // / OnShowPage

      #endregion OnShowPage

        /// <summary>
        /// Called when Observed Model Changes the state.
        /// </summary>
     
      public void UpdateState(VMDRouter router)
      {
      }

      #endregion

      #region IQueryCancelTarget

        /// <summary>
        /// Does nothing after a confirmed discard. Otherwise it marks the page as blocking and
        /// hands HandleClosingBlocked to BlockClosing as the callback.
        /// </summary>
        private void wrap_BlockClosing()
        {
            if (this.ignore_unsaved_changes)
            {
                return;
            }

            this.killblocking = true;
            this.BlockClosing(this.HandleClosingBlocked);
        }

        private void wrap_FreeClosing()
        {
            this.killblocking = false;
            this.FreeClosing();
        }

        /// <summary>
        /// Returns true to keep the page. Ignoring changes or not blocking gives false, and an
        /// already open dialog gives true. Otherwise the dialog decides: DiscardingConfirmed frees
        /// closing and returns false, and any other result returns true.
        /// </summary>
        private bool PreventKillAction()
        {
            if (!this.ignore_unsaved_changes)
            {
                if (this.killblocking)
                {
                    if (this.isshowBlockDlg)
                    {
                        return true;
                    }

                    this.isshowBlockDlg = true;

                    DlgOM_om_exit_overlayResult result;

                    try
                    {
                        result = DlgOM_om_exit_overlay.Show(this.SafeOwner());

                        // Clearing the block here and setting the ignore flag means a second call
                        // comes back false at once, without a dialog.
                        if (result == DlgOM_om_exit_overlayResult.DiscardingConfirmed)
                        {
                            this.wrap_FreeClosing();

                            this.ignore_unsaved_changes = true;
                            return false;
                        }
                    }
                    finally
                    {
                        this.isshowBlockDlg = false;
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Executed when the Page wants to close.
        /// </summary>
        /// <returns>true, is the Page is ready to close, else false</returns>
        public override bool OnKillActive()
        {
            // Leaving is refused while prevented; CleanUp and the base check only run when leaving
            // is allowed.
            if (this.PreventKillAction())
            {
                return false;
            }

            this.CleanUp();

            return base.OnKillActive();
        }

      #endregion

      #region Clean up of Page - local

      /// <summary>
      /// Clean Up Routine. It clears the Page.
      /// </summary>
      public void CleanUp()
      {
      }

      /// <summary>
      /// Callback for BlockClosing. It acts only when isBlock is true and no dialog is showing, and
      /// a confirmed discard frees closing for good.
      /// </summary>
      private void HandleClosingBlocked(bool isBlock)
        {
            if (!isBlock)
            {
                return;
            }

            if (this.isshowBlockDlg)
            {
                return;
            }

            this.isshowBlockDlg = true;

            try
            {
                var result = DlgOM_om_exit_overlay.Show(this.SafeOwner());

                if (result == DlgOM_om_exit_overlayResult.DiscardingConfirmed)
                {
                    this.wrap_FreeClosing();

                    this.ignore_unsaved_changes = true;
                }
            }
            catch (Exception e)
            {
                // Logs the exception through a resource-provided format string. The bare throw
                // then rethrows it with its original stack trace.
                OutputHelper.WriteLine(String.Format(Fendavel.MCommon.UiA.R.B(70803), e.ToString()));
                throw;
            }
            finally
            {
                // Runs on success and failure alike, so a failed dialog never leaves later prompts
                // suppressed.
                this.isshowBlockDlg = false;
            }
        }

      #endregion Clean um des Page - local
   }
}
