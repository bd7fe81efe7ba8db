/*
 * Drives the wizard page where the user either picks a WLAN channel for the router or chooses to
 * reset it, while showing how many other detected WLANs use each channel. OnSetActive takes the
 * band from the router's BSSID in the shared wizard parameter, fills the coverage and
 * connected-channel data of the view-model, starts a refresh timer and registers MIS change
 * callbacks. OnKillActive removes the timer and callbacks again, and OnCleanupPage disposes the
 * timer. The callbacks only flag the timer; each timer tick rechecks the router connection on the
 * GUI dispatcher and then either closes the wizard with an error or rebuilds the coverage list.
 * OnNext checks the entry against the band's channel list and stores the chosen channel in the
 * parameter, or 0 for a reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using MCommon;
using ObmeRia.Model;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.View.Controls;
using Fendavel.MInfraIS2.Info;
using MCommon.Helper;
using DlgManagerNS;

namespace WizConnectionNS.Pages.PageCnfWLANChannel
{
    public class VMLPageCnfWLANChannel : VMLPageBaseEx<VMPageCnfWLANChannel, Shared.MView.WizConnectionParameter>
    {        
        /// <summary>
        /// MIS info source taken from the application in OnInitPage. It stays null when the
        /// application does not implement ITAHMAppModelMain, and UpdateWlanCoverage then does
        /// nothing.
        /// </summary>
        private MInfraISClientInfoMain _misMain = null;        
        private const int refreshTimerInterval = 10000;
        /// <summary>
        /// Created in OnInitPage, started on activation, stopped on deactivation and disposed in
        /// OnCleanupPage. Its Refresh event drives the periodic connection check and coverage
        /// rebuild.
        /// </summary>
        private RefreshTimer _completeListRefreshTimer;

        #region --------------------- Page ------------------------        
        
        public override void OnInitPage()
        {
            ITAHMAppModelMain appModel = System.Windows.Application.Current as ITAHMAppModelMain;
            if (appModel != null)
            {
                _misMain = appModel.GetMInfraISClientInfoMain();
            }
            // The timer and its Refresh subscription last for the whole page lifetime, unlike the
            // MIS callbacks, which are tied to activation.
            _completeListRefreshTimer = new RefreshTimer(refreshTimerInterval);
             _completeListRefreshTimer.Refresh += new EventHandler(_completeListRefreshTimer_Refresh);
            base.OnInitPage();
            base.PageCalledOnInitPage(this);
        }

        public override bool OnSetActive()
        {
            // Reported on every activation before any checks, so it is sent even when the band
            // check below closes the wizard.
            this.SendDorrolorCnfWlanChannelCalled();

            // Each activation starts with no channel and no reset chosen, and Next stays off until
            // the user picks one of the two.
            vm.ResetRouter.Value = false;
            vm.SelectedWlanChannel.Value = "";
            DeactivateNextButton();

            // The band comes from the BSSID stored for the router. For example, a 5 GHz BSSID sets
            // GHz5, and later only 5 GHz channels pass ValidateSelectedChannel.
            CMIOB_WLanBssid wlanConnectionToRouter = param.VMDPageCnfWLANChannel.WLANBssidOfRouter;
            if (WLANBssidHelper.Is24GHz(wlanConnectionToRouter))
            {
                vm.GHzMode.Value = VMDGHzMode.GHz24;
            }
            else if (WLANBssidHelper.Is5GHz(wlanConnectionToRouter))
            {
                vm.GHzMode.Value = VMDGHzMode.GHz5;
            }
            else
            {
                // A band that is neither 2.4 nor 5 GHz ends the wizard with an error result.
                // Returning false here leaves the timer stopped and the MIS callbacks
                // unregistered.
                param.VMDPageCnfWLANChannel.Result = Shared.MView.VMDPageCnfWLANChannel.CnfWLANChannelResult.Error_WlanCtrlNotInitializedGhz;
                this._PM.CloseWizWithCleanup(WizCloseState.Error);
                return false;
            }

            // The rest runs only for a known band, so GHzMode is set from this BSSID.
            UpdateWlanCoverage(wlanConnectionToRouter);
            UpdateWlanConnectionToRouter(wlanConnectionToRouter);

            _completeListRefreshTimer.StartRefreshTimer();

            // mis callbacks registrieren
            ITAHMAppModelMain appModel = System.Windows.Application.Current as ITAHMAppModelMain;
            if (appModel != null)
            {
                MInfraISClientInfoCBImpl misCB = appModel.GetMInfraISClientInfoCBImpl();
                if (misCB != null)
                {
                    // These subscriptions are removed with the same handlers in OnKillActive.
                    // Without that, a later activation would add a second handler and changes
                    // would keep reaching an inactive page.
                    misCB.InfoCMIOB_WLanBssid_Changed += misCB_InfoCMIOB_WLanBssid_Changed;
                    misCB.InfoCMIOB_Connection_Changed += misCB_InfoCMIOB_Connection_Changed;
                }
            }
            return base.PageCalledOnSetActive(this);
        }

        /// <summary>
        /// Queues a report that this page was opened. If the application model or its reporting
        /// service is missing, nothing is sent and no error is raised.
        /// </summary>
        private void SendDorrolorCnfWlanChannelCalled()
        {
            ITAHMAppModelMain appModel = System.Windows.Application.Current as ITAHMAppModelMain;
            if (appModel == null)
                return;

            IDorroLorReporting dorroLorReporting = appModel.GetIDorroLorReporting();
            if (dorroLorReporting == null)
                return;

            dorroLorReporting.EnqueueDorroLorCnfWLANChannelCalled();
        }

        public override void OnShowPage()
        {
            base.PageCalledOnShowPage(this);
        }

        /// <summary>
        /// Stops the timer and then removes the callbacks, reversing the order used in OnSetActive.
        /// </summary>
        public override bool OnKillActive()
        {
            _completeListRefreshTimer.StopRefreshTimer();

            // mis callbacks deregistrieren
            ITAHMAppModelMain appModel = System.Windows.Application.Current as ITAHMAppModelMain;
            if (appModel != null)
            {
                MInfraISClientInfoCBImpl misCB = appModel.GetMInfraISClientInfoCBImpl();
                if (misCB != null)
                {
                    misCB.InfoCMIOB_WLanBssid_Changed -= misCB_InfoCMIOB_WLanBssid_Changed;
                    misCB.InfoCMIOB_Connection_Changed -= misCB_InfoCMIOB_Connection_Changed;
                }
            }

            return base.PageCalledOnKillActive(this);
        }

        public override void OnHidePage()
        {
            base.PageCalledOnHidePage(this);
        }

        /// <summary>
        /// Detaches the Refresh handler and disposes the timer. Removing a new EventHandler works
        /// because delegates compare equal by target and method. The field is then null, so the
        /// page cannot be activated again after cleanup.
        /// </summary>
        public override void OnCleanupPage()
        {
            _completeListRefreshTimer.Refresh -= new EventHandler(_completeListRefreshTimer_Refresh);
            _completeListRefreshTimer.Dispose();
            _completeListRefreshTimer = null;
            base.PageCalledOnCleanupPage(this);
        }

        public override bool OnQueryIsModified()
        {
            return base.PageCalledOnQueryIsModified(this);
        }

        public override bool OnQueryCancel()
        {
            return base.PageCalledOnQueryCancel(this);
        }

        public override void OnCancel()
        {
            base.PageCalledOnCancel(this);
        }

        public override bool OnApply()
        {
            return base.PageCalledOnApply(this);
        }

        public override void OnOK()
        {
            base.PageCalledOnOK(this);
        }

        /// <summary>
        /// Works out the channel to store. With the reset option the value is 0. Otherwise the text
        /// must parse as an unsigned integer and belong to the current band. For example, "11" in
        /// 2.4 GHz mode is stored as 11 if Get24GHzChannels contains 11. Input such as "abc" or
        /// "-1" fails parsing, shows the error box and returns false, so the wizard stays on this
        /// page.
        /// </summary>
        public override bool OnNext()
        {
            uint selectedChannel;
            if (vm.ResetRouter.Value)
            {
                selectedChannel = 0;
            }
            else
            {
                bool parcedChannel = UInt32.TryParse(vm.SelectedWlanChannel.Value, out selectedChannel);
                if (!parcedChannel)
                {
                    ShowSelectedChannelErrorMessage();
                    return false;
                }
            }

            // Only the reset option skips the band validation; a typed "0" is checked like any
            // other channel.
            if (!vm.ResetRouter.Value && !ValidateSelectedChannel(selectedChannel))
            {
                ShowSelectedChannelErrorMessage();
                return false;
            }

            // Passes the serial number of the router being configured to the router WLAN page's
            // parameter as its key, along with the channel, before the wizard moves on.
            param.VMDPageCnfRouterWLAN.rtrSerialnumber_Key = param.VMDPageCnfWLANChannel.RouterToConfigure.Serialnumber;
            param.VMDPageCnfWLANChannel.WLANChannelToSet = selectedChannel;
            return base.PageCalledOnNext(this);
        }

        public override bool OnBack()
        {
            return base.PageCalledOnBack(this);
        }

        public override bool OnFinish()
        {
            return base.PageCalledOnFinish(this);
        }

        /// <summary>
        /// Lists the allowed channels of the current band in the error box. Without a known band,
        /// only a general invalid-channel text is shown.
        /// </summary>
        private void ShowSelectedChannelErrorMessage()
        {
            StringBuilder message = new StringBuilder();
            if (vm.GHzMode.Value == VMDGHzMode.GHz5)
            {
                uint[] channels = WLANBssidHelper.Get5GHzChannels();
                message.Append("Der gewählte WLAN-Kanal muss einem der folgenden möglichen WLAN-Kanäle entsprechen: ");
                message.Append(UIntArrayToString(channels));
            }
            else if (vm.GHzMode.Value == VMDGHzMode.GHz24)
            {
                uint[] channels = WLANBssidHelper.Get24GHzChannels();
                message.Append("Der gewählte WLAN-Kanal muss einem der folgenden möglichen WLAN-Kanäle entsprechen: ");
                message.Append(UIntArrayToString(channels));
            }
            else
            {
                message.Append("Der gewählte WLAN-Kanal entspricht keinem gültigen Kanal.");
            }

            DlgManagerNS.MessageBox.Show(_PM.wndOwnable, "Online Manager", message.ToString(), System.Windows.MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>
        /// Joins the values with a comma and a space, so 1, 6 and 11 become "1, 6, 11". An empty
        /// array gives an empty string.
        /// </summary>
        private string UIntArrayToString(uint[] array)
        {
            StringBuilder sArray = new StringBuilder();
            for (int i = 0; i < array.Length; i++)
            {
                sArray.Append(array[i]);
                if (i < array.Length - 1)
                    sArray.Append(", ");
            }
            return sArray.ToString();
        }

        /// <summary>
        /// Accepts a channel only if it appears in the list for the current band. While GHzMode is
        /// still null, every channel is rejected.
        /// </summary>
        private bool ValidateSelectedChannel(uint selectedChannel)
        {
            if (vm.GHzMode.Value == VMDGHzMode.GHz5)
            {
                return WLANBssidHelper.Get5GHzChannels().Contains(selectedChannel);
            }
            if (vm.GHzMode.Value == VMDGHzMode.GHz24)
            {
                return WLANBssidHelper.Get24GHzChannels().Contains(selectedChannel);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Sets the wizard buttons to the Next flag alone. The view-model calls this when a channel
        /// is entered or reset is chosen.
        /// </summary>
        public void ActivateNextButton()
        {
            _PM.SetWizardButtons(ObmeRia.MView.BaseClasses.VMLPageManagBase.PageManagWizButtonsFlags.wbuttNext);
        }

        /// <summary>
        /// Replaces the button flags with Finish only, which removes Next from the enabled set
        /// until ActivateNextButton runs.
        /// </summary>
        public void DeactivateNextButton()
        {
            _PM.SetWizardButtons(ObmeRia.MView.BaseClasses.VMLPageManagBase.PageManagWizButtonsFlags.wbuttFinish);
        }

        #endregion

        #region ---------------- Handle Mis Callbacks ---------------

        /// <summary>
        /// Any BSSID or connection change only marks the timer as needing a refresh. The work
        /// itself happens in _completeListRefreshTimer_Refresh on the GUI dispatcher.
        /// </summary>
        private void misCB_InfoCMIOB_WLanBssid_Changed(object sender, MCommon.MISCBCustomEventArgs<CMIOB_WLanBssid> e)
        {
            _completeListRefreshTimer.RefreshNeeded = true;
        }

        private void misCB_InfoCMIOB_Connection_Changed(object sender, MCommon.MISCBCustomEventArgs<CMIOB_Connection> e)
        {
            _completeListRefreshTimer.RefreshNeeded = true;
        }

        #endregion

        public VMLPageCnfWLANChannel()
            : base()
        {

        }

        /// <summary>
        /// Rebuilds the per-channel count of other WLANs. Every detected, signaled BSSID with a
        /// non-empty channel list adds one to each channel it lists, except the router's own BSSID.
        /// For example, two neighbours on channel 6 and one on channel 11 give an item for 6 with
        /// count 2 and an item for 11 with count 1.
        /// </summary>
        private void UpdateWlanCoverage(CMIOB_WLanBssid wlanConnectionToRouter)
        {
            // Without MIS, the existing coverage items are left as they are, not cleared.
            if (_misMain == null)
            {
                return;
            }


            // Lese ChannelList aller WLANS aus MIS aus, die noch existieren und nicht zur Verbindung mit dem Rourter gehören
            IEnumerable<CMIOB_WLanBssid> wLanBssidOBsWithChannel = _misMain.GetWLanBssidObjects().Where(c => c.Visibility == Fendavel.MInfraIS2.Info.Visibility.Detected && c.isSignaled && c.ChannelList != null && c.ChannelList.Length != 0);

            // Change events are held back while the list is cleared and refilled, so bound views
            // get a single notification, fired after the refill, instead of one per item.
            vm.ChannelCoverageItems.DisableCollectionChangedEvents();
            vm.ChannelCoverageItems.Clear();
            foreach (CMIOB_WLanBssid connection in wLanBssidOBsWithChannel)
            {
                //			Connection zum Router nicht mitzählen
                if (connection.ID.Equals(wlanConnectionToRouter.ID))
                {
                    continue;
                }

                foreach (int eachChannel in connection.ChannelList)
                {
                    AddChannelCoverage(eachChannel);
                }
            }

            vm.ChannelCoverageItems.EnableCollectionChangedEvents();
            vm.ChannelCoverageItems.FireCollectionChanged();
        }

        /// <summary>
        /// Finds the item for the channel by linear search and increments its count, or adds a new
        /// item with count 1. A BSSID that lists the same channel twice counts twice.
        /// </summary>
        private void AddChannelCoverage(int eachChannel)
        {
            VMDChannelCoverageItem found = null;
            foreach (VMDChannelCoverageItem channelCoverageItem in vm.ChannelCoverageItems)
            {
                if (channelCoverageItem.Channel == eachChannel)
                {
                    found = channelCoverageItem;
                    break;
                }
            }
            if (found == null)
            {
                vm.ChannelCoverageItems.Add(new VMDChannelCoverageItem(eachChannel, 1));
            }
            else
            {
                found.WLANCount++;
            }
        }

        /// <summary>
        /// Shows the channels of the router's own BSSID as comma-separated text, so 36 and 40
        /// become "36, 40", and appends each channel to ConnectedWlanChannels. A null BSSID or null
        /// channel list leaves both untouched.
        /// </summary>
        private void UpdateWlanConnectionToRouter(CMIOB_WLanBssid wlanConnectionToRouter)
        {
            if (wlanConnectionToRouter == null || wlanConnectionToRouter.ChannelList == null || wlanConnectionToRouter.ChannelList.Length < 0)
            {
                return;
            }

            StringBuilder sbConnectedWLANChannels = new StringBuilder();
            foreach (int eachChannel in wlanConnectionToRouter.ChannelList)
            {
                if (sbConnectedWLANChannels.Length > 0)
                {
                    sbConnectedWLANChannels.Append(", ");
                }
                sbConnectedWLANChannels.Append(eachChannel);
                vm.ConnectedWlanChannels.Add(eachChannel);
            }
            vm.ConnectedWlanChannels4TextBlock.Value = sbConnectedWLANChannels.ToString();
        }

        /// <summary>
        /// Looks up the router connection by ID among the WLAN connections that are currently
        /// connected. A null or empty list counts as not connected.
        /// </summary>
        private bool IsConnectionToRouterStillEstablished(CMIOB_Connection wlanConnection2Router)
        {
            List<CMIOB_Connection> _listConnectedWLANConnections = _misMain.GetConnectedWLANConnections();
            if (_listConnectedWLANConnections == null || _listConnectedWLANConnections.Count <= 0)
            {
                return false;
            }

            bool found = false;
            foreach (CMIOB_Connection connection in _listConnectedWLANConnections)
            {
                if (connection.ID.Equals(wlanConnection2Router.ID))
                {
                    found = true;
                    break;
                }
            }
            return found;
        }

        /// <summary>
        /// Each timer tick is passed to the GUI dispatcher, so view-model collections are changed
        /// and the wizard is closed on that thread. If no dispatcher is set, the tick is ignored.
        /// </summary>
        private void _completeListRefreshTimer_Refresh(object sender, EventArgs e)
        {
            if (_guiDispatcher != null)
            {
                _guiDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Windows.Threading.DispatcherOperationCallback(
                    delegate (object arg)
                    {
                        // The connection check runs first. If the router connection is gone, the
                        // wizard closes with Error_RouterConnectionMissing and the coverage list
                        // is not rebuilt.
                        if (!this.IsConnectionToRouterStillEstablished(param.VMDPageCnfWLANChannel.WLANConnection))
                        {
                            param.VMDPageCnfWLANChannel.Result = Shared.MView.VMDPageCnfWLANChannel.CnfWLANChannelResult.Error_RouterConnectionMissing;
                            this._PM.CloseWizWithCleanup(WizCloseState.Error);
                            return null;
                        }
                        this.UpdateWlanCoverage(param.VMDPageCnfWLANChannel.WLANBssidOfRouter);
                        return null;
                    }
                ), null);
            }
        }
    }
}
