/*
 * Backs the folder-sharing page of the create-own-share dialog: it lets the user pick a folder,
 * proposes a share name from it, and creates a disk share with read or change rights. CreateShare
 * validates path, name and the folder's existence, then copies the view-model values into fields
 * that the progress dialog's worker passes to CreateDISK_DRIVEShare. It loops so that a duplicate
 * share name can be retried with overwriting after the user agrees. OnCMDSharePath turns a
 * successful result into the dialog's OK result and clears the fields for another share.
 */
using System;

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
    public class VMLPageDlgCreateOwnSharePath : VMLPageBase
    {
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
        /// Worker inputs: CreateShare sets all of these, and _bOverwrite, before the worker runs.
        /// </summary>
        private MCommon.LocalShare.AccessControlEntryPermissions _createShareRights;
        private string _createSharePath;
        private string _createShareName;
        private string _createShareDescription;

        /// <summary>
        /// Written by DlgProgressWorkerThread, read by the switch in CreateShare after each
        /// attempt.
        /// </summary>
        private MCommon.LocalShare.LocalShareHelper_ReturnValues _createShareResult;

        /// <summary>
        /// Returns null when validation fails and true on Success. It returns false when the helper
        /// reports EnableSharingNotChanged, when the user declines to replace an existing share, or
        /// on any other error.
        /// </summary>
        internal bool? CreateShare()
        {
            bool? result = null;

            String path = this.vm.VMSharePath.Path.Value;
            String name = this.vm.VMSharePath.Name.Value;
            String desc = this.vm.VMSharePath.Description.Value;

            this._createSharePath = this.vm.VMSharePath.Path.Value;
            this._createShareDescription = this.vm.VMSharePath.Description.Value;
            this._createShareName = this.vm.VMSharePath.Name.Value;

            String failText = null;

            // The checks are chained with else-if, so only the first problem is reported: an empty
            // path, then a path that is not an existing directory, then an empty name; the
            // description is not checked.
            if (String.IsNullOrEmpty(path))
            {
                failText = "Bitte geben Sie einen Freigabepfad an.";
            }
            else if (System.IO.Directory.Exists(path) == false)
            {
                failText = "Der angegebene Pfad existiert nicht. Bitte geben Sie einen gültigen Freigabepfad an.";
            } else if (String.IsNullOrEmpty(name))
            {
                failText = "Bitte geben Sie einen Freigabenamen an.";
            }
            
            if(!String.IsNullOrEmpty(failText))
            {
                MessageBox.Show(this.SafeOwner(), "Online Manager", failText, MessageBoxButton.OK, MessageBoxImage.Error);

                // Returns the still-null result, so OnCMDSharePath does nothing further.
                return result;
            }

            // read rights by default
            _createShareRights = MCommon.LocalShare.AccessControlEntryPermissions.SHARE_READ;

            // Write access switched?
            if (this.vm.VMSharePath.UseRW.Value == true)
            {
                _createShareRights = MCommon.LocalShare.AccessControlEntryPermissions.SHARE_CHANGE;
            }

            // The first attempt never overwrites; the flag becomes true only after the user
            // confirms replacing a duplicate.
            _bOverwrite = false;

            // Leaves only through a return; a confirmed duplicate breaks out of the switch and
            // repeats the attempt with overwriting on, each time with a new progress dialog.
            while (true)
            {

                DlgMisc.DlgTProgress dlg = new DlgMisc.DlgTProgress();
                HelperWindow.SetWndOwnerSafe(dlg, this._PM.wndOwnable);
                dlg.DialogText = "Freigabe wird erstellt...";

                // Note that the cancel button is disabled and that you
                // cannot cancel the operation for sure.
                dlg.CancelAllowed = false;

                DlgMisc.DlgProgressSettings progressSettings = new DlgMisc.DlgProgressSettings();
                dlg.RunWorkerThread(progressSettings, DlgProgressWorkerThread);

                // Depends on RunWorkerThread returning only after the worker has stored its
                // result.
                switch (_createShareResult)
                {
                    case MCommon.LocalShare.LocalShareHelper_ReturnValues.Success:

                        result = true;


                        return result;

                    case MCommon.LocalShare.LocalShareHelper_ReturnValues.EnableSharingNotChanged:

                        result = false;

                        return result;

                    // Example: sharing a folder as Docs when a share named Docs exists asks the
                    // user; Yes sets _bOverwrite and loops to a second helper call, No returns
                    // false.
                    case MCommon.LocalShare.LocalShareHelper_ReturnValues.Duplicate_Share:

                        // ask for overwrite
                        string q = String.Format("Es existiert bereits eine Dateifreigabe mit dem Namen „{0}“.\n\nWollen Sie die bestehende Freigabe durch die neue Freigabe ersetzen?", name == null ? "?" : name);

                        if (MessageBox.Show(this.SafeOwner(), "Online Manager", q, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                        {
                            result = false;

                            return result;
                        }

                        _bOverwrite = true;
                        break;

                    default:

                        string res = String.Format("Die Dateifreigabe konnte nicht erstellt werden.\n\n{0}", MCommon.LocalShare.LocalShareHelper.VerboseLocalShareHelper_ReturnValues(_createShareResult));

                        MessageBox.Show(this.SafeOwner(), "Online Manager", res, MessageBoxButton.OK, MessageBoxImage.Error);

                        result = false;

                        return result;
                }
            }
        }

        /// <summary>
        /// Worker body: passes the fields set by CreateShare, the DISK_DRIVE share type and the
        /// current overwrite flag to the helper and stores its return value.
        /// </summary>
        private void DlgProgressWorkerThread(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = (BackgroundWorker)sender;
            DlgMisc.DlgProgressSettings args = (DlgMisc.DlgProgressSettings)e.Argument;

            // Windows7 create share
            _createShareResult = MCommon.LocalShare.LocalShareHelper.CreateDISK_DRIVEShare(_createSharePath, _createShareName, _createShareDescription, MCommon.LocalShare.ShareType.DISK_DRIVE, _createShareRights, 0, _bOverwrite);
        }


        /// <summary>
        /// Lets the user pick a folder, puts it into Path and derives a proposed share name from
        /// it; if the folder dialog returns false nothing changes.
        /// </summary>
        internal void OnCMDOpenFileDialog()
        {
            String path = null;

            if (MWindowsFormsHlp.OpenFolderDialog.Show(out path))
            {
                this.vm.VMSharePath.Path.Value = path;
                // set share name accordingly
                String fp = path;

                String fsn = String.Empty;

                // Paths of two characters or fewer set Path but leave Name unchanged.
                if (fp.Length > 2)
                {
                    // Splitting on backslash and colon: C:\ (length 3, a drive root) gives C,
                    // empty, empty and the first part C is used; D:\Data\Reports gives D, empty,
                    // Data, Reports and the last part Reports is used.
                    char[] splitter = { '\\', ':' };

                    String[] split = null;

                    split = fp.Split(splitter);

                    if (split.Length > 0)
                    {
                        // drive C: e.g. 
                        if (fp.Length == 3)
                        {
                            fsn = split.GetValue(0) as string;
                        }
                        else
                        {
                            fsn = split.GetValue(split.Length - 1) as string;
                        }

                        this.vm.VMSharePath.Name.Value = fsn;
                    }
                }
            }
        }

        /// <summary>
        /// Read by the worker on each attempt; reset to false at the start of every CreateShare
        /// call.
        /// </summary>
        private bool _bOverwrite;

        /// <summary>
        /// On success sets the dialog's result, confirms to the user and resets the page fields so
        /// another folder can be shared; null or false results change nothing here.
        /// </summary>
        internal void OnCMDSharePath()
        {
            bool? result = this.CreateShare();

            if (result == true)
            {
                param.Result = CreateOwnShareResult.OK;

                MessageBox.Show(this.SafeOwner(), "Online Manager", "Die Freigabe wurde erfolgreich erstellt.", MessageBoxButton.OK, MessageBoxImage.Asterisk);

                this.vm.VMSharePath.ResetFieldsToDefault();
            }
        }
    }
}
