/*
 * Backs the device-sharing page of the create-own-share dialog. It lists local printers that are
 * not yet shared and creates a print-queue share for the one the user picked. UpdateDeviceList
 * fills a private printer list on a progress dialog's worker, then wraps each unshared entry for
 * binding into the view model's Devices collection. CreateShare reads the name and selected device
 * from that view model and validates them. It stores them in fields the worker reads, runs the
 * share creation on a second progress dialog and maps the helper's return value to a tri-state
 * result, which OnCreateShare turns into the dialog result and a success message.
 */
using System;
using System.Collections.Generic;

using System.ComponentModel; // BackgroundWorker

using System.Windows;

using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.WMI;

using ObmeRia.MView.BaseClasses;
using ObmeRia.MView;
using ObmeRia.MView.Helper;
using ObmeRia.View;


namespace DlgManagerNS.Pages.PageDlgCreateOwnShare
{
    public class VMLPageDlgCreateOwnShareDevice : VMLPageBase
    {
        /// <summary>
        /// Filled by the worker in DlgProgressWorkerThread and read back by UpdateDeviceList;
        /// replaced with a new empty list before each scan.
        /// </summary>
        private List<Local_Printer> _PrinterList;

        public DlgCreateOwnShareParameter param
        {
            get
            {
                return this.GetParam<DlgCreateOwnShareParameter>();
            }
        }

        public VMPageDlgCreateOwnShare vm
        {
            get
            {
                return this.GetVM<VMPageDlgCreateOwnShare>();
            }
        }

        public override void OnInitPage()
        {
           
        }

        public override bool OnSetActive()
        {
            return true;
        }

        public override void OnShowPage()
        {
          
        }

        public override bool OnKillActive()
        {
            // Leaving the page empties the device list, so returning to it shows no devices until
            // UpdateDeviceList runs again.
            vm.VMShareDevice.Devices.Clear();

            return true;
        }

        public override void OnHidePage()
        {
            
        }

        public override void OnCleanupPage()
        {
            
        }

        // -----------------------------------------------------------

        public override bool OnQueryIsModified()
        {
            return true;
        }

        public override bool OnQueryCancel()
        {
            return true;
        }

        public override void OnCancel()
        {
            
        }

        public override bool OnApply()
        {
            return true;
        }
        
        public override void OnOK()
        {
           
        }

        // -----------------------------------------------------------

        public override bool OnNext()
        {
            return true;
        }

        public override bool OnBack()
        {
            return true;
        }

        public override bool OnFinish()
        {
            return true;
        }

        public override void OnLoaded()
        {

        }

        /// <summary>
        /// Worker body for UpdateDeviceList: hands the list created there to
        /// Printer.GetLocalPrinter to fill; the casts of sender and argument are not used further.
        /// </summary>
        private void DlgProgressWorkerThread(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = (BackgroundWorker)sender;
            DlgMisc.DlgProgressSettings args = (DlgMisc.DlgProgressSettings)e.Argument;

            Printer.GetLocalPrinter(_PrinterList);
        }

        /// <summary>
        /// Inputs for the share worker, written by CreateShare just before the worker runs.
        /// </summary>
        private string _createShareName;
        private string _createSharePath;

        /// <summary>
        /// Set by DlgProgressWorkerThreadCreateShare and read by the switch in CreateShare once
        /// RunWorkerThread has returned.
        /// </summary>
        private MCommon.LocalShare.LocalShareHelper_ReturnValues _createShareResult;

        private void DlgProgressWorkerThreadCreateShare(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = (BackgroundWorker)sender;
            DlgMisc.DlgProgressSettings args = (DlgMisc.DlgProgressSettings)e.Argument;

            _createShareResult = MCommon.LocalShare.LocalShareHelper.CreatePRINT_QUEUEShare(_createShareName, _createSharePath);
        }

        /// <summary>
        /// Runs CreateShare and reports success; on a null or false result nothing is done here and
        /// param.Result keeps its earlier value, since CreateShare shows any error message itself.
        /// </summary>
        internal void OnCreateShare(bool updateDeviceListAfterSharing)
        {
            bool? result = this.CreateShare(updateDeviceListAfterSharing);

            if (result == true)
            {
                param.Result = CreateOwnShareResult.OK;

                MessageBox.Show(this.SafeOwner(), "Online Manager", "Das Gerät wurde erfolgreich freigegeben.", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        /// <summary>
        /// Returns null when input validation fails, true on Success, and false when the helper
        /// reports EnableSharingNotChanged or any other failure; only failures other than
        /// EnableSharingNotChanged show an error box.
        /// </summary>
        internal bool? CreateShare(bool updateDeviceListAfterSharing)
        {
            bool? result = null;

            String name = this.vm.VMShareDevice.Name.Value;

            String devicename = null;

            if (this.vm.VMShareDevice.SelectedDevice.Value != null)
            {
                if (this.vm.VMShareDevice.SelectedDevice.Value.Value != null)
                {
                    devicename = this.vm.VMShareDevice.SelectedDevice.Value.Value.Name;
                }
            }

            // The worker reads these fields rather than the view model, so they have to be set
            // before RunWorkerThread is called.
            this._createSharePath = name;
            this._createShareName = devicename;

            String failText = null;

            if (String.IsNullOrEmpty(name))
            {
                failText = "Bitte geben Sie einen Namen an.";
            } 

            // Both checks run and the device check assigns last, so with an empty name and no
            // device selected only the device message is shown.
            if (String.IsNullOrEmpty(devicename))
            {
                failText = "Es muss ein Drucker bzw. Gerät für die Freigabe ausgewählt werden.";
            }

            // Validation failure returns the still-null result, which callers can tell apart from
            // a failed share attempt (false).
            if(!String.IsNullOrEmpty(failText))
            {
                MessageBox.Show(this.SafeOwner(), "Online Manager", failText, MessageBoxButton.OK, MessageBoxImage.Error);

                return result;
            }
            
            DlgMisc.DlgTProgress dlg = new DlgMisc.DlgTProgress();

            HelperWindow.SetWndOwnerSafe(dlg, this._PM.wndOwnable);
            
            dlg.DialogText = "Freigabe wird erstellt...";

            // Note that the cancel button is disabled and that you
            // cannot cancel the operation for sure.
            dlg.CancelAllowed = false;

            DlgMisc.DlgProgressSettings progressSettings = new DlgMisc.DlgProgressSettings();
            dlg.RunWorkerThread(progressSettings, DlgProgressWorkerThreadCreateShare);

            // Reads the value the worker stored; this depends on RunWorkerThread returning only
            // after the worker has finished.
            switch (_createShareResult)
            {
                case MCommon.LocalShare.LocalShareHelper_ReturnValues.Success:

                    result = true;

                    // Rebuilding the list re-reads the printers, and because UpdateDeviceList
                    // keeps only unshared ones, this refreshes which devices are offered.
                    if (updateDeviceListAfterSharing == true)
                    {
                        this.UpdateDeviceList();
                    }

                    break;

                // This case returns false at once, without a message box and without refreshing
                // the device list.
                case MCommon.LocalShare.LocalShareHelper_ReturnValues.EnableSharingNotChanged:

                    result = false;

                    return result;

                default:

                    string res = String.Format("Die Gerätefreigabe konnte nicht erstellt werden.\n\n{0}", MCommon.LocalShare.LocalShareHelper.VerboseLocalShareHelper_ReturnValues(_createShareResult));

                    MessageBox.Show(this.SafeOwner(), "Online Manager", res, MessageBoxButton.OK, MessageBoxImage.Error);

                    result = false;

                    break;
            }

            return result;
        }

        /// <summary>
        /// Clears the Devices collection and resets the page fields before scanning, so an empty
        /// scan leaves an empty list.
        /// </summary>
        public void UpdateDeviceList()
        {
            this.vm.VMShareDevice.Devices.Clear();
            this.vm.VMShareDevice.ResetFieldsToDefault();

            _PrinterList = new List<Local_Printer>();

            DlgMisc.DlgTProgress dlg = new DlgMisc.DlgTProgress();
            HelperWindow.SetWndOwnerSafe(dlg, this._PM.wndOwnable);

            dlg.DialogText = "Geräte werden analysiert...";

            // Note that the cancel button is disabled and that you
            // cannot cancel the operation for sure.
            dlg.CancelAllowed = false;

            DlgMisc.DlgProgressSettings progressSettings = new DlgMisc.DlgProgressSettings();
            dlg.RunWorkerThread(progressSettings, DlgProgressWorkerThread);

            // Only printers whose _Shared is not true are offered; each is copied into a VMDDevice
            // and wrapped in MViewType so the view can bind to it.
            foreach (Local_Printer p in _PrinterList)
            {
                // sharing state ok?
                if (p._Shared != true)
                {
                    VMDDevice vmd = new VMDDevice();
                    vmd.FillFromLocal_Printer(p);
                    
                    ObmeRia.MView.DatabindingHelper.MViewType<VMDDevice> vmdvp = new ObmeRia.MView.DatabindingHelper.MViewType<VMDDevice>(vmd);

                    this.vm.VMShareDevice.Devices.Add(vmdvp);
                }
            }
        }
    }
}
