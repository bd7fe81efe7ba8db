/*
 * Page logic for the hotspot services card. It builds a three-entry service list from the main
 * state's hotspot default configuration. A chosen entry either deep-links to the hotspot settings
 * page or opens a browser once a hotspot connection is in place. The list is rebuilt when the page
 * becomes active and, via the GUI dispatcher, whenever UpdateState delivers a new main state.
 * Leaving can be vetoed by a discard dialog: killblocking marks closing as blocked, isshowBlockDlg
 * stops a second dialog, and ignore_unsaved_changes, set after a confirmed discard, turns the
 * check off for good.
 */
using Common;
using DlgManagerNS;
using MCommon.Dialer;
using Fendavel.MSystemHlp;
using ObmeRia.Model;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.View.Helper;
using System;
using System.Linq;
using System.Windows;
using BELVOLIA.Shared;
using BELVOLIA.Shared.MView;
using BELVOLIA.Shared.View.Helper;
using static BELVOLIA.Shared.MView.VMLOM2Helper;

namespace BELVOLIA.Pages.Card_HotSpot_Services
{
    class VMLCard_HotSpot_Services : VMLOM2PageBase<VMLCard_HotSpot_Services, VMCard_HotSpot_Services>
    {
        /// <summary>
        /// Set only while an exit dialog is on screen; PreventKillAction and HandleClosingBlocked
        /// both check it so that a second dialog is not stacked on the first.
        /// </summary>
        private volatile bool isshowBlockDlg = false;
        private volatile bool killblocking = false;
        /// <summary>
        /// Never reset once true: after a confirmed discard, wrap_BlockClosing and
        /// PreventKillAction both do nothing.
        /// </summary>
        private bool ignore_unsaved_changes = false;

        /// <summary>
        /// Fallback page opened when the current connection is not a hotspot; the four URLs below
        /// are chosen by hotspot type in CMDHandleMenuCommandForEntry.
        /// </summary>
        private string BrowserStartURL = URIRedir.Table[URIRedir.URIRedirect.BrirenixDE];
        private string HSPortalURL = URIRedir.Table[URIRedir.URIRedirect.CHotSpot_Services_WG_HSPortal];
        private string HSPortalURL_WlanToGo = URIRedir.Table[URIRedir.URIRedirect.CHotSpot_Services_WG_WlanToGoHSPortal];
        private string HSFinderURL = URIRedir.Table[URIRedir.URIRedirect.CHotSpot_Services_WG_HSFinder];
        private string HSFinderURL_WlanToGo = URIRedir.Table[URIRedir.URIRedirect.CMobile_Services_HSFinder];

        public VMLCard_HotSpot_Services()
            : base(PageIDApp.Card_HotSpot_Services)
        {

        }

        #region overrides
        public override void OnInitPage()
        {
            base.OnInitPage();
            _appxWindowHandling.RegisterQueryCancelTarget(this); // to exit overlay
        }

        public override void OnCleanupPage()
        {
            // Unregisters before base cleanup, the reverse of OnInitPage, where base runs first.
            _appxWindowHandling.UnregisterQueryCancelTarget(this);
            base.OnCleanupPage();
        }
        public override bool OnSetActive()
        {
            VMDMain ms = null;
            // Both the manager and its main-state management must exist. If the snapshot is null
            // or lacks a hotspot configuration, the existing list is left as it is.
            if (_om2bMM != null && _om2bMM.GetMainStateMgmt() != null)
            {
                ms = _om2bMM.MainState_Snap;
                if (ms != null && ms.HotspotDefaultConfig != null)
                {
                    fill_ServiceList(ms.HotspotDefaultConfig);
                }
            }

            return base.OnSetActive();
        }
        private void wrap_BlockClosing()
        {
            // Once discarding has been confirmed, the block is not set again.
            if (ignore_unsaved_changes) return;
            // killblocking must be true so that PreventKillAction also vetoes leaving the page
            // while closing is blocked.
            killblocking = true;
            BlockClosing(HandleClosingBlocked);
        }
        private void wrap_FreeClosing()
        {
            killblocking = false;
            FreeClosing();
        }
        /// <summary>
        /// Returns true to keep the page. Example: killblocking is true and no dialog is showing,
        /// so the dialog opens; a confirmed discard frees closing, disables the checks and returns
        /// false, and any other answer returns true. If a dialog is already showing, it returns
        /// true at once without opening another.
        /// </summary>
        private bool PreventKillAction()
        {
            if (!ignore_unsaved_changes)
            {
                if (killblocking)
                {
                    if (isshowBlockDlg) return true;
                    isshowBlockDlg = true;
                    try
                    {
                        if (DlgOM_om_exit_overlay.Show(SafeOwner()) == DlgOM_om_exit_overlayResult.DiscardingConfirmed)
                        {
                            wrap_FreeClosing();
                            ignore_unsaved_changes = true;
                            return false; // no prevention of action now, return that action can continue
                        }
                        return true; // prevent killing; wait for decision from user to close overlaypage
                    }
                    finally
                    {
                        // Runs on every exit path, including an exception from the dialog, so
                        // later checks can show the dialog again.
                        isshowBlockDlg = false;
                    }
                }
            }
            return false;
        }
        public override bool OnKillActive()
        {
            // A true from PreventKillAction makes this return false without cleanup; CleanUp and
            // base run only when leaving is allowed.
            if (PreventKillAction()) return false;
            CleanUp();
            return base.OnKillActive();
        }
        #endregion

        public void CleanUp()
        {
        }

        public void UpdateState(VMDMain mainState)
        {
            // Marshals the rebuild onto the GUI dispatcher, so the bound list changes there
            // whichever thread calls UpdateState; the null checks run inside the queued action.
            _doOnGuiDispatcher(() =>
            {
                if (mainState != null && mainState.HotspotDefaultConfig != null)
                {
                    fill_ServiceList(mainState.HotspotDefaultConfig);
                }
            });
        }

        /// <summary>
        /// getURI4Conn picks the URL from the connection that is active; bUseNewInstance is passed
        /// unchanged to the shared helper, which also receives the handlers built below.
        /// </summary>
        private void StartBrowserAfterHSisConnected(Func<VMDConnection, string> getURI4Conn, bool bUseNewInstance)
        {
            VMDMain ms = _om2bMM.MainState_Snap;
            // Without a main-state snapshot, nothing is started and no handler runs.
            if (ms == null) return;

            // One handler serves both plain and WISPr connect errors.
            Action<DialResult, Window> OnDialError = (DialResult res, Window owner) =>
            {
                try
                {
                    HandleDialError_HSWLan(res, owner, () =>
                    {
                        // Telephony dial errors stop here; other engine types deep-link to the
                        // hotspot settings page with Hotspot_Wrong_Userdata set to true.
                        if (res.Type != DialerEngineType.Telephony)
                        {
                            // here we can navigate to user-error-page
                            ((LORRAVEXAppParameter)_param)._OM2b_PageSwitch_deeplink = PageIDApp.Card_Settings_Hotspot;
                            ((LORRAVEXAppParameter)_param).Hotspot_Wrong_Userdata = true;
                            (_om2bMM as IAppXWindowHandling).TryToSwitchToPage((int)PageIDApp.PageOM2b_Settings);
                        }
                    });
                }
                finally
                {
                    // Clears the stored dial result even if the error handling throws; the success
                    // path clears it too.
                    AppParam.DialResult = null;
                }
            };

            // The debugOut callback discards its messages.
            StartBrowserAfterHSisConnectedWithOrWithoutWISPr(
                mainState: ms,
                getURI4Conn: getURI4Conn,
                bUseNewInstance: bUseNewInstance,
                safeOwner: SafeOwner(),
                doOnGuiDispatcher: _doOnGuiDispatcher,
                handleConnectSuccess: (dialSuccess, owner) =>
                {
                    AppParam.DialResult = null;
                },
                handleConnectError: OnDialError,
                handleWISPrConnectError: OnDialError,
                debugOut: (msg, obj) => { },
                mainManager: _om2bMM.GetMainStateMgmt());
        }

        #region Contents functions
        internal void CMDHandleMenuCommandForEntry(OM2ListItem oM2ListItem)
        {
            // Clears the list selection before acting on the entry.
            vm.ListBox.SelectedIndex = -1;

            switch (oM2ListItem.ID)
            {
                /* HS-Settings */
                case OM2ListItem.ItemID.HSeinstellungen:
                    // Same deep link as the dial-error path, but with Hotspot_Wrong_Userdata set
                    // to false.
                    CMD_Open_Hs_Settings();
                    break;

                /* HS Finder */
                case OM2ListItem.ItemID.openHsFinder:
                    // Example: a non-hotspot connection opens BrowserStartURL, a WLANToGo hotspot
                    // opens HSFinderURL_WlanToGo and any other hotspot opens HSFinderURL; the
                    // portal case below follows the same rule with the portal URLs.
                    StartBrowserAfterHSisConnected( (c) =>
                    {
                        if (!c.IsHotSpot)
                            return BrowserStartURL;
                        if(c.HotSpotType == HotSpotFakeSSID.WLANToGo)
                            return HSFinderURL_WlanToGo;
                        return HSFinderURL;

                    }, true);
                    break;

                /* HS Portal */
                case OM2ListItem.ItemID.openHsportal:
                    StartBrowserAfterHSisConnected( (c) =>
                    {
                        if (!c.IsHotSpot)
                            return BrowserStartURL;
                        if(c.HotSpotType == HotSpotFakeSSID.WLANToGo)
                            return HSPortalURL_WlanToGo;
                        return HSPortalURL;

                    }, true);
                    break;
                // Unknown IDs are ignored.
                default:
                    break;
            }

        }

        /* Settings Opener*/
        internal void CMD_Open_Hs_Settings()
        {
            ((LORRAVEXAppParameter)_param)._OM2b_PageSwitch_deeplink = PageIDApp.Card_Settings_Hotspot;
            ((LORRAVEXAppParameter)_param).Hotspot_Wrong_Userdata = false;
            (_om2bMM as IAppXWindowHandling).TryToSwitchToPage((int)PageIDApp.PageOM2b_Settings);
        }
        #endregion

        internal void fill_ServiceList(VMDHotspotDefaultConfiguration HSDefaultConfiguration)
        {
            // A null configuration leaves the current list untouched rather than emptying it.
            if (HSDefaultConfiguration == null) return;

            // Cleared first so that repeated activation or updates do not duplicate entries; the
            // add order below (settings, portal, finder) fixes the list order.
            vm.HS_ServicesList.Clear();
            IConfiguration cfg = _om2bMM.GetIConfiguration();

            // Each entry carries a normal icon, a hover icon and the ID that
            // CMDHandleMenuCommandForEntry switches on.
            vm.HS_ServicesList.Add(new MViewType<OM2ListItem>(new OM2ListItem(
                A.R.B(87194),
                ImageLoaderExt.GetImageFromEnum(ImagesEnum.defaultconfig_hotspot_settings_32),
                ImageLoaderExt.GetImageFromEnum(ImagesEnum.defaultconfig_hotspot_settings_32_hover),
                OM2ListItem.ItemID.HSeinstellungen)));

            /* HS_Portal */
            vm.HS_ServicesList.Add(new MViewType<OM2ListItem>(new OM2ListItem(
                A.R.B(87237),
                ImageLoaderExt.GetImageFromEnum(ImagesEnum.defaultconfig_hotspot_my_account_32), 
                ImageLoaderExt.GetImageFromEnum(ImagesEnum.defaultconfig_hotspot_my_account_32_hover),
                OM2ListItem.ItemID.openHsportal)));

            /* Finder */
            vm.HS_ServicesList.Add(new MViewType<OM2ListItem>(new OM2ListItem(
                A.R.B(87266),
                ImageLoaderExt.GetImageFromEnum(ImagesEnum.defaultconfig_hotspot_hotspotfinder_32),
                ImageLoaderExt.GetImageFromEnum(ImagesEnum.defaultconfig_hotspot_hotspotfinder_32_hover),
                OM2ListItem.ItemID.openHsFinder)));
        }

        #region Logik Funktionen + Aktionen bei Button klick
        /// <summary>
        /// Callback handed to BlockClosing, and only isBlock true does anything. It shows the same
        /// exit dialog as PreventKillAction, guarded by isshowBlockDlg, and on a confirmed discard
        /// it frees closing and disables further checks.
        /// </summary>
        private void HandleClosingBlocked(bool isBlock)
        {
            if (isBlock)
            {
                if (isshowBlockDlg) return;
                isshowBlockDlg = true;
                try
                {
                    if (DlgOM_om_exit_overlay.Show(SafeOwner()) == DlgOM_om_exit_overlayResult.DiscardingConfirmed)
                    {
                        wrap_FreeClosing();
                        ignore_unsaved_changes = true;
                    }
                }
                catch (Exception ex)
                {
                    // Logs the exception and rethrows it unchanged; the finally block still clears
                    // isshowBlockDlg.
                    OutputHelper.WriteLine("rq: " + ex.ToString());
                    throw;
                }
                finally
                {
                    isshowBlockDlg = false;
                }
                return;
            }
        }

        #endregion
    }



}
