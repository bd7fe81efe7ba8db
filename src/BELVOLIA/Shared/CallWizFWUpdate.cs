/*
 * Starts the firmware-update wizard for one repeater or one powerline adapter, chosen by MAC
 * address. Each public entry point gets the application model and its infrastructure info, builds
 * a firmware Manager, and looks up the firmware for the selected device. It then keeps only the
 * available updateable devices whose lookup gives the same Firmware, and creates an update handler
 * for the selected device. Clones of the kept devices go into a selector, and the wizard runs
 * modally. After the wizard, the manager cleans up the handler and the wizard is cleaned up;
 * problems before the wizard show a message box and return Canceled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp.SELROLIA.Firmware;
using Fendavel.MSystemHlp.Container;
using MCommon.Helper;
using ObmeRia.MView.Helper.BaseClasses;
using ObmeRia.Model;
using WizFWUpdateNS.Shared.MView;
using WizFWUpdateNS.Shared.Model;
using WizFWUpdateNS.Main;
using BELVOLIA.Shared.MView;

namespace BELVOLIA.Shared
{
    /// <summary>
    /// Has no instance state: every member apart from the empty constructor is static, so callers
    /// use the two entry points directly.
    /// </summary>
    public class CallWizFWUpdate
    {
        public CallWizFWUpdate()
        {
        }

        /// <summary>
        /// Returns Error if the application model is missing or the manager cleanup throws. Returns
        /// Canceled if no firmware is found, no matching repeater is found, or handler creation
        /// fails. Otherwise it returns the wizard's result, which stays undefined if Init fails or
        /// no result parameter comes back.
        /// </summary>
        public static WizFWUpdateResult CallWizFWUpdateRepeater(MACAddress selectedRepeater)
        {
            WizFWUpdateParameter lcWizFWUpdateParameter = null;
            // Stays undefined unless the wizard hands back a result parameter, so this is also the
            // return value when Init fails.
            WizFWUpdateResult lcWizFWUpdateResult = WizFWUpdateResult.undefined;

            ///////////////////////////////////////////////////////////////////////////
            // We need model to get parameters for wizard and for messages box notice
            MCommon.MInfraISClientInfoMain lcInfraISClientInfoMain;
            // CreateMisMain returns null both when there is no application model and when the
            // model has no client info, so past this check lcInfraISClientInfoMain can be used
            // without a null test.
            ITAHMAppModelMain misMain = CreateMisMain(out lcInfraISClientInfoMain);
            if (misMain == null)
            {
                // Returns before the wizard is built, so there is nothing to clean up on this
                // path.
                return WizFWUpdateResult.Error;
            }

            ///////////////////////////////////////////////////////////////////////////
            // Owner for message boxes and wizard
            Window lcWindow = TAHMVMStatic.ViewModelFactory.MainWnd;

            ///////////////////////////////////////////////////////////////////////////
            // Create Wizard
            WizFWUpdate lcWizFWUpdate = new WizFWUpdate(TAHMVMStatic.ViewModelFactory.MainWnd);

            ///////////////////////////////////////////////////////////////////////////
            // Get firmware descr for selected Repeater
            CMIOB_IPMac cmiobSelectedRepeater = lcInfraISClientInfoMain.GetAvailableRepeaterIPMac4Mac(selectedRepeater);

            ///////////////////////////////////////////////////////////////////////////
            // Get the available updateable Repeater from the IS
            List<CMIOB_IPMac> lcAvailableUpdateableRepeater = lcInfraISClientInfoMain.GetAvailableUpdateableRepeaters();

            ///////////////////////////////////////////////////////////////////////////
            // Find in list the Repeater with the correct firmware
            Manager lcFWUpdateManager = CreateFWUpdateManager(misMain);
            Firmware lcFirmware4Device = null;
            // If the selected device is not found, cmiobSelectedRepeater is null and no firmware
            // is looked up, so the error path below is taken.
            lcFirmware4Device = cmiobSelectedRepeater == null ? null : GetFirmware4DeviceDescripton(lcFWUpdateManager, cmiobSelectedRepeater.HttpInfoSpecial);
            // Covers three cases: the MAC was not found, the device has no descriptor, or the
            // manager reports no update or throws.
            if (lcFirmware4Device == null)
            {
                ShowErrorMessageBoxNoRepeatersToUpdateFound(misMain, lcWindow);
                lcWizFWUpdate.Cleanup();
                return WizFWUpdateResult.Canceled;
            }

            ///////////////////////////////////////////////////////////////////////////
            // Copie all Repeater which are updateable via firmware
            List<Fendavel.MInfraIS2.Info.CMIOB_IPMac> lcUpdateableRepeater = new List<CMIOB_IPMac>();
            // The selected repeater ends up in the list only if the information service also lists
            // it as updateable.
            foreach (CMIOB_IPMac currentRepeater in lcAvailableUpdateableRepeater)
            {
                Firmware lcCurrentFirmware4Device = GetFirmware4DeviceDescripton(lcFWUpdateManager, currentRepeater.HttpInfoSpecial);
                // Compares with != against the selected device's Firmware. lcFirmware4Device is
                // non-null here, so a device whose lookup gives null is always skipped.
                if (lcFirmware4Device != lcCurrentFirmware4Device)
                {
                    continue;
                }

                lcUpdateableRepeater.Add(currentRepeater);
            }

            // Gives the user the same message as a missing firmware, even though the selected
            // device did have firmware.
            if (lcUpdateableRepeater.Count == 0)
            {
                ShowErrorMessageBoxNoRepeatersToUpdateFound(misMain, lcWindow);
                lcWizFWUpdate.Cleanup();
                return WizFWUpdateResult.Canceled;
            }

            ///////////////////////////////////////////////////////////////////////////
            // Create FirmwareUpdateHandler for Repeater.
            IUpdateHandler lcFWUpdateHandler = null;
            try
            {
                // cmiobSelectedRepeater must be non-null here, because a null device would have
                // left lcFirmware4Device null and returned above. The handler is built from the
                // selected device's descriptor only.
                lcFWUpdateHandler = lcFWUpdateManager.CreateUpdateHandler<HUAWEIRepeaterUpdateHandler>(
                    cmiobSelectedRepeater.HttpInfoSpecial);
            }
            catch (Exception)
            {
                // Any exception from handler creation is shown as the same "not possible" message
                // and is reported as Canceled, not Error.
                ShowErrorMessageBoxNoRepeatersToUpdateFound(misMain, lcWindow);
                lcWizFWUpdate.Cleanup();
                return WizFWUpdateResult.Canceled;
            }

            ///////////////////////////////////////////////////////////////////////////
            // Copie available updatable Repeater
            List<CMIOB_IPMac> lcUpdateableRepeater_Update = new List<CMIOB_IPMac>();
            if (lcUpdateableRepeater != null)
            {
                foreach (CMIOB_IPMac item in lcUpdateableRepeater)
                {
                    // The selector receives only the results of CMIOBObjectCopier.Clone, not the
                    // list entries themselves.
                    lcUpdateableRepeater_Update.Add(CMIOBObjectCopier.Clone(item));
                }
            }

            // The manager, handler and firmware must be set on Parameter before Init, because the
            // wizard reads them from there.
            lcWizFWUpdate.Parameter.FWUpdateManager = lcFWUpdateManager;
            lcWizFWUpdate.Parameter.FWUpdateHandler = lcFWUpdateHandler;
            lcWizFWUpdate.Parameter.FWInformationForSelectedDevice = lcFirmware4Device;
            lcWizFWUpdate.Parameter.Device2UpdateSelector = new Repeater2UpdateSelector();
            lcWizFWUpdate.Parameter.Device2UpdateSelector.SetAvailableUpdateableDevices(lcUpdateableRepeater_Update);
            bool lcWithoutError = lcWizFWUpdate.Parameter.Device2UpdateSelector.SetSelectedDevice(selectedRepeater);


            ///////////////////////////////////////////////////////////////////////////
            // Start FWUpdateWizzard
            if (lcWizFWUpdate.Init())
            {
                bool lcDialogResult = lcWizFWUpdate.ShowDialog();
                // Only the returned parameter decides the outcome; the dialog result is not
                // checked.
                bool lcResult = lcWizFWUpdate.GetResultParameter(out lcWizFWUpdateParameter);
            }

            if (lcWizFWUpdateParameter != null)
            {
                lcWizFWUpdateResult = lcWizFWUpdateParameter.WizFWUpdateResult;
                // Only a successful repeater update is reported, and only when the model supplies
                // a reporting object.
                if (lcWizFWUpdateResult == WizFWUpdateResult.Ok)
                {
                    IDorroLorReporting dorroLorReporting = misMain.GetIDorroLorReporting();
                    if (dorroLorReporting != null)
                    {
                        dorroLorReporting.EnqueueDorroLorReepaterW100FirmwareupgradeSuccess();
                    }
                }
            }

            
            try
            {
                // Runs on every path that gets past handler creation. If it throws, Error is
                // returned even when the wizard reported Ok, and the reporting call above has
                // already been made.
                lcWizFWUpdate.Parameter.FWUpdateManager.CleanUp(lcWizFWUpdate.Parameter.FWUpdateHandler);
            }
            catch (Exception)
            {
                lcWizFWUpdate.Cleanup();
                return WizFWUpdateResult.Error;
            }
            
            
            lcWizFWUpdate.Cleanup();
            lcWizFWUpdate = null;

            return lcWizFWUpdateResult;
        }


        /// <summary>
        /// Same flow as CallWizFWUpdateRepeater, with these differences: the adapter's HomePlugInfo
        /// is used as the firmware descriptor, a LeaUpdateHandler and a HomePlug2UpdateSelector are
        /// used, errors show the adapter message, and success is not reported.
        /// </summary>
        public static WizFWUpdateResult CallWizFWUpdateHomePlug(MACAddress selectedHomePlug)
        {
            WizFWUpdateParameter lcWizFWUpdateParameter = null;
            WizFWUpdateResult lcWizFWUpdateResult = WizFWUpdateResult.undefined;

            ///////////////////////////////////////////////////////////////////////////
            // We need model to get parameters for wizard and for messages box notice
            MCommon.MInfraISClientInfoMain lcInfraISClientInfoMain;
            ITAHMAppModelMain misMain = CreateMisMain(out lcInfraISClientInfoMain);
            if (misMain == null)
            {
                return WizFWUpdateResult.Error;
            }

            ///////////////////////////////////////////////////////////////////////////
            // Create Wizard
            WizFWUpdate lcWizFWUpdate = new WizFWUpdate(TAHMVMStatic.ViewModelFactory.MainWnd);

            ///////////////////////////////////////////////////////////////////////////
            // Owner for message boxes and wizard
            Window lcWindow = TAHMVMStatic.ViewModelFactory.MainWnd;

            ///////////////////////////////////////////////////////////////////////////
            // Get firmware descr for selected device
            CMIOB_IPMac cmiobSelectedHomePlug = lcInfraISClientInfoMain.GetAvailableHomePlugIPMac4Mac(selectedHomePlug);

            ///////////////////////////////////////////////////////////////////////////
            // Get the available updateable HP from the IS
            List<CMIOB_IPMac> lcAvailableUpdateableHomePlug = lcInfraISClientInfoMain.GetAvailableUpdateableHomeplugs();

            ///////////////////////////////////////////////////////////////////////////
            // Find in list the HP with the correct firmware
            Manager lcFWUpdateManager = CreateFWUpdateManager(misMain);
            Firmware lcFirmware4Device = null;
            // If the selected adapter is not found, cmiobSelectedHomePlug is null and no firmware
            // is looked up, so the error path below is taken.
            lcFirmware4Device = cmiobSelectedHomePlug == null ? null : GetFirmware4DeviceDescripton(lcFWUpdateManager, cmiobSelectedHomePlug.HomePlugInfo);
            // As in the repeater flow, a missing adapter, a null HomePlugInfo, no available
            // update, and a lookup exception all end here as Canceled.
            if (lcFirmware4Device == null)
            {
                ShowErrorMessageBoxNoHomePlugsToUpdateFound(misMain, lcWindow);
                lcWizFWUpdate.Cleanup();
                return WizFWUpdateResult.Canceled;
            }

            ///////////////////////////////////////////////////////////////////////////
            // Copie all HP which are updateable via firmware
            List<Fendavel.MInfraIS2.Info.CMIOB_IPMac> lcUpdateableHomePugs = new List<CMIOB_IPMac>();
            foreach (CMIOB_IPMac currentHP in lcAvailableUpdateableHomePlug)
            {
                Firmware lcCurrentFirmware4Device = GetFirmware4DeviceDescripton(lcFWUpdateManager, currentHP.HomePlugInfo);
                // Only adapters whose firmware lookup compares equal to the selected adapter's
                // Firmware are kept; null lookups drop out.
                if (lcFirmware4Device != lcCurrentFirmware4Device)
                {
                    continue;
                }

                lcUpdateableHomePugs.Add(currentHP);
            }

            if (lcUpdateableHomePugs.Count == 0)
            {
                ShowErrorMessageBoxNoHomePlugsToUpdateFound(misMain, lcWindow);
                lcWizFWUpdate.Cleanup();
                return WizFWUpdateResult.Canceled;
            }

            ///////////////////////////////////////////////////////////////////////////
            // Create FirmwareUpdateHandler for HP.
            IUpdateHandler lcFWUpdateHandler = null;
            try
            {
                // cmiobSelectedHomePlug is known to be non-null here, because the firmware check
                // above needed it.
                lcFWUpdateHandler = lcFWUpdateManager.CreateUpdateHandler<LeaUpdateHandler>(
                    cmiobSelectedHomePlug.HomePlugInfo);
            }
            catch (Exception)
            {
                ShowErrorMessageBoxNoHomePlugsToUpdateFound(misMain, lcWindow);
                lcWizFWUpdate.Cleanup();
                return WizFWUpdateResult.Canceled;
            }

            ///////////////////////////////////////////////////////////////////////////
            // Copie available updatable HP
            List<CMIOB_IPMac> lcUpdateableHP_Update = new List<CMIOB_IPMac>();
            if (lcUpdateableHomePugs != null)
            {
                foreach (CMIOB_IPMac item in lcUpdateableHomePugs)
                {
                    lcUpdateableHP_Update.Add(CMIOBObjectCopier.Clone(item));
                }
            }

            lcWizFWUpdate.Parameter.FWUpdateManager = lcFWUpdateManager;
            lcWizFWUpdate.Parameter.FWUpdateHandler = lcFWUpdateHandler;
            lcWizFWUpdate.Parameter.FWInformationForSelectedDevice = lcFirmware4Device;
            lcWizFWUpdate.Parameter.Device2UpdateSelector = new HomePlug2UpdateSelector();
            lcWizFWUpdate.Parameter.Device2UpdateSelector.SetAvailableUpdateableDevices(lcUpdateableHP_Update);
            // The return value is not stored, so a MAC missing from the cloned list does not stop
            // the wizard from starting.
            lcWizFWUpdate.Parameter.Device2UpdateSelector.SetSelectedDevice(selectedHomePlug);
            
            ///////////////////////////////////////////////////////////////////////////
            // Start FWUpdateWizzard
            if (lcWizFWUpdate.Init())
            {
                bool lcDialogResult = lcWizFWUpdate.ShowDialog();
                bool lcResult = lcWizFWUpdate.GetResultParameter(out lcWizFWUpdateParameter);
            }

            if (lcWizFWUpdateParameter != null)
            {
                lcWizFWUpdateResult = lcWizFWUpdateParameter.WizFWUpdateResult;
            }
            try
            {
                // A throwing cleanup turns any wizard result into Error, after the wizard itself
                // has been cleaned up.
                lcWizFWUpdate.Parameter.FWUpdateManager.CleanUp(lcWizFWUpdate.Parameter.FWUpdateHandler);
            }
            catch (Exception)
            {
                lcWizFWUpdate.Cleanup();
                return WizFWUpdateResult.Error;
            }
            lcWizFWUpdate.Cleanup();
            lcWizFWUpdate = null;

            return lcWizFWUpdateResult;
        }

        /// <summary>
        /// Returns null when either argument is null, when the manager reports no update, and when
        /// the lookup throws. Callers therefore treat "no firmware" and "lookup failed" the same
        /// way. The file name and forcibility outputs are dropped; only the Firmware object is
        /// returned.
        /// </summary>
        private static Firmware GetFirmware4DeviceDescripton(Manager manager, IFirmwareDescriptor desc)
        {
            if (manager == null || desc == null)
            {
                return null;
            }

            // searhc the matching firmwarefile & forcibility
            string fileName, forcibility;
            Firmware lcFirmware;

            try
            {
                // The Firmware out value is used only when hasFirmwareUpdate returns true. On
                // false, null is returned whatever the out value holds.
                if (!manager.hasFirmwareUpdate(desc, out fileName, out forcibility, out lcFirmware))
                {
                    return null;
                }
            }
            catch (Exception)
            {
                return null;
            }

            return lcFirmware;
        }

        private static Manager CreateFWUpdateManager(ITAHMAppModelMain lorravexAppModelMain)
        {
            // The manager's locations are rooted at the application's program data path, so the
            // model must be non-null. Both public callers make sure of this before they get here.
            Manager.Locations locations = new Manager.Locations(lorravexAppModelMain.GetNMProgramDataPath());
            return new Manager(Manager.CreateDefaultFactory(), locations);
        }


        private static ITAHMAppModelMain CreateMisMain(out MCommon.MInfraISClientInfoMain misMain)
        {
            // Works only when the running WPF Application object itself implements
            // ITAHMAppModelMain; otherwise the cast gives null.
            ITAHMAppModelMain lorravexAppMainModel = System.Windows.Application.Current as ITAHMAppModelMain;
            misMain = null;

            if (lorravexAppMainModel != null)
            {
                misMain = lorravexAppMainModel.GetMInfraISClientInfoMain();
                // Dropping the model when it has no client info means the caller gets either both
                // objects or neither, so a single null check on the return value is enough.
                if (misMain == null)
                {
                    lorravexAppMainModel = null;
                }
            }

            return lorravexAppMainModel;
        }

        private static void ShowErrorMessageBoxNoRepeatersToUpdateFound(
            ITAHMAppModelMain lorravexAppModelMain,
            Window owner)
        {
            // Uses the repeater wording from the R resources.
            ShowErrorMessageBox(lorravexAppModelMain, owner, R.RepeaterUpdateNotPossible);
        }

        private static void ShowErrorMessageBoxNoHomePlugsToUpdateFound(
            ITAHMAppModelMain lorravexAppModelMain,
            Window owner)
        {
            // Uses the adapter wording from the R resources, with the same title and icon as the
            // repeater message.
            ShowErrorMessageBox(lorravexAppModelMain, owner, R.RepeaterUpdateNotPossibleAdapter);
        }


        private static void ShowErrorMessageBox(
            ITAHMAppModelMain lorravexAppModelMain,
            Window owner,
            string errormessage)
        {
            // Shows an OK-only box with the Hand icon, titled with R.FWUpdate and owned by the
            // given window. The button result is not used, so the call only informs the user.
            MessageBoxResult lcResult4NoIPTV = lorravexAppModelMain.MessageBox(
                owner,
                R.FWUpdate,
                errormessage,
                MessageBoxButton.OK,
                MessageBoxImage.Hand);
        }
    }
}
