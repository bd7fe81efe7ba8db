/*
 * Logic for the WLAN page. OnSetActive reads the configuration, takes the best router from the
 * main-state snapshot, sends a report and calls UpdateState. UpdateState shows the stored SSID and
 * password with a QR code only when the SSID matches the current best connection; otherwise a
 * placeholder image is shown. FillList then blanks the fields whenever no match was found. The
 * closing-block section shows an exit dialog when leaving is blocked; isshowBlockDlg keeps a
 * second dialog from opening, and a confirmed discard frees closing and disables further blocking.
 */
using System;
using System.Windows;
using System.Linq;
using Fendavel.MSystemHlp;
using BELVOLIA.Shared.View.Helper;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.Model;
using ObmeRia.MView;
using System.Windows.Media.Imaging;
using ObmeRia.View.Helper;
using BELVOLIA.Shared;
using BELVOLIA.Shared.MView;

using System.Net.NetworkInformation;

using DlgManagerNS;


namespace BELVOLIA.OM2bPages.Card_MeinSpeedport_WLAN
{
    #region derived Logic

    /// <summary>
    /// Hand-coded class for the page's VML.cs.
    /// </summary>
    
    // VML - ViewModel-Logic
    internal class VMLCard_MeinSpeedport_WLAN : VMLOM2PageBase<VMLCard_MeinSpeedport_WLAN, VMCard_MeinSpeedport_WLAN>
    {

        #region -- Data members --

        /// <summary>
        /// Set to true after the user confirms discarding; nothing in this class resets it, so
        /// blocking and the dialog are skipped from then on.
        /// </summary>
        bool ignore_unsaved_changes = false;
        /// <summary>
        /// Volatile flag that is true while the exit dialog is open, so a second request gets no
        /// second dialog.
        /// </summary>
        volatile bool isshowBlockDlg = false;
        /// <summary>
        /// Set by wrap_BlockClosing and cleared by wrap_FreeClosing; PreventKillAction reads it to
        /// decide whether leaving the page needs the dialog.
        /// </summary>
        volatile bool killblocking = false;

        IConfiguration _iconfig = null;

        VMDRouter _router = null;

        /// <summary>
        /// Reset in OnSetActive and set only by an SSID match in UpdateState; FillList clears the
        /// displayed data while it is false.
        /// </summary>
        bool WLANDAta_Exists = false;

        /// <summary>
        /// The help app URL is read once, from the redirect table, when the object is created.
        /// </summary>
        string LoadDSLHilfeAppURL = BELVOLIA.Shared.URIRedir.Table[URIRedir.URIRedirect.CMeinSpeedport_WLAN_LoadDSLHilfeApp];

        #endregion

        #region init the pages / OM2bBase-Methods

        public VMLCard_MeinSpeedport_WLAN()
            : base(PageIDApp.Card_MeinSpeedport_WLAN)
        {
        }

        /// <summary>
        /// Registers this object for the window close query; OnCleanupPage unregisters it before
        /// the base cleanup.
        /// </summary>
        public override void OnInitPage()
        {
            base.OnInitPage();

            // register permanent handler for WindowAppx x-Button (close-option) - always the same handler regardless from the local session
            bool isok = _appxWindowHandling.RegisterQueryCancelTarget(this);
        }

        public override void OnCleanupPage()
        {
            // unregister permanent handler for WindowAppx x-Button (close-option)
            _appxWindowHandling.UnregisterQueryCancelTarget(this);

            base.OnCleanupPage();

        }

        /// <summary>
        /// Reruns UpdateState with the router kept from the last activation; the router is only
        /// passed on to FillList, which does not read it.
        /// </summary>
        public override void OnLoaded()
        {            
            UpdateState(_router);
        }
        private void _Speedport_WLANActionListbox_Loaded(object sender, RoutedEventArgs e)
        {
            if (_param == null) { return; }
        }

        public override bool OnSetActive()
        {            
            // Cleared first so a match from an earlier visit does not carry over when UpdateState
            // runs below.
            WLANDAta_Exists = false;
         
            // UpdateState reads this configuration, so it has to be fetched before that call.
            _iconfig = _om2bMM.GetIConfiguration();

            // Without main state management, _router keeps its previous value and no report is
            // sent.
            if (_om2bMM.GetMainStateMgmt() != null)
            {
                VMDMain snapRC = _om2bMM.MainState_Snap;

                if (snapRC != null)
                    _router = snapRC.bestRtrVMD;

                IDorroLorReporting iipr = _om2bMM.GetIDorroLorReporting();

                if (iipr != null)
                    iipr.SendSpeedportWLan();
            }

            UpdateState(_router);

            return base.OnSetActive();
        }

        public override void OnShowPage()
        {

            base.OnShowPage();
        }

        public override bool OnKillActive()
        {
            #region Dialog handling
            // The page stays active when the user cancels the dialog or a dialog is already open.
            if (PreventKillAction() == true) { return false; }
            #endregion

            ((LORRAVEXAppParameter)_param).navigate2MeinSpeedportWLAN_Share = false;
            ((LORRAVEXAppParameter)_param).navigate2MeinSpeedportWLAN_Settings = false;

            // Cleared so the next activation takes a fresh router from the snapshot.
            _router = null;


            return base.OnKillActive();
        }



        public void UpdateState(VMDRouter rtr)
        {
            try
            {
                // Both values must be set and the SSID needs at least two characters. For SSID
                // "A", neither branch runs and WLANDAta_Exists stays false, so FillList sets the
                // placeholder image.
                if ((_iconfig.MeinSpeedport_WLANPassword != null) && (_iconfig.MeinSpeedport_WLANSSID != null))
                {
                    if (_iconfig.MeinSpeedport_WLANSSID.Length > 1)
                    {
                        VMDMain snapRC = _om2bMM.MainState_Snap;

                        VMDConnection current_router_conn = null;

                        if (snapRC != null)
                            current_router_conn = snapRC.bestConnVMD;

                        // Exact string comparison with the SSID of the best connection in the
                        // snapshot.
                        if ((current_router_conn != null) && ( _iconfig.MeinSpeedport_WLANSSID == current_router_conn.WLANSSID) )
                        {
                            WLANDAta_Exists = true;

                            vm.Connected_WLAN_KEY.Value = _iconfig.MeinSpeedport_WLANPassword;
                            vm.Connected_WLAN_SSID.Value = _iconfig.MeinSpeedport_WLANSSID;


                            // Encodes SSID and key as WPA network data for the QR code; the last
                            // argument is passed as null.
                            string barcodeData = ZXing_QRCode_Adapter.GenerateCodedWifiData(vm.Connected_WLAN_SSID.Value, vm.Connected_WLAN_KEY.Value, ZXing_QRCode_Adapter.WifiCodingType.WPA, null);
                            // Renders the data as a 144 by 144 bitmap.
                            BitmapSource bitmapImage = ZXing_QRCode_Adapter.GenerateCode(144, 144, barcodeData);

                            vm.QRCodeImageSrc.Value = bitmapImage;
                        }
                        else
                        {
                            vm.QRCodeImageSrc.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.i621_Image_app_Servicewelt_WLAN_Code);
                        }
                    }
                }
                else
                {
                    vm.QRCodeImageSrc.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.i621_Image_app_Servicewelt_WLAN_Code);

                    WLANDAta_Exists = false;
                }


                // Runs after both branches, so fields are blanked whenever no match was found.
                FillList(rtr);
            }
            catch (Exception ) { }

        }


        private void FillList(VMDRouter rtr)
        {
            if (vm != null)
            {
                if (!WLANDAta_Exists)
                {
                    vm.Connected_WLAN_SSID.Value = "";
                    vm.Connected_WLAN_KEY.Value = "";
                    vm.QRCodeImageSrc.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.i621_Image_app_Servicewelt_WLAN_Code);
                }
            }
        }


        public void Load_DSL_Hilfe_App()
        {
            #region Dialog handling
            // Opens the URL in the default web browser.
            _om2bMM.BrowserOfflineStart(LoadDSLHilfeAppURL);         // Open this url in the default web-browser
            #endregion
        }


        #region BlockClosing handling
        /// <summary>
        /// Marks leaving as blocked and registers HandleClosingBlocked as the callback, unless a
        /// discard has already been confirmed.
        /// </summary>
        private void wrap_BlockClosing()
        {
            if (!ignore_unsaved_changes)
            {
                killblocking = true;

                base.BlockClosing(HandleClosingBlocked);
            }
        }
        private void wrap_FreeClosing()
        {
            killblocking = false;
            base.FreeClosing();
        }
        /// <summary>
        /// Returns true to stop leaving when the dialog is already open or the user does not
        /// confirm discarding. It returns false when nothing blocks or after a confirmed discard,
        /// which also frees closing.
        /// </summary>
        private bool PreventKillAction()
        {
            if (!ignore_unsaved_changes)
            {
                bool blocking = killblocking;

                if (blocking)
                {
                    if (!isshowBlockDlg)
                    {

                        isshowBlockDlg = true;
                        try
                        {
                            DlgOM_om_exit_overlayResult dlg_res = DlgOM_om_exit_overlay.Show(SafeOwner());
                            if (dlg_res == DlgOM_om_exit_overlayResult.DiscardingConfirmed)
                            {
                                wrap_FreeClosing();

                                ignore_unsaved_changes = true;
                            }
                            else
                                // == cancel
                                return true;
                        }
                        finally
                        {
                            // Reset in finally so the flag clears even if the dialog throws.
                            isshowBlockDlg = false;
                        }
                    }
                    else
                        return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Callback for a blocked close: when isBlock is true and no dialog is open, it shows the
        /// exit dialog and frees closing on a confirmed discard. Exceptions are logged and
        /// rethrown.
        /// </summary>
        private void HandleClosingBlocked(bool isBlock)
        {
            if (isBlock)
            {
                if (!isshowBlockDlg)
                {

                    isshowBlockDlg = true;
                    try
                    {
                        DlgOM_om_exit_overlayResult dlg_res = DlgOM_om_exit_overlay.Show(SafeOwner());

                        if (dlg_res == DlgOM_om_exit_overlayResult.DiscardingConfirmed)
                        {
                            wrap_FreeClosing();

                            ignore_unsaved_changes = true;
                        }

                        return;
                    }
                    catch (Exception ex)
                    {
                        OutputHelper.WriteLine(String.Format(A.R.B(070803), ex.ToString()));
                        throw;
                    }
                    finally
                    {
                        isshowBlockDlg = false;
                    }
                }
            }
        }
        #endregion

        #endregion

    }

    #endregion

}
