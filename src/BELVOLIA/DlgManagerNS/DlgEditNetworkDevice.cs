/*
 * Opens an edit dialog for one network device through the shared DlgManager and exposes what the
 * dialog reports back: a result code, a description text, an icon index and whether the user
 * changed a value. The device is stored on the parameter before the DlgManager is built, and every
 * output is read from that parameter after ShowDialog returns. There is no static Show, so callers
 * run Init, ShowDialog and Cleanup themselves, in that order.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Fendavel.MSystemHlp;
using DlgManagerNS.Shared.Model;
using DlgManagerNS.Shared.MView;
using DlgManagerNS.Main;
using ObmeRia.MView;

namespace DlgManagerNS
{
    public class DlgEditNetworkDevice : DlgStarterBase
    {
        private DlgEditNetworkDeviceParameter _parameter;

        public DlgEditNetworkDevice(Window owner, VMDNetworkDevice clickedNetworkDevice)
        {
            _parameter = new DlgEditNetworkDeviceParameter(owner);
            SetNetworkDevice(clickedNetworkDevice);
            _dlgManager = new DlgManager(owner, _parameter);
        }

        public bool Init()
        {
            return _dlgManager.Init();
        }

        public DlgEditNetworkDeviceResult ShowDialog()
        {
            _dlgManager.ShowDialog();
            return _parameter.dlgEditNetworkDeviceResult;
        }

        private void SetNetworkDevice(VMDNetworkDevice clickedNetworkDevice)
        {
            _parameter.NetworkDevice = clickedNetworkDevice;
        }

        public string GetResultDescription()
        {
            return _parameter?.ResultDescription;
        }

        public int GetResultUserInfoIconIndex()
        {
            // Falls back to 0 when there is no parameter; otherwise returns the stored index,
            // which is also 0 until the dialog sets it.
            return _parameter?.ResultUserInfoIconIndex ?? 0;
        }

        public bool GetUserChangedValue()
        {
            return _parameter != null && _parameter.ResultUserChangedValue;
        }
    }

    public class DlgEditNetworkDeviceParameter : DlgManagerParameter
    {
        public VMDNetworkDevice NetworkDevice { get; set; }
        public string ResultDescription { get; set; }
        public int ResultUserInfoIconIndex { get; set; }
        public bool ResultUserChangedValue { get; set; }
        public DlgEditNetworkDeviceResult dlgEditNetworkDeviceResult { get; set; }

        public DlgEditNetworkDeviceParameter(Window owner)
        {
            _startMode = DlgManagerStartMode.DlgEditNetworkDevice;
            _windowTitle = "Online Manager";
            _buttonBarVisibility = System.Windows.Visibility.Visible;
            dlgEditNetworkDeviceResult = DlgEditNetworkDeviceResult.None;
            // Width equals the owner's current ActualWidth and the minimum height equals its
            // ActualHeight, so owner must be non-null, and both values are 0 if it is not yet laid
            // out.
            Width = owner.ActualWidth;
            MinHeight = owner.ActualHeight;
            ResultUserChangedValue = false;
        }
    }
}
