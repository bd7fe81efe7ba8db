/*
 * Turns scanned device data into view-model objects: categories that decide which list or topology
 * group a device is shown in, a media-center account snapshot, HTTP start-page details, and
 * powerline adapter details with per-peer link rates. Categories are filled by calling
 * SetValuesFromVMDNetworkDevice on a VMDNetworkDevice, with the list variant replacing the base
 * rules. Categories compare by name, so devices that produce the same name land in one group. The
 * other classes offer static value-comparing Equals overloads that handle nulls the same way. The
 * HomePlug comparison hands each rate entry to the nested rates class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fendavel.MInfraIS2.Info;
using MCommon.Helper;

namespace ObmeRia.MView
{
    /// <summary>
    /// List-view category: devices are grouped by validation state, and infrastructure and
    /// internet-reachable devices are split into their own groups.
    /// </summary>
    public class VMDNetworkDeviceListCategory : VMDNetworkDeviceCategory
    {
        /// <summary>
        /// Copied from the device on each fill; Active selects the topology-group name, any other
        /// value makes the enum name itself the category name.
        /// </summary>
        public MVNetworkDeviceListViewGroupHelper ListViewGroupHelper
        {
            get;
            set;
        }

        /// <summary>
        /// Set to true only in the media-center branch of SetValuesFromVMDNetworkDevice; that
        /// method never assigns false to it.
        /// </summary>
        public bool IsInetDevice
        {
            get;
            set;
        }

        public override void SetValuesFromVMDNetworkDevice(VMDNetworkDevice vMDNetworkDevice)
        {
            // Cleared first because only the infrastructure branch below sets it, so a reused
            // instance does not keep true from an earlier device.
            this.IsInfrastructure = false;
            this.ListViewGroupHelper = vMDNetworkDevice.ListViewGroupHelper;

            // Only active devices are grouped by topology group; other states use the helper's
            // enum name as category name and get a fixed German tooltip.
            if (this.ListViewGroupHelper != MVNetworkDeviceListViewGroupHelper.Active)
            {
                // The enum name becomes the visible group key, for example NotValidated gives the
                // category name "NotValidated"; a state with no tooltip branch below keeps the
                // previous tooltip.
                this.CategoryName = this.ListViewGroupHelper.ToString();
                if (this.ListViewGroupHelper == MVNetworkDeviceListViewGroupHelper.NotValidated)
                    this.CategoryToolTip = "Es wird im Moment geprüft, ob sich diese Geräte im Netzwerk befinden";
                else if (this.ListViewGroupHelper == MVNetworkDeviceListViewGroupHelper.Validated)
                    this.CategoryToolTip = "Diese Geräte wurden früher im Netzwerk erkannt, sind im Moment aber nicht verfügbar";
            }
            else
            {
                // For an active device the topology group name is both key and tooltip, so active
                // devices of the same topology group share one category.
                this.CategoryName = vMDNetworkDevice.TopoViewGroupHelper;
                this.CategoryToolTip = this.CategoryName;
            }

            // Runs after the name is chosen, so the suffix is added to either kind of name, for
            // example "Validated" becomes "Validatedinf" and a topology group "X" becomes "Xinf".
            if (vMDNetworkDevice.IsNetworkInfrastructureDevice)
            {
                // The suffix makes infrastructure devices a separate group from others in the same
                // topology group, since categories compare by name only.
                this.CategoryName += "inf";
                this.IsInfrastructure = true;
                this.CategoryToolTip = "Diese Geräte erweitern Ihr Netzwerk";
            }

            // This check runs last, so it overrides the name and tooltip set for infrastructure
            // devices; all such devices share the single-space category name.
            if (vMDNetworkDevice.IsMedienCenterDevice)
            {
                this.CategoryName = " ";
                this.IsInetDevice = true;
                this.CategoryToolTip = "Auf diese Geräte haben Sie Zugriff über das Internet";
            }

            // Connection name and WLAN flag are copied whatever branch ran above, but they take no
            // part in Equals, so devices with the same category name fall into one group even on
            // different adapters.
            this.ConnectionName = vMDNetworkDevice.AdapterIDName;
            this.IsWLAN = vMDNetworkDevice.AdapterIsWlan;
        }
    }

    /// <summary>
    /// Base grouping used where no validation or internet split is needed; CategoryName is the only
    /// value that decides identity.
    /// </summary>
    public class VMDNetworkDeviceCategory
    {
        public string CategoryName
        {
            get;
            set;
        }

        public string ConnectionName
        {
            get;
            set;
        }

        public bool IsWLAN
        {
            get;
            set;
        }

        public string CategoryToolTip
        {
            get;
            set;
        }

        public bool IsInfrastructure
        {
            get;
            set;
        }

        /// <summary>
        /// Unlike the list variant, this does not reset IsInfrastructure, adds no "inf" suffix and
        /// ignores media-center devices, so infrastructure devices share the category of their
        /// topology group and differ only in flag and tooltip.
        /// </summary>
        public virtual void SetValuesFromVMDNetworkDevice(VMDNetworkDevice vMDNetworkDevice)
        {
            this.CategoryName = vMDNetworkDevice.TopoViewGroupHelper;
            this.CategoryToolTip = this.CategoryName;

            if (vMDNetworkDevice.IsNetworkInfrastructureDevice)
            {
                this.IsInfrastructure = true;
                this.CategoryToolTip = "Diese Geräte erweitern Ihr Netzwerk";
            }

            this.ConnectionName = vMDNetworkDevice.AdapterIDName;
            this.IsWLAN = vMDNetworkDevice.AdapterIsWlan;
        }

        /// <summary>
        /// Two categories are equal when their names match exactly, ordinal-wise; connection, WLAN
        /// flag and tooltip are ignored.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            // An object of any other type is never equal, even if it carries a matching name.
            VMDNetworkDeviceCategory other = obj as VMDNetworkDeviceCategory;
            if (other == null)
                return false;

            // string.Compare returns 0 for two null names, so two categories that were never
            // filled are equal.
            return string.Compare(this.CategoryName, other.CategoryName) == 0;
        }

        public override int GetHashCode()
        {
            // Null and empty names both hash to 0, consistent with Equals treating two null names
            // as equal.
            if (!string.IsNullOrEmpty(this.CategoryName))
                return this.CategoryName.GetHashCode();

            return 0;
        }
    }

    /// <summary>
    /// Holds the quota and user name of one media-center account; the setters are private, so
    /// values change only through the constructor or setInfos.
    /// </summary>
    public class VMDMedienCenterDevice
    {
        public ulong quotaAvailable
        {
            get;
            private set;
        }

        public ulong quotaUsed
        {
            get;
            private set;
        }

        public string userName
        {
            get;
            private set;
        }

        public VMDMedienCenterDevice(CMIOB_MedienCenter medienCenter)
        {
            this.setInfos(medienCenter);
        }

        /// <summary>
        /// Replaces all three values at once, so an existing instance can be refreshed in place
        /// instead of being rebuilt.
        /// </summary>
        public void setInfos(CMIOB_MedienCenter medienCenter)
        {
            this.quotaAvailable = medienCenter.quotaAvailable;
            this.quotaUsed = medienCenter.quotaUsed;
            this.userName = medienCenter.userName;
        }

        /// <summary>
        /// Static comparison by value: two nulls are equal, one null is not, otherwise quotas and
        /// user name must all match.
        /// </summary>
        public static bool Equals(VMDMedienCenterDevice one, VMDMedienCenterDevice two)
        {
            if (one == null && two != null)
                return false;
            if (one != null && two == null)
                return false;
            if (one == null && two == null)
                return true;

            // From here on both arguments are non-null; the quotas are compared first and the user
            // name last, with ordinal string equality.
            if (one.quotaAvailable != two.quotaAvailable)
                return false;
            if (one.quotaUsed != two.quotaUsed)
                return false;
            if (!string.Equals(one.userName, two.userName))
                return false;

            return true;
        }
    }

    /// <summary>
    /// Marked serializable, so every property type here must be serializable as well.
    /// </summary>
    [Serializable]
    public class VMDNetworkDeviceHttpInfo
    {
        public bool HttpAvailable
        {
            get;
            set;
        }

        public MVNetworkDeviceHTTPDeviceType HttpNetworkDeviceType
        {
            get;
            set;
        }

        public string HttpStartPageTitle
        {
            get;
            set;
        }

        public string HttpStartPageContent
        {
            get;
            set;
        }

        public string HttpStartPageContentType
        {
            get;
            set;
        }

        /// <summary>
        /// Maps each listed library device type to the view-model value with the same name; any
        /// value not listed leaves HttpNetworkDeviceType as it was.
        /// </summary>
        public void SetHttpNetworkDeviceType(HTTPDeviceType hdt)
        {
            switch (hdt)
            {
                case HTTPDeviceType.none:
                    this.HttpNetworkDeviceType = MVNetworkDeviceHTTPDeviceType.none;
                    break;
                case HTTPDeviceType.Speedport_W_100_Bridge:
                    this.HttpNetworkDeviceType = MVNetworkDeviceHTTPDeviceType.Speedport_W_100_Bridge;
                    break;
                case HTTPDeviceType.Speedport_W_100_Bridge_RouterAdapter:
                    this.HttpNetworkDeviceType = MVNetworkDeviceHTTPDeviceType.Speedport_W_100_Bridge_RouterAdapter;
                    break;
                case HTTPDeviceType.Speedport_W_100_Bridge_MediaReceiverAdapter:
                    this.HttpNetworkDeviceType = MVNetworkDeviceHTTPDeviceType.Speedport_W_100_Bridge_MediaReceiverAdapter;
                    break;
                case HTTPDeviceType.Speedport_Router:
                    this.HttpNetworkDeviceType = MVNetworkDeviceHTTPDeviceType.Speedport_Router;
                    break;
                case HTTPDeviceType.FRITZ_Box:
                    this.HttpNetworkDeviceType = MVNetworkDeviceHTTPDeviceType.FRITZ_Box;
                    break;
            }
        }

        /// <summary>
        /// Returns the display name kept in IPMacHelper for the detected device type; none, and any
        /// value not listed, gives null, so callers must allow for a missing name.
        /// </summary>
        public string GetNetworkDeviceTypeString()
        {
            string typeName = null;
            switch (this.HttpNetworkDeviceType)
            {
                case MVNetworkDeviceHTTPDeviceType.none:
                    typeName = null;
                    break;
                case MVNetworkDeviceHTTPDeviceType.Speedport_W_100_Bridge:
                    typeName = IPMacHelper.SpeedportW100BridgeName;
                    break;
                case MVNetworkDeviceHTTPDeviceType.Speedport_W_100_Bridge_RouterAdapter:
                    typeName = IPMacHelper.SpeedportW100BridgeRouterAdapter;
                    break;
                case MVNetworkDeviceHTTPDeviceType.Speedport_W_100_Bridge_MediaReceiverAdapter:
                    typeName = IPMacHelper.SpeedportW100BridgeMediaReceiverAdapterName;
                    break;
                case MVNetworkDeviceHTTPDeviceType.Speedport_Router:
                    typeName = IPMacHelper.SpeedportRouterName;
                    break;
                case MVNetworkDeviceHTTPDeviceType.FRITZ_Box:
                    typeName = IPMacHelper.FritzBoxName;
                    break;
            }
            return typeName;
        }

        /// <summary>
        /// Compares every property including the device type; two nulls are equal.
        /// </summary>
        public static bool Equals(VMDNetworkDeviceHttpInfo one, VMDNetworkDeviceHttpInfo two)
        {
            if (one == null && two != null)
                return false;
            if (one != null && two == null)
                return false;
            if (one == null && two == null)
                return true;

            // Availability and the three start-page strings are compared before the device type;
            // any single difference makes the whole info unequal.
            if (one.HttpAvailable != two.HttpAvailable)
                return false;
            if (!string.Equals(one.HttpStartPageTitle, two.HttpStartPageTitle))
                return false;
            if (!string.Equals(one.HttpStartPageContent, two.HttpStartPageContent))
                return false;
            if (!string.Equals(one.HttpStartPageContentType, two.HttpStartPageContentType))
                return false;
            if (one.HttpNetworkDeviceType != two.HttpNetworkDeviceType)
                return false;

            return true;
        }
    }

    /// <summary>
    /// Powerline adapter details of one device plus the list of measured link rates to peer
    /// adapters.
    /// </summary>
    public class VMDNetworkDeviceHomePlugInfo
    {
        public List<VMDNetworkDeviceHomePlugInfo.VMDNetworkDeviceHomePlugRatesInfo> Rates
        {
            get;
            set;
        }

        public string Description
        {
            get;
            set;
        }

        public int EthernetId
        {
            get;
            set;
        }

        public string Manufacturer
        {
            get;
            set;
        }

        public string Usr
        {
            get;
            set;
        }

        public bool IsLEAPowerlineDevice
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable so that "not reported" differs from every real status; it stays null until
        /// SetNetworkDevicePlcStatus receives one of the three listed values.
        /// </summary>
        public VMDNetworkDevicePlcStatus? PlcStatus
        {
            get;
            set;
        }

        public string Hardware
        {
            get;
            set;
        }

        public string Firmware
        {
            get;
            set;
        }

        public void SetNetworkDevicePlcStatus(Fendavel.MInfraIS2.Info.PlcStatus status)
        {
            switch (status)
            {
                case Fendavel.MInfraIS2.Info.PlcStatus.UnreachableDevice:
                    // Status values not listed here leave PlcStatus unchanged.
                    PlcStatus = VMDNetworkDevicePlcStatus.UnreachableDevice;
                    break;
                case Fendavel.MInfraIS2.Info.PlcStatus.LocalDevice:
                    PlcStatus = VMDNetworkDevicePlcStatus.LocalDevice;
                    break;
                case Fendavel.MInfraIS2.Info.PlcStatus.RemoteDevice:
                    PlcStatus = VMDNetworkDevicePlcStatus.RemoteDevice;
                    break;
            }
        }

        /// <summary>
        /// Two nulls are equal, one null is not; otherwise every scalar property must match before
        /// the rates lists are compared.
        /// </summary>
        public static bool Equals(VMDNetworkDeviceHomePlugInfo one, VMDNetworkDeviceHomePlugInfo two)
        {
            if (one == null && two != null)
                return false;
            if (one != null && two == null)
                return false;
            if (one == null && two == null)
                return true;

            if (!string.Equals(one.Description, two.Description))
                return false;
            if (!string.Equals(one.Manufacturer, two.Manufacturer))
                return false;
            if (!string.Equals(one.Usr, two.Usr))
                return false;
            if (one.IsLEAPowerlineDevice != two.IsLEAPowerlineDevice)
                return false;
            if (!string.Equals(one.Hardware, two.Hardware))
                return false;
            if (!string.Equals(one.Firmware, two.Firmware))
                return false;
            if (one.EthernetId != two.EthernetId)
                return false;
            // Nullable comparison: a null status only equals another null status.
            if (one.PlcStatus != two.PlcStatus)
                return false;

            // Rates are compared in order, so the same rates in a different order count as
            // different; a null list only equals another null list, not an empty one.
            if (one.Rates != null && two.Rates != null)
            {
                // A count mismatch ends the check before any element is compared; two empty lists
                // are equal.
                if (one.Rates.Count != two.Rates.Count)
                    return false;

                for (int i = 0; i < one.Rates.Count; i++)
                {
                    if (!VMDNetworkDeviceHomePlugRatesInfo.Equals(one.Rates[i], two.Rates[i]))
                        return false;
                }
            }
            else if (one.Rates != null || two.Rates != null)
            {
                // Reached when exactly one list is null, so a null list and an empty list are
                // unequal.
                return false;
            }

            return true;
        }

        /// <summary>
        /// One link to a peer powerline adapter: send and receive rates plus the peer MAC address.
        /// </summary>
        public class VMDNetworkDeviceHomePlugRatesInfo
        {
            /// <summary>
            /// Kept only so ToString can look up a user-given name for the peer MAC; Equals does
            /// not use it.
            /// </summary>
            private VMDNetworkDevice _associatedDevice = null;
            public VMDNetworkDeviceHomePlugRatesInfo(PlcPhyRate rate, VMDNetworkDevice associatedDevice)
            {
                // Both arguments are checked through ParameterTester before any property is set,
                // so a rate entry always has an associated device that ToString can use.
                Fendavel.CommonUtils.ParameterTester.TestObjectArgumentsOnNull(rate, associatedDevice);

                // Rates read from the library object pass through RateConverter, while the other
                // constructor stores its tx and rx values as given.
                this.TX = this.RateConverter(rate.tx);
                this.RX = this.RateConverter(rate.rx);
                this.RemoteAddress = rate.PlcMac;
                this._associatedDevice = associatedDevice;

            }

            /// <summary>
            /// Currently passes every value through unchanged.
            /// </summary>
            private int RateConverter(int r)
            {
                // With only a default branch, every input comes back as is; for example 200 stays
                // 200.
                switch (r)
                {
                    default:
                        return r;
                }
            }

            public VMDNetworkDeviceHomePlugRatesInfo(int tx, int rx, string remoteAddress, VMDNetworkDevice associeatedDevice)
            {
                // Only the reference arguments are checked; tx and rx may be any int, including 0,
                // which ToString shows as not available.
                Fendavel.CommonUtils.ParameterTester.TestObjectArgumentsOnNull(remoteAddress, associeatedDevice);

                this.TX = tx;
                this.RX = rx;
                this.RemoteAddress = remoteAddress;
                this._associatedDevice = associeatedDevice;
            }

            /// <summary>
            /// Gets or sets the TX rate in Mbit
            /// </summary>
            public int TX
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the RX rate in Mbit
            /// </summary>
            public int RX
            {
                get;
                set;
            }

            /// <summary>
            /// Gets the remote plc mac address
            /// </summary>
            public string RemoteAddress
            {
                get;
                set;
            }

            /// <summary>
            /// Example: TX 200, RX 0 and a MAC missing from the device map give "mit
            /// Powerline-Adapter (MAC):" followed by "- Upstream: 200 Mbit/s" and "- Downstream:
            /// (nicht vorhanden)" on separate lines.
            /// </summary>
            public override string ToString()
            {
                // A rate of 0 is shown as not available instead of 0 Mbit/s.
                string txView = this.TX!=0 ? TX + " Mbit/s" : "(nicht vorhanden)";
                string rxView = this.RX != 0 ? RX + " Mbit/s" : "(nicht vorhanden)";
                // Uses the user-given name for the remote MAC when the associated device has one,
                // otherwise shows the MAC in parentheses.
                string adapterName = this._associatedDevice.MacToUserInfo == null ? "(" + this.RemoteAddress + ")"
                                                                                  : this._associatedDevice.MacToUserInfo.ContainsKey(this.RemoteAddress) ?
                                                                                     this._associatedDevice.MacToUserInfo[this.RemoteAddress]
                                                                                   : "(" + this.RemoteAddress + ")";
                return string.Format("mit Powerline-Adapter {0}:\n- Upstream: {1}\n- Downstream: {2}", adapterName, txView, rxView);
            }

            public static bool Equals(VMDNetworkDeviceHomePlugInfo.VMDNetworkDeviceHomePlugRatesInfo one, VMDNetworkDeviceHomePlugInfo.VMDNetworkDeviceHomePlugRatesInfo two)
            {
                // Two nulls are equal and exactly one null is unequal, the same rule as the outer
                // class, checked in a different order.
                if (one == null && two == null)
                    return true;
                if (one == null || two == null)
                    return false;

                // Only the remote address and both rates are compared; the associated device is
                // ignored.
                if (one.RemoteAddress != two.RemoteAddress || one.TX != two.TX ||
                    one.RX != two.RX)
                    return false;

                return true;
            }
        }
    }
}
