/*
 * Builds and keeps one static list of VMDNetworkDevice view items from the running application's
 * client-info snapshot, for a network device dialog. UpdateNetworkDeviceList clears the list and
 * creates items from IP/MAC objects. It then merges adapter, TR-64 router and UPnP data into those
 * items and may append a media-center item. The merge steps only update items already present, so
 * they must run after the IP/MAC pass. A second static dictionary collects HomePlug
 * MAC-to-description pairs during that pass and is handed by reference to every HomePlug item at
 * the end. The public single-item merge methods apply the same match rules to one item supplied by
 * the caller.
 */
using MCommon;
using MCommon.Dialer;
using Fendavel.MInfraIS2.Info;
using ObmeRia.MView;
using ObmeRia.Model;
using System.Collections.Generic;
using System.Windows;
using Visibility = Fendavel.MInfraIS2.Info.Visibility;

namespace BELVOLIA.Shared.MView
{
    public static class VMLOM2NetworkDeviceListHelper
    {
        /// <summary>
        /// Shared list instance: Get_NetworkDevicesBuffer hands out this same object, so any holder
        /// sees the Clear and refill done by each UpdateNetworkDeviceList call.
        /// </summary>
        private static List<VMDNetworkDevice> _networkDevicesBuffer = new List<VMDNetworkDevice>();
        // Dict to MacAddress to Homeplug UserInfo.Description to display getClientInfoByMac() results respectively
        private static Dictionary<string, string> _HomeplugMacToUserInfoName = new Dictionary<string, string>();

        /// <summary>
        /// Get the _networkDevicesList that we use in this case to cache the netDeviceItems which are again displayed 
        /// once the user opens the dialog a second time
        /// </summary>
        /// <returns></returns>
        public static List<VMDNetworkDevice> Get_NetworkDevicesBuffer()
        {
            return _networkDevicesBuffer;
        }

        /// <summary>
        /// Returns false only when Application.Current is not an ITAHMAppModelMain. The list is
        /// cleared before that check, so a false result leaves it empty. A null client-info object
        /// also leaves the list empty but still returns true.
        /// </summary>
        public static bool UpdateNetworkDeviceList(bool forceUpdate)
        {
            _networkDevicesBuffer.Clear();
            ITAHMAppModelMain model = Application.Current as ITAHMAppModelMain;
            if (model == null)
            {
                return false;
            }

            MCommon.MInfraISClientInfoMain misMain = model.GetMInfraISClientInfoMain();
            if (misMain != null)
            {
                CMIOB_Adapter[] cmiobAdapters = null;
                CMIOB_TR64Router[] cmiobRouter = null;

                CMIOB_IPMac[] cmiobIPMacs = misMain.GetIPMacObjects();

                if (cmiobIPMacs != null)
                {
                    foreach (CMIOB_IPMac each in cmiobIPMacs)
                    {
                        // Save in a Dictionary every Client connected to the Homeplug with its MacAddress and UserInfoName
                        if (each.NodeTyp == IPMacType.HomePlug)
                        {
                            fillUserInfoForHomeplug(each);
                        }
                        // An IP/MAC object without an adapter list produces no item, although its
                        // HomePlug description was already recorded above.
                        if (each.Adapter_RefList.adapters != null)
                        {
                            bool addWithoutAdapterReference = false;
                            bool wasAdapterAssigned = false;

                            // It cannot be both! Either we have an only WLAN reference and the Office Mac or
                            // we have Wlan/Game and LAN references!
                            if (each.Adapter_RefList.adapters.Length > 1)
                            {
                                addWithoutAdapterReference = true;
                                foreach (Adapter_Ref d in each.Adapter_RefList.adapters)
                                {
                                    if (d.IPMacVisibilityOnAdapter == Visibility.Detected)
                                    {
                                        addWithoutAdapterReference = false;
                                        wasAdapterAssigned = true;
                                        break;
                                    }
                                }
                            }
                            // The folowing foreach is here in case we have a CMIOB_IPMac connected over Wlan or Gaming (then the patternIfNetworkDevice variable is null)
                            // or when we have only a reference to a wire adapter.
                            foreach (Adapter_Ref adapterReference in each.Adapter_RefList.adapters)
                            {
                                if (wasAdapterAssigned == true &&
                                     adapterReference.IPMacVisibilityOnAdapter != Visibility.Detected)
                                {
                                    continue;
                                }

                                VMDNetworkDevice netDeviceItemStatistic = new VMDNetworkDevice();
                                netDeviceItemStatistic.FillFromCMIOB_IPMac(each, adapterReference);
                                _networkDevicesBuffer.Add(netDeviceItemStatistic);

                                // Alone CMIOB_IPMac's that must be displayed separately in the dialog (no other device connected via them)
                                if (addWithoutAdapterReference == true &&
                                     adapterReference.IPMacVisibilityOnAdapter != Visibility.Detected)
                                {
                                    break;
                                }
                            }
                        }
                    }

                    // Adapter, router and UPnP merges run in this order once all IP/MAC items
                    // exist. Each matches against items already in the list and adds none.
                    cmiobAdapters = misMain.GetAdapterList();
                    if (cmiobAdapters != null)
                    {
                        foreach (CMIOB_Adapter adapter in cmiobAdapters)
                        {
                            // Merge ConnectedWithHotSpot State from other ConnectionStatus()s directly
                            bool isConnectedToHotSpot = IsAdapterConnectedToHotSpot(adapter, misMain);
                            MergeCMIOBAdapter(adapter, isConnectedToHotSpot);
                        }
                    }

                    cmiobRouter = misMain.GetTR64RouterObjects();
                    if (cmiobRouter != null)
                    {
                        foreach (CMIOB_TR64Router router in cmiobRouter)
                        {
                            MergeCMIOBTR64Router(router);
                        }
                    }

                    CMIOB_UPnPDevice[] UPnPDevices = null;

                    UPnPDevices = misMain.GetUPnPDeviceObjects();
                    if (UPnPDevices != null)
                    {
                        foreach (CMIOB_UPnPDevice upnpDevice in UPnPDevices)
                        {
                            MergeCMIOBUPnPDevice(upnpDevice);
                        }
                    }

                    // A media-center item is only considered while the configured media-center
                    // login reports NoError. The loop takes the first signaled object whose
                    // userName equals the configured user, skipping unsignaled matches. Once a
                    // signaled match is found the loop ends, and an item is added only if internet
                    // is available at that moment.
                    if (BELVOLIA.Shared.Model.Factory.Configuration.MedienCenterLoginStatus == LORRAVEX.Model.SELROLIAServicesLoginVerificationStatus.NoError)
                    {
                        // now show "Meine Medien"
                        CMIOB_MedienCenter[] MedienCenterObjects = misMain.GetMedienCenterObjects();
                        if (MedienCenterObjects != null)
                        {
                            foreach (CMIOB_MedienCenter medienCenter in MedienCenterObjects)
                            {
                                if (BELVOLIA.Shared.Model.Factory.Configuration.MedienCenterUser.Equals(medienCenter.userName))
                                {
                                    // Besondere Erstellung für Medien-Center Anzeige notwendig!!!
                                    if (!medienCenter.isSignaled)
                                    {
                                        continue;
                                    }
                                    if (model.IsINetAvailable() == true)
                                    {
                                        VMDNetworkDevice medienCenterNetDevice = new VMDNetworkDevice();
                                        medienCenterNetDevice.InitializeInetDeviceMedienCenterForListView();
                                        medienCenterNetDevice.FillMedienCenterDeviceWithInformation(medienCenter);
                                        _networkDevicesBuffer.Add(medienCenterNetDevice);
                                    }
                                    break;
                                }
                            }
                        }
                    }
                    // Final pass over every item, the media-center item included: none is openable
                    // by click. HomePlug items get a reference to the shared dictionary, not a
                    // copy, so later changes to it are visible through them.
                    foreach (VMDNetworkDevice nwd in _networkDevicesBuffer)
                    {
                        nwd.IsOpenableByUserClick = false;
                        if (nwd.Type != MVNetworkDeviceType.HomePlug)
                        {
                            continue;
                        }

                        nwd.MacToUserInfo = _HomeplugMacToUserInfoName;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// This method is called for all existing network device items to merge adapter information into it.
        /// NetworkDeviceItems do not exist that are NOT connected in any way over an adapter.
        /// </summary>
        /// <param name="adapter"></param>
        /// <param name="isConnectedToHotSpot"></param>
        private static void MergeCMIOBAdapter(CMIOB_Adapter adapter, bool isConnectedToHotSpot)
        {
            foreach (VMDNetworkDevice nwd in _networkDevicesBuffer)
            {
                MergeCMIOBAdapterToSingleNetworkDevice(adapter, nwd, isConnectedToHotSpot);
            }
        }

        /// <summary>
        /// Copies adapter data into the item only when the DeviceIDs compare equal under
        /// string.Compare, which also treats two null IDs as equal. It then stores the hotspot flag
        /// computed for that adapter.
        /// </summary>
        public static void MergeCMIOBAdapterToSingleNetworkDevice(
                    CMIOB_Adapter adapter, VMDNetworkDevice nwd, bool isConnectedToHotSpot)
        {
            if (string.Compare(adapter.DeviceID, nwd.DeviceID) != 0)
            {
                return;
            }

            nwd.FillFromCMIOB_Adapter(adapter);
            nwd.IsConnectedToHotSpot = isConnectedToHotSpot;
        }

        /// <summary>
        /// Non-WLAN adapters are never reported as hotspot-connected. For a WLAN adapter, each
        /// signaled WLAN connection that is Connected and carries this adapter's DeviceID looks up
        /// its BSSID. The result is the IsHotspot value of the last such connection whose BSSID was
        /// found, or false if none was found.
        /// </summary>
        private static bool IsAdapterConnectedToHotSpot(CMIOB_Adapter adapter, MCommon.MInfraISClientInfoMain misMain)
        {
            bool bRet = false;

            CMIOB_Connection[] cmiobConnections = misMain.GetConnectionObjects();
            if (!adapter.IsWlan())
            {
                return false;
            }
            if (cmiobConnections == null)
            {
                return false;
            }

            foreach (CMIOB_Connection cmiobConnection in cmiobConnections)
            {
                if (!cmiobConnection.isSignaled)
                {
                    continue;
                }
                if (cmiobConnection.eConnectionType == ConnectionType.WLAN)
                {
                    if (cmiobConnection.WLANConnectedState != WlanConnectionState.Connected)
                    {
                        continue;
                    }
                    if (adapter.DeviceID != cmiobConnection.WLANorRtrDeviceID)
                    {
                        continue;
                    }

                    CMIOB_WLanBssid bssid = misMain.GetWLanBssid4Bssid(cmiobConnection.WLANBSSID_Key);
                    if (bssid != null)
                    {
                        bRet = bssid.IsHotspot;
                    }
                }
            }
            return bRet;
        }
        /// <summary>
        /// Records a description only when UserInfo, its Description and MacAddress are all
        /// non-null. The key is MacAddress.ToString(), and a MAC seen again overwrites the older
        /// description. This class never clears the dictionary, so entries from earlier updates
        /// stay.
        /// </summary>
        private static void fillUserInfoForHomeplug(CMIOB_IPMac each)
        {
            if (each.UserInfo != null && each.UserInfo.Description != null)
            {
                if (each.MacAddress != null)
                {
                    if (_HomeplugMacToUserInfoName.ContainsKey(each.MacAddress.ToString()))
                    {
                        _HomeplugMacToUserInfoName[each.MacAddress.ToString()] = each.UserInfo.Description;
                    }
                    else
                    {
                        _HomeplugMacToUserInfoName.Add(each.MacAddress.ToString(), each.UserInfo.Description);
                    }
                }
            }
        }
        /// <summary>
        /// Same DeviceID match and adapter copy as the overload above, but leaves
        /// IsConnectedToHotSpot as it is.
        /// </summary>
        public static void MergeCMIOBAdapterToSingleNetworkDevice(
                    CMIOB_Adapter adapter, VMDNetworkDevice nwd)
        {
            if (string.Compare(adapter.DeviceID, nwd.DeviceID) != 0)
            {
                return;
            }

            nwd.FillFromCMIOB_Adapter(adapter);
        }

        private static void MergeCMIOBTR64Router(CMIOB_TR64Router router)
        {
            foreach (VMDNetworkDevice nwd in _networkDevicesBuffer)
            {
                MergeCMIOBTR64RouterToSingleNetworkDevice(router, nwd);
            }
        }

        /// <summary>
        /// Matches a router to an item by comparing the string form of the router MAC with the
        /// item's MacAddress using ordinal, case-sensitive string.Equals; a router without a MAC is
        /// skipped.
        /// </summary>
        public static void MergeCMIOBTR64RouterToSingleNetworkDevice(
            CMIOB_TR64Router router, VMDNetworkDevice nwd)
        {
            if (router.MacAddressRtr == null ||
                !string.Equals(router.MacAddressRtr.ToString(), nwd.MacAddress))
            {
                return;
            }

            nwd.FillFromCMIOB_TR64Router(router);
        }

        /// <summary>
        /// No match test is made here: FillFromCMIOB_UPnPDevice is called on every item in the list
        /// for each UPnP device.
        /// </summary>
        private static void MergeCMIOBUPnPDevice(CMIOB_UPnPDevice cMIOB_UPnPDevice)
        {
            foreach (VMDNetworkDevice lorraVexListBoxItem in _networkDevicesBuffer)
            {
                lorraVexListBoxItem.FillFromCMIOB_UPnPDevice(cMIOB_UPnPDevice);
            }
        }
    }
}
