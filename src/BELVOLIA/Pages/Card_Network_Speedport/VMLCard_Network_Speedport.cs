using Fendavel.MSystemHlp;

using ObmeRia;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.View.Controls;
using ObmeRia.View.Helper;
using ObmeRia.Model;
using BELVOLIA.Shared.Model;
using BELVOLIA.Shared.View.Helper;
using BELVOLIA.Shared.MView;

using DlgManagerNS;

using System;
using System.Windows;


namespace BELVOLIA.Pages.Card_Network_Speedport{
    internal class VMLCard_Network_Speedport : VMLOM2PageBase<VMLCard_Network_Speedport, VMCard_Network_Speedport>{
        #region Variablen

        private IConfiguration _iconfig;
        private VMDRouter _router = null;

        #endregion


        public VMLCard_Network_Speedport() :
            base(PageIDApp.Card_Network_Speedport){
        }


        public override void OnInitPage() {
            base.OnInitPage();
            _appxWindowHandling.RegisterQueryCancelTarget(this);

        }


        public override void OnCleanupPage() {
            bool retBl;
            retBl = _appxWindowHandling.UnregisterQueryCancelTarget(this);
            base.OnCleanupPage();
        }

        public void Pageloaded(){
        }

        public override bool OnSetActive(){
            this._iconfig = _om2bMM.GetIConfiguration();
            VMDMain mainState = _om2bMM.MainState_Snap;
            if (mainState != null) {
                _router = mainState.bestRtrVMD;
                Fillist(mainState);
            }

            _om2bMM.GetMainStateMgmt().MainStateChanged += new EventHandler<VMDMainStateEventArgs>(VMLNetwork_Speedport_OnlineStateChanged);
            return base.OnSetActive();
        }

        public override void OnShowPage() {
            base.OnShowPage();
        }

        //Verhindern des exit bei bereits vornehmenen unsaved changes

        private bool ignore_unsaved_changes = false;
        private void wrap_BlockClosing() {
            if (!this.ignore_unsaved_changes) {
                killblocking = true;
                this.BlockClosing(HandleClosingBlocked);
            }
        }
        private void wrap_FreeClosing() {
            killblocking = false;
            this.FreeClosing();
        }


        volatile bool isshowBlockDlg       = false;
        volatile bool killblocking         = false;
        private bool PreventKillAction() {
            if (this.ignore_unsaved_changes == false && killblocking) {
                if (isshowBlockDlg) {
                    return true;
                }
                isshowBlockDlg = true;
                try {
                    if (DlgOM_om_exit_overlay.Show(this.SafeOwner()) == DlgOM_om_exit_overlayResult.Canceled) {
                        this.wrap_FreeClosing();
                        this.ignore_unsaved_changes = true;
                    } else {
                        return true;
                    }
                }finally {
                    isshowBlockDlg = false;
                }
                return false;
            }
            return false;
        }


        public override bool OnKillActive(){
            _om2bMM.GetMainStateMgmt().MainStateChanged -= new EventHandler<VMDMainStateEventArgs>(VMLNetwork_Speedport_OnlineStateChanged);

            if (PreventKillAction()){
                return false;
            }
            this.CleanUp();
            return base.OnKillActive();
        }

        public void UpdateState(VMDRouter router){
            try{
                this._router = router;
                VMDMain mainState = _om2bMM.MainState_Snap;
                if (mainState != null) {
                    _doOnGuiDispatcher.Invoke(delegate() {
                        this.Fillist(mainState);
                    });
                }
            }catch (Exception e){
            }
        }

        public void CleanUp() {
        }

        private void VMLNetwork_Speedport_OnlineStateChanged(object sender, VMDMainStateEventArgs e) {
            if (e._newState != null) {
                if (e._newState.bestConnVMD != null) {
                    this._doOnGuiDispatcher.Invoke(delegate() {
                        this.Fillist(e._newState);
                    });
                }
            }
        }

        public void Fillist(VMDMain current_mainstate) {
            if (current_mainstate != null && current_mainstate.bestRtrVMD != null){
                VMCard_Network_Speedport vm = (this.vm as VMCard_Network_Speedport);
                if (vm != null){
                    this._router = current_mainstate.bestRtrVMD;

                    if (vm.pageTitel != null) {
                        vm.pageTitel.Value = current_mainstate.bestRtrVMD.ShortModelName.ToUpper();
                    }

                    if (vm.SpeedPortActionList != null){
                        if (current_mainstate.bestConnVMD != null && current_mainstate.bestConnVMD.IsWlan &&
                            ((!String.IsNullOrEmpty(AppParam._Speedport_RouterPWD) && !_router.IsFritzbox) ||
                            (!String.IsNullOrEmpty(AppParam._Fritzbox_Routerpwd) && _router.IsFritzbox))
                        )
                        {
                            if (this._iconfig.MeinSpeedport_WLANSSID == current_mainstate.bestConnVMD.WLANSSID) {
                                if (vm.SpeedPortActionList.Count != 3) {
                                    vm.SpeedPortActionList.Clear();
                                    vm.SpeedPortActionList.Add(vm._wlanshare);
                                    vm.SpeedPortActionList.Add(vm._meinSpeedport);
                                    vm.SpeedPortActionList.Add(vm._openrouterConfig);
                                }
                            } else {
                                if (vm.SpeedPortActionList.Count != 2) {
                                    vm.SpeedPortActionList.Clear();
                                    vm.SpeedPortActionList.Add(vm._meinSpeedport);
                                    vm.SpeedPortActionList.Add(vm._openrouterConfig);
                                }
                            }
                        } else {
                            if (vm.SpeedPortActionList.Count != 2){
                                vm.SpeedPortActionList.Clear();
                                vm.SpeedPortActionList.Add(vm._meinSpeedport);
                                vm.SpeedPortActionList.Add(vm._openrouterConfig);
                            }
                        }
                    }

                    if (this._router.IsFritzbox && vm._meinSpeedport.Value.Name.StartsWith(A.R.B(84657))) {
                        vm.SpeedPortActionList.Clear();
                        vm._meinSpeedport.Value.Name = A.R.B(84690);
                        Fillist(current_mainstate);
                    }else if ((!this._router.IsFritzbox) && vm._meinSpeedport.Value.Name.StartsWith(A.R.B(84690))){
                        vm.SpeedPortActionList.Clear();
                        vm._meinSpeedport.Value.Name = A.R.B(84657);
                        Fillist(current_mainstate);
                    }
                }
            }
        }

        internal void HandleMenuCommandForEntry(ObmeRia.View.Helper.OM2ListItem oM2ListItem){
            this.vm.ListBox.SelectedIndex = -1;
            if (!oM2ListItem.isSeperator){
                switch (oM2ListItem.ID){
                    case ObmeRia.View.Helper.OM2ListItem.ItemID.meinSpeedport:
                        _appxWindowHandling.TryToSwitchToPage((int)PageIDApp.PageOM2b_meinSpeedport);
                        break;
                    case ObmeRia.View.Helper.OM2ListItem.ItemID.openrouterconfig:
                        bool retval;
                        retval = this._om2bMM.BrowserOfflineStart(String.Format(A.R.B(28966), this._router.LocalIP));
                        break;

                    case ObmeRia.View.Helper.OM2ListItem.ItemID.wlanteilen:
                        ((LORRAVEXAppParameter)(object)this._param)._OM2b_PageSwitch_deeplink = PageIDApp.Card_MeinSpeedport_WLAN;
                        ((LORRAVEXAppParameter)(object)this._param).navigate2MeinSpeedportWLAN_Share = true;
                        NMRcPageChangeErrorCode retv = (this._om2bMM as IAppXWindowHandling).TryToSwitchToPage((int)PageIDApp.PageOM2b_meinSpeedport);
                        break;
                }
            }
        }

        private void HandleClosingBlocked(bool isBlock) {
            if (isBlock && isshowBlockDlg == false) {
                isshowBlockDlg = true;
                try{
                    if (DlgManagerNS.DlgOM_om_exit_overlay.Show(this.SafeOwner()) == DlgOM_om_exit_overlayResult.Canceled) {
                        this.wrap_FreeClosing();
                        this.ignore_unsaved_changes = true;
                    }
                }catch(Exception e){
                    Fendavel.MSystemHlp.OutputHelper.WriteLine(String.Format("Exception:{0}", e.ToString()));
                    throw;
                }
                finally {
                    isshowBlockDlg = false;
                }
            }
        }
    }
}
