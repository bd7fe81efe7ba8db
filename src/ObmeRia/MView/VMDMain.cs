/*
 * Holds one snapshot of the state the main view displays: connection and router objects, WLAN,
 * hotspot and Brirenix-free flags, cut-off and mobile volume values, and application start and
 * update data. The setters are protected, so values are written from inside the class hierarchy,
 * as VMDMain_Managing does. VMDViewRelevantEquals compares every stored property so that two
 * snapshots can be told apart, and VMDMainStateEventArgs carries a new/old pair of them. The other
 * methods derive view decisions from the stored values, such as the mobile volume state and
 * whether the best connection's device Guid is in the kept Guid list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Fendavel.MInfraIS2.Info;

namespace ObmeRia.MView
{
    public class VMDMain: View.Interfaces.IVMDEquals
    {
        /// <summary>
        /// Like the other Boolean? properties this has three states: VMDViewRelevantEquals treats
        /// null and false as different, and ToString prints null as an empty field, except for this
        /// one, which it prints as &lt;null&gt;.
        /// </summary>
        public Boolean? INetAvailable { get; protected set; }
        public Boolean? BestRouteConnected { get; protected set; }

        /// <summary>
        /// Null when no router object is held; HasGatewayRouter tests only this, and ToString falls
        /// back to nonTR64GW_HttpInfo when it is null.
        /// </summary>
        public VMDRouter bestRtrVMD { get; protected set; }
        /// <summary>
        /// Source for HasBestRouteConnection, IsHotSpotConnected, FindApolloState and
        /// IsConnectionUsingSpeedstickLTEIV, each of which yields false or Unknown when it is null.
        /// </summary>
        public VMDConnection bestConnVMD { get; protected set; }
        public VMDConnection PreferredHotspot { get; protected set; }
        public VMDConnection PreferredBrirenixFree { get; protected set; }

        /// <summary>
        // TR064 standard routers may report the same WLAN connection as their own. 
        // This field exposes the TR064 world's HttpInfo according to a detected disabling of TR064 in the gateway router.
        /// </summary>
        public Fendavel.MInfraIS2.Info.HttpInfo nonTR64GW_HttpInfo { get; protected set; }        

        public Boolean? IsOneWlanConnectable { get; protected set; }    // saved telecom profile that is activate in one of the Wireless adapters of the Laptop
        
        public Boolean? IsOneWlanInRange { get; protected set; }    // Saved WlanProfile of 1. Wlan-Adapter in range.

        public Boolean? IsOneHotSpotAvailable { get; protected set; }
        public Boolean? IsOneHotSpotConnected { get; protected set; }
        
        public Boolean? IsBrirenixFreeAvailable { get; protected set; }
        public Boolean? IsBrirenixFreeConnected { get; protected set; }

        public Boolean? IsOnlyBrirenixFreeConnectable { get; protected set; }
        public Boolean? IsRadioEnabledOneWlan { get; protected set; }
        // define 'IsDisabledWlanAdapter' from the last two 
        // -- first one is clear: 'IsLastWlanAdapterDisabled' is determined by attempting the enable on the the last registered adapter with true.
        // -- second one is more complicated: registered adapters may be enabled by others without the control of TB.
        public Boolean? IsLastWlanAdapterDisabled { get; protected set; } // the apply_flag determines if we want to set the disabled adapter to enable
        /// <summary>
        /// Compared as a Nullable&lt;Guid&gt;, so null and Guid.Empty count as different values.
        /// </summary>
        public Guid? DisabledWlanAdapterGuid { get; protected set; }
        public Boolean? IsAirplaneMode { get; protected set; }
        public Boolean? IsOneWlanAdapterActive { get; protected set; }
        public Boolean? IsOnlyHotspotConnectable { get; protected set; }
        public VMHotSpotAutologinEnabledState IsHotSpotAutologinEnabled { get; protected set; }
        public bool IsHotSpotAutologinInProgress { get; protected set; }

        public VMDHotspotDefaultConfiguration HotspotDefaultConfig { get; protected set; }

        /// <summary>
        /// This member informs us about HttpInfoMessage::ReqResult events along hotspot sessions.
        /// Combined codes are denoted in unified code classes: all TCP socket-related codes and all 
        /// http response codes are combined in that way.
        /// </summary>
        public Int32 HSSessionAliveError { get; protected set; }

        /// <summary>
        /// This goes to an API function registering that the application was started due to an autostarting system event.
        /// </summary>
        public Boolean WasAppAutostarted { get; protected set; }

        public VMDAppBaseData AppBaseData { get; protected set; }

        public VMDApplicationUpdate AppUpdate { get; protected set; }

        /// <summary>
        /// Compared by string value, so null and an empty string differ.
        /// </summary>
        public String WLAN_CaptivePortalAddr { get; protected set; }

        /// <summary>
        /// Only an explicit true makes FindApolloState return CutOff before the volume data is
        /// consulted; null and false fall through to the volume data.
        /// </summary>
        public Boolean? IsCutOff { get; protected set; }
        public String CutOff_LastPassName { get; protected set; }
        /// <summary>
        /// Compared in VMDViewRelevantEquals and copied by VMDMain_Managing.Clone, but not written
        /// by ToString.
        /// </summary>
        public String CutOff_TotalChargeStr { get; protected set; }
        public Boolean? Perc80Shown { get; protected set; }

        /// <summary>
        /// Guid list for interface navigation in VMD from Apollo to Speedstick
        /// </summary>
        public List<System.Guid> SpeedstickLTEIV_Guids { get; protected set; }

        public Boolean IsNotificationAllowed { get; protected set; }

        public bool RouterTransferRateScanning { get; protected set; }

        /// <summary>
        /// Builds a one-line diagnostic dump from four AppendFormat calls with short labels; each
        /// placeholder index maps to the argument in the same position, so adding a field means
        /// adding both a label and an argument.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // The rtr column uses bestRtrVMD when set; otherwise, if nonTR64GW_HttpInfo is set, it
            // shows the SpecialType from CMIOB_IPMac.HttpInfoAsSpecial when IsSpecialDetect is
            // true, else the Device value; with neither it is empty.
            sb.AppendFormat("inet: {0}, {1}, {2} bestRt: {3} rtr: {4},  wlc: {5}, wlr: {6}",
                INetAvailable.HasValue ? INetAvailable.Value.ToString() : "<null>",
                bestConnVMD != null ? bestConnVMD.Name : "<null>",
                bestConnVMD != null ? bestConnVMD.Type.ToString() : "",
                BestRouteConnected,
                bestRtrVMD != null ? bestRtrVMD.ToString() : (nonTR64GW_HttpInfo != null ? (nonTR64GW_HttpInfo.IsSpecialDetect ? CMIOB_IPMac.HttpInfoAsSpecial(nonTR64GW_HttpInfo).SpecialType.ToString() : nonTR64GW_HttpInfo.Device.ToString()) : ""),
                IsOneWlanConnectable, IsOneWlanInRange
                );
            sb.AppendFormat(" hotsp:{0} Hc:{1}, Wr:{2}, Wd:{3}, Wg:{4}, Ar:{5}, Wa:{6}, tfree:{7}, Tc:{8}, To:{9}",
                IsOneHotSpotAvailable, IsOneHotSpotConnected,
                IsRadioEnabledOneWlan, IsLastWlanAdapterDisabled, DisabledWlanAdapterGuid, IsAirplaneMode, IsOneWlanAdapterActive, IsBrirenixFreeAvailable, IsBrirenixFreeConnected, IsOnlyBrirenixFreeConnectable
                );
            // AppUpdate is formatted through its own ToString, while AppBaseData contributes only
            // its InstallVersion, or <null> when absent.
            sb.AppendFormat(", hs:{0}, Ac:{1}, AcPrg:{2}, HSses:{3}, AS:{4}, base:{5}, Updt:{6}, cp:{7}, ntf:{8}",
                IsOnlyHotspotConnectable, IsHotSpotAutologinEnabled, IsHotSpotAutologinInProgress, HSSessionAliveError, WasAppAutostarted, AppBaseData != null ? AppBaseData.InstallVersion : "<null>", AppUpdate, WLAN_CaptivePortalAddr, IsNotificationAllowed
                );
            // spIV shows the list's Count, or '-' when the list was never created, so an empty
            // list prints 0.
            sb.AppendFormat(", co:{0}, cn:{1}, ps:{2}, spIV:{3}",
                 IsCutOff, CutOff_LastPassName, Perc80Shown, (SpeedstickLTEIV_Guids != null) ? SpeedstickLTEIV_Guids.Count.ToString() : "-"
                );
            return sb.ToString();
        }

        #region View.Interfaces.IVMDEquals Members

        /// <summary>
        /// A snapshot holds only view state, so equal means equal for the view.
        /// </summary>
        public Boolean VMDEquals(View.Interfaces.IVMDEquals vmd)
        {
            return VMDViewRelevantEquals(vmd);
        }

        /// <summary>
        /// Returns true only when obj is a VMDMain and every stored property matches, stopping at
        /// the first difference. Nullable flags use lifted !=, so null equals null but differs from
        /// false; strings compare by value; sub-objects go through EqualityHelpers.AreEqual with a
        /// VMDViewRelevantComparer, and the gateway HttpInfo through the private overload below. A
        /// property added to VMDMain must be added here and to VMDMain_Managing.Clone, or two
        /// snapshots differing only in it compare equal.
        /// </summary>
        public Boolean VMDViewRelevantEquals(View.Interfaces.IVMDEquals obj)
        {
            if (obj == null)
            {
                return false;
            }

            // A VMDMain_Managing passes this cast, so managed and plain instances compare with
            // each other; any other IVMDEquals type yields false.
            VMDMain vmd = obj as VMDMain;

            if (vmd == null)
            {
                return false;
            }

            // global check first:
            if (this.INetAvailable != vmd.INetAvailable)
            {
                return false;
            }

            if (this.BestRouteConnected != vmd.BestRouteConnected)
            {
                return false;
            }

            if (!View.Interfaces.EqualityHelpers.AreEqual<VMDRouter>(this.bestRtrVMD, vmd.bestRtrVMD, new View.Interfaces.VMDViewRelevantComparer<VMDRouter>()))
            {
                return false;
            }

            if (!View.Interfaces.EqualityHelpers.AreEqual<VMDConnection>(this.bestConnVMD, vmd.bestConnVMD, new View.Interfaces.VMDViewRelevantComparer<VMDConnection>()))
            {
                return false;
            }

            if (!View.Interfaces.EqualityHelpers.AreEqual<VMDConnection>(this.PreferredHotspot, vmd.PreferredHotspot, new View.Interfaces.VMDViewRelevantComparer<VMDConnection>()))
            {
                return false;
            }

            if (!View.Interfaces.EqualityHelpers.AreEqual<VMDConnection>(this.PreferredBrirenixFree, vmd.PreferredBrirenixFree, new View.Interfaces.VMDViewRelevantComparer<VMDConnection>()))
            {
                return false;
            }

            // Overload resolution picks the private HttpInfo overload by argument type; this is
            // not a recursive call.
            if (!VMDViewRelevantEquals(this.nonTR64GW_HttpInfo, vmd.nonTR64GW_HttpInfo))
            {
                return false;
            }

            if (this.IsOneWlanConnectable != vmd.IsOneWlanConnectable)
            {
                return false;
            }

            if (this.IsOneWlanInRange != vmd.IsOneWlanInRange)
            {
                return false;
            }

            if (this.IsOneHotSpotAvailable != vmd.IsOneHotSpotAvailable)
            {
                return false;
            }

            if (this.IsOneHotSpotConnected != vmd.IsOneHotSpotConnected)
            {
                return false;
            }

            if (this.IsBrirenixFreeAvailable != vmd.IsBrirenixFreeAvailable)
            {
                return false;
            }

            if (this.IsBrirenixFreeConnected != vmd.IsBrirenixFreeConnected)
            {
                return false;
            }

            if (this.IsOnlyBrirenixFreeConnectable != vmd.IsOnlyBrirenixFreeConnectable)
            {
                return false;
            }

            if (this.IsRadioEnabledOneWlan != vmd.IsRadioEnabledOneWlan)
            {
                return false;
            }

            if (this.IsLastWlanAdapterDisabled != vmd.IsLastWlanAdapterDisabled)
            {
                return false;
            }

            if (this.DisabledWlanAdapterGuid != vmd.DisabledWlanAdapterGuid)
            {
                return false;
            }

            if (this.IsAirplaneMode != vmd.IsAirplaneMode)
            {
                return false;
            }

            if (this.IsOneWlanAdapterActive != vmd.IsOneWlanAdapterActive)
            {
                return false;
            }

            if (this.IsOnlyHotspotConnectable != vmd.IsOnlyHotspotConnectable)
            {
                return false;
            }

            if (this.IsHotSpotAutologinEnabled != vmd.IsHotSpotAutologinEnabled)
            {
                return false;
            }

            if (this.IsHotSpotAutologinInProgress != vmd.IsHotSpotAutologinInProgress)
            {
                return false;
            }

            if (!View.Interfaces.EqualityHelpers.AreEqual<VMDHotspotDefaultConfiguration>(this.HotspotDefaultConfig, vmd.HotspotDefaultConfig, new View.Interfaces.VMDViewRelevantComparer<VMDHotspotDefaultConfiguration>()))
            {
                return false;
            }


            if (this.HSSessionAliveError != vmd.HSSessionAliveError)
            {
                return false;
            }

            if (this.WasAppAutostarted != vmd.WasAppAutostarted)
            {
                return false;
            }

            if (!View.Interfaces.EqualityHelpers.AreEqual<VMDAppBaseData>(this.AppBaseData, vmd.AppBaseData, new View.Interfaces.VMDViewRelevantComparer<VMDAppBaseData>()))
            {
                return false;
            }

            if (!View.Interfaces.EqualityHelpers.AreEqual<VMDApplicationUpdate>(this.AppUpdate, vmd.AppUpdate, new View.Interfaces.VMDViewRelevantComparer<VMDApplicationUpdate>()))
            {
                return false;
            }

            if (this.WLAN_CaptivePortalAddr != vmd.WLAN_CaptivePortalAddr)
            {
                return false;
            }

            if (this.IsCutOff != vmd.IsCutOff)
            {
                return false;
            }

            if (this.CutOff_LastPassName != vmd.CutOff_LastPassName)
            {
                return false;
            }

            if (this.CutOff_TotalChargeStr != vmd.CutOff_TotalChargeStr)
            {
                return false;
            }

            if (this.Perc80Shown != vmd.Perc80Shown)
            {
                return false;
            }

            // The Guid list uses the AreEqual overload without a comparer.
            if (!View.Interfaces.EqualityHelpers.AreEqual<Guid>(this.SpeedstickLTEIV_Guids, vmd.SpeedstickLTEIV_Guids))
            {
                return false;
            }

            if (this.IsNotificationAllowed != vmd.IsNotificationAllowed)
            {
                return false;
            }

            if (this.RouterTransferRateScanning != vmd.RouterTransferRateScanning)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Compares the gateway HttpInfo values by the same eight fields that
        /// VMDMain_Managing.Clone copies: both null counts as equal, exactly one null as unequal,
        /// and otherwise every field must match.
        /// </summary>
        private Boolean VMDViewRelevantEquals(Fendavel.MInfraIS2.Info.HttpInfo a, Fendavel.MInfraIS2.Info.HttpInfo b)
        {
            if (Compare2NullMismatch<Fendavel.MInfraIS2.Info.HttpInfo>(a, b))
            {
                return false;
            }
            else if (a != null)
            {
                if (b == null)
                {
                    return false;
                }

                if (a.Device != b.Device)
                {
                    return false;
                }

                if (a.ReqResult != b.ReqResult)
                {
                    return false;
                }

                if (a.StartPageTitle != b.StartPageTitle)
                {
                    return false;
                }

                if (a.StartPageContent != b.StartPageContent)
                {
                    return false;
                }

                if (a.StartPageContentType != b.StartPageContentType)
                {
                    return false;
                }

                if (a.HttpPort != b.HttpPort)
                {
                    return false;
                }

                if (a.IsSpecialDetect != b.IsSpecialDetect)
                {
                    return false;
                }

                if (a.SpecialType != b.SpecialType)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns true only if one of them is null and the other is not.
        /// </summary>
        private static Boolean Compare2NullMismatch<T>(T a, T b) where T : class
        {
            // Example: (null, x) and (x, null) give true; (null, null) and (x, y) give false,
            // leaving both-null and both-set to the caller.
            if ((a == null && b != null) || (a != null && b == null))
            {
                return true;
            }

            return false;
        }

        #endregion

        /// <summary>
        /// All other properties keep their type defaults: null for references and nullables, false
        /// for bool, and 0 for HSSessionAliveError.
        /// </summary>
        public VMDMain() 
        {
            //at startup there zero state, so the Enabled variation is set here as initial value:
            IsHotSpotAutologinEnabled = VMHotSpotAutologinEnabledState.Enabled;
        }

        /// <summary>
        /// Tests only that bestConnVMD is set; the separate BestRouteConnected flag is not
        /// consulted.
        /// </summary>
        public Boolean HasBestRouteConnection()
        {
            if(this.bestConnVMD == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// True whenever bestRtrVMD is set, whatever nonTR64GW_HttpInfo holds.
        /// </summary>
        public Boolean HasGatewayRouter()
        {
            if (this.bestRtrVMD == null)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Derived from bestConnVMD.IsHotSpot at read time, independent of the stored
        /// IsOneHotSpotConnected flag; having no storage of its own, it is neither compared nor
        /// cloned.
        /// </summary>
        public Boolean IsHotSpotConnected
        {
            get
            {
                return (bestConnVMD != null && bestConnVMD.IsHotSpot);
            }
        }

        public bool IsConnectionUsingSpeedportLTE()
        {
            bool isSpeedportLTE = false;

            // Reads the property once into a local and lets MCommon.Helper.IPMacHelper classify
            // it; the result is false when no non-TR64 gateway info is held.
            HttpInfo nonTR64HttpInfo = this.nonTR64GW_HttpInfo;

            if (nonTR64HttpInfo != null)
            {
                isSpeedportLTE = MCommon.Helper.IPMacHelper.IsSpeedportLTERouter(nonTR64HttpInfo);
            }

            return isSpeedportLTE;
        }

        public bool IsConnectionUsingSpeedportLTE2()
        {
            bool isSpeedportLTE2 = false;

            // Same pattern as the previous method, using the helper's second router check.
            HttpInfo nonTR64HttpInfo = this.nonTR64GW_HttpInfo;

            if (nonTR64HttpInfo != null)
            {
                isSpeedportLTE2 = MCommon.Helper.IPMacHelper.IsSpeedportLTE2_Router(nonTR64HttpInfo);
            }

            return isSpeedportLTE2;
        }

        public VMMobileVolumeState FindApolloState()
        {
            // Stays Unknown unless bestConnVMD exists, reports its service as Available and
            // carries MobileVolumeData.
            VMMobileVolumeState stateFound = VMMobileVolumeState.Unknown;

            VMDConnection bvmd = this.bestConnVMD;


            if (bvmd != null && (SELROLIAApolloServiceAvailability.Available.Equals(bvmd.SELROLIAApolloServiceAvailable)) && bvmd.MobileVolumeData != null)
            {
                if (this.IsCutOff == true)
                {
                    stateFound = VMMobileVolumeState.CutOff;
                }
                else
                {
                    // From here the volume data's own FindApolloState decides, and only Normal or
                    // SpeedOn can be raised to OverEightyPercent; every other state, including
                    // values not listed in the switch, passes through unchanged.
                    VMDMobileVolumeData bvmdMVD = bvmd.MobileVolumeData;

                    // True if either router check matches; both are false when nonTR64GW_HttpInfo
                    // is null.
                    Boolean isSpeedportLTERouter = IsConnectionUsingSpeedportLTE() || IsConnectionUsingSpeedportLTE2();

                    // Null counts as already shown, which blocks the OverEightyPercent upgrade;
                    // only an explicit false allows it.
                    Boolean perc80Shown = this.Perc80Shown ?? true;

                    stateFound = bvmdMVD.FindApolloState();

                    switch (stateFound)
                    {
                        case VMMobileVolumeState.Unknown:
                            {
                                //nothing to do
                                break;
                            }
                        case VMMobileVolumeState.CutOff:
                            {
                                //nothing to do
                                break;
                            }
                        case VMMobileVolumeState.VolumeConsumed:
                            {
                                //nothing to do
                                break;
                            }
                        case VMMobileVolumeState.RoamingEuroPurchase:
                            {
                                break;
                            }
                        case VMMobileVolumeState.OverEightyPercent:
                            {
                                break;
                            }
                        case VMMobileVolumeState.Normal:
                            {

                                // Example: router check true, UsedPercentage 81 and Perc80Shown
                                // false give OverEightyPercent; at exactly 80, or with Perc80Shown
                                // null or true, the state stays Normal.
                                if (isSpeedportLTERouter && bvmdMVD.UsedPercentage > 80 && !perc80Shown)
                                {
                                    stateFound = VMMobileVolumeState.OverEightyPercent;
                                }
                                break;
                            }
                        case VMMobileVolumeState.SpeedOn:
                            {

                                // Same rule as for Normal, so SpeedOn is also replaced by
                                // OverEightyPercent under those conditions.
                                if (isSpeedportLTERouter && bvmdMVD.UsedPercentage > 80 && !perc80Shown)
                                {
                                    stateFound = VMMobileVolumeState.OverEightyPercent;
                                }
                                break;
                            }
                    }
                }
            }

            return (stateFound);
        }

        //for handling apollo or speedstick LTEIV view im main MW
        public bool IsConnectionUsingSpeedstickLTEIV()
        {
            // True only when the Guid list exists, bestConnVMD is set and is a LAN connection, and
            // its DeviceID parsed as a Guid is in the list; in every other case it stays false.
            bool isSpeedstickLTEIV = false;

            List<System.Guid> Guids = this.SpeedstickLTEIV_Guids;

            //check if our reference list is initialized to prevent exceptions later on
            if (Guids != null)
            {
                // check if the best connection is a LAN(USB) device, the best cnx connID will become the GUID to check
                if (Guids != null)
                {
                    //isGUIDInList == true means the used connection is a SpeedstickLTEIV and we have a more sophisticated UI display, else = use Apollo UI display
                    if (bestConnVMD != null)
                    {
                        if (bestConnVMD.IsLAN)
                        {
                            // DeviceID goes through the Guid string constructor, which throws
                            // FormatException for a string it cannot parse.
                            isSpeedstickLTEIV = SpeedstickLTEIV_Guids.Contains(new System.Guid(bestConnVMD.DeviceID));
                        }
                    }
                    else
                    {
                        isSpeedstickLTEIV = false;
                    }
                }
            }

            return (isSpeedstickLTEIV);
        }

        public bool FindGuidInSpeedstickLTEIV_Guids(System.Guid guid)
        {
            // Plain membership test; false while the list has not been created.
            bool isGUIDInList = false;

            List<System.Guid> Guids = this.SpeedstickLTEIV_Guids;

            if (Guids != null)
            {
                isGUIDInList = SpeedstickLTEIV_Guids.Contains(guid);
            }

            return (isGUIDInList);
        }

        public bool AddGuid2SpeedstickLTEIV_Guids(System.Guid guid)
        {
            // Returns true both when the Guid is newly added and when it is already present, so
            // the result means the Guid is in the list now; a duplicate is never stored. Example:
            // adding G twice yields true twice and a list of one entry.
            bool isGUIDAdded = false;

            //lazy instantiation
            if (SpeedstickLTEIV_Guids == null)
            {
                // Created on first use; until then the lookup methods return false.
                SpeedstickLTEIV_Guids = new List<System.Guid>();
            }

            //check if the list is not null after instantiation to prevent exceptions
            if (SpeedstickLTEIV_Guids != null)
            {
                isGUIDAdded = SpeedstickLTEIV_Guids.Contains(guid);

                //add the GUID to the list if it's not already there
                if (!isGUIDAdded)
                {
                    SpeedstickLTEIV_Guids.Add(guid);
                    isGUIDAdded = true;
                }
            }

            return (isGUIDAdded);
        }

    }


    /// <summary>
    /// Pairs a new snapshot with the previous one; the readonly fields fix the references after
    /// construction, while the snapshots are stored as passed in.
    /// </summary>
    public class VMDMainStateEventArgs : EventArgs
    {
        public readonly VMDMain _newState;
        public readonly VMDMain _oldState;
        public VMDMainStateEventArgs(VMDMain newState, VMDMain oldState)
        {
            this._newState = newState;
            this._oldState = oldState;
        }
    }

    /// <summary>
    /// Stores the caller's list reference directly, so later changes to that list are visible
    /// through WlanConnectoids.
    /// </summary>
    public class WlanConnectoidsEventArgs : EventArgs
    {
        public readonly List<VMDConnection> WlanConnectoids;
        public WlanConnectoidsEventArgs(List<VMDConnection> wlanConnectoids)
        {
            this.WlanConnectoids = wlanConnectoids;
        }
    }

}
