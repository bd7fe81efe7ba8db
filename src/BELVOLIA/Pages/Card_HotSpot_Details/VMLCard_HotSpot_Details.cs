/*
 * Drives a hotspot card that shows either the stored login data or a status text, and guards
 * against leaving the page while changes are unsaved. On show and on each state update,
 * ShowHotspotUserData reads the configuration and the connection state. ShowUserOrAvailableDetail
 * then writes the matching titles, texts and image: inactive, active or user details.
 * PreventKillAction and OnClosingBlocked both show the exit overlay while closing is blocked;
 * confirming the discard frees closing and sets ignore_unsaved_changes. CardClicked shows a
 * message once and turns hotspot use off, and CMD_Open_Hs_Settings deep-links to the hotspot
 * settings page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ObmeRia.Model;
using System.Windows.Threading;
using System.Windows.Resources;
using BELVOLIA.OM2bPages;
using BELVOLIA.Shared.View.Helper;
using BELVOLIA.Shared.View;
using ObmeRia.MView;
using Fendavel.MSystemHlp;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;
using System.Collections.Concurrent;
using MCommon.Helper;
using BELVOLIA.Shared.MView;
using DlgManagerNS;

namespace BELVOLIA.Pages.Card_HotSpot_Details
    {
    /// <summary>
    /// PageOM2b_Hotspot
    /// </summary>
    internal class VMLCard_HotSpot_Details
        : VMLOM2PageBase<VMLCard_HotSpot_Details, VMCard_HotSpot_Details>
        {
        public VMLCard_HotSpot_Details()
            : base(PageIDApp.Card_HotSpot_Details)
            {
            }

        #region Public members

        public override void OnInitPage()
            {
            base.OnInitPage();

            // Paired with the unregister call in OnCleanupPage.
            _appxWindowHandling.RegisterQueryCancelTarget(this);
            }

        public override void OnCleanupPage()
            {
            _appxWindowHandling.UnregisterQueryCancelTarget(this);

            base.OnCleanupPage();
            }

        public void Pageloaded()
            {

            }

        /// <summary>
        /// OnSetActive Overriden method.
        /// </summary>
        /// <returns></returns>
        public override Boolean OnSetActive()
            {
            var connEntry = AppParam.selectedWlanConnEntry;
            IConfiguration cf = _om2bMM.GetIConfiguration();
            // Copies the configuration's changed flag into vm.isDataChanged each time the page
            // becomes active.
            vm.isDataChanged = cf.HotSpotDataChanged;
            // New image holders are created here; the setter methods below only assign .Value on
            // them.
            vm.ImageSrc = new MViewType<ImageSource>(ImageLoaderExt.GetImageFromEnum(ImagesEnum.attentionsymbol_green));
            vm.ImageHoverSrc = new MViewType<ImageSource>(ImageLoaderExt.GetImageFromEnum(ImagesEnum.attentionsymbol_green));

            return base.OnSetActive();
            }

        #region Show Page ViewPortFriendly
        public override void OnShowPage()
            {
            // The card is recomputed from the current snapshot every time the page is shown.
            bool bShowHotspotUserData = ShowHotspotUserData();
            ShowUserOrAvailableDetail(bShowHotspotUserData);
            base.OnShowPage();
            }
        #endregion // Show Page ViewPortFriendly

        #region Methods to assist Blocking of closing EXTERN via Task Switching
        private void wrap_BlockClosing()
            {
            // Once a discard has been confirmed, closing is no longer blocked.
            if (ignore_unsaved_changes) return;

            // killblocking is set before the base call, so PreventKillAction sees the block right
            // away.
            killblocking = true;
            base.BlockClosing(OnClosingBlocked);
            }

        private void wrap_FreeClosing()
            {
            killblocking = false;
            base.FreeClosing();
            }
        #endregion

        #region Methods to deal with UNSAVED changes
        /// <summary>
        /// Returns true to keep the page. It returns false when changes are ignored or closing is
        /// not blocked. It returns true with no dialog if one is already open. Otherwise it shows
        /// the overlay: a confirmed discard frees closing, sets the ignore flag and returns false,
        /// and any other answer returns true. The finally block resets the dialog flag even if the
        /// dialog throws.
        /// </summary>
        private Boolean PreventKillAction()
            {
            if (!ignore_unsaved_changes && killblocking)
                {
                if (!isshowBlockDlg)
                    {
                    isshowBlockDlg = true;
                    try
                        {
                        if (DlgManagerNS.DlgOM_om_exit_overlay.Show(SafeOwner()) ==
                            DlgManagerNS.DlgOM_om_exit_overlayResult.DiscardingConfirmed)
                            {
                            wrap_FreeClosing();
                            ignore_unsaved_changes = true;
                            return false;
                            }
                        else
                            return true;
                        }
                    finally
                        {
                        isshowBlockDlg = false;
                        }
                    }
                return true;
                }
            return false;
            }
        #endregion

        public override Boolean OnKillActive()
            {
            // Returning false here keeps this page active, and CleanUp is skipped.
            if (PreventKillAction())
                {
                return false;
                }

            CleanUp();

            return base.OnKillActive();
            }

        public void CleanUp()
            {
            }


        #endregion

        #region ViewHelper - Privates
        /// <summary>
        /// Disabled hotspot use always shows the inactive text, whatever the flag says. With use
        /// enabled, false shows the active text and true shows the user details.
        /// </summary>
        private void ShowUserOrAvailableDetail(bool bShowHotspotUserData)
            {
            IConfiguration cf = _om2bMM.GetIConfiguration();

            if (!cf.HS_Using_Enabled)
                setHsInactivDetail();
            else if (!bShowHotspotUserData)
                setHsActivDetail();
            else
                ShowUserDeatils(bShowHotspotUserData);
            }

        /// <summary>
        /// For DeviceHotSpot with a saved user name, the link is shown and the subtext depends on
        /// auto-login; without one, the link is collapsed and a no-data text is shown. Both later
        /// blocks test TalvoZo, so when that holds the second setUserDatail call is what stays on
        /// the card. Any other hotspot type leaves the texts unchanged.
        /// </summary>
        private void ShowUserDeatils(bool bShowHotspotUserData)
            {
            IConfiguration cf = _om2bMM.GetIConfiguration();

            if (bShowHotspotUserData)
                {
                if (cf.StandardHotSpot == StandardHotSpots.DeviceHotSpot)
                    {
                    if (!string.IsNullOrEmpty(cf.UsernameHotSpotPass))
                        {
                        vm.HyperLinkBtnisibility.Value = Visibility.Visible;
                        var userName = cf.UsernameHotSpotPass;
                        var autoLogin = cf.AutoLoginHotSpotPass ? R.B(87641) /* We use your saved login. */ : R.B(87582)/* We detected automatically a connected TalvoZo Hotspot */;
                        setUserDatail(userName, autoLogin);
                        }
                    else
                        {
                        vm.HyperLinkBtnisibility.Value = Visibility.Collapsed;
                        setUserDatail(R.B(87696) /* You don't have user data */, string.Empty);
                        }
                    }

                if (cf.StandardHotSpot == StandardHotSpots.TalvoZo)
                    {
                    var userName = cf.UsernameTalvoZo;
                    var autoLogin = cf.AutoLoginTalvoZo ? R.B(87641) /* We use your saved login. */ : R.B(87582) /* We detected automatically a connected TalvoZo Hotspot */;
                    setUserDatail(userName, autoLogin);
                    vm.HyperLinkBtnisibility.Value = Visibility.Visible;
                    }

                if (cf.StandardHotSpot == StandardHotSpots.TalvoZo)
                    {
                    setUserDatail(cf.UsernameObleNor, cf.AutoLoginObleNor ? R.B(87641) : R.B(87582));
                    vm.HyperLinkBtnisibility.Value = Visibility.Visible;
                    }
                return;
                }
            else
                {
                setUserDatail(R.B(7349), "");
                }
            }

        #region Touch State Changed event
        public void UpdateState(VMDMain mainState)
            {
            // Uses the state passed in rather than the model's snapshot.
            bool bShowHotspotUserData = ShowHotspotUserData(mainState);
            ShowUserOrAvailableDetail(bShowHotspotUserData);
            }
        #endregion // Touch State Changed event
        #endregion // ViewHelper - Privates

        #region ViewHelper - Internals

        internal void CardClicked()
            {
            IConfiguration cf = _om2bMM.GetIConfiguration();
            // This runs only the first time. After the message, hotspot use is turned off and the
            // data is marked changed in the configuration, so later clicks show nothing.
            if (!cf.HotSpotDataChanged)
                {
                MessageBoxResult result = DlgManagerNS.MessageBox.Show(
       SafeOwner(),
       R.B(87755),
       R.B(87794),
       DlgManagerNS.OM2MessageBoxButton.OK,
       MessageBoxImage.Hand);

                // After the message, hotspot use is turned off. The re-evaluation below then shows
                // the inactive text.
                cf.HS_Using_Enabled = false;
                cf.HotSpotDataChanged = true;

                bool bShowHotspotUserData = ShowHotspotUserData();
                ShowUserOrAvailableDetail(bShowHotspotUserData);
                }
            }

        internal void CMD_Open_Hs_Settings()
            {
            (_param as LORRAVEXAppParameter)._OM2b_PageSwitch_deeplink = PageIDApp.Card_Settings_Hotspot;
            (_param as LORRAVEXAppParameter).Hotspot_Wrong_Userdata = false;
            // The deep-link fields are set first so the settings page opens on the hotspot section
            // after the switch.
            var switchresult = (_om2bMM as IAppXWindowHandling).TryToSwitchToPage((int)PageIDApp.PageOM2b_Settings);
            }

        #endregion // ViewHelper - Internals

        #region Methods to manipulate VMCard_HotSpot_Details members
        /// <summary>
        /// The second line is cleared and both images are set to the green user icon.
        /// </summary>
        private void setUserDatail(string headLine, string subtext)
            {
            vm.cardSubTitel.Value = headLine;
            vm.cardSubText.Value = subtext;
            vm.cardSubTextSecondLine.Value = string.Empty;

            vm.ImageHoverSrc.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.user_green);
            vm.ImageSrc.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.user_green);
            }

        private void setHsActivDetail()
            {
            vm.cardSubTitel.Value = R.B(88018) /* Activated Hotspot Login Data */;
            vm.cardSubText.Value = R.B(88061)/* You don't have to do anything. */;
            vm.cardSubTextSecondLine.Value = R.B(88156) /* The login will be done automatically. */;

            vm.ImageSrc.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.attentionsymbol_green);
            vm.ImageHoverSrc.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.attentionsymbol_green);
            }

        private void setHsInactivDetail()
            {
            vm.cardSubTitel.Value = R.B(88197)  /* Inactive Hotspot Login Data */;
            vm.cardSubText.Value = R.B(88244) /* Change the TalvoZo Hotspot settings to */;
            vm.cardSubTextSecondLine.Value = R.B(88335) /* enable the automatic login. */;

            vm.ImageSrc.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.attentionsymbol_mango);
            vm.ImageHoverSrc.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.attentionsymbol_mango);
            }
        #endregion // Methods to manipulate VMCard_HotSpot_Details members

        /// <summary>
        /// Returns false when there is no model or the default hotspot config is missing or not
        /// enabled. Otherwise it returns false only for a connected hotspot with internet that was
        /// either not established from NM or is online without WISPr. Any other case, including a
        /// null state, returns true.
        /// </summary>
        private bool ShowHotspotUserData(VMDMain state)
            {
            if (_om2bMM == null)
                return false;

            var cf = _om2bMM.GetIConfiguration();
            if (cf.HotspotDefaultConfig != null &&
                cf.HotspotDefaultConfig.UsingEnabled == true)
                {
                return state == null
                       || state.INetAvailable != true
                       || state.bestConnVMD == null
                       || state.bestConnVMD.IsHotSpot != true
                       || state.bestConnVMD.ConnState != VMConnectionState.Connected
                       || (state.bestConnVMD.WasEstablishedFromNM && !state.bestConnVMD.IsOnlineWithoutWISPr);
                }
            return false;
            }

        /// <summary>
        /// A null snapshot returns true here, even when the hotspot config is disabled. The
        /// overload returns false in that case.
        /// </summary>
        private bool ShowHotspotUserData()
            {
            VMDMain mainState = null;
            if (_om2bMM != null)
                mainState = _om2bMM.MainState_Snap;
            if (mainState == null)
                return true;

            return ShowHotspotUserData(mainState);
            }

        /// <summary>
        /// Both flags are volatile, so values written on one thread are read fresh on another.
        /// </summary>
        private volatile Boolean isshowBlockDlg = false;
        private volatile Boolean killblocking = false;

        /// <summary>
        /// Acts only when isBlock is true, with the same reentry guard as PreventKillAction. An
        /// exception from the dialog is logged and rethrown, and the finally block still clears the
        /// dialog flag.
        /// </summary>
        private void OnClosingBlocked(Boolean isBlock)
            {
            if (isBlock)
                {
                if (!isshowBlockDlg)
                    {
                    isshowBlockDlg = true;
                    try
                        {
                        if (DlgManagerNS.DlgOM_om_exit_overlay.Show(SafeOwner()) ==
                            DlgManagerNS.DlgOM_om_exit_overlayResult.DiscardingConfirmed)
                            {
                            wrap_FreeClosing();
                            ignore_unsaved_changes = true;
                            }
                        }
                    catch (Exception _e)
                        {
                        OutputHelper.WriteLine(String.Format(R.B(70803)/* [OM2bSec] Error during show exit dialog (exception) {0} */, _e.ToString()));
                        throw;
                        }
                    finally
                        {
                        isshowBlockDlg = false;
                        }
                    }
                }
            }

        #region WindowHandling-CallBack variable
        /// <summary>
        /// Once set, blocking and kill prevention are skipped; nothing in the code shown sets it
        /// back to false.
        /// </summary>
        private Boolean ignore_unsaved_changes = false;
        #endregion

        }
    }
