/*
 * View model of the WLAN and hotspot list page: it holds the list of detected networks and the
 * current selection, which VMLPageWLANHSList fills and refreshes. Every selection change copies
 * the chosen entry into param.VMDPageWLANHSList and turns the Next button on, or turns all wizard
 * buttons off when nothing is selected. Two routed commands hand work to the logic class through
 * vml: the manual command sets a flag and navigates directly, and the import command runs the file
 * import. A double-click goes through the same OnNext as the Next button.
 */
using System;
using System.Windows;
using System.Windows.Input;
using ObmeRia;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;

namespace WizConnectionNS.Pages.PageWLANHSList
{
    /// <summary>
    /// Interaktionslogik für VMPageWLANHSList.xaml
    /// </summary>
    public class VMPageWLANHSList
      : VMPageBaseEx<VMLPageWLANHSList, WizConnectionNS.Shared.MView.WizConnectionParameter>
    {
        #region "Commands"

        /// <summary>Der Command ConnWLANManual.</summary>
        public static readonly RoutedCommand CMDConnWLANManual = new RoutedCommand("ConnWLANManual", typeof(VMPageWLANHSList));

        /// <summary>Der Command ConnWLANImport.</summary>
        public static readonly RoutedCommand CMDConnWLANImport = new RoutedCommand("ConnWLANImport", typeof(VMPageWLANHSList));

        #endregion //Commands

        /// <summary>
        /// Ein kustomisierter View-Model-Type für die Liste der WlanBssid'en.
        /// </summary>
        public CustomObservableCollection<MViewType<VMDWLanBssid>> WLanBssid
        {
            get;
            set;
        }
        /// <summary>
        /// Das selektierte Element in der Liste als VM-Type.
        /// </summary>
        public MViewType<MViewType<VMDWLanBssid>> SelectedWLanBssid
        {
            get;
            set;
        }

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public VMPageWLANHSList()
        {
            // FillWLanBssidList in the logic class clears and refills this same collection on
            // every two-second refresh instead of assigning a new one, saving and restoring the
            // selection around the rebuild.
            WLanBssid = new CustomObservableCollection<MViewType<VMDWLanBssid>>();
            // Starts as null, so the handler below leaves no wizard button enabled until a row is
            // chosen; its value is one of the list's items, hence the nested MViewType.
            SelectedWLanBssid = new MViewType<MViewType<VMDWLanBssid>>(null);
            // Hooked once for the page's lifetime, so the selection restore after each refresh
            // also runs the handler and rewrites the parameters.
            SelectedWLanBssid.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(SelectedWLanBssid_PropertyChanged);

            // Bound to the manual command, which bypasses OnNext and navigates directly through
            // the page manager.
            BindingCMDConnWLANManual = new CommandBinding(
                CMDConnWLANManual,
                HandleExecutedConnWLANManual);
            BindingCMDConnWLANImport = new CommandBinding(
                CMDConnWLANImport,
                HandleExecutedConnWLANImport);
            //
            if (ObmeRia.MView.Helper.HelperDesignTime.IsInDesignTime)
            {
                //Demo-Daten erzeugen
                WLanBssid.Add(new MViewType<VMDWLanBssid>(new VMDWLanBssid() { Ssid = "TalvoZo", ProfileName = "TalvoZo", SsidUnknown = false,
                                                                               Type = VMWLanBssidType.Hotspot, EncType = MCommon.Helper.WlanHelper.WLanBssidFlatEncType.Unknown,
                                                                               Rssi = -20, DeviceName = "Intel Wireless Wifi" }));
                WLanBssid.Add(new MViewType<VMDWLanBssid>(new VMDWLanBssid() { Ssid = "Hatschi", ProfileName = "PHatschi", SsidUnknown = false,
                                                                               Type = VMWLanBssidType.Ap, EncType = MCommon.Helper.WlanHelper.WLanBssidFlatEncType.WEP,
                                                                               Rssi = -60, DeviceName = "AVM WLAN USB Stick" }));
                // Design-time sample with SsidUnknown set to true, showing how a hidden network
                // appears in the list.
                WLanBssid.Add(new MViewType<VMDWLanBssid>(new VMDWLanBssid() { Ssid = "WLAN5678901234567890123456789012", ProfileName = "PWLAN5678901234567890123456789012", SsidUnknown = true,
                                                                               Type = VMWLanBssidType.Ap, EncType = MCommon.Helper.WlanHelper.WLanBssidFlatEncType.WPA2_PSK,
                                                                               Rssi = -120, DeviceName = "Intel Wireless Wifi" }));
            }
        }

        /// <summary>
        /// Wird aufgerufen, wenn die Utensilie in der Liste selektiert wurde.
        /// </summary>
        private void SelectedWLanBssid_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Nothing selected: every wizard button is turned off, and the values already in param
            // are left unchanged.
            if (SelectedWLanBssid.Value == null)
            {
                vml._PM.SetWizardButtons(VMLPageManagBase.PageManagWizButtonsFlags.wbuttNone);
            }
            else
            {
                var selectedWLanBssid = SelectedWLanBssid.Value;

                // An entry of Unknown type, or a missing param, changes neither the parameters nor
                // the buttons.
                if (selectedWLanBssid != null && selectedWLanBssid.Value != null
                    && selectedWLanBssid.Value.Type != VMWLanBssidType.Unknown && param != null)
                {
                    // Hotspot: the access-point fields are reset to empty or neutral values, and
                    // only IsHotSpot is set to true.
                    if (selectedWLanBssid.Value.Type == VMWLanBssidType.Hotspot)
                    {
                        //Dummy-Parameter für Hotspot setzen
                        param.VMDPageWLANHSList.Ssid = null;
                        param.VMDPageWLANHSList.NonBroadcast = false;
                        param.VMDPageWLANHSList.DeviceGuidString = null;
                        param.VMDPageWLANHSList.ProfileExists = false;
                        param.VMDPageWLANHSList.ProfileName = null;
                        param.VMDPageWLANHSList.EncType = MCommon.Helper.WlanHelper.WLanBssidFlatEncType.Unknown;
                        param.VMDPageWLANHSList.IsHotSpot = true;
                        //
                        vml._PM.SetWizardButtons(VMLPageManagBase.PageManagWizButtonsFlags.wbuttNext);
                    }
                    else
                    {
                        //(Dieser Parameter zeigt an, daß das WLAN-Profil ursprünglich nicht aus dem Hotspot stammt.)
                        param.VMDPageWLANHSList.IsHotSpot = false;

                        //Ssid-Parameter setzen
                        if (selectedWLanBssid.Value.SsidUnknown)
                        {
                            // Hidden network: the SSID is passed on as an empty string, and
                            // NonBroadcast marks it as not broadcast.
                            param.VMDPageWLANHSList.Ssid = string.Empty;
                            param.VMDPageWLANHSList.NonBroadcast = true;
                        }
                        else
                        {
                            param.VMDPageWLANHSList.Ssid = selectedWLanBssid.Value.Ssid;
                            param.VMDPageWLANHSList.NonBroadcast = false;
                        }
                        //
                        try
                        {
                            // The WPS parameter follows the same SSID rule (empty when hidden) and
                            // also takes the entry's device ID and adapter GUID.
                            param.VMDPageWLANHSList.WPSDeviceParam = new Fendavel.MSystemHlp.WLAN.WiFiProtectedSetup.WPSDeviceParameter(
                                                                          selectedWLanBssid.Value.SsidUnknown ? string.Empty : selectedWLanBssid.Value.Ssid,
                                                                          selectedWLanBssid.Value.DeviceID,
                                                                          selectedWLanBssid.Value.AdapterGuid);
                        }
                        catch (ArgumentNullException ex)
                        {
                            // If the constructor throws ArgumentNullException, the message is
                            // asserted and logged, WPSDeviceParam becomes null, and the remaining
                            // fields are still set with Next enabled.
                            Fendavel.MSystemHlp.OutputHelper.AssertAndWriteLine("Catched exception: {0}", ex.Message);
                            param.VMDPageWLANHSList.WPSDeviceParam = null;
                        }
                        //Adapterspezifische Parameter setzen
                        param.VMDPageWLANHSList.DeviceGuidString = selectedWLanBssid.Value.AdapterGuid.ToString();
                        param.VMDPageWLANHSList.EncType = selectedWLanBssid.Value.EncType;
                        // ProfileExists and ProfileName are what the logic class's OnNext reads to
                        // ask whether the existing settings should be changed.
                        param.VMDPageWLANHSList.ProfileExists = selectedWLanBssid.Value.ProfileExists;
                        param.VMDPageWLANHSList.ProfileName = selectedWLanBssid.Value.ProfileName;
                        param.VMDPageWLANHSList.IsWPSAvailable = selectedWLanBssid.Value.IsWPSAvailable;
                        //
                        vml._PM.SetWizardButtons(VMLPageManagBase.PageManagWizButtonsFlags.wbuttNext);
                    }
                }
            }
        }

        /// <summary>
        /// Das Command binding des Command Direkt-Verbinden-Ohne-WLAN.
        /// </summary>
        public CommandBinding BindingCMDConnWLANManual
        {
            get;
            set;
        }

        /// <summary>
        /// Event-Handler für den Command Direkt-Verbinden-Ohne-WLAN.
        /// </summary>
        public void HandleExecutedConnWLANManual(object sender, ExecutedRoutedEventArgs e)
        {
            // Both vml and its page manager must exist, since the handler navigates through _PM;
            // without them the command does nothing.
            if (vml != null && vml._PM != null)
            {
                //Merker dafür setzen, dass nach definitv nicht vorhandenem WLAN gefragt wurde
                param.pageWLANHSListConnWLANManual = true;
                //Bearbeitung abschließen
                vml._PM.OnRealizePageCMDDirectNavig(vml);
            }
        }

        /// <summary>
        /// Das Command binding des Command Import, der aus der Notwendigkeit der Einbindung
        /// bestandsbedingter Routereinstellungen entstanden ist.
        /// 
        /// Hier wird dazu ein Datenprofil aus einer Datei gelesen und in diese Wizard-Operation
        /// einprojiziert.
        /// </summary>
        public CommandBinding BindingCMDConnWLANImport
        {
            get;
            set;
        }

        /// <summary>
        /// Event-Handler für den Command CMDConnWLANImport.
        /// </summary>
        public void HandleExecutedConnWLANImport(object sender, ExecutedRoutedEventArgs e)
        {
            if (vml != null)
            {
                // Shows a file dialog and reads the profile; only a successful read stores it in
                // param and navigates, otherwise an error message with the code is shown.
                vml.OnCMDConnWLANImport();
            }
        }

        /// <summary>
        /// Wird aufgerufen, wenn doppelt auf dasselbe Listenelement geklickt wird.
        /// </summary>
        internal void SelectedElementDoubleClicked()
        {
            // Runs the same check as the Next button, including the question when a profile
            // already exists; the Boolean result is discarded here.
            vml.OnNext();
        }
    }
}
