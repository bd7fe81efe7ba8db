/*
 * Wraps a network-inventory service client for one registered id. The expected order is Connect,
 * then Register or RegisterOld, optionally SelectMask, then StartScan; StopScan, Unregister and
 * Disconnect end the session. Most public methods read object arrays held by the inner client
 * (adapters, connections, IP/MAC nodes, TR64 routers, WLAN profiles and BSSIDs, RAS entries, UPnP
 * devices, shares). Fetch wrappers turn any exception into null; the methods then filter by
 * isSignaled and Visibility.Detected and return the first or strongest match. Commands reuse the
 * stored id, and the override URL set here travels with StartScan's parameters. The define keeps
 * DebugOutException calls compiled in.
 */
#define DEBUGOUT_EXCEPTION

using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.Container;
using Fendavel.MSystemHlp.HSDB;
using Fendavel.MSystemHlp.NMUpdate;
using Fendavel.MSystemHlp.OS;
using Fendavel.MSystemHlp.Ras;
using Fendavel.MSystemHlp.SystemNetwork;
using Fendavel.MSystemHlp.Web;
using MCommon.Helper;
using MCommon.LocalShare;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MCommon
{
    /// <summary>
    /// Teardown goes through Unregister and Disconnect rather than a Dispose method. Disconnect
    /// disposes the inner client but leaves the field assigned, so this instance needs a fresh
    /// Connect before it can talk to the service again.
    /// </summary>
    public class MInfraISClientInfoMain : IClientInfoMainForceScanMode  // kein IDisposable, falls wiederholt aufgerufen
    {
        /// <summary>
        /// minimaler Interface
        /// </summary>
        private MInfraISClientInfo _client;

        /// <summary>
        /// Callback Impl, die wird woanders gesetzt
        /// </summary>
        public MInfraISClientInfoCBImpl CBImpl { get; set; }


        /// <summary>
        /// Guid
        /// </summary>
        private Guid _id;

        /// <summary>
        /// Prio
        /// </summary>
        public int _prio;

        /// <summary>
        /// Root path handed to StartScan. It is stored before the client check, so it is kept even
        /// when no client is connected and no scan is started.
        /// </summary>
        public string _ClientDataRootPath;

        /// <summary>
        /// Params Callback
        /// </summary>
        public IStartScanParamsCallback _startParamsCB;

        /// <summary>
        /// Override URL chosen by SetalvoZoOverrideUrl: a fixed constant when set, the empty string
        /// when cleared, and null until that method is first called. StartScan copies it into the
        /// scan parameters, so it must be set before StartScan to be part of them.
        /// </summary>
        private string _MobileOverrideUrl;

        /// <summary>
        /// Substitute scan start in DateTime ticks. CalcReqScanUpTimeWaitSecs sets it when the
        /// service reports a scan start that is not in the past. Nothing in this class clears it,
        /// so once set, every later wait calculation measures from it.
        /// </summary>
        private long? _fakeScanSinceTicks;

        /// <summary>
        /// Set by RegisterOld after a successful registration. SelectMask then answers
        /// VersionNotSupported without calling the service. Register does not reset it to false.
        /// </summary>
        private bool _isOldService;

        /// <summary>
        /// Last mask the service accepted through SelectMask; it stays unchanged when the call is
        /// refused, throws, or no client exists.
        /// </summary>
        internal CMIOBObjectMask _selectedMask;

        /// <summary>
        /// Constructor
        /// </summary>
        public MInfraISClientInfoMain()
        {
        }

        /// <summary>
        /// Returns true at the first profile that is detected, signaled, not a hotspot and named,
        /// and that WlanHelper reports as user-created for its device GUID. An unavailable list or
        /// no match gives false.
        /// </summary>
        public bool UserCreatedWLanProfileExists()
        {
            bool result = false;

            // The wrapper returns null when the inner client is missing or the fetch throws, so
            // the null test also covers a call made before Connect.
            var all = GetWLanProfileObjects();
            if (all != null)
            {
                foreach (var each in all)
                {
                    // Null entries and nameless profiles are filtered out before the helper runs,
                    // so it never receives a null name.
                    if ((each != null) && (each.Visibility == Visibility.Detected) && each.isSignaled
                        && !each.IsHotspot
                        && each.Name != null)
                    {
                        if (WlanHelper.IsUserCreatedProfile(each.DeviceGUID, each.Name))
                        {
                            result = true;
                            break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Same walk as the WLAN profile check with the hotspot condition inverted: only hotspot
        /// profiles can make the result true.
        /// </summary>
        public bool UserCreatedHotspotProfileExists()
        {
            bool result = false;

            var all = GetWLanProfileObjects();
            if (all != null)
            {
                foreach (var each in all)
                {
                    if ((each != null) && (each.Visibility == Visibility.Detected) && each.isSignaled
                        && each.IsHotspot
                        && each.Name != null)
                    {
                        if (WlanHelper.IsUserCreatedProfile(each.DeviceGUID, each.Name))
                        {
                            result = true;
                            break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// True when any signaled LAN connection reports its adapter in L3IP_Up. A LAN connection
        /// in any other adapter state does not count, even if it is signaled.
        /// </summary>
        public bool ActiveLANConnectionExists()
        {
            bool result = false;

            var all = GetConnectionObjects();
            if (all != null)
            {
                foreach (var each in all)
                {
                    if ((ConnectionType.LAN == each.eConnectionType) && each.isSignaled
                        && (AdapterStateValues.L3IP_Up == each.LanAdapterState))
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Looks for a share on a remote node. The node must be signaled and seen on at least one
        /// adapter, and one of its NetBIOS shares must be currently seen and not a hidden printer
        /// share.
        /// </summary>
        public bool NetworkShareExists()
        {
            bool result = false;

            var all = GetIPMacObjects();
            if (all != null)
            {
                foreach (var each in all)
                {
                    if ((each != null) && each.isSignaled
                        && IPMacHelper.IsMinOneAdapterRefDetected(each.Adapter_RefList))
                    {
                        // Nodes without a NetBIOS share list, or whose extended share array is
                        // null, are passed over without ending the search.
                        if ((each.NBShareList != null)
                            && (each.NBShareList.SharesEx != null)
                            )
                        {
                            foreach (var eachShare in each.NBShareList.SharesEx)
                            {
                                // The hidden-printer filter is applied together with IsSeen, so a
                                // visible printer share with the hidden suffix still does not
                                // count. The first qualifying share returns at once from both
                                // loops.
                                if ((eachShare != null)
                                    && (!LocalShareHelper.IsHiddenPrinterShare(eachShare.Name))  //  sonst zählen Win10 Printer shares mit $: NMN$
                                    &&  eachShare.IsSeen  // aktiv sichtbar
                                    )
                                {
                                    result = true;
                                    return result;
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }



        /// <summary>
        /// Checks the computer's own share list. A detected, signaled computer entry must hold at
        /// least one disk-drive share that is not a hidden printer share; shares of any other type
        /// never count.
        /// </summary>
        public bool LocalShareExists()
        {
            bool result = false;

            var all = GetComputerExtendedObjects();
            if (all != null)
            {
                foreach (var each in all)
                {
                    if ((each != null) && each.isSignaled
                        && (each.Visibility == Visibility.Detected) // sichtbar
                        )
                    {
                        // An entry without a share list or with a null share array is skipped, and
                        // the outer loop moves on to the next computer entry.
                        if ((each.LocShareList != null) && (each.LocShareList.LocalShares != null))
                        {
                            foreach (var eachShare in each.LocShareList.LocalShares)
                            {
                                if ((eachShare != null)
                                    && (eachShare.Type == Fendavel.MInfraIS2.Info.ShareType.DISK_DRIVE)
                                    && (!LocalShareHelper.IsHiddenPrinterShare(eachShare.Name))  //  sonst zählen Win10 Printer shares mit $: NMN$
                                    )
                                {
                                    result = true;
                                    return result;
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Same walk as LocalShareExists, but a disk share counts only if LocalShareHelper also
        /// reports its name as user-created. This result can therefore only be true when
        /// LocalShareExists is true as well.
        /// </summary>
        public bool UserCreatedLocalShareExists()
        {
            bool result = false;

            var all = GetComputerExtendedObjects();
            if (all != null)
            {
                foreach (var each in all)
                {
                    if ((each != null) && each.isSignaled
                        && (Visibility.Detected == each.Visibility) // sichtbar
                        )
                    {
                        if ((each.LocShareList != null) && (each.LocShareList.LocalShares != null))
                        {
                            foreach (var eachShare in each.LocShareList.LocalShares)
                            {
                                if ((eachShare != null)
                                    && (eachShare.Type == Fendavel.MInfraIS2.Info.ShareType.DISK_DRIVE)
                                    && (!LocalShareHelper.IsHiddenPrinterShare(eachShare.Name))  //  sonst zählen Win10 Printer shares mit $: NMN$
                                    && (LocalShareHelper.IsUserCreatedLocalShare(eachShare.Name))  // anwendungsspezifisch
                                    )
                                {
                                    result = true;
                                    return result;
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// True for the first detected, signaled TR64 router whose own model check on the router
        /// object returns true; null entries are skipped.
        /// </summary>
        public bool SpeedportRouterExists()
        {
            bool result = false;

            var all = GetTR64RouterObjects();
            if (all != null)
            {
                foreach (var each in all)
                {
                    if ((each != null) && each.isSignaled
                        && (Visibility.Detected == each.Visibility) // sichtbar
                        && each.IsSpeedport())
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Scans IP/MAC nodes for a signaled HomePlug node that is seen on an adapter and whose
        /// HomePlug model is LEAPowerline. HomePlugInfo is read directly, so HomePlug nodes must
        /// carry it.
        /// </summary>
        public bool SpeedportPowerlanExists()
        {
            bool result = false;

            var all = GetIPMacObjects();
            if (all != null)
            {
                foreach (var each in all)
                {
                    if (   each.isSignaled
                        && (IPMacType.HomePlug == each.NodeTyp)
                        && IPMacHelper.IsMinOneAdapterRefDetected(each.Adapter_RefList)
                        && (HomePlugModel.LEAPowerline == each.HomePlugInfo.HomePlugModel))
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Consults two sources in turn: first NetBIOS printer shares on reachable IP/MAC nodes,
        /// then UPnP devices classified as printers. A seen NetBIOS printer share returns at once;
        /// the UPnP pass runs only when none was found.
        /// </summary>
        public bool NetworkPrinterExists()
        {
            bool result = false;

            var all4NetBios = GetIPMacObjects();
            if (all4NetBios != null)
            {
                foreach (var each in all4NetBios)
                {
                    if (   (each != null) 
                        && each.isSignaled
                        && IPMacHelper.IsMinOneAdapterRefDetected(each.Adapter_RefList))
                    {
                        // Netbios Printer
                        if (each.NBPrinter != null && each.NBPrinter.SharesEx != null)
                        {
                            // Any printer share marked as seen is enough; unlike the file-share
                            // checks, no hidden-name filter is applied here.
                            foreach (var eachShare in each.NBPrinter.SharesEx)
                            {
                                if ((eachShare != null)
                                    && (eachShare.IsSeen)  // aktiv sichtbar
                                    )
                                {
                                    result = true;
                                    return result;
                                }
                            }
                        }
                    }
                }
            }

            // UPnP devices are fetched separately, and a failed fetch here only skips this second
            // source.
            var all4UPnP = GetUPnPDeviceObjects();
            if (all4UPnP != null)
            {
                foreach (var each in all4UPnP)
                {
                    if (   (each != null) 
                        && each.isSignaled
                        && (Visibility.Detected == each.Visibility)
                        && UPnPDeviceHelper.IsPrinter(each))
                    {
                        result = true;
                        break;
                    }
                }
            }
            
            return result;
        }

        /// <summary>
        /// Same two-stage search as NetworkPrinterExists, here for a bridge device. First the HTTP
        /// fingerprint of each reachable IP/MAC node is matched against three bridge device types,
        /// then detected UPnP devices are checked with the UPnP helper.
        /// </summary>
        public bool SpeedportBridgeExists()
        {
            bool result = false;

            var all4Http = GetIPMacObjects();
            if (all4Http != null)
            {
                foreach (var each in all4Http)
                {
                    if (  (each != null)
                        && each.isSignaled
                        && IPMacHelper.IsMinOneAdapterRefDetected(each.Adapter_RefList))
                    {
                        // Nodes without HTTP information cannot match and are skipped; any one of
                        // the three bridge variants ends the search with true.
                        if (each.HttpInfo != null)
                        {
                            // Speedport Bridge
                            if (   (HTTPDeviceType.Speedport_W_100_Bridge == each.HttpInfo.Device)
                                || (HTTPDeviceType.Speedport_W_100_Bridge_RouterAdapter == each.HttpInfo.Device)
                                || (HTTPDeviceType.Speedport_W_100_Bridge_MediaReceiverAdapter == each.HttpInfo.Device)
                                )
                            {
                                result = true;
                                return result;
                            }
                        }
                    }
                }
            }

            var all4UPnP = GetUPnPDeviceObjects();
            if (all4UPnP != null)
            {
                foreach (var each in all4UPnP)
                {
                    if ((each != null) 
                        && each.isSignaled
                        && (Visibility.Detected == each.Visibility)
                        && UPnPDeviceHelper.IsSpeedportW102Bridge(each))
                    {
                        result = true;
                        break;
                    }
                }
            }
            

            return result;
        }

        /// <summary>
        /// Finds the reachable repeater node with the given MAC. The node must be signaled, carry
        /// special HTTP detection of the repeater type, and be seen on at least one adapter. A null
        /// MAC or unavailable list gives null.
        /// </summary>
        public CMIOB_IPMac GetAvailableRepeaterIPMac4Mac(MACAddress macOfRepeater)
        {
            CMIOB_IPMac result = null;

            if (macOfRepeater == null)
                return result;

            var all = GetIPMacObjects();
            if (all == null)
                return result;

            foreach (var each in all)
            {
                // Object.Equals returns false when the node has no MAC and otherwise defers to the
                // MAC type's Equals, so equality is by value only if that type defines it.
                if ((each.isSignaled)
                    && (each.HttpInfoSpecial != null)
                    && (HTTPSpecialDetectType.Speedport_W_100_Repeater == each.HttpInfoSpecial.SpecialType)
                    && IPMacHelper.IsMinOneAdapterRefDetected(each.Adapter_RefList)
                    && (Object.Equals(macOfRepeater, each.MacAddress)))
                {
                    result = each;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Collects repeaters for which the service reports an available firmware update and that
        /// report a non-empty firmware version and model name. Returns null only when the node list
        /// is unavailable; otherwise it returns a list that may be empty.
        /// </summary>
        public List<CMIOB_IPMac> GetAvailableUpdateableRepeaters()
        {
            var all = GetIPMacObjects();
            if (all == null)
                return null;

            var result = new List<CMIOB_IPMac>();
            foreach (var each in all)
            {
                if ((each.isSignaled)
                    && (each.HttpInfoSpecial != null)
                    && (HTTPSpecialDetectType.Speedport_W_100_Repeater == each.HttpInfoSpecial.SpecialType)
                    && (each.UpdateInfo != null)
                    && (Fendavel.MInfraIS2.Info.FWUpdateState.Available == each.UpdateInfo.FWUpdateState)
                    && (each.HttpInfoSpecial != null)
                    && (!String.IsNullOrEmpty(each.HttpInfoSpecial.FirmwareVersion))
                    && (!String.IsNullOrEmpty(each.HttpInfoSpecial.ModelName))
                    && IPMacHelper.IsMinOneAdapterRefDetected(each.Adapter_RefList))
                    result.Add(each);
            }
            return result;
        }

        /// <summary>
        /// HomePlug counterpart of the repeater lookup. The node type alone decides; no HTTP
        /// detection is required, and a null MAC or unavailable list gives null.
        /// </summary>
        public CMIOB_IPMac GetAvailableHomePlugIPMac4Mac(MACAddress macOfHomePlug)
        {
            CMIOB_IPMac result = null;

            if (macOfHomePlug == null)
                return result;

            var all = GetIPMacObjects();
            if (all == null)
                return result;

            foreach (var each in all)
            {
                if ((each.isSignaled) 
                    && (IPMacType.HomePlug == each.NodeTyp)
                    && IPMacHelper.IsMinOneAdapterRefDetected(each.Adapter_RefList)
                    && (Object.Equals(macOfHomePlug, each.MacAddress)))
                {
                    result = each;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Lists HomePlug nodes seen on an adapter that have an available firmware update. The
        /// result is null when the node list is unavailable and an empty list when none qualify; no
        /// version or model fields are required.
        /// </summary>
        public List<CMIOB_IPMac> GetAvailableUpdateableHomeplugs()
        {
            var all = GetIPMacObjects();
            if (all == null)
                return null;

            var result = new List<CMIOB_IPMac>();
            foreach (var each in all)
            {
                if ((each.isSignaled)
                    && (IPMacType.HomePlug == each.NodeTyp)
                    && (each.UpdateInfo != null)
                    && (Fendavel.MInfraIS2.Info.FWUpdateState.Available == each.UpdateInfo.FWUpdateState)
                    && IPMacHelper.IsMinOneAdapterRefDetected(each.Adapter_RefList)
                    )
                    result.Add(each);
            }
            return result;
        }

        /// <summary>
        /// Resolves the objects attached to one IP/MAC node. The out parameters receive at most one
        /// TR64 router whose router MAC equals the node's MAC, and every detected, signaled UPnP
        /// device with the same IP address.
        /// </summary>
        public void GetAdditionalObjects4IPMac(CMIOB_IPMac ipmac, out CMIOB_TR64Router outTr64Router, out CMIOB_UPnPDevice[] outUpnpDevices)
        {
            // Both outputs start as null so that every early return leaves them defined.
            outTr64Router = null;
            outUpnpDevices = null;
            if (ipmac == null)
                return;

            CMIOB_TR64Router[] tr64RoutarAll = GetTR64RouterObjects();
            if (tr64RoutarAll != null)
            {
                foreach (var eachRouter in tr64RoutarAll)
                {
                    // Router matching ignores visibility and signaling, and the first MAC match
                    // wins.
                    if (Object.Equals(eachRouter.MacAddressRtr, ipmac.MacAddress))
                    {
                        outTr64Router = eachRouter; // 1:1
                        break;
                    }
                }
            }

            var listUpnp = new List<CMIOB_UPnPDevice>();
            CMIOB_UPnPDevice[] upnpDevices = GetUPnPDeviceObjects();
            if (upnpDevices != null)
            {
                foreach (var eachDevice in upnpDevices)
                {
                    // Devices with an empty address are excluded first, so a device and a node
                    // that both lack an address are never paired.
                    if (!String.IsNullOrEmpty(eachDevice.IPAddress)
                        && (Visibility.Detected == eachDevice.Visibility)
                        && eachDevice.isSignaled
                        && String.Equals(eachDevice.IPAddress, ipmac.IPAddress)) // 1:n
                    {
                        listUpnp.Add(eachDevice); 
                    }
                }
            }
            // The UPnP output stays null instead of becoming an empty array when nothing matched,
            // so callers test for null.
            if (listUpnp.Count > 0)
                outUpnpDevices = listUpnp.ToArray();
        }

        /// <summary>
        /// Finds a profile by name. String.Compare without options is culture-sensitive and
        /// case-sensitive. With detectedOnly false, profiles that are no longer detected also
        /// match. A null or empty name returns null without scanning.
        /// </summary>
        public CMIOB_WLanProfile GetWLanProfile4ProfName(string profName, bool detectedOnly)
        {
            CMIOB_WLanProfile result = null;
            var profArr = GetWLanProfileObjects();
            if ((profArr != null) && (!String.IsNullOrEmpty(profName)))
            {
                foreach (CMIOB_WLanProfile each in profArr)
                {
                    if (!detectedOnly
                        || (each.Visibility == Visibility.Detected))
                    {
                        if (String.Compare(each.Name, profName) == 0)
                        {
                            result = each;
                            break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Same lookup restricted to one interface: both the name and the device GUID must match,
        /// so profiles with the same name on other interfaces are skipped.
        /// </summary>
        public CMIOB_WLanProfile GetWLanProfile4ProfName(Guid interfaceGuid, string profName, bool detectedOnly)
        {
            CMIOB_WLanProfile result = null;
            var profArr = GetWLanProfileObjects();
            if ((profArr != null) && (!String.IsNullOrEmpty(profName)))
            {
                foreach (CMIOB_WLanProfile each in profArr)
                {
                    if (!detectedOnly
                        || (each.Visibility == Visibility.Detected))
                    {
                        if ((String.Compare(each.Name, profName) == 0)
                

                            && (Guid.Equals(interfaceGuid, each.DeviceGUID)))
                        {
                            result = each;
                            break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Looks up by SSID instead of profile name and returns the first hit; when several
        /// profiles share one SSID, the array order decides.
        /// </summary>
        public CMIOB_WLanProfile GetWLanProfile4Ssid(string ssid, bool detectedOnly)
        {
            CMIOB_WLanProfile result = null;
            var profArr = GetWLanProfileObjects();
            if ((profArr != null) && (!String.IsNullOrEmpty(ssid)))     // keine leere ssid!
            {
                foreach (CMIOB_WLanProfile each in profArr)
                {
                    if (!detectedOnly
                        || (each.Visibility == Visibility.Detected))
                    {
                        if (String.Compare(each.SSID, ssid) == 0)
                        {
                            result = each;
                            break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Interface-scoped SSID lookup that returns the first profile on that device GUID carrying
        /// the SSID.
        /// </summary>
        public CMIOB_WLanProfile GetWLanProfile4Ssid(Guid interfaceGuid, string ssid, bool detectedOnly)
        {
            CMIOB_WLanProfile result = null;
            var profArr = GetWLanProfileObjects();
            if ((profArr != null) && (!String.IsNullOrEmpty(ssid)))     // keine leere ssid!
            {
                foreach (CMIOB_WLanProfile each in profArr)
                {
                    if (!detectedOnly
                        || (each.Visibility == Visibility.Detected))
                    {
                        if ((String.Compare(each.SSID, ssid) == 0)
                            && (Guid.Equals(interfaceGuid, each.DeviceGUID)))
                        {
                            result = each;
                            break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns every profile for the SSID on the interface rather than the first. The array is
        /// empty but never null, including when the list is unavailable or the SSID is empty.
        /// </summary>
        public CMIOB_WLanProfile[] GetWLanProfiles4Ssid(Guid interfaceGuid, string ssid, bool detectedOnly)
        {
            List<CMIOB_WLanProfile> result = new List<CMIOB_WLanProfile>();
            var profArr = GetWLanProfileObjects();
            if ((profArr != null) && (!String.IsNullOrEmpty(ssid)))     // keine leere ssid!
            {
                foreach (CMIOB_WLanProfile each in profArr)
                {
                    if (!detectedOnly
                        || (each.Visibility == Visibility.Detected))
                    {
                        if ((String.Compare(each.SSID, ssid) == 0)
                            && (Guid.Equals(interfaceGuid, each.DeviceGUID)))
                        {
                            result.Add(each);
                        }
                    }
                }
            }
            return result.ToArray();
        }


        /// <summary>
        /// Lazy filter over the profile array, fetched only when enumeration starts. When the array
        /// is unavailable it yields one null element instead of nothing, so callers must handle a
        /// null item.
        /// </summary>
        public IEnumerable<CMIOB_WLanProfile> GetWLanProfileObjects(Predicate<CMIOB_WLanProfile> pred)
        {
            var arr = GetWLanProfileObjects();
            if (arr != null)
            {
                foreach (CMIOB_WLanProfile msg in arr)
                {
                    if (pred(msg))
                    {
                        yield return msg;
                    }
                }
            }
            else
            {
                yield return null;
            }
        }

        /// <summary>
        /// Stops at the first connected, signaled RAS connection, so the counter acts as a flag. It
        /// reads the inner client directly, so a missing client or failing call is caught, logged
        /// and reported as offline.
        /// </summary>
        public bool IsRasOnline()
        {
            int connectedCounter = 0;
            try
            {
                CMIOB_Connection[] conArr = this._client.GetConnectionObjects();
                if (conArr == null)
                    return false;

                foreach (CMIOB_Connection con in conArr)
                {
                    if (con.eConnectionType == ConnectionType.RAS && con.RASConnected && con.isSignaled)
                    {
                        connectedCounter++;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                DebugOutException("IsRasOnline Exception: " + ex.Message);
            }


            if (connectedCounter <= 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Finds a RAS entry by GUID, optionally only among detected entries; null when the list is
        /// unavailable or no GUID matches.
        /// </summary>
        public CMIOB_RASEntry GetRASEntry(Guid guid, bool detectedOnly)
        {
            CMIOB_RASEntry result = null;
            var rasArr = GetRASEntryObjects();
            if (rasArr != null)
            {
                foreach (CMIOB_RASEntry each in rasArr)
                {
                    if (!detectedOnly
                        || (each.Visibility == Visibility.Detected))
                    {
                        if (guid == each.Guid)
                        {
                            result = each;
                            break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Matches a BSSID object by access-point MAC, ignoring visibility and signaling; a null
        /// MAC returns null before any comparison.
        /// </summary>
        public CMIOB_WLanBssid GetWLanBssid4Bssid(MACAddress mACAddress)
        {
            CMIOB_WLanBssid result = null;
            var bssidArr = GetWLanBssidObjects();
            if ((bssidArr != null) && (mACAddress != null))
            {
                foreach (CMIOB_WLanBssid each in bssidArr)
                {
                    if (mACAddress.Equals(each.Bssid))
                    {
                        result = each;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Predicate filter over BSSIDs with the same null-element behaviour as the profile filter.
        /// The array is fetched once for the null test and again for the loop.
        /// </summary>
        public IEnumerable<CMIOB_WLanBssid> GetWLanBssidObjects(Predicate<CMIOB_WLanBssid> pred)
        {
            if (GetWLanBssidObjects() != null)
            {
                foreach (CMIOB_WLanBssid msg in GetWLanBssidObjects())
                {
                    if (pred(msg))
                    {
                        yield return msg;
                    }
                }
            }
            else
            {
                yield return null;
            }
        }

        /// <summary>
        /// Returns the first BSSID seen by the given adapter whose SSID matches exactly. Visibility
        /// is not checked, and an empty SSID returns null.
        /// </summary>
        public CMIOB_WLanBssid GetWLanBssid(Guid interfaceGuid, string ssid)
        {
            CMIOB_WLanBssid result = null;

            var bssidArr = GetWLanBssidObjects();
            if ((bssidArr != null) && (!String.IsNullOrEmpty(ssid)))     // keine leere ssid!
            {
                foreach (var each in bssidArr)
                {
                    if ((each.AdapterGuid == interfaceGuid) && (String.Compare(ssid, each.Ssid) == 0))
                    {
                        result = each;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Requires both the BSSID MAC and the device ID string. The device ID is compared with
        /// ordinal string Equals, so its formatting must match the one stored on the BSSID object.
        /// </summary>
        public CMIOB_WLanBssid GetWLanBssid4BssidAndDeviceGuid(MACAddress mACAddress, string deviceID)
        {
            CMIOB_WLanBssid result = null;
            var bssidArr = GetWLanBssidObjects();
            if ((bssidArr == null) || (mACAddress == null) || (deviceID == null))
                return null;

            foreach (CMIOB_WLanBssid each in bssidArr)
            {
                if (mACAddress.Equals(each.Bssid) && deviceID.Equals(each.DeviceID))
                {
                    result = each;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// True when any currently connected WLAN connection uses a BSSID flagged as hotspot. The
        /// BSSID list is fetched again for every connection; a failed fetch skips that connection
        /// and does not end the check.
        /// </summary>
        public bool IsConnectedToHotspot()
        {
            List<CMIOB_Connection> conns = GetCurrentlyConnectedWLAN();

            if (conns != null)
            {
                foreach (var con in GetCurrentlyConnectedWLAN())
                {
                    CMIOB_WLanBssid[] bssidObjects = GetWLanBssidObjects();
                    if (bssidObjects != null)
                    {
                        foreach (CMIOB_WLanBssid bssidObj in bssidObjects)
                        {
                            // The connection's BSSID key is compared with each BSSID's MAC through
                            // its Equals, so WLANBSSID_Key must be set on every connected WLAN
                            // connection.
                            if (bssidObj.IsHotspot && (con.WLANBSSID_Key.Equals(bssidObj.Bssid)))
                                return true;
                        }
                    }
                }
            }
            return false;
        }



        /// <summary>
        /// A router counts as reached over WLAN only when its last-seen adapter is found, signaled
        /// and of wireless type; any missing piece gives false.
        /// </summary>
        public bool IsTR64RouterConnectedViaWLAN(CMIOB_TR64Router router)
        {
            bool result = false;
            CMIOB_Adapter adap = this.GetAdapter4TR64Router(router);
            if (adap != null && adap.isSignaled)
            {
                result = adap.IsWlan();
            }
            return result;
        }

        /// <summary>
        /// Returns the adapter on which a detected, signaled router was last seen. Passing
        /// foundOnly excludes adapters that exist only as NotFoundButInDB records.
        /// </summary>
        public CMIOB_Adapter GetAdapter4TR64Router(CMIOB_TR64Router router)
        {
            if (router == null)
            {
                return null;
            }

            if (!router.isSignaled)
            {
                return null;
            }

            if (router.Visibility != Visibility.Detected)
            {
                return null;
            }

            return GetAdapter4ID(router.DeviceIDAdapterLastSeen_Ref, true);
        }

        /// <summary>
        /// Uses the same guards as GetAdapter4TR64Router but exposes only the adapter's interface
        /// type; null means the router or its adapter could not be used.
        /// </summary>
        public NetwInterfaceTypeValues? GetNetwInterfaceType4TR64Router(CMIOB_TR64Router router)
        {
            NetwInterfaceTypeValues? result = null;

            if (router == null)
            {
                return result;
            }

            if (!router.isSignaled)
            {
                return result;
            }

            if (router.Visibility != Visibility.Detected)
            {
                return result;
            }

            CMIOB_Adapter adap = GetAdapter4ID(router.DeviceIDAdapterLastSeen_Ref, true);
            if (adap != null)
            {
                result = adap.NetwInterfaceType;
            }
            return result;
        }

        /// <summary>
        /// Treats the router's MAC as the BSSID of its wireless access point and looks it up.
        /// Routers without any adapter reference are rejected first.
        /// </summary>
        public CMIOB_WLanBssid GetWlanBssid4TR64Router(CMIOB_TR64Router router)
        {
            if (router == null)
            {
                return null;
            }

            if (!router.isSignaled)
            {
                return null;
            }

            if (router.Visibility != Visibility.Detected)
            {
                return null;
            }

            if ((router.Adapter_RefList == null) || (router.Adapter_RefList.adapters == null) || (router.Adapter_RefList.adapters.Length == 0))
            {
                return null;
            }

            return GetWLanBssid4Bssid(router.MacAddressRtr);
        }



        /// <summary>
        /// Finds the detected router last seen on the given adapter. The DeviceID strings are
        /// compared with the equality operator, so case and format must agree.
        /// </summary>
        public CMIOB_TR64Router GetTR64Router4Adapter(CMIOB_Adapter adapter)
        {
            CMIOB_TR64Router result = null;
            if (adapter == null)
            {
                return result;
            }

            CMIOB_TR64Router[] arr = GetTR64RouterObjects();
            if (arr != null)
            {
                foreach (CMIOB_TR64Router each in arr)
                {
                    if ((each.DeviceIDAdapterLastSeen_Ref == adapter.DeviceID)
                        && (Visibility.Detected == each.Visibility))  // !!!
                    {
                        result = each;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Only router-type connections carry the serial number key used for the lookup; any other
        /// type, or null, returns null.
        /// </summary>
        public CMIOB_TR64Router GetTR64Router4ConnectionTypeRouter(CMIOB_Connection connection)  // Router verbindung!)
        {
            CMIOB_TR64Router result = null;
            if ((connection == null) || (connection.eConnectionType != ConnectionType.Router))
            {
                return result;
            }
            result = GetTR64Router4SerialNumber(connection.RtrSerialnumber_Key);
            return result;
        }

        /// <summary>
        /// Exact, culture-sensitive, case-sensitive serial number match with no visibility or
        /// signaling filter; an empty serial returns null.
        /// </summary>
        public CMIOB_TR64Router GetTR64Router4SerialNumber(string serialNumber)
        {
            CMIOB_TR64Router result = null;
            if (String.IsNullOrEmpty(serialNumber))
            {
                return result;
            }

            CMIOB_TR64Router[] arr = GetTR64RouterObjects();
            if (arr != null)
            {
                foreach (CMIOB_TR64Router each in arr)
                {
                    if (String.Compare(each.Serialnumber, serialNumber) == 0)
                    {
                        result = each;
                        break;
                    }
                }

            }
            return result;
        }

        /// <summary>
        /// Returns the first detected, signaled router of the requested type; visibility is read
        /// through the _Visibility field here.
        /// </summary>
        public CMIOB_TR64Router GetActiveTR64Router4RouterTyp(InfoRouterType tr064_RtrType)
        {
            CMIOB_TR64Router result = null;

            CMIOB_TR64Router[] arr = GetTR64RouterObjects();
            if (arr != null)
            {
                foreach (CMIOB_TR64Router each in arr)
                {
                    if (   (each.RouterType == tr064_RtrType)
                        && (Visibility.Detected == each._Visibility) // sichtbar
                        && each.isSignaled
                        )
                    {
                        result = each;
                        break;
                    }
                }


            }

            return result;
        }

        /// <summary>
        /// Picks the gateway router behind the default route. The loop keeps overwriting each
        /// candidate until both a best-route and a best-proxy-route connection are found, and the
        /// proxy one is then preferred.
        /// </summary>
        public CMIOB_TR64Router GetDefaultGatewayTR64Router()
        {
            CMIOB_TR64Router result = null;
            CMIOB_Connection bestRouteCon = null;
            CMIOB_Connection bestProxyRouteCon = null;

            CMIOB_Connection[] conArr = GetConnectionObjects();
            if (conArr != null)
            {
                foreach (CMIOB_Connection con in conArr)
                {
                    // BestRoute
                    if (  con.isSignaled
                        && con.IsBestRoute)
                    {
                        bestRouteCon = con;
                    }
                    // BestProxyRoute
                    if (  con.isSignaled
                        && con.IsBestProxyRoute)
                    {
                        bestProxyRouteCon = con;
                    }
                    
                    if ((bestRouteCon != null) && (bestProxyRouteCon != null))
                        break;
                }
            }

            CMIOB_Connection con2Use = null;
            // Example: a WLAN connection marked best route and a LAN connection marked best proxy
            // route yield the LAN connection, which must then pass IsConnectionEstablished.
            if (bestProxyRouteCon != null)
                con2Use = bestProxyRouteCon;
            else
                con2Use = bestRouteCon;

            // letztlich gilt BestRoute
            if ((con2Use != null) && IsConnectionEstablished(con2Use))
            {
                CMIOB_Connection con = con2Use; // shortcut
                // Only WLAN and LAN connections lead to a router lookup; RAS, MBN, router, WAN and
                // unknown types leave the result null.
                switch (con.eConnectionType)
                {
                    case ConnectionType.WLAN:
                    case ConnectionType.LAN:
                        result = GetGatewayTR64RouterForConnection(con);
                        break;
                    default:
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Maps a connection to its gateway router in three steps. It finds the active adapter
        /// whose DeviceID equals the connection's adapter GUID and takes that adapter's first IPv4
        /// default gateway. It then finds a detected router seen on that adapter whose local IP
        /// equals the gateway. conn is dereferenced without a null check.
        /// </summary>
        public CMIOB_TR64Router GetGatewayTR64RouterForConnection(CMIOB_Connection conn)
        {
            CMIOB_TR64Router trb4Conn = null;
            var allEnabByOrderedCons = GetAdapterList();
            if (allEnabByOrderedCons != null && allEnabByOrderedCons.Length > 0)
            {
                // Guid.ToString gives the hyphenated form without braces. After upper-casing,
                // adapter DeviceIDs must be stored in exactly that upper-case form for the ordinal
                // Equals to match.
                var connDeviceID = conn.AdapterGUID.ToString().ToUpper();
                var selectedAdapter =
                    allEnabByOrderedCons.FirstOrDefault(
                        p => !p.IsInactiveState()
                             && (connDeviceID.Equals(p.DeviceID))
                             && p.DefaultIPGatewayIPv4 != null
                             && p.DefaultIPGatewayIPv4.Length != 0);
                if (selectedAdapter != null)
                {
                    // Only the first gateway entry is used; an empty string there ends the lookup
                    // with null.
                    String gwIp = selectedAdapter.DefaultIPGatewayIPv4[0];
                    if (!String.IsNullOrEmpty(gwIp))
                    {
                        CMIOB_TR64Router[] tr64All = GetTR64RouterObjects();
                        if (tr64All != null && tr64All.Length > 0)
                        {
                            // The router must be both detected on this adapter and answer on the
                            // gateway address; a router seen on another adapter with the same IP
                            // is not taken.
                            trb4Conn =
                                tr64All.FirstOrDefault(
                                    p => (Visibility.Detected == p.Visibility)
                                        // Gute Erkennung! Es sollte höchstens eine Sichtbare Router-Instanz geben
                                         && (p.Adapter_RefList != null)
                                         && p.Adapter_RefList.IsDetectedOnAdapter(connDeviceID)
                                         && String.Equals(gwIp, p.LocalIPAddr)
                                    );
                        }
                    }
                }
            }
            return trb4Conn;
        }

        /// <summary>
        /// Searches all routers instead of one connection. It returns the first detected, signaled
        /// router that is seen on any active adapter whose first IPv4 gateway equals the router's
        /// local IP, and passes that adapter back through the out parameter.
        /// </summary>
        public CMIOB_TR64Router GetArbitraryGatewayTR64Router(out CMIOB_Adapter adapter)
        {
            CMIOB_TR64Router result = null;
            adapter = null;
            var tr64All = GetTR64RouterObjects();
            if (tr64All != null && tr64All.Length > 0)
            {
                var allEnabByOrderedCons = GetAdapterList();
                if (allEnabByOrderedCons != null && allEnabByOrderedCons.Length > 0)
                {
                    // Where is lazy and never returns null, so the following check always passes
                    // and the filter runs again for every router tested.
                    var adapterWithGw = 
                        allEnabByOrderedCons
                        .Where(p =>
                            !p.IsInactiveState()
                            && p.DefaultIPGatewayIPv4 != null
                            && p.DefaultIPGatewayIPv4.Length != 0);

                    if (adapterWithGw != null)
                    {
                        CMIOB_Adapter matchingAdapter = null;
                        result =
                            tr64All.FirstOrDefault(
                                p =>
                                (Visibility.Detected == p.Visibility)
                                // Gute Erkennung! Es sollte höchstens eine Sichtbare Router-Instanz geben
                                && p.isSignaled
                                && p.Adapter_RefList != null
                                && (matchingAdapter = adapterWithGw.FirstOrDefault(ada => p.Adapter_RefList.IsDetectedOnAdapter(ada.DeviceID) 
                                                                                            && String.Equals(ada.DefaultIPGatewayIPv4[0], p.LocalIPAddr))) != null
                                );
                        adapter = matchingAdapter;
                    }
                }
            }
            return result;
        }
        

        /// <summary>
        /// Adapter lookup by DeviceID string with culture-sensitive, case-sensitive comparison.
        /// With foundOnly set, adapters in state NotFoundButInDB are skipped; an empty DeviceID
        /// returns null.
        /// </summary>
        public CMIOB_Adapter GetAdapter4ID(string DeviceID, bool foundOnly)
        {
            CMIOB_Adapter result = null;
            if (String.IsNullOrEmpty(DeviceID))
            {
                return null;
            }

            CMIOB_Adapter[] arr = GetAdapterList();
            if (arr != null)
            {
                foreach (CMIOB_Adapter each in arr)
                {
                    if (!foundOnly || (each.AdapterState != AdapterStateValues.NotFoundButInDB))
                    {
                        if (String.Compare(each.DeviceID, DeviceID) == 0)
                        {
                            result = each;
                            break;
                        }
                    }
                }

            }
            return result;
        }

        /// <summary>
        /// Parses the string into a Guid and delegates. A string that is not a valid GUID makes the
        /// constructor throw FormatException, which is not caught here.
        /// </summary>
        public CMIOB_Adapter GetAdapter(string DeviceGuidString, bool foundOnly)
        {
            CMIOB_Adapter result = null;
            if (!String.IsNullOrEmpty(DeviceGuidString))
            {
                Guid guid = new Guid(DeviceGuidString);
                result = GetAdapter(guid, foundOnly);
            }
            return result;
        }

        /// <summary>
        /// Matches the WMI GUID of each adapter rather than its DeviceID string, with the same
        /// foundOnly rule as GetAdapter4ID.
        /// </summary>
        public CMIOB_Adapter GetAdapter(Guid DeviceGuid, bool foundOnly)
        {
            CMIOB_Adapter result = null;

            CMIOB_Adapter[] arr = GetAdapterList();
            if (arr != null)
            {
                foreach (CMIOB_Adapter each in arr)
                {
                    if (!foundOnly || (each.AdapterState != AdapterStateValues.NotFoundButInDB))
                    {
                        if (DeviceGuid == each.wmiGUID)
                        {
                            result = each;
                            break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Filters adapters by interface type. The result is null when the adapter list is
        /// unavailable; otherwise it is an array that may be empty.
        /// </summary>
        public CMIOB_Adapter[] GetAdaptersOfType(NetwInterfaceTypeValues adapterType, bool foundOnly)
        {
            CMIOB_Adapter[] result = null;

            CMIOB_Adapter[] arr = GetAdapterList();
            if (arr != null)
            {
                result = arr.Where(p =>
                    (!foundOnly || (p.AdapterState != AdapterStateValues.NotFoundButInDB))
                    && (p.NetwInterfaceType == adapterType))
                    .ToArray();
            }
            return result;
        }

        /// <summary>
        /// Returns only adapters whose state is Disabled; NotFoundButInDB and every other state are
        /// excluded, with null when the list is unavailable.
        /// </summary>
        public CMIOB_Adapter[] GetDisabledAdapters()
        {
            CMIOB_Adapter[] result = null;

            CMIOB_Adapter[] arr = GetAdapterList();
            if (arr != null)
            {
                result = arr.Where(p =>
                    p.AdapterState == AdapterStateValues.Disabled).ToArray();
            }
            return result;
        }

        /// <summary>
        /// Predicate filter over MB device objects that yields one null element when the list is
        /// unavailable.
        /// </summary>
        public IEnumerable<CMIOB_MBDevice> GetMBDeviceObjects(Predicate<CMIOB_MBDevice> pred)
        {
            var arr = GetMBDeviceObjects();
            if (arr != null)
            {
                foreach (CMIOB_MBDevice msg in arr)
                {
                    if (pred(msg))
                    {
                        yield return msg;
                    }
                }
            }
            else
            {
                yield return null;
            }
        }

        /// <summary>
        /// Returns router connections that are signaled and whose router is visible; null when the
        /// connection list is unavailable.
        /// </summary>
        public List<CMIOB_Connection> GetConnectedRouterConnections()
        {
            var conns = GetConnectionObjects();
            if (conns == null) return null;

            var resultList = new List<CMIOB_Connection>();
            foreach (var each in conns)
            {
                if (   (each.eConnectionType == ConnectionType.Router)
                    && each.isSignaled
                    && each.RtrVisibile)
                {
                    resultList.Add(each);
                }
            }
            return resultList;
        }

        /// <summary>
        /// Returns signaled WLAN connections in Connected state. Unlike GetCurrentlyConnectedWLAN,
        /// this also requires isSignaled.
        /// </summary>
        public List<CMIOB_Connection> GetConnectedWLANConnections()
        {
            var conns = GetConnectionObjects();
            if (conns == null) return null;

            var resultList = new List<CMIOB_Connection>();
            foreach (var each in conns)
            {
                if (   (each.eConnectionType == ConnectionType.WLAN)
                    && each.isSignaled
                    && each.WLANConnectedState == WlanConnectionState.Connected)
                {
                    resultList.Add(each);
                }
            }
            return resultList;
        }

        /// <summary>
        /// Returns connected, signaled WLAN connections that share the router connection's
        /// WLANorRtrDeviceID. A null or non-router argument returns null, and connections without a
        /// device ID are skipped.
        /// </summary>
        public List<CMIOB_Connection> GetConnectedWLANConnections4RouterConnection(CMIOB_Connection routerConnection)
        {
            if (   (routerConnection == null) 
                || (routerConnection.eConnectionType != ConnectionType.Router))
                        return null;
            var conns = GetConnectionObjects();
            if (conns == null) return null;

            var resultList = new List<CMIOB_Connection>();
            foreach (var each in conns)
            {
                if (   (each.eConnectionType == ConnectionType.WLAN)
                    && each.isSignaled
                    && each.WLANConnectedState == WlanConnectionState.Connected
                    && (each.WLANorRtrDeviceID != null)
                    && String.Equals(each.WLANorRtrDeviceID, routerConnection.WLANorRtrDeviceID))
                {
                    resultList.Add(each);
                }
            }
            return resultList;
        }

        /// <summary>
        /// Predicate filter over connections with the same lazy fetch and null-element behaviour as
        /// the other filters.
        /// </summary>
        public IEnumerable<CMIOB_Connection> GetConnectionObjects(Predicate<CMIOB_Connection> pred)
        {
            var arr = GetConnectionObjects();
            if (arr != null)
            {
                foreach (CMIOB_Connection msg in arr)
                {
                    if (pred(msg))
                    {
                        yield return msg;
                    }
                }
            }
            else
            {
                yield return null;
            }
        }

        /// <summary>
        /// The WAN entry is recognised by the literal key "OnlineState" in RtrSerialnumber_Key,
        /// together with the WAN type and isSignaled; the first such entry wins.
        /// </summary>
        public CMIOB_Connection GetWANConnection()
        {
            var conArr = GetConnectionObjects();
            if (conArr == null) return null;

            return conArr.FirstOrDefault(p =>
                p.isSignaled
                && (p.eConnectionType == ConnectionType.WAN)
                && (p.RtrSerialnumber_Key == "OnlineState"));
        }

        /// <summary>
        /// Returns the external IP only when HTTP internet access is reported; otherwise the empty
        /// string.
        /// </summary>
        public string GetWANExternalIPAddress()
        {
            var result = string.Empty;
            var wanCon = GetWANConnection();
            if (wanCon != null && wanCon.bHttpINetAvailable)
            {
                result = wanCon.ExternalIPAddress;
            }

            return result;
        }

        /// <summary>
        /// Three-valued: null when no WAN connection object exists, otherwise the connection's HTTP
        /// availability flag.
        /// </summary>
        public bool? IsHttpInetAvailable()
        {
            var wanCon = GetWANConnection();
            if (wanCon == null)
                return null;

            if (wanCon.bHttpINetAvailable)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Accepts a signaled wireless adapter in any state other than NotFoundButInDB,
        /// HardwareRemoved and NotInit, so a disabled wireless adapter still counts as existing.
        /// </summary>
        public bool WlanAdapterExists()
        {
            bool result = false;
            var arr = this.GetAdapterList();
            if (arr != null)
            {
                foreach (var each in arr)
                {
                    if ((each != null)
                         && (AdapterStateValues.NotFoundButInDB != each._AdapterState)
                         && (AdapterStateValues.HardwareRemoved != each._AdapterState)
                         && (AdapterStateValues.NotInit != each._AdapterState)
                        && each.isSignaled
                        && each.IsWlan())
                    {
                        result = true;
                        break;
                    }

                }
            }
            return result;
        }

        /// <summary>
        /// Asks the service to refresh one RAS profile; the second command parameter is sent as the
        /// empty string.
        /// </summary>
        public void ForceRasRefreshCommand(string ProfileName)
        {
            try
            {
                if (this._client != null)
                {
                    this._client.Info.Command(this._id, ServiceCmd.ForceRasRefresh, ProfileName, string.Empty);
                }
            }
            catch (Exception ex)
            {
                DebugOutException("ForceRasRefreshCommand Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Refreshes one WLAN profile on one adapter; the adapter GUID string and the profile name
        /// become the two command parameters, in that order.
        /// </summary>
        public void ForceWLanRefreshCommand(string WLanAdapterGuid, string ProfileName)
        {
            try
            {
                if (this._client != null)
                {
                    this._client.Info.Command(this._id, ServiceCmd.ForceWLanRefresh, WLanAdapterGuid, ProfileName);
                }
            }
            catch (Exception ex)
            {
                DebugOutException("ForceWLanRefreshCommand Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Service command with both parameters empty; failures are only logged, and before Connect
        /// nothing is sent.
        /// </summary>
        public void ForceComputerExtendedShareListRefreshCommand()
        {
            try
            {
                if (this._client != null)
                {
                    this._client.Info.Command(this._id, ServiceCmd.ForceComputerExtendedShareListRefresh, string.Empty, string.Empty);
                }
            }
            catch (Exception ex)
            {
                DebugOutException("ForceComputerExtendedShareListRefreshCommand Exception: " + ex.Message);
            }
        }
        
        /// <summary>
        /// Triggers a drive-list refresh in the same way as the share-list refresh.
        /// </summary>
        public void ForceComputerExtendedDrivesListRefreshCommand()
        {
            try
            {
                if (this._client != null)
                {
                    this._client.Info.Command(this._id, ServiceCmd.ForceComputerExtendedDrivesListRefresh, string.Empty, string.Empty);
                }
            }
            catch (Exception ex)
            {
                DebugOutException("ForceComputerExtendedDrivesListRefreshCommand Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// The action mode is sent as the text of its enum name through ToString.
        /// </summary>
        public void ForceAdapterActionMode(string DeviceID, AdapterActionModeParams ActionMode)
        {
            try
            {
                if (this._client != null)
                {
                    this._client.Info.Command(this._id, ServiceCmd.ForceAdapterActionMode, DeviceID, ActionMode.ToString());
                }
            }
            catch (Exception ex)
            {
                DebugOutException("ForceAdapterActionMode Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// The adapter device ID goes in the first parameter; the second is null here rather than
        /// empty.
        /// </summary>
        public void ForceRtrExtData(string AdaypterDeviceID)
        {
            try
            {
                if (this._client != null)
                {
                    this._client.Info.Command(this._id, ServiceCmd.ForceRouterAcquireExtData, AdaypterDeviceID, null);
                }
            }
            catch (Exception ex)
            {
                DebugOutException("ForceRtrExtData Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Requests router device information for the adapter the router was seen on;
        /// ForceRtrDeviceInfoDataForAllActiveRouter calls it once per router.
        /// </summary>
        public void ForceRtrDeviceInfoData(string AdapterDeviceID)
        {
            try
            {
                if (this._client != null)
                {
                    this._client.Info.Command(this._id, ServiceCmd.ForceRouterAcquireDeviceInfoData, AdapterDeviceID, null);
                }
            }
            catch (Exception ex)
            {
                DebugOutException("ForceRtrDeviceInfoData Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Both values travel as strings: Convert.ToString gives the enum name and "True" or
        /// "False" for the flag.
        /// </summary>
        public void ForceScanningMode(ServiceScanModeParams scanMode, bool TriggerScanNow)
        {
            try
            {
                if (this._client != null)
                {
                    this._client.Info.Command(_id, ServiceCmd.ForceScanningMode, Convert.ToString(scanMode), Convert.ToString(TriggerScanNow));
                }
            }
            catch (Exception ex)
            {
                DebugOutException("ForceScanningMode Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Same command pattern with the adapter device ID as the only parameter.
        /// </summary>
        public void ForceRouterAcquireEasySupportState(string AdapterDeviceID)
        {
            try
            {
                if (this._client != null)
                {
                    this._client.Info.Command(this._id, ServiceCmd.ForceRouterAcquireEasySupportState, AdapterDeviceID, null);
                }
            }
            catch (Exception ex)
            {
                DebugOutException("ForceRouterAcquireEasySupportState Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Requests the router host list for the given adapter; the second parameter is null.
        /// </summary>
        public void ForceRouterAcquireHostList(string AdapterDeviceID)
        {
            try
            {
                if (this._client != null)
                {
                    this._client.Info.Command(this._id, ServiceCmd.ForceRouterAcquireHostList, AdapterDeviceID, null);
                }
            }
            catch (Exception ex)
            {
                DebugOutException("ForceRouterAcquireHostList Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// The flag is spelled here as lower-case "true" or "false", and any exception is dropped
        /// without logging.
        /// </summary>
        public void SetRouterTransferRateScanning(string adapterDeviceID, bool on)
        {
            try
            {
                if (this._client != null)
                {
                    this._client.Info.Command(this._id, ServiceCmd.SetRouterTransferRateScanning, adapterDeviceID, on ? "true": "false");
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Sends a device-info request for every detected, signaled router and returns true if at
        /// least one was sent. Whether the service accepted any request does not affect the result.
        /// </summary>
        public bool ForceRtrDeviceInfoDataForAllActiveRouter()
        {
            bool result = false;
            CMIOB_TR64Router[] arr = GetTR64RouterObjects();
            if ((arr != null) && (arr.Length > 0))
            {
                foreach (CMIOB_TR64Router each in arr)
                {
                    if ((each != null)
                        && each.isSignaled
                        && (Visibility.Detected == each.Visibility)
                        )
                    {
                        result = true;
                        this.ForceRtrDeviceInfoData(each.DeviceIDAdapterLastSeen_Ref);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Requests a UPnP refresh with empty parameters; exceptions are dropped without logging.
        /// </summary>
        public void ForceUPnPRefreshCommand()
        {
            try
            {
                if (this._client != null)
                {
                    this._client.Info.Command(this._id, ServiceCmd.ForceUPnPRefresh, string.Empty, string.Empty);
                }
            }
            catch (Exception)
            {
            }
        }

        // Override für den Platznetz-Dienst
        public void SetalvoZoOverrideUrl(bool Set, bool Force, bool INETOFFL)
        {
            // Set stores a fixed status URL constant, and clearing stores the empty string. The
            // value is sent to the service now and kept for the next StartScan.
            if (Set)
            {
                this._MobileOverrideUrl = "http://203.0.113.10/api/service/generic/v1/status";
            }
            else
            {
                this._MobileOverrideUrl = string.Empty;
            }


            try
            {
                if (this._client != null)
                {
                    // Force and INETOFFL are passed through unchanged next to the URL and the
                    // registered id.
                    this._client.Info.SetalvoZoOverrideUrl(this._id, this._MobileOverrideUrl, Force, INETOFFL);
                }

            }
            catch (Exception ex)
            {
                DebugOutException("SetalvoZoOverrideUrl Exception: " + ex.Message);
            }
        }

        // TESTApolloForce für den Platznetz-Dienst
        public string GetPanel_TESTApolloForce()
        {
            // Reads the value the service reported back through the callback state, not the
            // locally stored field; CBImpl must have been set by Connect.
            return this.CBImpl.ServiceState.MobileOverrideUrl;
        }

        /// <summary>
        /// Hands a firmware upgrade for the device identified by the two MACs and the firmware
        /// directory to the service; exceptions are dropped.
        /// </summary>
        public void StartLEASpeedportFWUpgrade(MACAddress plcMac, MACAddress ethernetMac, string FirmwareDirectory)
        {
            try
            {
                if (this._client != null)
                {
                    this._client.Info.StartLEASpeedportFWUpgrade(this._id, plcMac, ethernetMac, FirmwareDirectory);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Picks the detected, signaled non-hotspot BSSID with the highest Rssi, whether connected
        /// or not. A null argument means the current list is fetched from the inner client; if that
        /// throws, the exception is logged and null returned.
        /// </summary>
        public CMIOB_WLanBssid GetStrongestAccesspoint(CMIOB_WLanBssid[] bssids)
        {
            CMIOB_WLanBssid result = null;
            CMIOB_WLanBssid strongestWlan = null; // egal ob connected oder nicht
            try
            {
                if (bssids == null)
                {
                    bssids = this._client.GetWLanBssidObjects();
                }

                if (bssids != null)
                {
                    foreach (CMIOB_WLanBssid wifi in bssids)
                    {
                        if (!wifi.IsHotspot
                            && (wifi.Visibility == Fendavel.MInfraIS2.Info.Visibility.Detected)
                            && wifi.isSignaled)
                        {
                            strongestWlan = GetStrongerWlan(strongestWlan, wifi);
                        }
                    }
                }
                result = strongestWlan;
            }
            catch (Exception ex)
            {
                DebugOutException("GetStrongestAccesspoint Exception: " + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Among detected, signaled non-hotspot BSSIDs whose MatchingProfile is neither NoMatch nor
        /// HotspotSSID, takes the strongest and returns the detected profile named by its
        /// ProfileName.
        /// </summary>
        public CMIOB_WLanProfile GetStrongestAccesspointWithProfile()
        {
            CMIOB_WLanProfile result = null; // MwlanProfile bietet ausreichend Infos zur Connection
            CMIOB_WLanBssid strongestWlan = null; // egal ob connected oder nicht
            try
            {
                // Alle zu einer Speedport passenden Profiles ermitteln
                // Aus der Liste stärkstes finden

                List<CMIOB_WLanBssid> SpeedportProfiles = new List<CMIOB_WLanBssid>
                    (
                        this.GetWLanBssidObjects(
                        delegate(CMIOB_WLanBssid each)
                            {
                                return each.isSignaled
                                       && each.Visibility == Visibility.Detected
                                       && !each.IsHotspot
                                       && (each.MatchingProfile != Fendavel.MSystemHlp.WLAN.WlanMatchType.NoMatch)
                                       && (each.MatchingProfile != Fendavel.MSystemHlp.WLAN.WlanMatchType.HotspotSSID);
                            }
                        )
                    );
                // If the BSSID list was unavailable, the list holds one null element;
                // GetStrongerWlan then returns null and the method returns null.
                if (SpeedportProfiles is List<CMIOB_WLanBssid>
                    && SpeedportProfiles.Count > 0)
                {
                    foreach (CMIOB_WLanBssid each in SpeedportProfiles)
                    {
                        strongestWlan = GetStrongerWlan(strongestWlan, each);
                    }
                    // The profile lookup is case-sensitive and limited to detected profiles, so a
                    // BSSID whose profile is no longer detected yields null.
                    if (strongestWlan != null)
                        result = this.GetWLanProfile4ProfName(strongestWlan.ProfileName, true);
                }

            }
            catch (Exception ex)
            {
                DebugOutException("GetStrongestAccesspointWithProfile Exception: " + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Lists WLAN connections in Connected state without checking isSignaled. A failed fetch
        /// yields an empty list, because GetConnectionObjects already turns exceptions into null.
        /// </summary>
        public List<CMIOB_Connection> GetCurrentlyConnectedWLAN()
        {
            List<CMIOB_Connection> result = null; // Null falls eine Exception kommt
            try
            {
                result = new List<CMIOB_Connection>();
                CMIOB_Connection[] conns = this.GetConnectionObjects();
                if (conns != null)
                {
                    foreach (CMIOB_Connection con in conns)
                    {
                        if ((con.eConnectionType == ConnectionType.WLAN)
                            && (con.WLANConnectedState == WlanConnectionState.Connected))
                        {
                            result.Add(con);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DebugOutException("GeCurrentlyConnected Exception: " + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Overload that accepts any SSID by passing the empty string.
        /// </summary>
        public CMIOB_WLanBssid GetStrongestHotSpot(CMIOB_WLanBssid[] bssids)
        {
            return GetStrongestHotSpot(bssids, String.Empty);
        }

        /// <summary>
        /// Splits detected, signaled hotspot BSSIDs into open ones and others and keeps the
        /// strongest of each group. An open hotspot wins even when weaker: open at Rssi -80 beats
        /// another at -50. The other group is used only when no open one exists.
        /// </summary>
        public CMIOB_WLanBssid GetStrongestHotSpot(CMIOB_WLanBssid[] bssids, string ssid)
        {
            CMIOB_WLanBssid result = null;
            CMIOB_WLanBssid strongestDictWlan = null;
            CMIOB_WLanBssid strongestWhisprWlan = null;
            try
            {
                //  Auswahl ist die Stärke, 
                //  Dictionary und Whispr sind gleich bezüglich Auswahlkriterien

                if (bssids == null)
                {
                    bssids = this._client.GetWLanBssidObjects();
                }

                if (bssids != null)
                {
                    // Dictionary Hotspot
                    foreach (CMIOB_WLanBssid wifi in bssids)
                    {
                        if (wifi.IsHotspot)
                        {
                            // The empty string means any SSID. A null ssid is not treated the same
                            // way and only matches BSSIDs whose Ssid is null.
                            if (ssid == String.Empty || String.Equals(ssid, wifi.Ssid))
                            {
                                if (wifi.Visibility == Fendavel.MInfraIS2.Info.Visibility.Detected
                                && wifi.isSignaled)
                                {
                                    if (wifi.HotspotAuth == Fendavel.MSystemHlp.WLAN.WlanHotspotAuthentication.Open)
                                    {
                                        strongestDictWlan = GetStrongerWlan(strongestDictWlan, wifi);
                                    }
                                    else
                                    {
                                        strongestWhisprWlan = GetStrongerWlan(strongestWhisprWlan, wifi);
                                    }
                                }
                            }
                        }
                    }
                }

                // The choice between the groups is made after the loop, so the order of the BSSIDs
                // affects only ties within a group.
                if (strongestDictWlan != null)
                {
                    result = strongestDictWlan;
                }
                else
                {
                    result = strongestWhisprWlan;
                }
            }
            catch (Exception ex)
            {
                DebugOutException("GetStrongesHotSpot Exception: " + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// <para in name="obj1">The obj1.</para>
        /// <para in name="obj2">The obj2.</para>
        /// <para out name="result">The result.</para>
        /// </summary>
        private CMIOB_WLanBssid GetStrongerWlan(CMIOB_WLanBssid obj1, CMIOB_WLanBssid obj2)
        {
            // Null-tolerant maximum by Rssi: a null side yields the other. On equal Rssi the first
            // argument is kept, so in a loop the earliest of equally strong entries wins. Example:
            // -60 against -55 returns the -55 entry.
            if (obj1 == null)
            {
                return obj2;
            }
            if (obj2 == null)
            {
                return obj1;
            }
            if (obj2.Rssi > obj1.Rssi)
            {
                return obj2;
            }
            return obj1;
        }

        /// <summary>
        /// Walks connected WLAN connections and stops at the first that has a router and a BSSID
        /// with the connection's BSSID key and device ID. All three outputs are set together or all
        /// stay null.
        /// </summary>
        public void GetFirstBestWLANConnectionToTR64Router(out CMIOB_WLanBssid connectedWlanBssidToRouter, out CMIOB_Connection wlanConnectionToRouter, out CMIOB_TR64Router tr64Router)
        {
            connectedWlanBssidToRouter = null;
            wlanConnectionToRouter = null;
            tr64Router = null;
            var currentWLANCons = GetConnectedWLANConnections();
            if ((currentWLANCons != null) && (currentWLANCons.Count > 0))
            {
                foreach (var eachCon in currentWLANCons)
                {
                    var eachRouter = GetFirstBestTR64Router4Connection(eachCon);
                    if (eachRouter != null)
                    {
                        // A router found without a matching BSSID leaves the BSSID output null for
                        // that connection, and the search continues with the next connection.
                        connectedWlanBssidToRouter = GetWLanBssid4BssidAndDeviceGuid(eachCon.WLANBSSID_Key, eachCon.WLANorRtrDeviceID);
                        if (connectedWlanBssidToRouter != null)
                        {
                            wlanConnectionToRouter = eachCon;
                            tr64Router = eachRouter;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a detected, signaled router with an adapter reference that is detected,
        /// initially processed and last seen on the connection's device ID. The break leaves only
        /// the inner loop, so when several routers qualify the last one in the array is returned.
        /// </summary>
        public CMIOB_TR64Router GetFirstBestTR64Router4Connection(CMIOB_Connection connection)
        {
            if (connection == null)
                return null;
            CMIOB_TR64Router result = null;
            CMIOB_TR64Router[] tr64Array = GetTR64RouterObjects();
            if ((tr64Array == null) || (tr64Array.Length == 0))
                return null;
            foreach (var each in tr64Array)
            {
                if (   (each.Visibility == Visibility.Detected)
                    && each.isSignaled
                    && (each.Adapter_RefList != null)
                    && (each.Adapter_RefList.adapters != null)
                    && (each.Adapter_RefList.adapters.Length != 0))
                {
                    foreach (var eachRef in each.Adapter_RefList.adapters)
                    {
                        // DeviceIDAdapterLastSeen_Ref is the receiver of Equals, so each reference
                        // must carry a device ID.
                        if ((eachRef.IPMacVisibilityOnAdapter == Visibility.Detected) // sichtbar
                            && eachRef.WasInitialDetectProcessed
                            && eachRef.DeviceIDAdapterLastSeen_Ref.Equals(connection.WLANorRtrDeviceID))
                        {
                            result = each;
                            break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Profiles returned here must be signaled, detected and marked available; the result is
        /// null when the list cannot be fetched and may otherwise be empty.
        /// </summary>
        public List<CMIOB_WLanProfile> GetWLanProfiles4Dial()
        {
            List<CMIOB_WLanProfile> resultList = null;
            var profs = GetWLanProfileObjects();
            if (profs != null)
            {
                resultList = new List<CMIOB_WLanProfile>();
                foreach (var profile in profs)
                {
                    if (   profile.isSignaled
                        && (profile.Visibility == Visibility.Detected)
                        && profile.Availability)
                    {
                        resultList.Add(profile);
                    }
                }
            }
            return resultList;
        }

        /// <summary>
        /// Returns RAS entries that are signaled and detected; null when the list cannot be
        /// fetched.
        /// </summary>
        public List<CMIOB_RASEntry> GetRASEntries4Dial()
        {
            List<CMIOB_RASEntry> resultList = null;
            var objs = GetRASEntryObjects();
            if (objs != null)
            {
                resultList = new List<CMIOB_RASEntry>();
                foreach (var obj in objs)
                {
                    if (obj.isSignaled
                        && (obj.Visibility == Visibility.Detected))
                    {
                        resultList.Add(obj);
                    }
                }
            }
            return resultList;
        }

        /// <summary>
        /// Same as GetRASEntries4Dial with an extra match on the entry type.
        /// </summary>
        public List<CMIOB_RASEntry> GetRASEntriesOfType4Dial(RasEntryTypes type)
        {
            List<CMIOB_RASEntry> resultList = null;
            var objs = GetRASEntryObjects();
            if (objs != null)
            {
                resultList = new List<CMIOB_RASEntry>();
                foreach (var obj in objs)
                {
                    if (obj.isSignaled
                        && (obj.Visibility == Visibility.Detected)
                        && (obj.dwType == type))
                    {
                        resultList.Add(obj);
                    }
                }
            }
            return resultList;
        }

        /// <summary>
        /// Finds a detected, signaled node with the exact IP that is referenced on the given
        /// adapter. It reads the inner client directly, so any exception during fetch or scan is
        /// caught and logged, and null is returned.
        /// </summary>
        public CMIOB_IPMac GetSignaledVisibleIPMac4DeviceIDAndIP(string deviceID, string IP)
        {
            CMIOB_IPMac result = null;
            if (deviceID == null || IP == null)
                return null;
            CMIOB_IPMac[] arr = null;
            try
            {
                arr = this._client.GetIPMacObjects();
                if ((arr != null) && (arr.Length > 0))
                {
                    foreach (CMIOB_IPMac each in arr)
                    {
                        if (each.isSignaled
                            && (each.Visibility == Visibility.Detected)
                            && (String.Compare(each.IPAddress, IP) == 0)
                            && (each.Adapter_RefList.Find(deviceID) != null)
                            )
                        {
                            result = each;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DebugOutException("GetIPMacObjects Exception: " + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Like the previous lookup but without the isSignaled condition and with an ordinal IP
        /// comparison; an empty IP or device ID returns null.
        /// </summary>
        public CMIOB_IPMac GetIPMac4IPAndDeviceID(string ip, string devID)
        {
            CMIOB_IPMac result = null;
            if (string.IsNullOrEmpty(ip))
            {
                return null;
            }
            if (string.IsNullOrEmpty(devID))
            {
                return null;
            }
            CMIOB_IPMac[] arr = this.GetIPMacObjects();
            if (arr != null)
            {
                foreach (CMIOB_IPMac each in arr)
                {
                    if ((each.Adapter_RefList.Find(devID) != null) 
                        && String.Equals(each.IPAddress, ip) 
                        && (Visibility.Detected == each.Visibility))
                    {
                        result = each;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// True when the node with this base object ID is detected and signaled; an unavailable
        /// list gives false.
        /// </summary>
        public bool GetIsIPMacAvailable(Guid cmiob_BaseObID)
        {
            bool result = false;
            CMIOB_IPMac[] arr = this.GetIPMacObjects();
            if (arr != null)
            {
                foreach (CMIOB_IPMac each in arr)
                {
                    if (Object.Equals(cmiob_BaseObID, each.ID)
                        && (Visibility.Detected == each.Visibility)
                        && (each.isSignaled))
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }

        // Bei Erkennung von "Verdächtigen Routern" nicht-Fritzbox im Client Guard
        //als fehlerhaften Router übergeben
        //returns true if an Error occured during Router check,
        //false when no problem is found by this check
        public bool GetActiveDefaultGatewayInfo(
            out string unkownDefaultGWIP,
            out CMIOB_Adapter unknownDefaultGWAdapter,
            out CMIOB_Connection unknownDefaultGWConn,
            out CMIOB_IPMac unkownDefaultGWIPMac,
            out bool unkownDefaultGWIsFritzBox)
        {
            // All outputs start empty. The result becomes true exactly when a gateway IP is found,
            // regardless of the vendor check that follows.
            bool result = false;
            unkownDefaultGWIP = null;
            unknownDefaultGWAdapter = null;
            unknownDefaultGWConn = null;
            unkownDefaultGWIPMac = null;
            unkownDefaultGWIsFritzBox = false;
            var allCons = GetConnectionObjects();
            if (allCons != null)
            {

                // Only signaled LAN connections with L3IP_Up and signaled WLAN connections in
                // Connected state are candidates; one connection cannot pass both tests.
                List<CMIOB_Connection> availableNetworksConns = new List<CMIOB_Connection>();

                foreach (var iter in allCons)
                {// alle beteiligten Verbindungen sammeln
                    if (iter.isSignaled && (iter.eConnectionType == ConnectionType.LAN) && (iter.LanAdapterState == AdapterStateValues.L3IP_Up))
                    {
                        availableNetworksConns.Add(iter);
                    }
                    if (iter.isSignaled && (iter.eConnectionType == ConnectionType.WLAN) && (iter.WLANConnectedState == WlanConnectionState.Connected))
                    {
                        availableNetworksConns.Add(iter);
                    }
                }

                // The first pass looks only at best-route candidates whose adapter has a gateway.
                foreach (var iter in availableNetworksConns)
                {// Suchlauf wie in GetDefaultGatewayTR64Router - bestRouteConn muss nicht registriert werden, da der danach gesucht wird
                    if ((iter != null) && (iter.IsBestRoute)) //ggf. GetBestProxyConnection
                    {
                        unkownDefaultGWIP = this.GetDefaultGWForConnection(iter); //ggf. auch Proxy mitnehmen
                        if (!string.IsNullOrEmpty(unkownDefaultGWIP))
                        {
                            unknownDefaultGWConn = iter;
                            break;
                        }
                    }
                }
                // The fallback takes the first candidate in collection order that has any gateway,
                // so a LAN entry may win over a WLAN one just by coming earlier.
                if (string.IsNullOrEmpty(unkownDefaultGWIP))
                {
                    foreach (var iter in availableNetworksConns)
                    {// noch kein GW bekannt aber irgendeine Verbindung gefunden
                        unkownDefaultGWIP = this.GetDefaultGWForConnection(iter);
                        if (!string.IsNullOrEmpty(unkownDefaultGWIP))
                        {
                            unknownDefaultGWConn = iter;
                            break;
                        }
                    }
                }



                if (!string.IsNullOrEmpty(unkownDefaultGWIP))
                {
                    result = true;
                    if (unknownDefaultGWConn != null)
                    {
                        var unkownDefaultGWIPDevID = unknownDefaultGWConn.WLANorRtrDeviceID; //LAN: DeviceID, WLAN: DeviceID, Router: DeviceID

                        // The gateway node must be on the same adapter as the connection; when it
                        // is found, IPMacHelper sets the vendor flag.
                        unkownDefaultGWIPMac
                            = this.GetIPMac4IPAndDeviceID(unkownDefaultGWIP, unkownDefaultGWIPDevID); 	// unknownDefaultGW als IPMac nochmal der Form halber
                        if (unkownDefaultGWIPMac != null)
                        {
                            if (IPMacHelper.IsFritzBox(unkownDefaultGWIPMac))
                            {
                                unkownDefaultGWIsFritzBox = true;
                            }
                        }

                        // The adapter is resolved even when no gateway node was found, with
                        // NotFoundButInDB adapters excluded.
                        unknownDefaultGWAdapter = this.GetAdapter4ID(unknownDefaultGWConn.WLANorRtrDeviceID, true);
                    }


                }
            }
            return result;
        }

        /// <summary>
        /// Returns the first IPv4 default gateway of the adapter behind the connection, or null
        /// when the adapter is missing or only in the database, or has no gateway.
        /// </summary>
        public string GetDefaultGWForConnection(CMIOB_Connection conn)
        {
            string result = null;
            if (conn == null)
                return result;

            CMIOB_Adapter ada = GetAdapter4ID(conn.WLANorRtrDeviceID, true);       // Default DefaultGW Adapter
            if (ada != null)
            {
                if ((ada.DefaultIPGatewayIPv4 != null) &&
                    (ada.DefaultIPGatewayIPv4.Length > 0))
                {
                    result = ada.DefaultIPGatewayIPv4[0];
                }
            }
            return result;
        }

        /// <summary>
        /// Chains GetDefaultInetConnection, the connection's gateway IP and the node lookup on that
        /// adapter; null at any missing step.
        /// </summary>
        public CMIOB_IPMac GetGWIPMacForDefaultConnection()
        {
            CMIOB_IPMac result = null;
            CMIOB_Connection defConn = this.GetDefaultInetConnection();
            if (defConn != null)
            {
                result = this.GetGWIPMacForConnection(defConn);
            }
            return result;
        }

        public CMIOB_IPMac GetGWIPMacForConnection(CMIOB_Connection conn)
        {
            CMIOB_IPMac result = null;
            string gwIp = this.GetDefaultGWForConnection(conn);
            if (!String.IsNullOrEmpty(gwIp))
            {
                string devId = conn.WLANorRtrDeviceID;
                result = this.GetIPMac4IPAndDeviceID(gwIp, devId);
            }
            return result;

        }

        /// <summary>
        /// RAS connections are searched first, so a RAS route takes precedence. All connections are
        /// searched only if no RAS connection is a best proxy route or best route. isSignaled is
        /// not checked in either pass.
        /// </summary>
        public CMIOB_Connection GetDefaultInetConnection()
        {
            CMIOB_Connection result = null;
            CMIOB_Connection[] conns = this.GetConnectionObjects();
            if (conns == null)
            {
                return result;
            }

            List<CMIOB_Connection> lanList = new List<CMIOB_Connection>();
            foreach (CMIOB_Connection each in conns)
            {
                if (each.eConnectionType == ConnectionType.RAS)
                {
                    lanList.Add(each);
                }
            }
            if (lanList.Count > 0)
            {
                result = this.GetBestProxyRouteOrBestRouteConnection(lanList.ToArray());
            }
            if (result == null)
            {
                result = this.GetBestProxyRouteOrBestRouteConnection(conns);
            }
            return result;
        }


        /// <summary>
        /// Two passes: the first connection flagged best proxy route, otherwise the first flagged
        /// best route; null for a null or empty array.
        /// </summary>
        private CMIOB_Connection GetBestProxyRouteOrBestRouteConnection(CMIOB_Connection[] conns)
        {
            CMIOB_Connection result = null;

            if (conns == null || conns.Length == 0)
            {
                return result;
            }

            // best proxy only, no fallback
            foreach (CMIOB_Connection each in conns)
            {
                if (each.IsBestProxyRoute)
                {
                    result = each;
                    break;
                }
            }

            if (result == null)
            {
                // else return best route only used in non-proxy environments
                foreach (CMIOB_Connection each in conns)
                {
                    if (each.IsBestRoute)
                    {
                        result = each;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the proxy-preferred default connection only when HTTP internet access is
        /// confirmed true (null counts as no), the connection is established, and it reports
        /// IsApolloAvailable.
        /// </summary>
        public CMIOB_Connection GetalvoZoDefaultConnection()
        {
            CMIOB_Connection result = null;

            if (this.IsHttpInetAvailable()==true)
            {
                CMIOB_Connection bestRouteCon = null;
                CMIOB_Connection bestProxyRouteCon = null;

                CMIOB_Connection[] conns = GetConnectionObjects();
                if (conns != null)
                {
                    foreach (CMIOB_Connection each in conns)
                    {
                        // Best-Route
                        if (each.isSignaled
                            && each.IsBestRoute)
                        {
                            bestRouteCon = each;
                        }

                        // Best-Proxy
                        if (each.isSignaled
                            && each.IsBestProxyRoute)
                        {
                            bestProxyRouteCon = each;
                        }

                        // Stops once both kinds are found; until then, later matches overwrite
                        // earlier ones of the same kind.
                        if (bestRouteCon != null && bestProxyRouteCon != null)
                            break;
                    }
                }
                CMIOB_Connection con = null;
                {

                    // bestProxyRoute gilt (vorher fand auch eine result=GetDefaultInetConnection() im IE dran statt)
                    if (bestProxyRouteCon != null)
                    {
                        con = bestProxyRouteCon;
                    }
                    else
                    {
                        con = bestRouteCon;
                    }
                    if (con != null && IsConnectionEstablished(con) && con.IsApolloAvailable())
                    {
                        result = con;
                    }
                }
            }
            return result;
        }

        public bool IsCMIOB_ConnectionEstablished(CMIOB_Connection con)
        {
            return IsConnectionEstablished(con);
        }

        /// <summary>
        /// Per-type rule for an established connection: RAS must be connected, Router must report
        /// WAN connected, WLAN must be in Connected state, and WAN must have HTTP internet. MBN and
        /// LAN need only isSignaled. Unknown and any unlisted type give false; con must not be
        /// null.
        /// </summary>
        private static bool IsConnectionEstablished(CMIOB_Connection con)
        {
            bool result = false;
            switch (con.eConnectionType)
            {
                case ConnectionType.RAS:
                    result = con.isSignaled && con.RASConnected;
                    break;
                case ConnectionType.MBN:
                    result = con.isSignaled;
                    break;
                case ConnectionType.Router:
                    result = con.isSignaled && con.RtrIsWANConnected;
                    break;
                case ConnectionType.WLAN:
                    result = con.isSignaled && (con.WLANConnectedState == WlanConnectionState.Connected);
                    break;
                case ConnectionType.LAN:
                    result = con.isSignaled;
                    break;
                case ConnectionType.WAN:
                    result = con.isSignaled && con.bHttpINetAvailable;
                    break;
                case ConnectionType.Unknown:
                    result = false;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Seconds still to wait until scanning has run requiredUpTimeSecs: 0 when already reached,
        /// null when no scan is active. Example: a start 20.4 s ago with 30 required gives 30 - 20
        /// = 10; at exactly 30.0 s it gives 30 - 30 = 0.
        /// </summary>
        public int? CalcReqScanUpTimeWaitSecs(int requiredUpTimeSecs)
        {
            int? result = null;
            var scanningSince = this.ScanningSince();
            if (scanningSince != null)
            {
                var tickNow = DateTime.Now.Ticks;
                var scanningSinceTick = scanningSince.Value.Ticks;
                // A stored substitute start takes precedence once the clock has passed it, and the
                // reported start is then ignored.
                if (this._fakeScanSinceTicks != null && tickNow > this._fakeScanSinceTicks)
                {
                    var delta2Now = new TimeSpan(tickNow - this._fakeScanSinceTicks.Value);
                    if (delta2Now.TotalSeconds > requiredUpTimeSecs)
                    {
                        result = 0;
                    }
                    else
                    {
                        // The cast truncates toward zero, so 12.7 elapsed seconds count as 12 and
                        // the result rounds the wait up.
                        result = requiredUpTimeSecs - (int)delta2Now.TotalSeconds;
                    }
                    return result;
                }

                if (tickNow > scanningSinceTick)
                {
                    var delta = new TimeSpan(tickNow - scanningSinceTick);
                    if (delta.TotalSeconds > requiredUpTimeSecs)
                    {
                        result = 0;
                    }
                    else
                    {
                        result = requiredUpTimeSecs - (int)delta.TotalSeconds;
                    }
                }
                else
                {
                    // When the reported start is not in the past, the current time is stored as
                    // substitute start and the full wait is returned, so later calls count from
                    // this moment.
                    this._fakeScanSinceTicks = DateTime.Now.Ticks;
                    result = requiredUpTimeSecs;
                }
            }

            return result;
        }

        /// <summary>
        /// True once more than the required seconds have passed since the reported scan start,
        /// false before. The result is null when no scan is active or the reported start is not in
        /// the past; the substitute start is not used here.
        /// </summary>
        public bool? CheckScanningUpTimeMinSecs(int requiredUpTimeDurationSecs)
        {
            bool? result = null;
            var scanningSince = this.ScanningSince();
            if (scanningSince != null)
            {
                var tickNow = DateTime.Now.Ticks;
                var scanningSinceTick = scanningSince.Value.Ticks;
                if (tickNow > scanningSinceTick)
                {
                    var delta = new TimeSpan(tickNow - scanningSinceTick);
                    if (delta.TotalSeconds > requiredUpTimeDurationSecs)
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Null covers three cases alike: no client, a failed service call, or no state returned.
        /// </summary>
        public bool? IsScanActive()
        {
            if (this._client == null)
                return null;

            ServiceState state = null;
            try
            {
                state = this._client.Info.GetServiceState(this._id);
            }
            catch (Exception ex)
            {
                DebugOutException("IsScanActive Exception: " + ex.Message);
            }

            if (state == null)
            {
                return null;
            }
            return state.ScanActive;
        }


        public DateTime? ScanningSince()
        {
            if (this._client == null)
                return null;

            ServiceState state = null;
            try
            {
                state = this._client.Info.GetServiceState(this._id);
            }
            catch (Exception ex)
            {
                DebugOutException("ScanningSince Exception: " + ex.Message);
            }

            // Null is also returned when the service reports no active scan, so callers read null
            // as not scanning.
            if (state == null || (!state.ScanActive))
            {
                return null;
            }
            return state.ScanningSince;
        }

        /// <summary>
        /// Returns the raw state or null; failures are logged under the ScanningSince label.
        /// </summary>
        public ServiceState GetServiceState()
        {
            if (this._client == null)
                return null;
            try
            {
                return this._client.Info.GetServiceState(this._id);
            }
            catch (Exception ex)
            {
                DebugOutException("ScanningSince Exception: " + ex.Message);
            }

            return null;
        }

        /// <summary>
        /// The order matters. CBImpl is set and its lists cleared before the inner client is built
        /// with it, and the client is then handed back to CBImpl. Reading Info at the end runs that
        /// getter once at connect time; its value is discarded.
        /// </summary>
        public void Connect(MInfraISClientInfoCBImpl cbImpl)
        {
            this.CBImpl = cbImpl;
            this.CBImpl.ClearAllLists();
            this._client = new MInfraISClientInfo(cbImpl, this);
            this.CBImpl.ClientInfoClient = this._client;
            var dummy = this._client.Info;
        }

        public void Disconnect()
        {
            try
            {
                if (this._client != null)
                {
                    // Info is cleared before Dispose. _client stays assigned, so later calls pass
                    // their null checks and their exceptions are caught and logged.
                    this._client.Info = null;
                    this._client.Dispose();
                }
            }
            catch (Exception ex)
            {
                DebugOutException("Disconnect Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// An empty GUID is rejected as InvalidCall without a service call. The id is stored before
        /// registering, so later commands use it even if registration fails. ServerFault remains
        /// the result when no client exists or the call throws.
        /// </summary>
        public ClientRegisterReturn Register(Guid id)
        {
            ClientRegisterReturn result = ClientRegisterReturn.ServerFault;
            if (id.Equals(Guid.Empty))
            {
                result = ClientRegisterReturn.InvalidCall;
            }
            else
            {
                _id = id;
                try
                {
                    // Client spezifische Werte setzen
                    if (this._client != null)
                    {
                        this._client.ClientGuid = this._id;
                        // Registers as client type LORRAVEX with interface version V101 and the
                        // current user name; lists are filled from the service only on OK or
                        // AlreadyRegistered.
                        result = this._client.Info.Register(id, ClientType.LORRAVEX, IFVersion.V101.ToString(),
                                                Environment.UserName);
                        if (result == ClientRegisterReturn.OK
                            || result == ClientRegisterReturn.AlreadyRegistered)
                        {
                            // initiale Listen Filling
                            this.CBImpl.FillLists(this._client.Info);
                        }
                    }
                }
                catch (Exception ex)
                {
                    DebugOutException("Register Exception: " + ex.ToString()); // this ex, weil stacktrace wichtig
                }
            }
            return result;
        }

        /// <summary>
        /// Registers against interface version V100. Success additionally marks the service as old,
        /// which makes SelectMask refuse.
        /// </summary>
        public ClientRegisterReturn RegisterOld(Guid id)
        {
            ClientRegisterReturn result = ClientRegisterReturn.ServerFault;
            if (id.Equals(Guid.Empty))
            {
                result = ClientRegisterReturn.InvalidCall;
            }
            else
            {
                _id = id;
                try
                {
                    // Client spezifsche Werte setzen
                    if (this._client != null)
                    {
                        this._client.ClientGuid = this._id;
                        result = this._client.Info.Register(id, ClientType.LORRAVEX, IFVersion.V100.ToString(),
                                                Environment.UserName);
                        if (result == ClientRegisterReturn.OK
                            || result == ClientRegisterReturn.AlreadyRegistered)
                        {
                            _isOldService = true;
                            // initiale Listen Filling
                            this.CBImpl.FillLists(this._client.Info);
                        }
                    }
                }
                catch (Exception ex)
                {
                    DebugOutException("Register Exception: " + ex.Message);
                }
            }
            return result;
        }

        /// <summary>
        /// Only CommunicationObjectFaultedException is caught; other exceptions propagate to the
        /// caller. ServerFault remains when no client is connected.
        /// </summary>
        public CommonReturn SelectMask(CMIOBObjectMask mask)
        {
            CommonReturn result = CommonReturn.ServerFault;
            try
            {
                if (this._isOldService)
                {
                    result = CommonReturn.VersionNotSupported;
                }
                else if (this._client != null)
                {
                    result = this._client.Info.SelectMask(this._id, mask);
                    if (result == CommonReturn.OK)
                    {
                        this._selectedMask = mask;
                    }
                }
            }
            catch (System.ServiceModel.CommunicationObjectFaultedException e)
            {
                DebugOutException("SelectMask catch " + e.Message);
            }
            return result;
        }

        /// <summary>
        /// Gathers the scan parameters and starts the scan. The callback and root path are stored
        /// first, even when no client exists.
        /// </summary>
        public void StartScan(int prio, string ClientDataRootPath, IStartScanParamsCallback startParamsCB)
        {
            this._startParamsCB = startParamsCB;
            this._ClientDataRootPath = ClientDataRootPath;
            try
            {
                if (this._client != null)
                {
                    InternetProxySettings proxySettings;
                    // If reading the system proxy settings fails, default-constructed settings are
                    // sent instead.
                    SystemErrorCodes internetProxySettings = IpRoutingHelper.GetProxySettings(out proxySettings);
                    if (internetProxySettings != SystemErrorCodes.NO_ERROR)
                    {
                        proxySettings = new InternetProxySettings();
                    }

                    // RAS-Profil Dateiname untersuchen
                    string strRasUserPhoneBook = RasHelper.RasGetUserPhonebook();

                    // HotSpot
                    Dictionary<string, List<string>> hotspotSsidsWhispr;

                    // The Whispr and manual hotspot SSID tables come from HotspotDB lookups by
                    // authentication protocol and are sent with the parameters.
                    HotspotDB.SSIDList.Search(HotspotDB.HotspotAuthenticationProtocol.Whispr, out hotspotSsidsWhispr);

                    // windowsGlobale manuelle Hotspot SSIDs
                    Dictionary<string, List<string>> hotspotSsidsManual;

                    HotspotDB.SSIDList.Search(HotspotDB.HotspotAuthenticationProtocol.Manual, out hotspotSsidsManual);

                    // Erst mal alle Parameter holen
                    // Schon für die Params Client spezifische Werte verwenden, weil sonst interface #1 nicht act. wird!
                    StartScanParams tmpParams = new StartScanParams();

                    tmpParams.RasUserPhonebook = strRasUserPhoneBook;
                    tmpParams.UserName = Environment.UserName;
                    tmpParams.UserProxySettings = proxySettings;
                    tmpParams.HotspotSsidsWhispr = hotspotSsidsWhispr;
                    tmpParams.HotspotSsidsManual = hotspotSsidsManual;

                    tmpParams.ClientDataRootPath = ClientDataRootPath;
                    tmpParams.MobileOverrideUrl = this._MobileOverrideUrl;

                    String DorrolorBaseUrl;
                    int DorrolorOnlineCheckInterval;
                    // When the Dorrolor values cannot be read and decrypted, the online check URI
                    // is sent empty with interval 0.
                    if (DorrolorEncryptionHelper.ReadAndDecryptDorrolorValues(out DorrolorBaseUrl, out DorrolorOnlineCheckInterval) == SystemErrorCodes.NO_ERROR)
                    {
                        tmpParams.OnlineCheckURI = DorrolorBaseUrl;
                        tmpParams.OnlineCheckInterval = DorrolorOnlineCheckInterval;
                    }
                    else
                    {
                        tmpParams.OnlineCheckURI = string.Empty;
                        tmpParams.OnlineCheckInterval = 0;
                    }

                    if (startParamsCB != null)
                    {
                        // Router credentials are requested from the callback only when one is
                        // given; otherwise the field keeps its default.
                        tmpParams.RouterCredentials = startParamsCB.GetRouterCredentials();
                    }

                    // The priority is stored only on this path, so it keeps its old value when no
                    // client is connected.
                    this._prio = prio;
                    // SetStarter is called before StartScan on the same Info object.
                    this._client.Info.SetStarter(); // PID in global memory
                    this._client.Info.StartScan(this._id, prio, tmpParams);
                }
            }
            catch (Exception ex)
            {
                DebugOutException("StartScan Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Stops the scan for the registered id; errors are logged.
        /// </summary>
        public void StopScan()
        {
            try
            {
                if (this._client != null)
                {
                    this._client.Info.StopScan(this._id);
                }
            }
            catch (Exception ex)
            {
                DebugOutException("StopScan Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Uses the id set by Register; called before Register, it sends Guid.Empty.
        /// </summary>
        public void Unregister()
        {
            try
            {
                if (this._client != null)
                {
                    this._client.Info.UnRegister(this._id);
                }
            }
            catch (Exception ex)
            {
                DebugOutException("Unregister Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Forwards user-provided information for one base object and its type under the registered
        /// id.
        /// </summary>
        public void SetUserInfos(Guid baseObjID, CMIOBObjectType type, UserInfo info)
        {
            if (this._client != null)
            {
                try
                {
                    this._client.Info.SetUserInfos(this._id, baseObjID, type, info);
                }
                catch (Exception ex)
                {
                    DebugOutException("SetUserInfos Exception: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Sends credentials keyed by the router MAC string, without the client id; exceptions are
        /// dropped.
        /// </summary>
        public void SetRouterCredentials(String RtrMac, RouterCredentials cred)
        {
            try
            {
                if (this._client != null)
                {
                    this._client.Info.SetRouterCredentials(RtrMac, cred);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Replaces the hotspot SSID tables that StartScan sent initially.
        /// </summary>
        public void SetHotspotSsids(Dictionary<string, List<string>> HotspotSsidsWhispr, Dictionary<string, List<string>> HotspotSsidsManual)
        {
            if (this._client != null)
            {
                try
                {
                    this._client.Info.SetHotspotSsids(this._id, HotspotSsidsWhispr, HotspotSsidsManual);
                }
                catch (Exception ex)
                {
                    DebugOutException("SetHotspotSsids Exception: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Updates the online check URI and interval that StartScan set initially.
        /// </summary>
        public void SeobleNorCheckParams(string onlineCheckURI, int onlineCheckInterval)
        {
            if (this._client != null)
            {
                try
                {
                    this._client.Info.SeobleNorCheckParams(this._id, onlineCheckURI, onlineCheckInterval);
                }
                catch (Exception ex)
                {
                    DebugOutException("SeobleNorCheckParams Exception: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Forwarded without the client id; errors are logged under a shortened label.
        /// </summary>
        public void SetMedienCenterInfos(string userName, WebDAVDriveInfo info)
        {
            if (this._client != null)
            {
                try
                {
                    this._client.Info.SetMedienCenterInfos(userName, info);
                }
                catch (Exception ex)
                {
                    DebugOutException("SetMedienCenter Exception: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Generic command sender with the same null check and logging as the public wrappers.
        /// </summary>
        private void Command(ServiceCmd cmd, string Param1, string Param2)
        {
            try
            {
                if (this._client != null)
                {
                    this._client.Info.Command(this._id, cmd, Param1, Param2);
                }
            }
            catch (Exception ex)
            {
                DebugOutException("Command Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Each fetch wrapper calls the inner client directly. A missing client or failed call is
        /// logged and null returned, which is why callers treat null as unavailable.
        /// </summary>
        public CMIOB_Adapter[] GetAdapterList()
        {
            CMIOB_Adapter[] result = null;
            try
            {
                result = this._client.GetAdapterList();
            }
            catch (Exception ex)
            {
                DebugOutException("GetAdapterList Exception: " + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Same fetch pattern for IP/MAC nodes, the source of the share, printer, repeater and
        /// HomePlug checks.
        /// </summary>
        public CMIOB_IPMac[] GetIPMacObjects()
        {
            CMIOB_IPMac[] result = null;
            try
            {
                result = this._client.GetIPMacObjects();
            }
            catch (Exception ex)
            {
                DebugOutException("GetIPMacObjects Exception: " + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Same fetch pattern for connections, used by the route, WAN and gateway methods.
        /// </summary>
        public CMIOB_Connection[] GetConnectionObjects()
        {
            CMIOB_Connection[] result = null;
            try
            {
                result = this._client.GetConnectionObjects();
            }
            catch (Exception ex)
            {
                DebugOutException("GetConnectionObjects Exception: " + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Same fetch pattern for TR64 router objects.
        /// </summary>
        public CMIOB_TR64Router[] GetTR64RouterObjects()
        {
            CMIOB_TR64Router[] result = null;
            try
            {
                result = this._client.GetTR64RouterObjects();
            }
            catch (Exception ex)
            {
                DebugOutException("GetTR64RouterObjects Exception: " + ex.Message);
            }
            return result;
        }

        public CMIOB_RASEntry[] GetRASEntryObjects()
        {
            CMIOB_RASEntry[] result = null;
            try
            {
                result = this._client.GetRASEntryObjects();
            }
            catch (Exception ex)
            {
                DebugOutException("GetRASEntryObjects Exception: " + ex.Message);
            }
            return result;
        }

        public CMIOB_WLanBssid[] GetWLanBssidObjects()
        {
            CMIOB_WLanBssid[] result = null;
            try
            {
                result = this._client.GetWLanBssidObjects();
            }
            catch (Exception ex)
            {
                DebugOutException("GetWLanBssidObjects Exception: " + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Same fetch pattern for WLAN profiles, which the predicate filter and the name and SSID
        /// lookups build on.
        /// </summary>
        public CMIOB_WLanProfile[] GetWLanProfileObjects()
        {
            CMIOB_WLanProfile[] result = null;
            try
            {
                result = this._client.GetWLanProfileObjects();
            }
            catch (Exception ex)
            {
                DebugOutException("GetWLanProfileObjects Exception: " + ex.Message);
            }
            return result;
        }

        public CMIOB_ComputerExtended[] GetComputerExtendedObjects()
        {
            CMIOB_ComputerExtended[] result = null;
            try
            {
                result = this._client.GetComputerExtendedObjects();
            }
            catch (Exception ex)
            {
                DebugOutException("GetComputerExtendedObjects Exception: " + ex.Message);
            }
            return result;
        }

        public CMIOB_UPnPDevice[] GetUPnPDeviceObjects()
        {
            CMIOB_UPnPDevice[] result = null;
            try
            {
                result = this._client.GetUPnPDeviceObjects();
            }
            catch (Exception ex)
            {
                DebugOutException("GetUPnPDeviceObjects Exception: " + ex.Message);
            }
            return result;
        }

        public CMIOB_MedienCenter[] GetMedienCenterObjects()
        {
            CMIOB_MedienCenter[] result = null;
            try
            {
                result = this._client.GetMedienCenterObjects();
            }
            catch (Exception ex)
            {
                DebugOutException("GetMedienCenterObjects Exception: " + ex.Message);
            }
            return result;
        }

        public CMIOB_MBDevice[] GetMBDeviceObjects()
        {
            CMIOB_MBDevice[] result = null;
            try
            {
                result = this._client.GetMBDeviceObjects();
            }
            catch (Exception ex)
            {
                DebugOutException("GetMBDeviceObjects Exception: " + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Calls to the DebugOut overloads are compiled only when DEBUGOUT is defined, and this
        /// file does not define it.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUGOUT")]
        private void DebugOut(Object obj)
        {
        }
        [System.Diagnostics.Conditional("DEBUGOUT")]
        private void DebugOut(String str)
        {
            Fendavel.MSystemHlp.OutputHelper.WriteLine("cim: " + str);
        }
        /// <summary>
        /// Kept in the build because DEBUGOUT_EXCEPTION is defined at the top of this file; its
        /// messages carry the prefix "cim:e ".
        /// </summary>
        [System.Diagnostics.Conditional("DEBUGOUT_EXCEPTION")]
        private void DebugOutException(String str)
        {
            Fendavel.MSystemHlp.OutputHelper.WriteLine("cim:e " + str);
        }
    }
}
