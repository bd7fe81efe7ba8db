

/*
 * Makes the VMDMain snapshot writable and copyable. Each property is redeclared with new and
 * forwards get and set to the base property, whose setter is protected; both declarations share
 * the base storage, so a value set here is what code holding a VMDMain reference reads. Clone
 * builds a fresh instance and copies all state: flags, enums and strings directly, sub-objects
 * through their own Clone, the gateway HttpInfo field by field, and the Guid list through
 * CloneHelpers.CloneList.
 */
namespace ObmeRia.MView
{
    /// <summary>
    /// Because the properties use new rather than override, the public setters exist only when the
    /// static type is VMDMain_Managing; a reference typed as VMDMain sees the same values but
    /// cannot assign them.
    /// </summary>
    public class VMDMain_Managing : VMDMain
    {
        #region nur Setter-Overrides (liegt an der verwandten Struktur der Getter [agnostisch gegen read/set-Ansätze])

        /// <summary>
        /// The redeclared types match the base ones (System.Nullable&lt;bool&gt; is Boolean?),
        /// which forwarding to base requires; a property added to VMDMain needs a forwarding line
        /// here to be settable from outside the hierarchy.
        /// </summary>
        new public System.Nullable<bool> INetAvailable { get { return base.INetAvailable; } set { base.INetAvailable = value; } }
        new public System.Nullable<bool> BestRouteConnected { get { return base.BestRouteConnected; } set { base.BestRouteConnected = value; } }
        new public VMDRouter bestRtrVMD { get { return base.bestRtrVMD; } set { base.bestRtrVMD = value; } }
        new public VMDConnection bestConnVMD { get { return base.bestConnVMD; } set { base.bestConnVMD = value; } }
        new public VMDConnection PreferredHotspot { get { return base.PreferredHotspot; } set { base.PreferredHotspot = value; } }
        new public VMDConnection PreferredBrirenixFree { get { return base.PreferredBrirenixFree; } set { base.PreferredBrirenixFree = value; } }
        new public Fendavel.MInfraIS2.Info.HttpInfo nonTR64GW_HttpInfo { get { return base.nonTR64GW_HttpInfo; } set { base.nonTR64GW_HttpInfo = value; } }

        new public System.Nullable<bool> IsOneWlanConnectable { get { return base.IsOneWlanConnectable; } set { base.IsOneWlanConnectable = value; } }
        new public System.Nullable<bool> IsOneWlanInRange { get { return base.IsOneWlanInRange; } set { base.IsOneWlanInRange = value; } }
        new public System.Nullable<bool> IsOneHotSpotAvailable { get { return base.IsOneHotSpotAvailable; } set { base.IsOneHotSpotAvailable = value; } }
        new public System.Nullable<bool> IsOneHotSpotConnected { get { return base.IsOneHotSpotConnected; } set { base.IsOneHotSpotConnected = value; } }
        new public System.Nullable<bool> IsBrirenixFreeAvailable { get { return base.IsBrirenixFreeAvailable; } set { base.IsBrirenixFreeAvailable = value; } }
        new public System.Nullable<bool> IsBrirenixFreeConnected { get { return base.IsBrirenixFreeConnected; } set { base.IsBrirenixFreeConnected = value; } }

        new public System.Nullable<bool> IsOnlyBrirenixFreeConnectable { get { return base.IsOnlyBrirenixFreeConnectable; } set { base.IsOnlyBrirenixFreeConnectable = value; } }
        new public System.Nullable<bool> IsRadioEnabledOneWlan { get { return base.IsRadioEnabledOneWlan; } set { base.IsRadioEnabledOneWlan = value; } }

        new public System.Nullable<bool> IsLastWlanAdapterDisabled { get { return base.IsLastWlanAdapterDisabled; } set { base.IsLastWlanAdapterDisabled = value; } }
        new public System.Nullable<System.Guid> DisabledWlanAdapterGuid { get { return base.DisabledWlanAdapterGuid; } set { base.DisabledWlanAdapterGuid = value; } }
        new public System.Nullable<bool> IsAirplaneMode { get { return base.IsAirplaneMode; } set { base.IsAirplaneMode = value; } }
        new public System.Nullable<bool> IsOneWlanAdapterActive { get { return base.IsOneWlanAdapterActive; } set { base.IsOneWlanAdapterActive = value; } }
        new public System.Nullable<bool> IsOnlyHotspotConnectable { get { return base.IsOnlyHotspotConnectable; } set { base.IsOnlyHotspotConnectable = value; } }
        new public VMHotSpotAutologinEnabledState IsHotSpotAutologinEnabled { get { return base.IsHotSpotAutologinEnabled; } set { base.IsHotSpotAutologinEnabled = value; } }
        new public bool IsHotSpotAutologinInProgress { get { return base.IsHotSpotAutologinInProgress; } set { base.IsHotSpotAutologinInProgress = value; } }

        new public VMDHotspotDefaultConfiguration HotspotDefaultConfig { get { return base.HotspotDefaultConfig; } set { base.HotspotDefaultConfig = value; } }
        new public int HSSessionAliveError { get { return base.HSSessionAliveError; } set { base.HSSessionAliveError = value; } }

        new public bool WasAppAutostarted { get { return base.WasAppAutostarted; } set { base.WasAppAutostarted = value; } }
        new public VMDAppBaseData AppBaseData { get { return base.AppBaseData; } set { base.AppBaseData = value; } }
        new public VMDApplicationUpdate AppUpdate { get { return base.AppUpdate; } set { base.AppUpdate = value; } }
        new public string WLAN_CaptivePortalAddr { get { return base.WLAN_CaptivePortalAddr; } set { base.WLAN_CaptivePortalAddr = value; } }

        new public System.Nullable<bool> IsCutOff { get { return base.IsCutOff; } set { base.IsCutOff = value; } }
        new public string CutOff_LastPassName { get { return base.CutOff_LastPassName; } set { base.CutOff_LastPassName = value; } }
        new public string CutOff_TotalChargeStr { get { return base.CutOff_TotalChargeStr; } set { base.CutOff_TotalChargeStr = value; } }
        new public System.Nullable<bool> Perc80Shown { get { return base.Perc80Shown; } set { base.Perc80Shown = value; } }

        /// <summary>
        /// Assigning replaces the list reference; the base AddGuid2SpeedstickLTEIV_Guids then adds
        /// to whichever list is set, and creates one only while it is null.
        /// </summary>
        new public System.Collections.Generic.List<System.Guid> SpeedstickLTEIV_Guids { get { return base.SpeedstickLTEIV_Guids; } set { base.SpeedstickLTEIV_Guids = value; } }
        new public bool IsNotificationAllowed { get { return base.IsNotificationAllowed; } set { base.IsNotificationAllowed = value; } }
        new public bool RouterTransferRateScanning { get { return base.RouterTransferRateScanning; } set { base.RouterTransferRateScanning = value; } }

        #endregion setter-overrides

        //
        // NEUES CLONE-KONZEPT 27.1.2015:
        //
        public VMDMain_Managing Clone()
        {
            // The new instance runs the VMDMain constructor, which sets IsHotSpotAutologinEnabled
            // to Enabled; that value is overwritten below, so the copy reflects this instance
            // rather than the constructor default.
            VMDMain_Managing mgVMDMain = new VMDMain_Managing();

            // Nullable, enum, int and bool values are copied by value, and strings are immutable,
            // so sharing the string references does not link the two objects.
            mgVMDMain.INetAvailable = this.INetAvailable;

            // Reference-type sub-objects are copied through their own Clone when set, and null is
            // carried over as null; how deep each Clone goes is decided by that type.
            mgVMDMain.bestConnVMD = this.bestConnVMD != null ? this.bestConnVMD.Clone() : this.bestConnVMD;
            mgVMDMain.BestRouteConnected = this.BestRouteConnected;

            mgVMDMain.bestRtrVMD = this.bestRtrVMD != null ? this.bestRtrVMD.Clone() : this.bestRtrVMD;

            mgVMDMain.PreferredHotspot = this.PreferredHotspot != null ? this.PreferredHotspot.Clone() : this.PreferredHotspot;
            mgVMDMain.PreferredBrirenixFree = this.PreferredBrirenixFree != null ? this.PreferredBrirenixFree.Clone() : this.PreferredBrirenixFree;

            // A new HttpInfo is built from the same eight fields that the private HttpInfo
            // comparison in VMDMain checks; a field added to one of these places needs adding to
            // the other as well.
            mgVMDMain.nonTR64GW_HttpInfo = this.nonTR64GW_HttpInfo != null ? new Fendavel.MInfraIS2.Info.HttpInfo()
            {
                Device = this.nonTR64GW_HttpInfo.Device,
                ReqResult = this.nonTR64GW_HttpInfo.ReqResult,
                StartPageTitle = this.nonTR64GW_HttpInfo.StartPageTitle,
                StartPageContent = this.nonTR64GW_HttpInfo.StartPageContent,
                StartPageContentType = this.nonTR64GW_HttpInfo.StartPageContentType,
                HttpPort = this.nonTR64GW_HttpInfo.HttpPort,
                IsSpecialDetect = this.nonTR64GW_HttpInfo.IsSpecialDetect,
                SpecialType = this.nonTR64GW_HttpInfo.SpecialType
            } : this.nonTR64GW_HttpInfo;



            mgVMDMain.IsOneWlanConnectable = this.IsOneWlanConnectable;

            mgVMDMain.IsOneWlanInRange = this.IsOneWlanInRange;

            mgVMDMain.IsOneHotSpotAvailable = this.IsOneHotSpotAvailable;

            mgVMDMain.IsOneHotSpotConnected = this.IsOneHotSpotConnected;

            mgVMDMain.IsBrirenixFreeAvailable = this.IsBrirenixFreeAvailable;
            mgVMDMain.IsBrirenixFreeConnected = this.IsBrirenixFreeConnected;

            mgVMDMain.IsOnlyBrirenixFreeConnectable = this.IsOnlyBrirenixFreeConnectable;

            mgVMDMain.IsRadioEnabledOneWlan = this.IsRadioEnabledOneWlan;

            mgVMDMain.IsLastWlanAdapterDisabled = this.IsLastWlanAdapterDisabled;

            mgVMDMain.DisabledWlanAdapterGuid = this.DisabledWlanAdapterGuid;

            mgVMDMain.IsAirplaneMode = this.IsAirplaneMode;
            mgVMDMain.IsOneWlanAdapterActive = this.IsOneWlanAdapterActive;
            mgVMDMain.IsOnlyHotspotConnectable = this.IsOnlyHotspotConnectable;

            mgVMDMain.IsHotSpotAutologinEnabled = this.IsHotSpotAutologinEnabled;

            mgVMDMain.IsHotSpotAutologinInProgress = this.IsHotSpotAutologinInProgress;

            mgVMDMain.HotspotDefaultConfig = this.HotspotDefaultConfig != null ? this.HotspotDefaultConfig.Clone() : this.HotspotDefaultConfig;

            mgVMDMain.HSSessionAliveError = this.HSSessionAliveError;

            mgVMDMain.WasAppAutostarted = this.WasAppAutostarted;

            mgVMDMain.AppBaseData = this.AppBaseData != null ? this.AppBaseData.Clone() : this.AppBaseData;

            mgVMDMain.AppUpdate = this.AppUpdate != null ? this.AppUpdate.Clone() : this.AppUpdate;

            mgVMDMain.WLAN_CaptivePortalAddr = this.WLAN_CaptivePortalAddr;

            mgVMDMain.IsCutOff = this.IsCutOff;
            mgVMDMain.CutOff_LastPassName = this.CutOff_LastPassName;
            mgVMDMain.CutOff_TotalChargeStr = this.CutOff_TotalChargeStr;
            mgVMDMain.Perc80Shown = this.Perc80Shown;

            // CloneList gets an identity copier for each entry, since a Guid is a value type and
            // copying it already gives an independent value; the handling of a null list is left
            // to CloneHelpers.
            mgVMDMain.SpeedstickLTEIV_Guids = View.Interfaces.CloneHelpers.CloneList<System.Guid>(this.SpeedstickLTEIV_Guids, (System.Guid entry) => { return entry; });

            mgVMDMain.IsNotificationAllowed = this.IsNotificationAllowed;

           mgVMDMain.RouterTransferRateScanning = this.RouterTransferRateScanning;

            // Every property VMDMain declares has been assigned above, so the copy matches its
            // source field for field, with nested objects as their own Clone methods produce them.
            return mgVMDMain;
        }

    }
}
