/*
 * Holds the bindable state of the create-own-share page. One view model is for picking a printer
 * to share, one is for sharing a folder path, and a composite creates both and gives them the same
 * VML object. Each part exposes routed commands whose CommandBindings the view registers;
 * executing a command calls the matching handler on the VML sub-part. The device part loads its
 * printer list the first time its expander opens, and it moves keyboard focus whenever the
 * expander toggles.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using System.Windows.Input;
using System.Windows.Threading;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.Helper;

namespace DlgManagerNS.Pages.PageDlgCreateOwnShare
{
    public class VMPageDlgCreateOwnShareDevice : VMPageBase
    {
        
        /// <summary>
        /// Command handlers check this for null before forwarding.
        /// </summary>
        public VMLPageDlgCreateOwnShare vml { get { return GetVML<VMLPageDlgCreateOwnShare>(); } }
        public static readonly RoutedCommand CMDShareDevice = new RoutedCommand("CMDShareDevice", typeof(VMPageDlgCreateOwnShareDevice));
        public CommandBinding BindingCMDShareDevice { get; private set;  }
        /// <summary>
        /// Asks the device sub-part of the VML to create the share, passing true.
        /// </summary>
        private void BindingCMDShareDevice_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (vml != null )
            {
                vml.VMLShareDevice.OnCreateShare(true);
            }
        }

        public MViewType<string> Name { get; set; }
        public ObservableCollection<MViewType<VMDDevice>> Devices { get; set; }
        /// <summary>
        /// Holds the selected Devices entry, whose value is itself an MViewType, so both levels
        /// must be non-null to reach a VMDDevice.
        /// </summary>
        public MViewType<MViewType<VMDDevice>> SelectedDevice { get; set; }

        public MViewType<Nullable<Boolean>> IsExpanderDevicesExpanded { get; set; }

        /// <summary>
        /// Invoked by the expander handler after the expander opens or closes.
        /// </summary>
        public DataBindingFunctionInvoker FocusPrinterInvoker { get; set; }
        public DataBindingFunctionInvoker FocusShareInvoker { get; set; }
      

        public VMPageDlgCreateOwnShareDevice()
        {
            this.FocusPrinterInvoker = new DataBindingFunctionInvoker();
            this.FocusShareInvoker = new DataBindingFunctionInvoker();

            // Name must exist before ResetFieldsToDefault, which writes Name.Value; the selection
            // handler is attached only after the reset.
            this.Name = new MViewType<string>("");
            this.Devices = new ObservableCollection<MViewType<VMDDevice>>();

            this.SelectedDevice = new MViewType<MViewType<VMDDevice>>(null);
            ResetFieldsToDefault();

            this.SelectedDevice.PropertyChanged += SelectedDevice_PropertyChanged;

            this.IsExpanderDevicesExpanded = new MViewType<Boolean?>(null);
            this.IsExpanderDevicesExpanded.PropertyChanged += IsExpanderDevicesExpanded_PropertyChanged;
            this.BindingCMDShareDevice = new CommandBinding(CMDShareDevice);
            this.BindingCMDShareDevice.Executed += BindingCMDShareDevice_Executed;

            // In the designer a sample printer and a name are filled in so the layout has content.
            if (ObmeRia.MView.Helper.HelperDesignTime.IsInDesignTime)
            {
                VMDDevice device1 = new VMDDevice();
                device1.Name = "TestPrinter";
                Devices.Add(new MViewType<VMDDevice>(device1));
                this.Name.Value = "DesignTime TestName";
            }
        }

        /// <summary>
        /// True until the expander is first opened; the device list is loaded only on that first
        /// opening.
        /// </summary>
        private bool _firstExpanderDevicesClicked = true;
        /// <summary>
        /// Opening the expander triggers the one-time list load and then focuses the printer
        /// invoker; closing it focuses the share invoker; a null value does nothing. Focus is
        /// queued at Loaded priority on the current thread's dispatcher, so it runs after pending
        /// layout and render work for the changed expander.
        /// </summary>
        private void IsExpanderDevicesExpanded_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (this.IsExpanderDevicesExpanded.Value == true)
            {
                if (_firstExpanderDevicesClicked)
                {
                    _firstExpanderDevicesClicked = false;
                    if (vml != null && vml.VMLShareDevice != null)
                    {
                        vml.VMLShareDevice.UpdateDeviceList();
                    }
                }
                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Loaded, (ThreadStart)delegate ()
                {
                    this.FocusPrinterInvoker.Invoke(true);
                });

            }
            else if (this.IsExpanderDevicesExpanded.Value == false)
            {
                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Loaded, (ThreadStart)delegate ()
                {
                    this.FocusShareInvoker.Invoke(true);
                });
            }            
        }

        /// <summary>
        /// Copies the chosen device's Name into Name; clearing the selection leaves Name unchanged.
        /// </summary>
        private void SelectedDevice_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (this.SelectedDevice != null && this.SelectedDevice.Value != null && this.SelectedDevice.Value.Value != null)
            {
                this.Name.Value = this.SelectedDevice.Value.Value.Name;
            }
        }
       
        /// <summary>
        /// Only Name is reset; Devices and the selection stay as they are.
        /// </summary>
        internal void ResetFieldsToDefault()
        {
            this.Name.Value = "";
        }
    }

    public class VMPageDlgCreateOwnSharePath : VMPageBase
    {
        /// <summary>
        /// Executing either command calls OnCMDOpenFileDialog or OnCMDSharePath on the VML path
        /// sub-part.
        /// </summary>
        public static readonly RoutedCommand CMDOpenFileDialog = new RoutedCommand("CMDOpenFileDialog", typeof(VMPageDlgCreateOwnSharePath));
        public static readonly RoutedCommand CMDSharePath = new RoutedCommand("CMDSharePath", typeof(VMPageDlgCreateOwnSharePath));

        public VMLPageDlgCreateOwnShare vml { get { return GetVML<VMLPageDlgCreateOwnShare>(); } }
        public CommandBinding BindingCMDOpenFileDialog { get; private set; }
        private void BindingCMDOpenFileDialog_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (vml != null)
            {
                vml.VMLSharePath.OnCMDOpenFileDialog();
            }
        }

        public CommandBinding BindingCMDSharePath { get; private set; }
        private void BindingCMDSharePath_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (vml != null)
            {
                vml.VMLSharePath.OnCMDSharePath();
            }
        }

        public MViewType<string> Path { get; set; }
        public MViewType<string> Name { get; set; }
        public MViewType<string> Description { get; set; }
        /// <summary>
        /// Starts and resets to false; only the designer shows it as true.
        /// </summary>
        public MViewType<Nullable<Boolean>> UseRW { get; set; }

        public VMPageDlgCreateOwnSharePath()
        {
            Path = new MViewType<string>("");
            Name = new MViewType<string>("");
            Description = new MViewType<string>("");
            UseRW = new MViewType<bool?>(false);

            // Repeats the constructor's initial values.
            ResetFieldsToDefault();
            BindingCMDOpenFileDialog = new CommandBinding(CMDOpenFileDialog);
            BindingCMDOpenFileDialog.Executed += BindingCMDOpenFileDialog_Executed;
            BindingCMDSharePath = new CommandBinding(CMDSharePath);
            BindingCMDSharePath.Executed += BindingCMDSharePath_Executed;
            if (HelperDesignTime.IsInDesignTime)
            {
                UseRW.Value = true;
            }
        }
        internal void ResetFieldsToDefault()
        {
            this.Path.Value = "";
            this.Name.Value = "";
            this.Description.Value = "";
            this.UseRW.Value = false;
        }
    }

    public class VMPageDlgCreateOwnShare : VMPageBase
    {
        public VMLPageDlgCreateOwnShare vml { get { return GetVML<VMLPageDlgCreateOwnShare>(); } }

        /// <summary>
        /// Reads the parameter through vml, so a VML must be set before use.
        /// </summary>
        public DlgCreateOwnShareParameter param { get { return vml.GetParam<DlgCreateOwnShareParameter>(); } }
        public VMPageDlgCreateOwnShareDevice VMShareDevice { get; set; }
        public VMPageDlgCreateOwnSharePath VMSharePath { get; set; }

        /// <summary>
        /// Both parts exist from construction, so the view can bind their commands right away.
        /// </summary>
        public VMPageDlgCreateOwnShare()
        {
            VMShareDevice = new VMPageDlgCreateOwnShareDevice();
            VMSharePath = new VMPageDlgCreateOwnSharePath();
        }
        /// <summary>
        /// Both parts receive the same VML before the base stores it, so each can resolve vml and
        /// reach its sub-part.
        /// </summary>
        public override void SetVML(VMLPageBase vml)
        {
            this.VMShareDevice.SetVML(vml);
            this.VMSharePath.SetVML(vml);
            base.SetVML(vml);
        }



    }    
}
