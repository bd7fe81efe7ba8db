/*
 * Runs a single-page dialog that edits a network device's description and icon. The page class
 * fills its view model from the dialog parameter when the page is activated, and writes the
 * results back into that parameter when the page is left. The starting icon is the stored icon
 * index when it is nonzero; otherwise it is a default derived from the device type. The reset
 * button and the stored result both compare the user's pick against that type default. Changing
 * the selected icon in the view model calls back into ChangeResetToDefaultVisibility, so
 * selections made here also change the button. The manager class creates and activates the page,
 * hides the bottom navigation buttons, records OK or Cancel in the parameter and then closes
 * through the base cancel request.
 */
using System;
using System.Windows;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.View.ValueConverter;
using ObmeRia.View.Helper;
using DlgMisc;
using DlgManagerNS.Shared.View.Helper;

namespace DlgManagerNS.Pages.PageDlgEditNetworkDevice
{
    /// <summary>
    /// Page logic for the edit dialog. Each lifecycle override forwards to the matching
    /// PageCalledOn... method after any local work, and the boolean overrides return that method's
    /// result.
    /// </summary>
    public class VMLPageDlgEditNetworkDevice : VMLPageBase
    {
        #region Variables
        /// <summary>
        /// Icon chosen as the starting selection in OnSetActive. OnKillActive compares the final
        /// pick with it to decide whether the icon was changed.
        /// </summary>
        private NetworkDeviceUserInfoIcon _iconToSetFromNetworkDevice;

        public DlgEditNetworkDeviceParameter param
        {
            get { return GetParam<DlgEditNetworkDeviceParameter>(); }
        }

        public VMPageDlgEditNetworkDevice vm
        {
            get { return GetVM<VMPageDlgEditNetworkDevice>(); }
        }
        #endregion
        #region Constructor
        /// <summary>
        /// Within this class only ResetImageToDefault sets this. While it is true, OnKillActive
        /// writes result index 0 whatever is currently picked.
        /// </summary>
        public bool IconResetedToDefault { get; set; }
        #endregion
        #region CallBacks
        public override void OnInitPage()
        {
            base.OnInitPage();

            PageCalledOnInitPage(this);
        }

        /// <summary>
        /// Maps a device type to its default icon. PC gives networkpc, or router when the flag is
        /// set; Router and Switch give router; Printer gives printer; every other type gives
        /// nothing. For example, Type=PC with the flag true yields router, the same as a Switch.
        /// </summary>
        public NetworkDeviceUserInfoIcon GetUserInfoIconFromNetworkDeviceType(MVNetworkDeviceType type, bool isFritzBox)
        {
            if (type == MVNetworkDeviceType.PC)
            {
                if(isFritzBox)
                {
                    return NetworkDeviceUserInfoIcon.router;
                }

                return NetworkDeviceUserInfoIcon.networkpc;
            }

            if (type == MVNetworkDeviceType.Router || type == MVNetworkDeviceType.Switch)
            {
                return NetworkDeviceUserInfoIcon.router;
            }

            if (type == MVNetworkDeviceType.Printer)
            {
                return NetworkDeviceUserInfoIcon.printer;
            }

            return NetworkDeviceUserInfoIcon.nothing;
        }

        public override bool OnSetActive()
        {
            // Without a parameter or device, nothing is loaded and the view model keeps its
            // constructor values.
            if (param != null && param.NetworkDevice != null)
            {
                vm.Description.Value = param.NetworkDevice.Description;

                // A stored "leer" description is shown as "Bezeichnung", the same text the view
                // model uses as its watermark. OnKillActive maps it back before comparing, so an
                // untouched placeholder does not count as a change.
                if(vm.Description.Value == "leer")
                {
                    vm.Description.Value = "Bezeichnung";
                }
                

                vm.Name.Value = ConverterNetworkDevice2NameAndIP.NetworkDevice2NameOrIP(param.NetworkDevice);

                // A nonzero stored index becomes the starting icon and the reset button is
                // offered. An index of 0 falls back to the type default, with the button hidden.
                if(param.NetworkDevice.UserInfoIconIndex != 0)
                {
                    vm.ResetImageToDefaultVisibility.Value = Visibility.Visible;

                    // The stored int is cast straight to the enum. A value with no matching list
                    // entry leaves the combo box selection unset.
                    _iconToSetFromNetworkDevice = (NetworkDeviceUserInfoIcon)param.NetworkDevice.UserInfoIconIndex;
                }
                else
                {
                    vm.ResetImageToDefaultVisibility.Value = Visibility.Hidden;

                    _iconToSetFromNetworkDevice = GetUserInfoIconFromNetworkDeviceType(param.NetworkDevice.Type, param.NetworkDevice.IsFritzBox);
                }                

                // The starting icon is selected when it is in the list.
                foreach(var i in vm.CBImageItems)
                {
                    // The first entry whose index matches wins. If none matches (for example the
                    // nothing icon, which has no list entry), SelectedItemSearchComboBox keeps its
                    // previous value.
                    if (i.UserInfoIconIndex == (int)_iconToSetFromNetworkDevice)
                    {
                        vm.SelectedItemSearchComboBox.Value = i;
                        break;
                    }
                }

                // Repeats the visibility set above: the selection in the loop hides the reset
                // button when a stored user icon equals the type default.
                if(param.NetworkDevice.UserInfoIconIndex != 0)
                {
                    vm.ResetImageToDefaultVisibility.Value = Visibility.Visible;
                }

                // The converter may yield null for the name; "Kein Name" is then shown instead.
                if (vm.Name.Value == null)
                {
                    vm.Name.Value = "Kein Name";
                }
            }

            return PageCalledOnSetActive(this);
        }

        public override void OnShowPage()
        {
            PageCalledOnShowPage(this);
        }

        public override bool OnKillActive()
        {
            // Reverses the placeholder swap from OnSetActive before the description is compared
            // with the stored one.
            if(vm.Description.Value == "Bezeichnung")
            {
                vm.Description.Value = "leer";
            }

            bool userValueHasChanged = false;

            // With no selection, the icon result field is left untouched and the icon cannot count
            // as changed.
            if (vm.SelectedItemSearchComboBox != null && vm.SelectedItemSearchComboBox.Value != null)
            {
                // A reset takes precedence over whatever is selected and stores 0, which stands
                // for the type default.
                if(IconResetedToDefault)
                {
                    param.ResultUserInfoIconIndex = 0;
                    userValueHasChanged = true;
                }
                else
                {
                    // The starting icon unchanged keeps the stored index, 0 for a type default.
                    if (vm.SelectedItemSearchComboBox.Value.UserInfoIconIndex == (int)_iconToSetFromNetworkDevice)
                    {
                        if (param.NetworkDevice != null)
                        {
                            param.ResultUserInfoIconIndex = param.NetworkDevice.UserInfoIconIndex;
                        }
                    }
                    else
                    {
                        // A pick equal to the type default is stored as 0 rather than as its own
                        // index. Example: a Printer device whose stored index is router and that
                        // is switched to printer gets result 0 and counts as changed, while
                        // switching it to tv stores (int)tv.
                        if (param.NetworkDevice != null && vm.SelectedItemSearchComboBox.Value.UserInfoIconIndex 
                            == (int)GetUserInfoIconFromNetworkDeviceType(param.NetworkDevice.Type, param.NetworkDevice.IsFritzBox))
                        {
                            param.ResultUserInfoIconIndex = 0;
                        }
                        else
                        {
                            param.ResultUserInfoIconIndex = vm.SelectedItemSearchComboBox.Value.UserInfoIconIndex;
                        }
                        userValueHasChanged = true;
                    }
                }

                
            }

            if (param.NetworkDevice != null)
            {
                // String.Compare is case-sensitive, so a change of letter case alone counts as a
                // new description. Two null values compare equal.
                if(String.Compare(vm.Description.Value, param.NetworkDevice.Description) != 0)
                {
                    param.ResultDescription = vm.Description.Value;
                    userValueHasChanged = true;
                }
                else
                {
                    param.ResultDescription = param.NetworkDevice.Description;
                }
            }

            // True when the icon result or the description differs from what the device held.
            param.ResultUserChangedValue = userValueHasChanged;

            return PageCalledOnKillActive(this);
        }

        public override void OnHidePage()
        {
            PageCalledOnHidePage(this);
        }

        public override void OnCleanupPage()
        {
            PageCalledOnCleanupPage(this);
        }

        public override bool OnQueryIsModified()
        {
            return PageCalledOnQueryIsModified(this);
        }

        public override bool OnQueryCancel()
        {
            return PageCalledOnQueryCancel(this);
        }

        public override void OnCancel()
        {
            PageCalledOnCancel(this);
        }

        public override bool OnApply()
        {
            return PageCalledOnApply(this);
        }

        public override void OnOK()
        {
            PageCalledOnOK(this);
        }

        public override bool OnNext()
        {
            return PageCalledOnNext(this);
        }

        public override bool OnBack()
        {
            return PageCalledOnBack(this);
        }

        public override bool OnFinish()
        {
            return PageCalledOnFinish(this);

        }
        #endregion
        #region Commands
        /// <summary>
        /// Runs from the view model's save command. The manager marks the result OK and closes the
        /// dialog.
        /// </summary>
        internal void CMDBtn_Save_Description()
        {
            _PM.ImformCmdReqApplyOK();
        }
        #endregion
        #region Helper

        /// <summary>
        /// Marks the reset, hides the reset button and selects the type default. The selection
        /// change then calls ChangeResetToDefaultVisibility, which also finds the default and keeps
        /// the button hidden. If the default has no list entry, the selection stays as it was but
        /// the reset still applies.
        /// </summary>
        internal void ResetImageToDefault()
        {
            if (param != null && param.NetworkDevice != null)
            {
                IconResetedToDefault = true;

                NetworkDeviceUserInfoIcon icon = GetUserInfoIconFromNetworkDeviceType(param.NetworkDevice.Type, param.NetworkDevice.IsFritzBox);

                vm.ResetImageToDefaultVisibility.Value = Visibility.Hidden;

                foreach (var i in vm.CBImageItems)
                {
                    if (i.UserInfoIconIndex == (int)icon)
                    {
                        vm.SelectedItemSearchComboBox.Value = i;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// After a pick: the reset button is offered while the picked icon is not the default of the
        /// device type. A cleared selection leaves it as it is.
        /// </summary>
        internal void ChangeResetToDefaultVisibility()
        {
            if (param == null || param.NetworkDevice == null || vm.SelectedItemSearchComboBox.Value == null)
                return;
            // Compares the pick with the type default, not with the stored index. A stored user
            // icon that equals the default therefore hides the button here, and OnSetActive makes
            // it visible again afterwards.
            bool isDefault = vm.SelectedItemSearchComboBox.Value.UserInfoIconIndex
                == (int)GetUserInfoIconFromNetworkDeviceType(param.NetworkDevice.Type, param.NetworkDevice.IsFritzBox);
            vm.ResetImageToDefaultVisibility.Value = isDefault ? Visibility.Hidden : Visibility.Visible;
        }

        #endregion
    }

    /// <summary>
    /// Manager for the single edit page. It writes the result code into the parameter and routes
    /// page view, back stack, close and button requests to _vmlMainBase.
    /// </summary>
    internal class VMLPageDlgEditNetworkDeviceManag : VMLPageManagBase
    {
        #region Variables
        /// <summary>
        /// Parameter from the factory, kept only when it is a DlgEditNetworkDeviceParameter.
        /// Otherwise it is null, and no result codes are written.
        /// </summary>
        private DlgEditNetworkDeviceParameter _para;
        #endregion
        #region Constructor
        public VMLPageDlgEditNetworkDeviceManag()
        {
        }

        public override bool Create()
        {
            // The page gets this manager as _PM before it is added; CMDBtn_Save_Description relies
            // on this to reach ImformCmdReqApplyOK.
            VMLPageDlgEditNetworkDevice p = new VMLPageDlgEditNetworkDevice();
            p._PM = this;
            base.AddPage(p, (int)PageIDDlgManager.PageDlgEditNetworkDevice);

            ParameterBase para = _ivmFactory.GetParameter() as ParameterBase;
            _para = para as DlgEditNetworkDeviceParameter;

            // The bottom buttons are hidden only when the parameter has the expected type.
            if (_para != null)
            {
                DisableAllButtons();
            }

            // Returns the result of activating the page under the same ID it was added with.
            return base.SetActivePage((int)PageIDDlgManager.PageDlgEditNetworkDevice, false);
        }

        private void DisableAllButtons()
        {
            // One collapsed parameter object is shared by all four navigation buttons.
            NavigBottomParameter btnPara = new NavigBottomParameter(null, Visibility.Collapsed, false, false, false);

            OnRealizeBottomButton(NavigBottomBtnID.NavPrev, btnPara);
            OnRealizeBottomButton(NavigBottomBtnID.NavFinish, btnPara);
            OnRealizeBottomButton(NavigBottomBtnID.NavNext, btnPara);
            OnRealizeBottomButton(NavigBottomBtnID.NavCommit, btnPara);
        }
        #endregion
        #region CallBacks
        /// <summary>
        /// Stores OK, then closes through the same base cancel request as Cancel, so only
        /// dlgEditNetworkDeviceResult tells the two outcomes apart.
        /// </summary>
        public override bool ImformCmdReqApplyOK()
        {
            if (_para != null)
            {
                _para.dlgEditNetworkDeviceResult = DlgEditNetworkDeviceResult.OK;
            }

            return base.ImformCmdReqCancel();
        }

        public override bool ImformCmdReqCancel()
        {
            if (_para != null)
            {
                _para.dlgEditNetworkDeviceResult = DlgEditNetworkDeviceResult.Cancel;
            }

            return base.ImformCmdReqCancel();
        }

        /// <summary>
        /// Finish also closes through the base cancel request but leaves the result field as it
        /// was.
        /// </summary>
        public override bool ImformCmdReqFinish()
        {
            return base.ImformCmdReqCancel();
        }

        /// <summary>
        /// Direct navigation is answered like Next: true for any non-null page.
        /// </summary>
        public override bool OnRealizePageCMDDirectNavig(VMLPageBase actPage)
        {
            return PageCalledOnNext(actPage);
        }

        public override bool PageCalledOnNext(VMLPageBase actPage)
        {
            if (actPage == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Back is refused for every page.
        /// </summary>
        public override bool PageCalledOnBack(VMLPageBase page)
        {

            return false;
        }

        public override bool PageCalledOnFinish(VMLPageBase page)
        {
            if (page == null)
            {
                return false;
            }

            return true;
        }

        public override void PageCalledOnInitPage(VMLPageBase page)
        {
            base.PageCalledOnInitPage(page);
        }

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

        /// <summary>
        /// The modified state comes from the page's own IsModified flag; a null page counts as
        /// unmodified.
        /// </summary>
        public override bool PageCalledOnQueryIsModified(VMLPageBase page)
        {
            if (page == null)
            {
                return false;
            }

            return page.IsModified;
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
        #endregion
        #region OnRealizes
        public override bool OnRealizePageView(VMLPageBase newPage)
        {
            return base.OnRealizePageView(newPage);
        }

        /// <summary>
        /// The incoming pageBackStack is not used. A new VPageBackStackInfoStack is passed to the
        /// main view model together with the current page.
        /// </summary>
        public override bool OnRealizePageBackStackView(System.Collections.Stack pageBackStack, VMLPageBase actPage)
        {
            VPageBackStackInfoStack backStackInfo = new VPageBackStackInfoStack();

            return _vmlMainBase.OnSetStack(backStackInfo, actPage);
        }

        public override void OnRealizeClose(WizCloseState closedState)
        {
            _vmlMainBase.OnRealizeClose(closedState);
        }

        /// <summary>
        /// Every button change goes to the main view model, including the four made by
        /// DisableAllButtons.
        /// </summary>
        public override bool OnRealizeBottomButton(NavigBottomBtnID id, NavigBottomParameter bpara)
        {
            return _vmlMainBase.OnSetButtonNavigation(id, bpara);
        }
        #endregion
    }
}
