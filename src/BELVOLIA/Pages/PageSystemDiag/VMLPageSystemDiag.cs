/*
 * Collects diagnostic data about the computer and shows it in the diagnostics page's collections,
 * which can then be saved to a text file or printed. RefreshInformation runs
 * DlgProgressWorkerThread under a progress dialog, and that worker fills the private backing
 * fields: processor, RAM, disks, admin flag, OS, network adapters, TR-64 routers, RAS devices,
 * error history, default browser and mail client. After RunWorkerThread returns,
 * RefreshInformation clears every view-model collection and, unless the dialog was cancelled, the
 * Show* methods turn those fields into SingleEntry items. InformationToText and SectionToText
 * render the collections as plain text for export and printing. OnSetActive calls
 * RefreshInformation, so the data is collected again each time the page becomes active.
 */
using System;
using ObmeRia.MView.BaseClasses;
using System.Net;
using System.Collections.Generic;
using System.Text;
using ObmeRia.MView.DatabindingHelper;
using System.Windows;
using System.Windows.Controls;
using ObmeRia.View.ValueConverter;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.WMI;
using Fendavel.MSystemHlp.OS;
using Fendavel.MSystemHlp.Ras;
using System.ComponentModel;
using System.Threading;
using Microsoft.Win32;
using MCommon;
using Fendavel.MInfraIS2.Info;
using WizAccessErrorNS.Shared.View.Helper;
using DlgMisc;
using System.Collections.ObjectModel;
using ObmeRia.Model;
using MWindowsFormsHlp;

using LORRAVEX.Model;
using DlgManagerNS;
using ObmeRia.MView.Helper;
using Visibility = System.Windows.Visibility;

namespace BELVOLIA.Pages.PageSystemDiag
{
    // eingentliche View-Modell-Klasse (GUI-Logik)
    internal class VMLPageSystemDiag : VMLPageBase
    {
        /// <summary>
        /// Ranking used by SortedKeyValuePair for internet-information keys. A key's index in this
        /// array is its sort position, and keys not in the array sort after those that are.
        /// </summary>
        private string[] keyOrder = { NLS.str00007, NLS.str00008, NLS.str00009, NLS.str00011 };
        public VMLPageSystemDiag()
        {
        }

        /// <summary>
        /// Built once during static initialization by registerTranslationPairs. Each raw key maps
        /// to its display label and a value converter. TranslateStringsForInternetInformation
        /// indexes this dictionary, so a key that is not registered raises KeyNotFoundException,
        /// which ShowInternetInformation catches.
        /// </summary>
        private static Dictionary<string, TranslateIIPairs> translationPairs = registerTranslationPairs();


        #region Properties
        /// <summary>
        /// Typed view model from GetVM. All Show* methods and InformationToText read and fill its
        /// ObservableCollections.
        /// </summary>
        public VMPageSystemDiag vm { get { return GetVM<VMPageSystemDiag>(); } }
        #endregion

        /// <summary>
        /// Asks for a target file, with the name field prefilled with the default diagnostics file
        /// name. If the dialog returns false the method returns without writing anything. Otherwise
        /// it writes the text report and, on failure, shows the returned error code in a message
        /// box.
        /// </summary>
        internal void OnCMDExportInformation()
        {
            string filename = NLS.DiagnoseTxtFileName;
            

            // filename is passed by ref, so the dialog replaces the default name with the path the
            // user chose, and that path is then used for writing.
            if (MWindowsFormsHlp.SaveFileDialog.Show(NLS.SelectDiagTxtFileName, null, ref filename, NLS.TxtFilter) == false)
                return;

            string inf = InformationToText();
            // Any result other than NERR_Success counts as a failure.
            SystemErrorCodes ret = Fendavel.MSystemHlp.OS.FileHelper.StringToFile(filename, inf, false);

            if (ret != SystemErrorCodes.NERR_Success)
            {
                // The returned SystemErrorCodes value is the format argument of the localized
                // failure text.
                string message = string.Format(NLS.DiagnoseInfo_NO_WRITE_DIAGFILE, ret);

                // System error message
                DlgManagerNS.MessageBox.Show(base.SafeOwner(), NLS.Error, message, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
        }

        /// <summary>
        /// Prints the same text that export writes, so a printed report and a saved report have the
        /// same content.
        /// </summary>
        internal void OnCMDPrintInformation()
        {
            string inf = InformationToText();
            PrinterHelper.PrintText(NLS.Diagnose, inf, NLS.Diagnose);
        }

        /// <summary>
        /// The report is the full version string, an empty line, and then one block per section in
        /// the fixed order below. The SecurityInformation and TestInformation collections are not
        /// part of it. Every section is passed a null state, so no success or error suffix appears
        /// on the headings.
        /// </summary>
        private string InformationToText()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(ApplicationHelper.GetFullVersionString());
            // The first AppendLine ends the version line and the second leaves one empty line
            // before the first section heading.
            sb.AppendLine();
            sb.AppendLine();

            sb.Append(SectionToText(NLS.DiagnoseSystemheadline, vm.SystemInformation, null));
            sb.Append(SectionToText(NLS.DiagnoseNetzwerk, vm.NetworkInformation, null));
            sb.Append(SectionToText(NLS.DiagnoseRouter, vm.RouterInformation, null));
            sb.Append(SectionToText(NLS.DiagnoseRAS, vm.RASInformation, null));
            sb.Append(SectionToText(NLS.DiagnoseMeineDienste, vm.InternetAccessInformation, null));
            sb.Append(SectionToText(NLS.DiagnoseErrorHistory, vm.ErrorHistory, null));

            sb.Append(SectionToText(NLS.DiagnoseMail, vm.MailInformation, null));
            sb.Append(SectionToText(NLS.DiagnoseBrowser, vm.BrowserInformation, null));

            return sb.ToString();
        }

        /// <summary>
        /// Writes the heading line, adding " - " and the successful or errors text only when
        /// sectionState holds a non-null value. Each entry then contributes its traffic-light text,
        /// its description line and its Data indented by four spaces. A null section produces only
        /// the heading. The closing AppendLine leaves an empty line that separates this block from
        /// the next section.
        /// </summary>
        private string SectionToText(string sectionName, ObservableCollection<SingleEntry> section, MViewType<bool?> sectionState)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(sectionName);

            if (sectionState != null && sectionState.Value != null)
                sb.AppendFormat(" - {0}", (sectionState.Value.Value) ? (NLS.DiagnoseSuccessful) : (NLS.DiagnoseErrors));
            
            sb.AppendLine();

            if (section != null)
            {
                foreach (SingleEntry entry in section)
                {
                    // The traffic-light text is not followed by a line break, so an entry's
                    // description continues on the same line.
                    if (entry.TrafficLightState.HasValue)
                        sb.AppendFormat("TrafficLightState: {0}", (entry.TrafficLightState.Value) ? (NLS.DiagnoseSuccessful) : (NLS.DiagnoseErrors));

                    if (entry.Description != null)
                    {
                        sb.Append(entry.Description);
                        sb.AppendLine();
                    }

                    if (entry.Data != null)
                    {
                        sb.Append("    ");
                        // Every Environment.NewLine inside Data is followed by four spaces, so
                        // continuation lines keep the indent. For example, Data "A" NewLine "B"
                        // becomes four spaces, A, a line break, four spaces, B.
                        sb.Append(entry.Data.Replace(Environment.NewLine, Environment.NewLine + "    "));
                        sb.AppendLine();
                    }
                }
            }

            sb.AppendLine();

            return sb.ToString();
        }

        /// <summary>
        /// This and the following lifecycle overrides pass the page itself to the matching
        /// PageCalled* helper and return that helper's result where there is one.
        /// </summary>
        public override void OnInitPage()
        {
            base.OnInitPage();

            PageCalledOnInitPage(this);
        }

        /// <summary>
        /// The refresh runs before the base notification, so every activation collects the data
        /// again and shows the progress dialog. The activation result comes only from
        /// PageCalledOnSetActive.
        /// </summary>
        public override bool OnSetActive()
        {
            RefreshInformation();
            return PageCalledOnSetActive(this);
        }

        public override void OnShowPage()
        {
            PageCalledOnShowPage(this);
        }

        public override bool OnKillActive()
        {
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

        public override Boolean OnQueryIsModified()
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

        /// <summary>
        /// Rebuilds SystemInformation from scratch. Processor, RAM, disk and OS entries are added
        /// only when their input is present. The admin entry and the service-pack entry are always
        /// added, so even with no other data the section has these two lines.
        /// </summary>
        private void ShowAllgmeineInformationen(string[] cpus, string ram, DiskDriveInfo[] disks, bool isAdmin, string os, int osServicePack)
        {
            vm.SystemInformation.Clear();

            // Prozessoren
            if (cpus != null && cpus.Length > 0)
            {
                SingleEntry se = new SingleEntry(NLS.DiagnoseProcessorHeadline);

                // The first processor becomes Data directly and later ones are appended after a
                // line break. For example, cpus {"X", "Y"} gives "X" NewLine "Y", with no leading
                // or trailing break.
                bool first = true;
                foreach (string cpu in cpus)
                {
                    if (first)
                    {
                        se.Data = cpu;
                        first = false;
                    }
                    else
                    {
                        se.Data += Environment.NewLine + cpu;
                    }
                }

                vm.SystemInformation.Add(se);
            }

            // RAM
            if (!string.IsNullOrEmpty(ram))
            {
                SingleEntry se = new SingleEntry(NLS.RAMOnThisComputer);
                se.Data = ram;

                vm.SystemInformation.Add(se);
            }

            // Festplatten
            if (disks != null && disks.Length > 0)
            {
                // Data lists each disk caption on its own line, followed by its partitions as
                // "DeviceID  size / free", one partition per line.
                SingleEntry se = new SingleEntry(NLS.HardDrivesOnThisComputer);

                bool first = true;
                StringBuilder sb = new StringBuilder();
                foreach (DiskDriveInfo disk in disks)
                {
                    if (first)
                    {
                        first = false;
                    }
                    else
                    {
                        // Before every disk except the first, this ends the previous disk's last
                        // partition line, which has no line break of its own, so the next caption
                        // starts on a new line. If the previous disk had no partitions, the
                        // caption already ended its line and an empty line results.
                        sb.AppendLine();
                    }

                    sb.Append(disk._strCaption);
                    sb.AppendLine();

                    bool first1 = true;
                    foreach (LogicalDiskInfo part in disk._logicalInfoList)
                    {
                        if (first1)
                        {
                            first1 = false;
                        }
                        else
                        {
                            // This separates partitions within one disk. Only the first partition
                            // follows the caption's line break directly.
                            sb.AppendLine();
                        }

                        sb.Append(part._sDeviceID);
                        sb.Append("  ");
                        sb.Append(part._sSize);
                        sb.Append(" / ");
                        sb.Append(part._sFreeSpace);
                    }
                }

                se.Data = sb.ToString();

                vm.SystemInformation.Add(se);
            }


            // allgemeine Infos
            SingleEntry sen = new SingleEntry(NLS.DiagnoseStartedWithLocalAdminPriviledges);

            if (isAdmin)
            {
                sen.Data = NLS.YES;
            }
            else
            {
                sen.Data = NLS.NO;
            }

            vm.SystemInformation.Add(sen);

            // Windows Betriebssystem Exakte Version
            if (!string.IsNullOrEmpty(os))
            {
                SingleEntry se = new SingleEntry(NLS.DiagnoseWindowsOSVersion);
                se.Data = os;

                vm.SystemInformation.Add(se);
            }

            // Betriebssystem Servicepack
            sen = new SingleEntry(NLS.DiagnoseServispack);
            // The service-pack major number is shown as plain digits, and 0 is shown as "0" rather
            // than being omitted.
            sen.Data = osServicePack.ToString();

            vm.SystemInformation.Add(sen);
        }

        /// <summary>
        /// Adds adapter entries, then router entries, to the view model. It does not clear the
        /// collections itself, because RefreshInformation clears them first. Only signaled adapters
        /// in one of six states are listed, numbered from 1 in the order shown. Routers come from
        /// two sources that share one running number: detected TR-64 routers, and the default
        /// gateways of adapters whose state is L3IP_Up, looked up through the application's info
        /// interface. Each source falls back to a single "none" entry when it adds nothing.
        /// </summary>
        private void ShowNetworkInformation(AdapterInfo[] adapter, CMIOB_TR64Router[] router)
        {
            // se is reused for each entry that is built. found records whether at least one
            // adapter entry was added.
            SingleEntry se = null;
            bool found = false;

            // Netzadapter
            if (adapter != null && adapter.Length > 0)
            {
                int devNo = 1;
                foreach (AdapterInfo ai in adapter)
                {
                    CMIOB_Adapter pAdapter = ai.cmiob_adapter;

                    // Unsignaled adapters are skipped before their state is checked.
                    if (pAdapter.isSignaled)
                    {
                        if (pAdapter.AdapterState == AdapterStateValues.L3IP_Up ||
                            pAdapter.AdapterState == AdapterStateValues.L2MediaWLan_Down ||
                            pAdapter.AdapterState == AdapterStateValues.MediaConnectStateDormant ||
                            pAdapter.AdapterState == AdapterStateValues.NotInit ||
                            pAdapter.AdapterState == AdapterStateValues.MediaBusy || 
                            pAdapter.AdapterState == AdapterStateValues.Wechselt)
                        {
                            // devNo increases only when an entry is added, so skipped adapters
                            // leave no gaps in the numbering. The same number appears as the "[n]"
                            // suffix on every line of that entry.
                            se = new SingleEntry(string.Format(NLS.DiagnoseNetzwerkNr, devNo));

                            StringBuilder sb = new StringBuilder();

                            sb.AppendFormat("Name: {0} [{1}]", pAdapter.Name, devNo);
                            sb.AppendLine();

                            sb.AppendFormat("NetConnectionID: {0} [{1}]", pAdapter.NetConnectionID, devNo);
                            sb.AppendLine();

                            sb.AppendFormat("MAC: {0} [{1}]", pAdapter.MACAddress, devNo);
                            sb.AppendLine();

                            // Each address list is written as its label followed by the addresses
                            // on the same line, each prefixed with two spaces. A null or empty
                            // list leaves just the label.
                            sb.AppendFormat("IP v4: [{0}]", devNo);
                            if (null != pAdapter.IPAddressv4 && 0 != pAdapter.IPAddressv4.Length)
                            {
                                foreach (String ip in pAdapter.IPAddressv4)
                                {
                                    sb.Append("  ");
                                    sb.Append(ip);
                                }
                            }
                            sb.AppendLine();

                            sb.AppendFormat("IP Subnet v4: [{0}]", devNo);
                            if (null != pAdapter.IPSubnetv4 && 0 != pAdapter.IPSubnetv4.Length)
                            {
                                foreach (String ip in pAdapter.IPSubnetv4)
                                {
                                    sb.Append("  ");
                                    sb.Append(ip);
                                }
                            }

                            sb.AppendLine();
                            sb.AppendFormat("IP Default Gateway v4: [{0}]", devNo);
                            if (null != pAdapter.DefaultIPGatewayIPv4 && 0 != pAdapter.DefaultIPGatewayIPv4.Length)
                            {
                                foreach (String gw in pAdapter.DefaultIPGatewayIPv4)
                                {
                                    sb.Append("  ");
                                    sb.Append(gw);
                                }
                            }

                            sb.AppendLine();
                            sb.AppendFormat("DNS ServerSearch Order v4: [{0}]", devNo);
                            if (null != pAdapter.DNSServerIPv4 && 0 != pAdapter.DNSServerIPv4.Length)
                            {
                                foreach (String dns in pAdapter.DNSServerIPv4)
                                {
                                    sb.Append("  ");
                                    sb.Append(dns);
                                }
                            }
                            sb.AppendLine();

                            string strAdapterState = ConverterNetworkAdapterStatus2String.NetworkAdapterStatus2String(pAdapter.AdapterState);
                            // Sets the traffic light for the entry. L3IP_Up and
                            // MediaConnectStateDormant show true and L2MediaWLan_Down and NotInit
                            // show false, while MediaBusy and Wechselt show null. The first three
                            // states get the tooltip text, the last three the plain status text.
                            // Other states cannot reach this switch because of the filter above.
                            switch (pAdapter.AdapterState)
                            {
                                case AdapterStateValues.L3IP_Up:
                                    {
                                        se.TrafficLightVisibility = Visibility.Visible;
                                        se.Tooltiptext = NLS.DiagnoseNetzStatusTooltip;
                                        se.TrafficLightState = true;
                                        break;
                                    }
                                case AdapterStateValues.L2MediaWLan_Down:
                                    {
                                        se.TrafficLightVisibility = Visibility.Visible;
                                        se.Tooltiptext = NLS.DiagnoseNetzStatusTooltip;
                                        se.TrafficLightState = false;
                                        break;
                                    }
                                case AdapterStateValues.MediaConnectStateDormant:
                                    {
                                        se.TrafficLightVisibility = Visibility.Visible;
                                        se.Tooltiptext = NLS.DiagnoseNetzStatusTooltip;
                                        se.TrafficLightState = true;
                                        break;
                                    }
                                case AdapterStateValues.NotInit:
                                    {
                                        se.TrafficLightVisibility = Visibility.Visible;
                                        se.Tooltiptext = NLS.DiagnoseNetzStatus;
                                        se.TrafficLightState = false;
                                        break;
                                    }
                                case AdapterStateValues.MediaBusy:
                                    {
                                        se.TrafficLightVisibility = Visibility.Visible;
                                        se.Tooltiptext = NLS.DiagnoseNetzStatus;
                                        se.TrafficLightState = null;
                                        break;
                                    }
                                case AdapterStateValues.Wechselt:
                                    {
                                        se.TrafficLightVisibility = Visibility.Visible;
                                        se.Tooltiptext = NLS.DiagnoseNetzStatus;
                                        se.TrafficLightState = null;
                                        break;
                                    }
                            }
                            sb.AppendFormat("Status: {0} [{1}]", strAdapterState, devNo);
                            sb.AppendLine();

                            sb.AppendFormat("Typ: [{0}]", devNo);
                            // The type line shows WLAN or LAN according to IsWlan.
                            if (pAdapter.IsWlan())
                            {
                                sb.Append("WLAN");
                            }
                            else
                            {
                                sb.Append("LAN");
                            }

                            DeviceTcpIpPropHelper.TcpIpProperties tcpInfosExt = ai.adapterTcpProp;
                            // The TCP tuning block is written only when the worker found TCP/IP
                            // properties for this adapter. Each value prints "Standard" when its
                            // default flag is set and the number otherwise.
                            if (null != tcpInfosExt)
                            {
                                sb.AppendLine();
                                sb.AppendFormat("MTU: [{0}]", devNo);
                                if (tcpInfosExt.IsDefaultMTU)
                                {
                                    sb.Append("Standard");
                                }
                                else
                                {
                                    sb.AppendFormat("{0}", tcpInfosExt.MTU);
                                }

                                sb.AppendLine();
                                sb.AppendFormat("TcpRecvSegmentSize: [{0}]", devNo);
                                if (tcpInfosExt.IsDefaultTcpRecvSegmentSize)
                                {
                                    sb.Append("Standard");
                                }
                                else
                                {
                                    sb.AppendFormat("{0}", tcpInfosExt.TcpRecvSegmentSize);
                                }
                                sb.AppendLine();
                                sb.AppendFormat("TcpSendSegmentSize: [{0}]", devNo);
                                if (tcpInfosExt.IsDefaultTcpSendSegmentSize)
                                    sb.Append("Standard");
                                else
                                    sb.AppendFormat("{0}", tcpInfosExt.TcpSendSegmentSize);

                                sb.AppendLine();
                                sb.AppendFormat("TCP Window Size: [{0}]", devNo);
                                if (tcpInfosExt.IsDefaultTcpWindowSize)
                                {
                                    sb.Append("Standard");
                                }
                                else
                                {
                                    sb.AppendFormat("{0}", tcpInfosExt.TcpWindowSize);
                                }

                                sb.AppendLine();
                                sb.AppendFormat("Tcp1323Opts: [{0}]", devNo);
                                // Bit 0x01 and bit 0x02 are each tested and both print with the
                                // same wording. For example, Tcp1323Opts 1 gives "RFC1323 enabled
                                // RFC1323 disabled", and 3 gives "enabled" twice.
                                sb.AppendFormat("{0} {1}",
                                                0x01 == (tcpInfosExt.Tcp1323Opts & 0x01) ? "RFC1323 enabled" : "RFC1323 disabled",
                                                0x02 == (tcpInfosExt.Tcp1323Opts & 0x02) ? "RFC1323 enabled" : "RFC1323 disabled");
                            }

                            se.Data = sb.ToString();

                            vm.NetworkInformation.Add(se);
                            found = true;
                            devNo++;
                        }

                    }
                }
            }

            // found stays false when the array is null or empty, or when no adapter passes both
            // the signaled check and the state check.
            if (!found)
                vm.NetworkInformation.Add(new SingleEntry(NLS.DiagnoseKeineNetzwerkAdapter));


            // Router
            found = false;
            // rtrNo is declared outside the TR-64 loop so that numbering continues into the
            // gateway-based entries below.
            int rtrNo = 1;
            if (router != null && router.Length > 0)
            {
                foreach (CMIOB_TR64Router r in router)
                {
                    if (r.isSignaled)
                    {
                        // Only routers that are signaled and have Visibility Detected get an
                        // entry.
                        if (r.Visibility == Fendavel.MInfraIS2.Info.Visibility.Detected)
                        {
                            se = new SingleEntry(string.Format(NLS.DiagnoseRouterNummer, rtrNo));

                            StringBuilder sb = new StringBuilder();

                            sb.AppendFormat("{0} [{1}]", r.Modelname, rtrNo);
                            sb.AppendLine();
                            
                            // The bit rates are printed only for routers whose WAN access uses
                            // DSL. For other routers each line shows its label with the
                            // not-available text.
                            if (TR064RouterHelper.IsRouterUsingDSLWAN(r))
                            {
                                sb.AppendFormat("{0} [{1}]", r.DownstreamBitRate, rtrNo);
                            }
                            else
                            {
                                sb.AppendFormat("Downstreambitrate: {0} [{1}]", NLS.NotAvailable, rtrNo);
                            }

                            sb.AppendLine();

                            if (TR064RouterHelper.IsRouterUsingDSLWAN(r))
                            {
                                sb.AppendFormat("{0} [{1}]", r.UpstreamBitRate, rtrNo);
                            }
                            else
                            {
                                sb.AppendFormat("Upstreambitrate: {0} [{1}]", NLS.NotAvailable, rtrNo);
                            }

                            sb.AppendLine();

                            sb.AppendFormat("{0} [{1}]", r.Serialnumber, rtrNo);
                            sb.AppendLine();

                            sb.AppendFormat("{0} [{1}]", r.Firmwareversion, rtrNo);
                            sb.AppendLine();

                            string isWanConnectedString;
                            // The connected flag is turned into YES or NO before it goes through
                            // GetWANAccessModeDependableString, which hides it for routers that do
                            // not use DSL.
                            if (r.IsWANConnected)
                            {
                                isWanConnectedString = NLS.YES;
                            }
                            else
                            {
                                isWanConnectedString = NLS.NO;
                            }

                            sb.AppendFormat("{0} [{1}]",
                                GetWANAccessModeDependableString(r, isWanConnectedString),
                                rtrNo);
                            sb.AppendLine();

                            sb.AppendFormat("{0} [{1}]", r.LocalIPAddr, rtrNo);
                            sb.AppendLine();

                            string str = ConverterTR64RouterUptime2String.TR64RouterUptime2String(r.WANUpTime);
                            sb.AppendFormat("{0} [{1}]",
                                GetWANAccessModeDependableString(r, str),
                                rtrNo);
                            sb.AppendLine();

                            sb.AppendFormat("{0} [{1}]",
                                GetWANAccessModeDependableString(r, r.WANIpAddr),
                                rtrNo);
                            sb.AppendLine();

                            str = ConverterTR64RouterConnectionStatus2String.TR64RouterConnectionStatus2String(r);
                            sb.AppendFormat("{0} [{1}]",
                                GetWANAccessModeDependableString(r, str),
                                rtrNo);
                            sb.AppendLine();

                            str = ConverterTR64RouterLastConnectionError2String.TR64RouterLastConnectionError2String(r.LastConnectionError);
                            sb.AppendFormat("{0} [{1}]",
                                GetWANAccessModeDependableString(r, str),
                                rtrNo);
                            sb.AppendLine();

                            // The provisioning code is printed for every router, whatever its WAN
                            // mode.
                            sb.AppendFormat("ProvisioningCode: {0} [{1}]", r.ProvisioningCode, rtrNo);
                            sb.AppendLine();

                            // The WAN access mode line is also printed for every router, turned
                            // into a readable label where one is known.
                            sb.AppendFormat("{0} [{1}]",
                                GetReadableString4WANAccessMode(r.WANAccessMode),
                                rtrNo);
                            sb.AppendLine();

                            se.Data = sb.ToString();

                            vm.RouterInformation.Add(se);
                            found = true;
                            rtrNo++;
                        }
                    }
                }
            }

            // If the running application does not implement ITAHMAppModelMain, the gateway lookup
            // is skipped and only TR-64 routers can set found.
            ObmeRia.Model.ITAHMAppModelMain myApp = Application.Current as ObmeRia.Model.ITAHMAppModelMain;
            MInfraISClientInfoMain infraInterface = null;
            if (myApp != null)
            {
                infraInterface = myApp.GetMInfraISClientInfoMain();

                // ARP Router Liste vom IS verwenden
                CMIOB_IPMac ipMac = null;

                // This reads the _adapter field rather than the adapter parameter.
                // RefreshInformation passes that same field, so both hold the same array.
                if (_adapter != null)
                {
                    foreach (AdapterInfo ai in _adapter)
                    {
                        // Detection of the "online/connected" adapter
                        if (ai.cmiob_adapter.AdapterState == AdapterStateValues.L3IP_Up)
                        {
                            // One entry and one builder are created per adapter in state L3IP_Up.
                            // They are filled and added for each of its default gateways that
                            // resolves to a visible node that is not a hosted device.
                            se = new SingleEntry(string.Format(NLS.DiagnoseRouterNummer, rtrNo));
                            StringBuilder sb = new StringBuilder();

                            if (ai.cmiob_adapter.DefaultIPGatewayIPv4 != null && 0 != ai.cmiob_adapter.DefaultIPGatewayIPv4.Length)
                            {
                                foreach (String gw in ai.cmiob_adapter.DefaultIPGatewayIPv4)
                                {
                                    // Each gateway is looked up by its IP address together with
                                    // the adapter's DeviceID.
                                    ipMac = infraInterface.GetIPMac4IPAndDeviceID(gw, ai.cmiob_adapter.DeviceID);

                                    if (null != ipMac)
                                    {
                                        // Entries of type IPMAC_HOSTED_DEVICE are skipped, as are
                                        // nodes whose Visibility is not Detected.
                                        if (IPMacType.IPMAC_HOSTED_DEVICE != ipMac.NodeTyp)
                                        {
                                            if (ipMac.Visibility == Fendavel.MInfraIS2.Info.Visibility.Detected)
                                            {
                                                sb.AppendFormat("NBName: {0} [{1}]", ipMac.NBName, rtrNo);
                                                sb.AppendLine();

                                                sb.AppendFormat("DNS Name: {0} [{1}]", ipMac.DNSName, rtrNo);
                                                sb.AppendLine();

                                                sb.AppendFormat(NLS.IPAdress0, ipMac.IPAddress, rtrNo);
                                                sb.AppendLine();

                                                sb.AppendFormat("MAC-Adresse: {0} [{1}]", ipMac.MacAddress.ToString(), rtrNo);

                                                found = true;
                                                se.Data = sb.ToString();
                                                vm.RouterInformation.Add(se);
                                                rtrNo++;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // found was reset before the router part, so this reflects only the TR-64 and gateway
            // results, not the adapters.
            if (!found)
                vm.RouterInformation.Add(new SingleEntry(NLS.KeinAktiverRouterVorhanden));
        }

        /// <summary>
        /// Die Methode entfernt den Wert aus dem übergebenden String, wenn der Wert ungültig ist
        /// </summary>
        /// <param name="router">Das Router, für den der String geliefert wird</param>
        /// <param name="str">ein String, der optional einen Wert enthält</param>
        /// <returns>Bei gültigem entfernten Anschlusstyp (CNM) wird der Standardwert '(nicht vorhanden)' zurückgegeben, sonsten der übergebende Wert.</returns>
        private string GetWANAccessModeDependableString(CMIOB_TR64Router router, string str)
        {
            // ShowNetworkInformation uses this for the WAN-connected flag, uptime, WAN IP,
            // connection status and last connection error, so these values appear only for routers
            // that use DSL.
            if (TR064RouterHelper.IsRouterUsingDSLWAN(router))
            {
                return str;
            }
            
            return NLS.NotAvailable;
        }

        /// <summary>
        /// Die Methode liefert einen lesbaren String für den WAN-Access-Mode, wie er im TR64 spezifiziert ist
        /// </summary>
        /// <param name="wanAccessMode">noch nicht abstrahierter Wert des WAN-Access-Modes</param>
        /// <returns>der abstrakte Wert für den WAN-Access-Mode (nur im GUI anzeigbar)</returns>
        private string GetReadableString4WANAccessMode(string wanAccessMode)
        {
            // Lesbare Werte für die GUI zusammen stellen
            if (TR064RouterHelper.IsRouterUsingDSLWAN(wanAccessMode))
            {
                return NLS.DSLPort;
            }

            // The Ethernet-WAN label is the fixed text "EWAN", while the DSL and LTE labels come
            // from the localized strings.
            if (TR064RouterHelper.IsRouterUsingEthernetWAN(wanAccessMode))
            {
                return "EWAN";
            }

            if (TR064RouterHelper.IsRouterUsingMobileWAN(wanAccessMode))
            {
                return NLS.LTEModem;
            }

            // A mode that none of the three checks recognizes is shown as the raw string from the
            // router.
            return wanAccessMode;
        }

        /// <summary>
        /// Adds one entry per RAS device, numbered from 1. Its Data is a name line and a type line,
        /// each with the "[n]" suffix, and no trailing line break. A null or empty array gives the
        /// single "no active RAS" entry.
        /// </summary>
        private void ShowRASInformation(RasDevInfo[] _rasdevsISDNModemPPPoE)
        {
            bool found = false;
            if (_rasdevsISDNModemPPPoE != null && _rasdevsISDNModemPPPoE.Length > 0)
            {
                int devNo = 1;
                foreach (RasDevInfo ri in _rasdevsISDNModemPPPoE)
                {
                    SingleEntry se = new SingleEntry(string.Format(NLS.RASVerbindung, devNo));

                    StringBuilder sb = new StringBuilder();

                    sb.AppendFormat("Name: {0} [{1}]", ri.szDeviceName, devNo);
                    sb.AppendLine();

                    sb.AppendFormat("Type: {0} [{1}]", ri.szDeviceType, devNo);

                    se.Data = sb.ToString();

                    vm.RASInformation.Add(se);
                    found = true;
                    devNo++;
                }
            }

            if (!found)
                vm.RASInformation.Add(new SingleEntry(NLS.DiagnoseKeinAktivesRAS));
        }

        /// <summary>
        /// Adds one entry with the current-test heading and no data to TestInformation.
        /// </summary>
        private void ShowMainBrowserTestInformation()
        {
            SingleEntry sen = new SingleEntry(NLS.CurrentTest);

            vm.TestInformation.Add(sen);
        }
        
        /// <summary>
        /// Each non-empty value becomes its own entry. The "browser not found" entry is added only
        /// when both name and path are null or empty.
        /// </summary>
        private void ShowBrowserInformation(string defaultBrowserName, string defaultBrowserPath)
        {
            bool found = false;
            //DefaultBrowserName
            if (!string.IsNullOrEmpty(defaultBrowserName))
            {
                SingleEntry sen = new SingleEntry(NLS.DiagnoseDefaultBrowserName);
                sen.Data = defaultBrowserName;

                vm.BrowserInformation.Add(sen);
                found = true;
            }

            //DefaultBrowserPath
            if (!string.IsNullOrEmpty(defaultBrowserPath))
            {
                SingleEntry sen = new SingleEntry(NLS.DiagnoseDefaultBrowserPath);
                sen.Data = defaultBrowserPath;

                vm.BrowserInformation.Add(sen);
                found = true;
            }

            if (!found)
                vm.BrowserInformation.Add(new SingleEntry(NLS.BrowserNotFound));
        }

        /// <summary>
        /// A non-empty client name gives one entry. A null or empty name gives the "mail not found"
        /// entry instead.
        /// </summary>
        private void ShowMailInformation(string defaultEmailClient)
        {
            bool found = false;
            //DefaultEmailClient
            if (!string.IsNullOrEmpty(defaultEmailClient))
            {
                SingleEntry sen = new SingleEntry(NLS.DiagnoseDefaultEmailClient);
                sen.Data = defaultEmailClient;

                vm.MailInformation.Add(sen);
                found = true;
            }

            if (!found)
                vm.MailInformation.Add(new SingleEntry(NLS.MailNotfound));

        }

        /// <summary>
        /// Sorts the pairs by keyOrder, skips pairs whose key or value is null or empty, and
        /// translates the rest. The running number i increases only for entries actually added. For
        /// example, with three pairs where the second has an unregistered key, the first and third
        /// appear as numbers 1 and 2. When the list is null or nothing is added,
        /// FailureMessagesForShowInternetInformation supplies the entry.
        /// </summary>
        private void ShowInternetInformation(List<KeyValuePair<string, string>> values)
        {
            bool found = false;

            if (values != null)
            {
                if (values.Count > 0)
                {
                    int i = 1;

                    // SortedKeyValuePair sorts the list passed in, in place, and returns that same
                    // list.
                    foreach (KeyValuePair<string, string> pair in SortedKeyValuePair(values))
                    {
                        if (String.IsNullOrEmpty(pair.Key) || String.IsNullOrEmpty(pair.Value)) continue;

                        string key = pair.Key;
                        string value = pair.Value;
                        try
                        {
                            // The key and value are replaced by the display label and the
                            // converted value. An unregistered key throws here, before any
                            // SingleEntry is created, so that pair adds nothing.
                            TranslateStringsForInternetInformation(ref key, ref value);

                            SingleEntry se = new SingleEntry(string.Format(NLS.DiagnoseInternetNummer, i, key));
                            se.Data = value;

                            vm.InternetAccessInformation.Add(se);
                            found = true;
                            i++;
                        }
                        catch (KeyNotFoundException)
                        {
                            // key is still the untranslated key here, because the lookup throws
                            // before the assignment to key.
                            OutputHelper.WriteLine(string.Format(NLS.DiagnoseInternetKeyInfoDataExisting, key));
                        }
                    }
                }
            }

            if (!found)
            {
                FailureMessagesForShowInternetInformation();
            }
        }

        #region Uebersetzung der Schluesselbezeichnungen der KeyValuePair fuer die ShowInternetInformation-Methode
        /// <summary>
        /// Pairs the display label for a raw internet-information key with the delegate that
        /// converts its value for display.
        /// </summary>
        private class TranslateIIPairs
        {
            public string translatedKey;
            public TranslateIIString translateValue;

            public TranslateIIPairs(string tKey, TranslateIIString tValue)
            {
                translatedKey = tKey;
                translateValue = tValue;
            }
        }

        private delegate string TranslateIIString(string str);

        /// <summary>
        /// Registers four keys. Three pass the value through unchanged. One turns two specific
        /// values into YES or NO and anything else into "???". A duplicate key makes Dictionary.Add
        /// throw ArgumentException, which is logged, and the dictionary is returned with only the
        /// entries added before the duplicate. Because this runs from a static field initializer,
        /// it runs once per type.
        /// </summary>
        private static Dictionary<string, TranslateIIPairs> registerTranslationPairs()
        {
            Dictionary<string, TranslateIIPairs> retVal = new Dictionary<string, TranslateIIPairs>();

            try
            {
                retVal.Add(NLS.str00007, new TranslateIIPairs(NLS.DiagnoseMeineDienste_CURRENT_BASICFW_VERSION, str => str));
                retVal.Add(NLS.str00008, new TranslateIIPairs(NLS.DiagnoseMeineDienste_CURRENT_ROUTERFW_VERSION, (str) =>
                {
                    // The values that reach this converter are never null or empty, because
                    // ShowInternetInformation skips such pairs before translating.
                    if (str.Equals(NLS.str00011))
                        return NLS.YES;
                    else if (str.Equals(NLS.str00010))
                        return NLS.NO;

                    return "???";
                }));
                retVal.Add(NLS.str00009, new TranslateIIPairs(NLS.DiagnoseMeineDienste_WAS_ROUTERFW_UPDATED, (str) => str));
                retVal.Add(NLS.str00011, new TranslateIIPairs(NLS.DiagnoseMeineDienste_ROUTERFW_UPDATE_CHECK_DATE, (str) => str));
            }
            catch (ArgumentException)
            {
                OutputHelper.WriteLine(NLS.DiagnoseMeineDienste_NO_DISTINCT_KEYS);
            }

            return retVal;
        }

        private void TranslateStringsForInternetInformation(ref string key, ref string value)
        {
            // The original key is kept because key is overwritten on the next line, while the
            // value converter still has to be looked up under the original key.
            string origKey = key;

            key = translationPairs[origKey].translatedKey;
            value = translationPairs[origKey].translateValue(value);
        }
        #endregion

        #region Sortieren der Listeneintrage in der ShowInternetInformation-Methode
        /// <summary>
        /// Comparison rules: when both keys are in keyOrder they compare by index difference, and
        /// when only x is in it x comes first; every other case returns 1. For example, with
        /// keyOrder [A, B, C, D], comparing C with A gives 2 - 0 = 2, so A sorts first. An
        /// ArgumentException from List.Sort is caught, and the list is returned in whatever order
        /// it has at that point.
        /// </summary>
        private List<KeyValuePair<string, string>> SortedKeyValuePair(List<KeyValuePair<string, string>> list)
        {
            // A null list throws. ShowInternetInformation checks for null before calling this.
            if (null == list) throw new ArgumentNullException();

            // The array is copied into a list so the comparison can use List.IndexOf, which
            // returns -1 for keys not in keyOrder.
            List<string> temp = new List<string>(keyOrder);

            try
            {
                list.Sort(delegate(KeyValuePair<string, string> x, KeyValuePair<string, string> y)
                {
                    int daX = temp.IndexOf(x.Key);
                    int daY = temp.IndexOf(y.Key);

                    if (daX > -1 && daY > -1)
                        return daX - daY;

                    if (daX > -1) return -1;

                    return 1;
                });
            }
            catch (ArgumentException) 
            {
            }

            return list;
        }
        #endregion

        /// <summary>
        /// When the application model is present, the login-failed entry is added in every branch,
        /// whether or not a configuration is returned and whatever its login status. Only when
        /// Application.Current does not implement ITAHMAppModelMain is the "loading failed" entry
        /// used.
        /// </summary>
        private void FailureMessagesForShowInternetInformation()
        {
            ITAHMAppModelMain a = Application.Current as ITAHMAppModelMain;

            if (a != null)
            {
                ObmeRia.Model.IConfiguration cfg = a.GetIConfiguration();

                if (cfg != null)
                {
                    if (cfg.MeineDiensteLoginStatus == SELROLIAServicesLoginVerificationStatus.NoError)
                    {
                        vm.InternetAccessInformation.Add(new SingleEntry(NLS.LoginScheiterte));
                    }
                    else
                    {
                        vm.InternetAccessInformation.Add(new SingleEntry(NLS.LoginScheiterte));
                    }
                }
                else
                {
                    vm.InternetAccessInformation.Add(new SingleEntry(NLS.LoginScheiterte));
                }
            }
            else
            {
                vm.InternetAccessInformation.Add(new SingleEntry(NLS.LoadingComputerinformationsFailed));
            }
        }

        /// <summary>
        /// A null or empty list gives the single "no errors found" entry. Otherwise each error
        /// becomes one entry, in list order, numbered from 1. The entry's text joins the formatted
        /// timestamp, error code and error message, each template receiving the same number.
        /// </summary>
        private void ShowErrorHistory(LinkedList<ErrorInformation<ErrorCode>> errors)
        {
            if (errors == null || errors.Count == 0)
            {
                vm.ErrorHistory.Add(new SingleEntry(NLS.DiagnoseNoErrorsFound));
                return;
            }

            int i = 1;

            foreach (ErrorInformation<ErrorCode> info in errors)
            {
                // The timestamp uses day.month.year with a 24-hour time including seconds,
                // regardless of the current culture's date format.
                string s = string.Format(NLS.DiagnoseErrorHistory_TimeStampN, i, info.timeStamp.ToString("dd.MM.yyyy HH:mm:ss"));
                s += string.Format(NLS.DiagnoseErrorHistory_ErrorCodeN, i, info.errorCode);
                s += string.Format(NLS.DiagnoseErrorHistory_ErrorMessageN, i, info.errorMessage);

                vm.ErrorHistory.Add(new SingleEntry(s));

                i++;
            }
        }

        /// <summary>
        /// Shows a cancellable progress dialog that runs DlgProgressWorkerThread and then rebuilds
        /// the page. All collections are cleared whether or not the run was cancelled. After a
        /// cancel the sections stay empty, because the Show* methods run only when the dialog was
        /// not cancelled.
        /// </summary>
        internal void RefreshInformation()
        {
            // CpuInfo-Info und Tooltip, Name in ramInfo, harddiskdevice, admin, os
            DlgTProgress dlgTProgress = new DlgTProgress();

            // The dialog is given the page's owner window through SetWndOwnerSafe.
            HelperWindow.SetWndOwnerSafe(dlgTProgress, _PM.wndOwnable);

            dlgTProgress.DialogText = NLS.GettingComputerinformations;
            // Allowing cancel only has an effect between stages, because the worker checks
            // CancellationPending at fixed points and sets e.Cancel there.
            dlgTProgress.CancelAllowed = true;

            // no multiple execution allowed, i have to use a new instance
            DlgProgressSettings dps = new DlgProgressSettings
                                        {
                                            StartIncValue = 0,
                                            EndIncValue = 100,
                                        };
            // The settings range from 0 to 100, which matches the ReportProgress values 30, 40,
            // 60, 65 and 100 used by the worker.
            bool ret = dlgTProgress.RunWorkerThread(dps, DlgProgressWorkerThread);

            vm.NetworkInformation.Clear();
            vm.RouterInformation.Clear();
            vm.SecurityInformation.Clear();
            vm.SystemInformation.Clear();
            vm.MailInformation.Clear();
            vm.BrowserInformation.Clear();
            vm.RASInformation.Clear();
            vm.TestInformation.Clear();
            vm.InternetAccessInformation.Clear();
            vm.ErrorHistory.Clear();

            if (!dlgTProgress.Cancelled)
            {
                // These calls read the backing fields the worker filled before RunWorkerThread
                // returned. The network call also reads _adapter directly for its gateway lookup.
                ShowAllgmeineInformationen(_cpus, _ram, _disks, _isAdmin, _os, _osServicePack);
                ShowNetworkInformation(_adapter, _router);
                ShowRASInformation(_rasdevsISDNModemPPPoE);
                ShowInternetInformation(_internetAccessInformation);
                ShowErrorHistory(_errorHistory);
                ShowBrowserInformation(_defaultBrowserName, _defaultBrowserPath);
                ShowMailInformation(_defaultEmailClient);
            }
        }

        /// <summary>
        /// Collects all data in stages and stores it in the backing fields. It reports progress
        /// before the stages and checks CancellationPending between them, stopping with e.Cancel
        /// set. Fields not reached before a cancel keep their values from an earlier run, but
        /// RefreshInformation does not display them after a cancel. The field writes happen on the
        /// BackgroundWorker thread, and the UI reads them only in RefreshInformation after the
        /// dialog returns.
        /// </summary>
        private void DlgProgressWorkerThread(object sender, DoWorkEventArgs e)
        {
            // The sender is the BackgroundWorker that runs this handler. It is used to report
            // progress and to check for cancellation.
            BackgroundWorker wt = (BackgroundWorker)sender;
            DlgProgressSettings tpts = (DlgProgressSettings)e.Argument;

            wt.ReportProgress(30, NLS.GettingProcessorinformations);
            // The system facts are read in one uninterrupted block, and cancellation is checked
            // only after all of them.
            _cpus = SystemInfos.GetProcessor();
            _ram = SystemInfos.GetRAM();
            _disks = SystemInfos.GetDiskInfos();
            _isAdmin = OSInfo.IsAdmin();
            _os = OSInfo.GetOSName();
            _osServicePack = OSInfo.GetServicePackMajor();

            if (wt.CancellationPending)
            {
                e.Cancel = true;

                return;
            }

            ITAHMAppModelMain a = Application.Current as ObmeRia.Model.ITAHMAppModelMain;
            MInfraISClientInfoMain infraInterface = null;
            if (a != null)
            {
                infraInterface = a.GetMInfraISClientInfoMain();

                if (infraInterface != null)
                {
                    // Forciert die tatsaechliche versorgung der Netzwerkinformatione mit den neuesten Ergebnissen aus den letztem Geraetettests!
                    if (infraInterface.ForceRtrDeviceInfoDataForAllActiveRouter())
                    {
                        Thread.Sleep(5000);
                    }
                }
            }

            if (wt.CancellationPending)
            {
                e.Cancel = true;

                return;
            }


            // Adapterinfos holen
            wt.ReportProgress(40, NLS.GettingNetworkInformations);
            // The fields are reset first so that, without an application model or info interface,
            // both stay null and the page shows the "no adapter" and "no router" entries.
            _adapter = null;
            _router = null;
            if (a != null)
            {
                if (infraInterface != null)
                {
                    CMIOB_Adapter[] iClientAdapter = infraInterface.GetAdapterList();

                    if (iClientAdapter != null)
                    {
                        // AdapterInfo is a struct, so new array elements start with null fields
                        // and are filled in place through the index.
                        _adapter = new AdapterInfo[iClientAdapter.Length];
                        for (int i = 0; i < iClientAdapter.Length; i++)
                        {
                            _adapter[i].cmiob_adapter = iClientAdapter[i];
                            // Each adapter's TCP/IP properties are queried using the string form
                            // of its wmiGUID.
                            _adapter[i].adapterTcpProp = DeviceTcpIpPropHelper.QueryDeviceTcpIpProperties(_adapter[i].cmiob_adapter.wmiGUID.ToString());
                        }
                    }

                    if (wt.CancellationPending)
                    {
                        e.Cancel = true;

                        return;
                    }

                    // Isinformationen holen
                    _router = infraInterface.GetTR64RouterObjects();

                }
            }

            // ras
            wt.ReportProgress(60, NLS.GettingRasInformations);
            if (wt.CancellationPending)
            {
                e.Cancel = true;

                return;
            }

            _rasdevsISDNModemPPPoE = null;

            // Only ISDN, modem and PPPoE devices are enumerated, combined into one flag mask.
            RasDeviceTypeMask devicetypeplus = RasDeviceTypeMask.ISDN | RasDeviceTypeMask.Modem | RasDeviceTypeMask.PPPoE;
            RasDeviceNameFilterOption namePlus = RasDeviceNameFilterOption.Direct;

            // Any result other than ERROR_SUCCESS resets the out array to null, so
            // ShowRASInformation adds its "no active RAS" entry.
            if (RasHelper.RasEnumDevicesEx(devicetypeplus, namePlus, out _rasdevsISDNModemPPPoE) != RasError.ERROR_SUCCESS)
            {
                _rasdevsISDNModemPPPoE = null;
            }

            wt.ReportProgress(65, NLS.BlockingErorInfosOut);
            if (wt.CancellationPending)
            {
                e.Cancel = true;

                return;
            }

            if (a != null)
            {
                // The error history is loaded only when the application model is present.
                // Otherwise _errorHistory keeps whatever value it held before.
                PersistentErrorList<ErrorCode> pel = new PersistentErrorList<ErrorCode>(50, a.GetErrorAssistentErrorLogPath());

                if (pel != null)
                {
                    _errorHistory = pel.List;
                }
                else
                {
                    _errorHistory = null;
                }
            }


            wt.ReportProgress(100, NLS.GettingPartnerInformations);
            if (wt.CancellationPending)
            {
                e.Cancel = true;

                return;
            }

            _defaultBrowserName = null;
            // The default-browser result is stored through its ToString form.
            _defaultBrowserName = Browser.GetDefaultBrowser().ToString();

            _defaultBrowserPath = null;
            // The executable path is returned through the out parameter into _defaultBrowserPath.
            Browser.FindExecReturn br = Browser.GetDefaultBrowserExecutable(out _defaultBrowserPath);

            RegistryError reg = Fendavel.MSystemHlp.OS.EmailClient.GetDefaultEmailClient(out _defaultEmailClient);

            // A registry error clears the client name, so ShowMailInformation adds its "mail not
            // found" entry.
            if (reg != RegistryError.ErrorSuccess)
                _defaultEmailClient = null;
        }


        #region Backing Data
        /// <summary>
        /// Backing fields are written by DlgProgressWorkerThread and read by RefreshInformation and
        /// ShowNetworkInformation. Each refresh overwrites the ones it reaches.
        /// </summary>
        private string[] _cpus;
        private string _ram;
        private DiskDriveInfo[] _disks;
        private bool _isAdmin;
        private string _os;
        private int _osServicePack;
        private AdapterInfo[] _adapter;
        private CMIOB_TR64Router[] _router;
        private RasDevInfo[] _rasdevsISDNModemPPPoE;
        private string _defaultBrowserName;
        private string _defaultBrowserPath;
        private string _defaultEmailClient;
        /// <summary>
        /// ShowInternetInformation receives this list. When it is null, that method falls back to
        /// FailureMessagesForShowInternetInformation.
        /// </summary>
        private List<KeyValuePair<string, string>> _internetAccessInformation;
        private LinkedList<ErrorInformation<ErrorCode>> _errorHistory;

        /// <summary>
        /// Pairs an adapter from the info interface with its queried TCP/IP properties. The
        /// properties may be null, and in that case the TCP block is left out of the adapter's
        /// entry.
        /// </summary>
        private struct AdapterInfo
        {
            public CMIOB_Adapter cmiob_adapter;
            public DeviceTcpIpPropHelper.TcpIpProperties adapterTcpProp;
        }
        #endregion 

    }
}
