/*
 * Turns one detected IP/MAC record into a view-model device. FillFromCMIOB_IPMac copies and
 * normalizes the record's names, addresses, visibility, model flags, HTTP and powerline details,
 * then refreshes both category objects. FillFromCMIOB_Adapter adds the active adapter's addresses
 * and state, FillFromCMIOB_TR64Router adds router model data, and FillFromCMIOB_UPnPDevice
 * attaches, replaces or drops UPnP devices by UDN and IP. The IPMac fill has to run before the
 * UPnP fill, because accepting a new UPnP device checks the signal and visibility state that the
 * IPMac fill sets. Getters such as Name, the group helpers and the subnet test recompute their
 * answers from the stored values on every read. VMDEquals decides identity by base object id and
 * device id, and VMDViewRelevantEquals also compares every displayed value to tell whether
 * anything shown differs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp.Container;
using ObmeRia.View.Helper;
using ObmeRia.View.ValueConverter;
using MCommon.Helper;
using System.Net;
using ObmeRia.View.Interfaces;



namespace ObmeRia.MView
{
    /// <summary>
    /// VMDNetworkDevice as M-View Wrapper for infrastructure info CMIOB_IPMac.
    /// - bool property IsNetworkInfrastructureDevice in a single place
    /// - property IsLineToInetConnected
    /// - property TopoViewGroupHelper
    /// - getters for adapter properties
    /// - VMDEquals() and VMDViewRelevantEquals()
    /// </summary>
    public class VMDNetworkDevice : IVMDFilterVisibility, IVMDEquals
    {
        // if no Name is available
        private string _defaultDescription = "leer";
        /// <summary>
        /// empty or localhost computer ip
        /// </summary>
        private string _localhostIP = "127.0.0.1";
        /// <summary>
        /// UpnpDevice defined at CMIOB_Ipmac
        /// </summary>
        public List<Fendavel.MInfraIS2.Info.CMIOB_UPnPDevice> UPnPDevices { get; private set; }
        /// <summary>
        /// LocalDictionary to store MAC -> Username for this network device.
        /// This was added in MView Core in a set of requirements to enable user
        /// attachment management fpr repeater.
        /// </summary>
        public Dictionary<string, string> MacToUserInfo { get; set; }
        /// <summary>
        /// Creates both category objects and an empty UPnP list up front, because the fill methods
        /// and getters use Category, CategoryList and UPnPDevices without checking them for null.
        /// The group position flags start false and only change through their public setters.
        /// </summary>
        public VMDNetworkDevice()
        {
            Category = new VMDNetworkDeviceCategory();
            CategoryList = new VMDNetworkDeviceListCategory();
            IsFirstElementInGroup = false;
            IsLastElementInGroup = false;
            UPnPDevices = new List<CMIOB_UPnPDevice>();
        }
        /// <summary>
        /// Name derived from NB-, UPnP-, FriendlyName2Overwrite, DNS- or IP-Name.
        /// </summary>                         
        public string Name
        {
            // Picks the first non-empty candidate in a fixed order: NBName, then the first
            // embedded UPnP friendly name, then the HTTP overwrite name, then DNSName, and finally
            // the raw IP. Example: NBName null, no UPnP devices, no overwrite name and DNSName
            // "host.lan" gives "host.lan". IP is null when the record had no address, so the
            // result can be null.
            get
            {
                if (!string.IsNullOrEmpty(NBName))
                {
                    return NBName;
                }
                
                if (!string.IsNullOrEmpty(UPnPFirstBestFriendlyName))
                {
                    return UPnPFirstBestFriendlyName;
                }

                if (!String.IsNullOrEmpty(FriendlyName2OverwriteName))
	            {
                    return FriendlyName2OverwriteName;
		        }
                
                if (!string.IsNullOrEmpty(DNSName))
                {
                    return DNSName;
                }
                return IP;
            }
        }
        /// <summary>
        /// Name derived SMB-, UPnP-, FriendlyName2Overwrite, DNS-Name or null,
        /// if no IP was detected else computer IP
        /// </summary>
        public string ViewName
        {
            // Hands this device to ConverterNetworkDevice2NameAndIP and returns its result
            // unchanged, so the wording is decided there and not by the Name chain above.
            get
            {
                return ConverterNetworkDevice2NameAndIP.NetworkDevice2NameOrIP(this);
            }
        }
        /// <summary>
        /// Copied unconditionally from the IPMac on every FillFromCMIOB_IPMac call, so a later null
        /// replaces an earlier name.
        /// </summary>
        public string DNSName { get; private set; }
        /// <summary>
        /// Assigned near the end of FillFromCMIOB_IPMac and ranked first by Name.
        /// </summary>
        public string NBName { get; private set; }
        public VMDNetworkDeviceCategory Category { get; private set; }
        public VMDNetworkDeviceListCategory CategoryList { get; private set; }
        /// <summary>
        /// Set only by FillFromCMIOB_Adapter, from the adapter's IsWlan() result.
        /// </summary>
        public bool AdapterIsWlan { get; private set; }
        /// <summary>
        /// Stays null until the first FillFromBaseObject call and is not replaced after that;
        /// VMDEquals treats another device without it as matching nothing.
        /// </summary>
        public Guid? BaseObID { get; private set; }
        public Fendavel.MInfraIS2.CMIOBObjectType CMIOBObjectType { get; private set; }
        /// <summary>
        /// Zero when the IPMac carries no user info; otherwise the user info's icon index, or
        /// whatever FillUserInfos set last.
        /// </summary>
        public int UserInfoIconIndex { get; private set; }
        public string Description { get; private set; }
        /// <summary>
        /// Zero unless the device is both signaled and Detected; otherwise the time since the IPMac
        /// last changed to Detected, measured when the fill runs, so it only advances on the next
        /// fill.
        /// </summary>
        public TimeSpan UpTime { get; private set; }
        /// <summary>
        /// null or greater than empty computer ip
        /// </summary>
        public string IP { get; private set; }
        /// <summary>
        /// The device's own mask from the IPMac, with an empty string stored as null.
        /// </summary>
        public string SubnetMask { get; private set; }
        public string MacAddress { get; private set; }
        /// <summary>
        /// Holds the MAC object as received, including null, while MacAddress holds its string
        /// form.
        /// </summary>
        public MACAddress MacAddressContainer { get; private set; }
        /// <summary>
        /// Formatted share lines built by GetShareStringsWithAppendedSize; assigned only when the
        /// IPMac lists at least one extended share.
        /// </summary>
        public string [] Shares { get; private set; }
        /// <summary>
        /// Receives the share list hash from the IPMac on each fill.
        /// </summary>
        private string _sharesHash;
        /// <summary>
        /// Mapped from the IPMac node type by the switch in FillFromCMIOB_IPMac; node types without
        /// a case there leave the previous value.
        /// </summary>
        public MVNetworkDeviceType Type { get; set; }
        /// <summary>
        /// Mirrors the record's visibility on the adapter it was seen through. It drives uptime,
        /// UPnP acceptance, list grouping and filtering.
        /// </summary>
        public MVNetworkDeviceVisibility VisibilityState { get; private set; }
        public bool IsSignaled { get; private set; }
        /// <summary>
        /// The adapter's device id. It is used together with BaseObID for identity in VMDEquals,
        /// and is compared with the best-connection device in GetFilterVisibility.
        /// </summary>
        public string DeviceID { get; private set; }
        /// <summary>
        /// Takes the adapter's NetConnectionID and falls back to its Name when that is null.
        /// </summary>
        public string AdapterIDName { get; private set; }
        /// <summary>
        /// Address of the adapter through which the record was last seen, taken from the adapter
        /// reference; it is left unchanged when FillFromCMIOB_IPMac gets no reference.
        /// </summary>
        public string AdapterIP { get; private set; }
        public string AdapterSubnetMask { get; private set; }
        /// <summary>
        /// Taken from the IPMac's DefaultIPGatewayIPv4, not from the adapter reference, with an
        /// empty value stored as null.
        /// </summary>
        public string AdapterDefaultGW { get; private set; }
        /// <summary>
        /// The Active* values come from the first entry of each array on the CMIOB_Adapter and feed
        /// the subnet test in IsInSameSubnetAsActiveAdapter.
        /// </summary>
        public string ActiveAdapterIP { get; private set; }
        public string ActiveAdapterSubnetMask { get; private set; }
        public string ActiveAdapterDefaultGW { get; private set; }
        /// <summary>
        /// True only when the adapter is signaled and in state L3IP_Up; when false,
        /// IsInSameSubnetAsActiveAdapter and IsLineToInetConnected return false.
        /// </summary>
        public bool ActiveAdapterAvailable { get; private set; }
        /// <summary>
        /// Extra computer node
        /// </summary>
        public VMDNetworkDevice OnlyComputerExtDefaultGW { get; set; }
        public bool IsDefaultGW { get; set; }
        public string DefaultGWRouterModelName { get; set; }
        /// <summary>
        /// Both start false in the constructor and are changed only by outside code through the
        /// public setters.
        /// </summary>
        public bool IsFirstElementInGroup { get; set; }
        public bool IsLastElementInGroup { get; set; }
        /// <summary>
        /// Set by FillFromCMIOB_TR64Router, and forced to None when this device is Detected but the
        /// router object is not.
        /// </summary>
        public TR64RouterType TR64RouterType { get; private set; }
        /// <summary>
        /// Null when the IPMac has no HTTP info; otherwise the same object is reused across fills
        /// and its fields are overwritten.
        /// </summary>
        public VMDNetworkDeviceHttpInfo HttpInfo { get; private set; }
        public VMDNetworkDeviceHomePlugInfo HomePlugInfo { get; private set; }
        public VMDMedienCenterDevice MedienCenterInfo { get; private set; }

        /// <summary>
        /// Stores the form returned by IPMacHelper.GetSortableIP, not the raw address; the private
        /// setter converts every value, null included, before storing it.
        /// </summary>
        private string _ipsortable;
        public string IPSortable { get { return _ipsortable; } private set { _ipsortable = IPMacHelper.GetSortableIP(value); } }

        /// <summary>
        /// Prepares the string set as property in VMDevices RT-NetworkDevice-DetailViews TopologyView Groups.
        /// Each group is unique because the active adapters are unique.
        /// </summary>
        public string TopoViewGroupHelper
        {
            get
            {
                StringBuilder groupByHeaderString = new StringBuilder();
                groupByHeaderString.Append("");
                groupByHeaderString.Append(this.AdapterIDName);
                if (this.AdapterIP != null && this.AdapterSubnetMask != null)
                {
                    try
                    {
                        IPAddress adapterIPString = IPAddress.Parse(this.AdapterIP);
                        IPAddress adapterSubnetMaskString = IPAddress.Parse(this.AdapterSubnetMask);
                        HelperIPSubnet IPSubnet = new HelperIPSubnet(adapterIPString, adapterSubnetMaskString);
                        groupByHeaderString.Append(" (");
                        groupByHeaderString.Append(IPSubnet.Network);
                        groupByHeaderString.Append(",");
                        groupByHeaderString.Append(adapterSubnetMaskString);
                    }
                    catch (Exception) { }
                }
                groupByHeaderString.Append(")");
                return groupByHeaderString.ToString();
            }
        }


        /// <summary>
        /// Retrieves a bool signaling whether this device is a network infrastructure device or not.
        /// </summary>
        public bool IsNetworkInfrastructureDevice { 
            // True when any one of three sources says so. The first is a Type of HomePlug or
            // WLanBridge. The second is one of the four model flags set by FillFromCMIOB_IPMac.
            // The third is HTTP info reporting one of the three listed bridge device types. Since
            // the flags and HttpInfo change only on fills, the answer reflects the last fill.
            get
            {
                bool result = false;
                if (this.Type == MVNetworkDeviceType.HomePlug ||
                    this.Type == MVNetworkDeviceType.WLanBridge)
                    {
                        result = true;
                    }
                else if (this.IsSpeedportW100Repeater || 
                         this.IsSpeedportW102Basis || this.IsSpeedportW102Bridge || this.IsSpeedportW102WLANAdapter)
                {
                    result = true;
                }
                else if (this.HttpInfo != null &&
                         (this.HttpInfo.HttpNetworkDeviceType == MVNetworkDeviceHTTPDeviceType.Speedport_W_100_Bridge ||
                          this.HttpInfo.HttpNetworkDeviceType == MVNetworkDeviceHTTPDeviceType.Speedport_W_100_Bridge_MediaReceiverAdapter ||
                          this.HttpInfo.HttpNetworkDeviceType == MVNetworkDeviceHTTPDeviceType.Speedport_W_100_Bridge_RouterAdapter))
                {
                    result = true;
                }

                return result;
            } 
        }

        public MVNetworkDeviceListViewGroupHelper ListViewGroupHelper
        {
            // Puts the device into one of three list groups: NotValidated when not signaled,
            // Active when signaled and Detected, and Validated when signaled in any other
            // visibility state. None is only the starting value and is never returned.
            get
            {
                MVNetworkDeviceListViewGroupHelper groupHelper = MVNetworkDeviceListViewGroupHelper.None;
                if (!IsSignaled)
                {
                    groupHelper = MVNetworkDeviceListViewGroupHelper.NotValidated;
                }
                else
                {
                    if (this.VisibilityState == MVNetworkDeviceVisibility.Detected)
                    {
                        groupHelper = MVNetworkDeviceListViewGroupHelper.Active;
                    }
                    else
                    {
                        groupHelper = MVNetworkDeviceListViewGroupHelper.Validated;
                    }
                }
                return groupHelper;
            }
        }
        
        /// <summary>
        /// Determines whether the device that is identified by its IP is part of the same subnet as the active adapter.
        /// This may for example be interesting if we need to find out whether a particular device like 
        /// a notebook has a contact to the internet.
        /// </summary>
        public bool IsInSameSubnetAsActiveAdapter {
            // Returns false without an active adapter, and true for every infrastructure device
            // whatever its address. Otherwise it builds the active adapter's subnet from its
            // address and mask and asks HelperIPSubnet whether the device IP lies in it. A null
            // device IP, adapter address or mask, or any exception while parsing or testing,
            // yields false.
            get
            {
                if(!this.ActiveAdapterAvailable)
                {
                    return false;
                }
                else
                {
                    if (this.IsNetworkInfrastructureDevice)  // For Network Infrastructure devices we always assume a line connection.
                {
                    return true;
                }
            }

                bool isInSame = false;
                if (this.IP != null && this.ActiveAdapterIP != null && this.ActiveAdapterSubnetMask != null)
                {
                    try
                    {
                        IPAddress adapterIP = IPAddress.Parse(this.ActiveAdapterIP);
                        IPAddress adapterSubnetMask = IPAddress.Parse(this.ActiveAdapterSubnetMask);
                        IPAddress deviceIP = IPAddress.Parse(this.IP);

                        HelperIPSubnet activeSubnet = new HelperIPSubnet(adapterIP, adapterSubnetMask);
                        isInSame = activeSubnet.IsIPInCurrentRange(deviceIP);
                    }
                    catch (Exception) { }
                }
                return isInSame;
            }
        }

        /// <summary>
        /// Determines wether a network device has a line connection, taking
        /// LxControls pure notion into account, that each RInfraDevice should have a line connection always.
        /// </summary>
        public bool IsLineToInetConnected {
            // The non-short-circuit & evaluates both sides. IsInSameSubnetAsActiveAdapter already
            // returns false without an active adapter, so the result always equals that property's
            // value.
            get
            {
                return this.ActiveAdapterAvailable & this.IsInSameSubnetAsActiveAdapter;
            }
        }

        /// <summary>
        /// Backing field for the read-only IsFritzBox, recomputed by IPMacHelper.IsFritzBox on
        /// every FillFromCMIOB_IPMac call.
        /// </summary>
        private bool _isFritzBox;
        public bool IsFritzBox
        {
            get { return _isFritzBox; }
        }
        public bool IsSpeedportW102Bridge{get; private set;}
        public bool IsSpeedportW102Basis{get; private set;}
        public bool IsSpeedportW102WLANAdapter{get; private set;}
        public bool IsSpeedportW100Repeater{get; private set;}
        public bool IsSpeedportLTERouter{get; private set;}
        public bool IsSpeedportLTE2_Router{get; private set;}
        public bool IsLGNAS{get; private set;}
        public bool IsSpeedphone700 {get; private set;}
        /// <summary>
        /// Set only when HTTP special detection matches one of the three switch cases, and then
        /// holds that case's name constant from IPMacHelper. Name ranks it after the UPnP friendly
        /// name and before DNSName.
        /// </summary>
        public string FriendlyName2OverwriteName {get; private set;}
        /// <summary>
        /// Taken from the IPMac's LastSeenDateTime; VMDViewRelevantEquals ignores differences of up
        /// to 300 minutes.
        /// </summary>
        public DateTime LastSeen {get; private set;}
        public bool IsHighlighted {get; set;}

        #region MedienCenterInfo

        public bool IsMedienCenterAvailable{get;set;}
        public bool IsMedienCenterDevice{get;set;}
        /// <summary>
        /// MC Extended Detection 1st Beta - Do not ouput computers here, because the red status doesn't work there..
        /// @since MView Core
        /// </summary>
        public bool IsNotComputerExtended
        {
            // Negation of one Type check: false only for ComputerExtended, true for every other
            // type including Unknown.
            get
            {
                return (this.Type == MVNetworkDeviceType.ComputerExtended) ? false : true;
            }
        }

        #endregion
        #region UPnPDevices

        /// <summary>
        /// Build string with all UDNs separated with an "\n" bewteen each.
        /// </summary>
        public string UPnPUDNs
        {
            // Joins the UDNs in list order with a newline between entries and none at the end.
            // Example: two stored devices with UDNs "a" and "b" give "a\nb"; an empty list gives
            // an empty string.
            get
            {
                var sb = new StringBuilder();
                var isFirst = true;
                foreach (var upnpDevice in this.UPnPDevices)
                {
                    if (!isFirst)
                        sb.Append("\n");

                    sb.Append(upnpDevice.UDN);
                    isFirst = false;
                }
                return sb.ToString();
            }
        }
        /// <summary>
        /// Returns the first (and at best) PresentationURL located at one of the UPnP Device
        /// </summary>
        public string UPnPFirstBestPrUrl
        {
            // Walks the stored devices in list order and looks only at the first embedded device
            // of each; the first non-empty PresentationURL found wins. The top-level devices' own
            // fields and later embedded entries are never examined, and the result is null when
            // nothing qualifies.
            get
            {
                var presentationUrl = (string)null;
                if (this.UPnPDevices != null)
                {
                    foreach (CMIOB_UPnPDevice device in UPnPDevices)
                    {
                        if (device.EmbeddedDevices != null && device.EmbeddedDevices.Devices != null && device.EmbeddedDevices.Devices.Length > 0 && !string.IsNullOrEmpty(device.EmbeddedDevices.Devices[0].PresentationURL))
                        {
                            presentationUrl = device.EmbeddedDevices.Devices[0].PresentationURL; //FirstBest
                            break;
                        }
                    }
                }
                return presentationUrl;
            }
        }
        /// <summary>
        /// Returns the first (and at best) FriendlyName located at one of the UPnP Device
        /// </summary>
        public string UPnPFirstBestFriendlyName
        {
            // Same first-match search as UPnPFirstBestPrUrl, applied to FriendlyName. Because Name
            // ranks this value second, adding, replacing or removing UPnP devices can change the
            // displayed name.
            get
            {
                string friendlyName = null;
                if (this.UPnPDevices != null)
                {
                    foreach (CMIOB_UPnPDevice device in UPnPDevices)
                    {
                        if (device.EmbeddedDevices != null && device.EmbeddedDevices.Devices != null && device.EmbeddedDevices.Devices.Length > 0 && !string.IsNullOrEmpty(device.EmbeddedDevices.Devices[0].FriendlyName))
                        {
                            friendlyName = device.EmbeddedDevices.Devices[0].FriendlyName; //FirstBest
                            break;
                        }
                    }
                }
                return friendlyName;
            }
        }
        /// <summary>
        /// Determine type of network device by using fritzbox upnp
        /// </summary>
        public bool UPnPIsFritzBox7170
        {
            // Each UPnPIs… property is recomputed by UPnPDeviceHelper from the current UPnPDevices
            // list on every read, so it follows FillFromCMIOB_UPnPDevice adding and removing
            // entries; VMDViewRelevantEquals compares all of them.
            get { return UPnPDeviceHelper.IsFritzBox7170(UPnPDevices); }
        }
        public bool UPnPIsFritzBox3270
        {
            get { return UPnPDeviceHelper.IsFritzBox3270(UPnPDevices); }
        }
        public bool UPnPIsFritzBox3170
        {
            get { return UPnPDeviceHelper.IsFritzBox3170(UPnPDevices); }
        }
        public bool UPnPIsFritzBox7270
        {
            get { return UPnPDeviceHelper.IsFritzBox7270(UPnPDevices); }
        }
        public bool UPnPIsFritzBox7390
        {
            get { return UPnPDeviceHelper.IsFritzBox7390(UPnPDevices); }
        }
        public bool UPnPIsFritzBox3370
        {
            get { return UPnPDeviceHelper.IsFritzBox3370(UPnPDevices); }
        }
        public bool UPnPIsPrinter
        {
            get { return UPnPDeviceHelper.IsPrinter(UPnPDevices); }
        }
        public bool UPnPContainsMediaDevice { get { return UPnPDeviceHelper.ContainsMediaDevice(UPnPDevices); } }
        public bool UPnPIsRouter { get { return UPnPDeviceHelper.IsRouter(UPnPDevices); } }

        #endregion
        /// <summary>
        /// Determines whether the device has a seperator above i.e. if its the first device of this type.
        /// </summary>
        public bool HasNetwInfrastructureDeviceSeperator { get; set; }

        public bool IsFWUpdateable{get; private set;}
        public bool IsConnectedToHotSpot { get; set; }
        /// <summary>
        /// Should the on-Click -event on the Device be available?
        /// Should be changed in the future to a property that is set somewhere outside this object, because
        /// only a certain view manages what a User might do with a device.
        /// </summary>
        public bool IsOpenableByUserClick 
        {get; set;}
        
        /// <summary>
        /// Returns the result of the Name chain, or an empty string when that chain ends in a null
        /// IP.
        /// </summary>
        public override string ToString()
        {
            if (this.Name != null)
                return this.Name.ToString();
            else
                return "";
        }
        #region create
        /// <summary>
        /// Fülle alle Properties aus der CMIOB_BaseOb 
        /// Es müssen nur diese ausgefüllt werden, welche noch nicht
        /// angefüllt waren, ansonsten ändert sich hiermit der Status des Objektes
        /// </summary>
        /// <param name="baseObj"></param>
        public void FillFromBaseObject(CMIOB_BaseOb baseObj)
        {
            // Writes ID and object type only while BaseObID is unset. The identity used by
            // VMDEquals is therefore fixed by the first base object, and later calls, whatever
            // object they pass, change nothing. baseObj is dereferenced only in that first case.
            if (!this.BaseObID.HasValue)
            {
                this.BaseObID = baseObj.ID;
                this.CMIOBObjectType = baseObj.Typ;
            }

        }

        /// <summary>
        /// Fülle alle Properties aus der CMIOB_IPMac
        /// Es müssen nur diese ausgefüllt werden, welche noch nicht
        /// angefüllt waren, ansonsten ändert sich hiermit der Status des Objektes
        /// </summary>
        /// <param name="ipmac"></param>
        /// <param name="adapterRef">Der Adapter, über den der IPMac gesehen wurde</param>
        public void FillFromCMIOB_IPMac(CMIOB_IPMac ipmac, Adapter_Ref adapterRef)
        {
            // A null record returns at once, leaving visibility, names and categories exactly as
            // they were.
            if (ipmac == null)
                return;

            // Runs first so that the device has its BaseObID before any other value is copied;
            // FillFromBaseObject itself refuses to replace an existing ID.
            this.FillFromBaseObject(ipmac); // Keine if-Abfrage für einmaliges Füllen
            
            //Signaled-Status eintragen
            this.IsSignaled = ipmac.isSignaled; //Wert überschreiben

            // When an adapter reference is given, it supplies the visibility used further down for
            // uptime and the categories; without one, the previously stored visibility stays in
            // force.
            var dummyBef = this.VisibilityState; // Nur aus Debug-Zwecken

            // Hole die Visibility aus der Adapter-Sichtbarkeit (Detected, Error, NotDetected, etc)
            if(adapterRef!=null)
                this.SetVisibility(adapterRef.IPMacVisibilityOnAdapter);

            var dummy = this.Name; // DerIP->DNSName->NBName-Decision wird erst verzögert ausgewertet - mit den MActions..., darum hier dieser Dummy-Aufruf

            // The model flags are recomputed from the record on every call, so a later fill can
            // turn them back to false.
            this._isFritzBox = IPMacHelper.IsFritzBox(ipmac);
            this.IsLGNAS = IPMacHelper.IsLGNAS(ipmac);
            this.IsSpeedphone700 = IPMacHelper.IsSpeedphone700(ipmac);
            this.DNSName = ipmac.DNSName;
            
            // UserInfo-Description
            if (ipmac.UserInfo != null)
            {
                // An empty or missing user description falls back to _defaultDescription, so
                // Description is never null or empty after this method.
                if (!String.IsNullOrEmpty(ipmac.UserInfo.Description))
                {
                    this.Description = ipmac.UserInfo.Description;
                }
                else
                {
                    this.Description = this._defaultDescription;
                }

                this.UserInfoIconIndex = ipmac.UserInfo.IconIndex;
            }
            else
            {
                this.Description = this._defaultDescription;
                this.UserInfoIconIndex = 0;
            }

            // FWUpdateable
            if (ipmac.UpdateInfo != null && ipmac.UpdateInfo.FWUpdateState == FWUpdateState.Available)
            {
                this.IsFWUpdateable = true;
            }

            // Uptime
            if (!this.IsSignaled || this.VisibilityState != MVNetworkDeviceVisibility.Detected)
            {
                // Reads the IsSignaled and VisibilityState assigned above, so those assignments
                // must stay ahead of this block; a device that is not both signaled and Detected
                // shows zero uptime.
                this.UpTime = new TimeSpan(0);
            }
            else
            {
                var dummy2 = ipmac.FirstSeenDateTime; // Nur fürs Debuggen
                var lastDetected = ipmac.GetLastChangeDateTime(Fendavel.MInfraIS2.Info.Visibility.Detected);
                // Uptime is the current local time minus the moment the record last switched to
                // Detected. Example: a Detected change at 08:00 and a fill at 10:30 give 2 hours
                // 30 minutes.
                this.UpTime = new TimeSpan(DateTime.Now.Ticks - lastDetected.Ticks);
            }
            

            // IP
            if (string.IsNullOrEmpty(ipmac.IPAddress))
            {
                // An empty address is stored as null so that Name, the subnet test and
                // DoesMatchToVMDNetworkDevice treat it as missing; IPSortable receives the same
                // value through its converting setter.
                this.IP = null;
                this.IPSortable = null;
            }
            else
            {
                this.IP = ipmac.IPAddress;
                this.IPSortable = ipmac.IPAddress;
            }
            
            //SubnetMask
            if (string.IsNullOrEmpty(ipmac.IPAddressSubnetMask))
            {
                this.SubnetMask = null;
            }
            else
            {
                this.SubnetMask = ipmac.IPAddressSubnetMask;
            }
            
            //AdapterIP
            if (adapterRef != null)
            {
                // Only updated when an adapter reference is given; an empty adapter address is
                // stored as null.
                if (string.IsNullOrEmpty(adapterRef.IPAdapterLastSeen_Ref))
                {
                    this.AdapterIP = null;
                }
                else
                {
                    this.AdapterIP = adapterRef.IPAdapterLastSeen_Ref;
                }
            }

            //AdapterSubnetMask
            if (adapterRef != null)
                this.AdapterSubnetMask = adapterRef.SubnetAdapterLastSeen_Ref;
      
            //AdapterDefaultGW
            if (string.IsNullOrEmpty(ipmac.DefaultIPGatewayIPv4))
            {
                this.AdapterDefaultGW = null;
            }
            else
            {
                this.AdapterDefaultGW = ipmac.DefaultIPGatewayIPv4;
            }

            //DeviceID 
            if (adapterRef != null)
                this.DeviceID = adapterRef.DeviceIDAdapterLastSeen_Ref;

            // Shares
            this._sharesHash = ipmac.NBShareList.SharesHash;

            // Shares is replaced only when at least one extended share is listed, so a record
            // without extended shares leaves the previous lines in place. NBShareList is read
            // directly here and on the hash line above.
            if (ipmac.NBShareList.SharesEx != null && ipmac.NBShareList.SharesEx.Length > 0)
            {
                this.Shares = GetShareStringsWithAppendedSize(ipmac.NBShareList.SharesEx);
            }

            //MacAddress
            this.MacAddressContainer = ipmac.MacAddress;
            // MacAddress is assigned only when the MAC object is present, so its string form comes
            // from the record's MAC object.
            if (ipmac.MacAddress != null)
            {
                this.MacAddress = ipmac.MacAddress.ToString();
            }

            //Type
            switch (ipmac.NodeTyp)
            {
                // Translates the record's node type one to one into the view type; any node type
                // without a case leaves Type as it was.
                case Fendavel.MInfraIS2.Info.IPMacType.Unknown:
                    this.Type = MVNetworkDeviceType.Unknown;
                    break;
                case Fendavel.MInfraIS2.Info.IPMacType.Computer:
                    this.Type = MVNetworkDeviceType.Computer;
                    break;
                case Fendavel.MInfraIS2.Info.IPMacType.Router:
                    this.Type = MVNetworkDeviceType.Router;
                    break;
                case Fendavel.MInfraIS2.Info.IPMacType.TR064Router:
                    this.Type = MVNetworkDeviceType.TR064Router;
                    break;
                case Fendavel.MInfraIS2.Info.IPMacType.DNSName:
                    this.Type = MVNetworkDeviceType.DNSName;
                    break;
                case Fendavel.MInfraIS2.Info.IPMacType.ComputerExtended:      // only the real localhost and only until nea 0.3.2 has this type, later there are only Computers ...
                    this.Type = MVNetworkDeviceType.ComputerExtended;
                    break;
                case Fendavel.MInfraIS2.Info.IPMacType.HomePlug:
                    this.Type = MVNetworkDeviceType.HomePlug;
                    break;
                case Fendavel.MInfraIS2.Info.IPMacType.WLanBridge:
                    this.Type = MVNetworkDeviceType.WLanBridge;
                    break;
            }

             
            //timestamp              
            if (!DateTime.Equals(this.LastSeen, ipmac.LastSeenDateTime))
            {
                // Assigned only when the value differs, which ends with the same LastSeen as an
                // unconditional copy.
                this.LastSeen = ipmac.LastSeenDateTime;                
            }


            // HttpInfo
            if (ipmac.HttpInfo == null)
            {
                // A missing HTTP info clears the view object; otherwise the existing object, if
                // any, is reused and filled below.
                this.HttpInfo = null;
            }
            else
            {
                if (ipmac.HttpInfo.IsSpecialDetect)
                {
                    Fendavel.MInfraIS2.Info.HttpInfoSpecial specialDetectInfo = ipmac.HttpInfoSpecial;
                    // These three assignments first set each special flag from the detected type.
                    // The switch then repeats the matching flag and sets the overwrite name.
                    // Example: a type matching the second case leaves that case's flag true, the
                    // other two false, and the overwrite name set to that case's constant. A
                    // special type without a case leaves FriendlyName2OverwriteName unchanged.
                    this.IsSpeedportW100Repeater = (specialDetectInfo.SpecialType == HTTPSpecialDetectType.Speedport_W_100_Repeater) ? true : false;
                    this.IsSpeedportLTERouter = (specialDetectInfo.SpecialType == HTTPSpecialDetectType.Speedport_LTE) ? true : false;
                    this.IsSpeedportLTE2_Router = (specialDetectInfo.SpecialType == HTTPSpecialDetectType.Speedport_LTE2) ? true : false;
                    switch (specialDetectInfo.SpecialType)
                    {
                        case HTTPSpecialDetectType.Speedport_LTE2:

                            this.IsSpeedportLTE2_Router = true;
                            this.FriendlyName2OverwriteName = MCommon.Helper.IPMacHelper.SpeedportLTE2_RouterName;
                            break;
                        case HTTPSpecialDetectType.Speedport_LTE:

                            this.IsSpeedportLTERouter = true;
                            this.FriendlyName2OverwriteName = MCommon.Helper.IPMacHelper.SpeedportLTERouterName;
                            break;
                        case HTTPSpecialDetectType.Speedport_W_100_Repeater:

                            this.IsSpeedportW100Repeater = true;
                            this.FriendlyName2OverwriteName = MCommon.Helper.IPMacHelper.SpeedportW100RepeaterName;
                            break;
                    }
                    // Only a Found or Html_OK result fills the HTTP view; the model name, firmware
                    // version and serial number go into the content, content type and title
                    // fields. HttpAvailable is switched on here only for the two LTE special
                    // types. On any other request result this branch leaves HttpInfo as it was,
                    // possibly null.
                    if (specialDetectInfo.ReqResult == HttpReqResult.Found || specialDetectInfo.ReqResult == HttpReqResult.Html_OK)
                    {
                        if (HttpInfo == null)
                            this.HttpInfo = new VMDNetworkDeviceHttpInfo();
                        this.HttpInfo.SetHttpNetworkDeviceType(ipmac.HttpInfo.Device);
                        this.HttpInfo.HttpStartPageContent = specialDetectInfo.ModelName;
                        this.HttpInfo.HttpStartPageContentType = specialDetectInfo.FirmwareVersion;
                        this.HttpInfo.HttpStartPageTitle = specialDetectInfo.SerialNumber;
                        if (specialDetectInfo.SpecialType == HTTPSpecialDetectType.Speedport_LTE || specialDetectInfo.SpecialType == HTTPSpecialDetectType.Speedport_LTE2)
                        {
                            this.HttpInfo.HttpAvailable = true;
                        }                        
                    }
                }
                else
                {
                    // Plain HTTP detection copies start page content, content type and title. It
                    // then sets HttpAvailable from the request result: true for Found or Html_OK,
                    // false for anything else.
                    if (HttpInfo == null)
                        this.HttpInfo = new VMDNetworkDeviceHttpInfo();
                    this.HttpInfo.SetHttpNetworkDeviceType(ipmac.HttpInfo.Device);
                    this.HttpInfo.HttpStartPageContent = ipmac.HttpInfo.StartPageContent;
                    this.HttpInfo.HttpStartPageContentType = ipmac.HttpInfo.StartPageContentType;
                    this.HttpInfo.HttpStartPageTitle = ipmac.HttpInfo.StartPageTitle;

                    if (ipmac.HttpInfo.ReqResult == HttpReqResult.Found || ipmac.HttpInfo.ReqResult == HttpReqResult.Html_OK)
                    {
                        this.HttpInfo.HttpAvailable = true;
                    }
                    else
                    {
                        this.HttpInfo.HttpAvailable = false;
                    }
                }

            }
            
            //HomePlugInfo
            if (ipmac.HomePlugInfo == null)
            {
                // Follows the HTTP pattern: missing powerline info clears the view, and otherwise
                // the existing view object is reused and updated.
                this.HomePlugInfo = null;
            }
            else
            {
                if (HomePlugInfo == null)
                    this.HomePlugInfo = new VMDNetworkDeviceHomePlugInfo();

                this.HomePlugInfo.Description = ipmac.HomePlugInfo.description;

                // IsLEAPowerlineDevice is set to true only for the matching model; other models
                // leave the flag at its current value.
                if (ipmac.HomePlugInfo.HomePlugModel == Fendavel.MInfraIS2.Info.HomePlugModel.LEAPowerline)
                {
                    this.HomePlugInfo.IsLEAPowerlineDevice = true;
                }

                // PLC info supplies the manufacturer and user fields; without it Manufacturer is
                // set to null.
                if(ipmac.HomePlugInfo.PlcInfo != null)
                {
                    this.HomePlugInfo.Manufacturer = ipmac.HomePlugInfo.PlcInfo.mfg;
                    this.HomePlugInfo.Usr = ipmac.HomePlugInfo.PlcInfo.usr;
                }
                else this.HomePlugInfo.Manufacturer = null;

                // The rate list is rebuilt on every fill, with one entry per PHY rate record and
                // each entry given this device. An absent or empty rate array sets Rates to null
                // rather than to an empty list.
                if (ipmac.HomePlugInfo.PlcPhyRates != null && 
                    ipmac.HomePlugInfo.PlcPhyRates.PlcPhyRates != null && 
                    ipmac.HomePlugInfo.PlcPhyRates.PlcPhyRates.GetLength(0) > 0)
                {
                    this.HomePlugInfo.Rates = new List<VMDNetworkDeviceHomePlugInfo.VMDNetworkDeviceHomePlugRatesInfo>();
                    foreach (var rate in ipmac.HomePlugInfo.PlcPhyRates.PlcPhyRates)
                    {
                        this.HomePlugInfo.Rates.Add(new VMDNetworkDeviceHomePlugInfo.VMDNetworkDeviceHomePlugRatesInfo(rate, this));
                    }
                }
                else
                {
                    this.HomePlugInfo.Rates = null;
                }

                // Version info supplies hardware, firmware and a PLC status converted through
                // SetNetworkDevicePlcStatus; without it all three are set to null.
                if(ipmac.HomePlugInfo.PlcVersion != null)
                {
                    this.HomePlugInfo.Hardware = ipmac.HomePlugInfo.PlcVersion.hardware;
                    this.HomePlugInfo.Firmware = ipmac.HomePlugInfo.PlcVersion.firmware;
                    this.HomePlugInfo.SetNetworkDevicePlcStatus(ipmac.HomePlugInfo.PlcVersion.status);
                }
                else
                {
                    this.HomePlugInfo.Hardware = null;
                    this.HomePlugInfo.Firmware = null;
                    this.HomePlugInfo.PlcStatus = null;
                }

            }

            // NBName
            this.NBName = ipmac.NBName;
            
            // SpeedportW102Bridge, SpeedportW102AndWLANRepeater
            this.IsSpeedportW102Bridge = IPMacHelper.IsSpeedportW102Bridge(ipmac);
            // These flags feed IsNetworkInfrastructureDevice and, like the other model flags, are
            // recomputed by IPMacHelper from the record on every call.
            this.IsSpeedportW102Basis = IPMacHelper.IsSpeedportW102Basis(ipmac);
            this.IsSpeedportW102WLANAdapter = IPMacHelper.IsSpeedportW102WLANAdapter(ipmac);
            
            // Category (Only Detect-Icon and CategoryName because due to MDetectApp.CreateTreeForLayer methode the MDetect-Library is not designed
            // clean.
            this.Category.SetValuesFromVMDNetworkDevice(this);
            var dummy3 = this.CategoryList.CategoryName;
            this.CategoryList.SetValuesFromVMDNetworkDevice(this);
        }

        /// <summary>
        /// Füllt das NetzwerkDevice mit den Adapterinformationen
        /// </summary>
        public void FillFromCMIOB_Adapter(CMIOB_Adapter adapter)
        {
            // Only the first IPv4 address, mask and gateway of the adapter are used; an array that
            // is null, empty or has a null first entry leaves the previous active value in place.
            if(adapter.IPAddressv4 != null && adapter.IPAddressv4.Length>0 &&
                adapter.IPAddressv4[0] != null)
                        this.ActiveAdapterIP = adapter.IPAddressv4[0];

            if (adapter.IPSubnetv4 != null && adapter.IPSubnetv4.Length > 0 &&
                adapter.IPSubnetv4[0] != null)
                this.ActiveAdapterSubnetMask = adapter.IPSubnetv4[0];

            if (adapter.DefaultIPGatewayIPv4 != null && adapter.DefaultIPGatewayIPv4.Length > 0 &&
                adapter.DefaultIPGatewayIPv4[0] != null)
                 this.ActiveAdapterDefaultGW = adapter.DefaultIPGatewayIPv4[0]; 
                 
            // NetConnectionID is used when present, and the adapter's Name otherwise.
            if(adapter.NetConnectionID == null){
                this.AdapterIDName = adapter.Name;
            }else{
                this.AdapterIDName = adapter.NetConnectionID;
            }
            var dummy = this.ActiveAdapterAvailable;
            // Requires both the signaled flag and the L3IP_Up state; any other combination marks
            // the active adapter unavailable, which turns the subnet and line checks false.
            this.ActiveAdapterAvailable = adapter.isSignaled && adapter.AdapterState == Fendavel.MInfraIS2.Info.AdapterStateValues.L3IP_Up;
            var dummy2 = this.AdapterIsWlan;
            this.AdapterIsWlan = adapter.IsWlan();
            
            // Category (Only Detect-Icon and CategoryName because due to MDetectApp.CreateTreeForLayer methode the MDetect-Library is not designed
            // clean.
            var dummy3 = this.Category.CategoryName;
            // The categories are refreshed after the adapter values change, so they are computed
            // from the updated device.
            this.Category.SetValuesFromVMDNetworkDevice(this);
            var dummy4 = this.CategoryList.CategoryName;
            this.CategoryList.SetValuesFromVMDNetworkDevice(this);
        }

        /// <summary>
        /// Füllt das NetzwerkDevice mit den CMIOB_TR64Router-Informationen
        /// </summary>
        public void FillFromCMIOB_TR64Router(CMIOB_TR64Router router)
        {
            var dummyDefaultGWRouterModelName = DefaultGWRouterModelName;
            // The model name comes first from the router type converter, and falls back to the
            // router's own Modelname only when the converter gives null or empty. If both are
            // empty, the converter's result stays.
            DefaultGWRouterModelName = ConverterNetworkDevice2RouterImageDescription.RouterModelType2Name(router.RouterType);
            if (string.IsNullOrEmpty(DefaultGWRouterModelName))
            {
                if (!string.IsNullOrEmpty(router.Modelname))
                {
                    DefaultGWRouterModelName = router.Modelname;
                }

            }

            // A Detected device whose router object is not Detected gets None. Every other
            // combination, including a device that is not Detected itself, maps the type from the
            // router type.
            if (this.VisibilityState == MVNetworkDeviceVisibility.Detected && router.Visibility != Visibility.Detected)
            {
                this.TR64RouterType = TR64RouterType.None;
            }
            else
            {
                var dummyBefore2 = this.TR64RouterType; // Fürs Debuggen
                this.TR64RouterType = TR64RouterTypeHelper.GetTR64RouterType4RInfoRouterType(router.RouterType);
            }

        }
        /// <summary>
        /// Aktualisiert die User-Informationen im lokalen VMD.
        /// </summary>
        /// <param name="description"></param>
        /// <param name="userInfoIconIndex"></param>
        public void FillUserInfos(String description, int userInfoIconIndex)
        {
            // Overwrites both values directly; unlike FillFromCMIOB_IPMac there is no fallback to
            // _defaultDescription, so a null or empty description is stored as given.
            this.Description = description;
            this.UserInfoIconIndex =  userInfoIconIndex;
        }
        /// <summary>
        /// 
        /// Füllt das VMDNetworkDevice's UPnP Device Informationen. 
        /// Genauer gesagt wird upnpDevice in Collection<CMIOB_UPnPDevice> dieses Objektes eingefügt.
        /// 
        /// Linked data-objects: uPnPDevice.IpMacBaseObID --> this.ipMac.ID
        /// VMDevice.FillFromBaseObject --> Set BaseOb
        /// VMDevice.FillFromCMIOB_IPMac --> Set this.Visibility
        /// this.Visibility=Visibility.Detected <-- CMIOB_UPnPDevice.Visibility=Visibility.Detected und IpMac.Visibility=Visibility.Detected 
        ///     darum muss zuerst VMDevice.FillFromCMIOB_IPMac und dann VMDevice.CMIOB_UPnPDevice aufgerufen
        ///     werden.
        /// uPnPDevice.IpAddress --> this.IP       
        /// </summary>
        /// <param name="eachUPnPDevice"></param>
        public void FillFromCMIOB_UPnPDevice(Fendavel.MInfraIS2.Info.CMIOB_UPnPDevice eachUPnPDevice)
        {
            // A device already stored under the same UDN is removed when it is no longer Detected
            // or signaled, and replaced otherwise. A new UDN is accepted only when its IP matches
            // this device and both sides are signaled and Detected, which is why
            // FillFromCMIOB_IPMac has to run first to set IsSignaled and VisibilityState.
            if (DoesMatchToStoredUPnPDevice(eachUPnPDevice))
            {
                if (eachUPnPDevice.Visibility != Visibility.Detected || !eachUPnPDevice.isSignaled)
                {
                    RemoveCMIOB_UPnPDevice(eachUPnPDevice);
                }
                else
                {
                    UpdateUPnPDeviceInfos(eachUPnPDevice);
                }
            }
            else if (DoesMatchToVMDNetworkDevice(eachUPnPDevice) && eachUPnPDevice.isSignaled &&
                     eachUPnPDevice.Visibility == Visibility.Detected &&
                     this.IsSignaled && this.VisibilityState == MVNetworkDeviceVisibility.Detected)
            {
                // UpdateUPnPDeviceInfos removes the first entry with this UDN, which here is the
                // one just added, and adds it again, so the list ends with a single entry for the
                // UDN.
                this.UPnPDevices.Add(eachUPnPDevice);
                UpdateUPnPDeviceInfos(eachUPnPDevice);
            }
        }

        public void FillMedienCenterDeviceWithInformation(CMIOB_MedienCenter medienCenter)
        {        
            // An existing media center view is updated in place through setInfos; only the first
            // call creates one.
            if (this.MedienCenterInfo != null)
            {
                this.MedienCenterInfo.setInfos(medienCenter);
            }
            else
            {
                this.MedienCenterInfo = new VMDMedienCenterDevice(medienCenter);
            }
        }
        /// <summary>
        /// inet kante
        /// </summary>
        public void InitializeInetDeviceMedienCenterForListView()
        {
            // Sets the media center flag before refreshing the list category, which is handed this
            // device and so sees the new flag.
            this.IsMedienCenterDevice = true;
            this.CategoryList.SetValuesFromVMDNetworkDevice(this);
        }
        /// <summary>
        /// Method for IVMDFilterVisibility-Interface to get decision, wether a network device fits for
        /// the best connection or not.
        /// </summary>
        public bool GetFilterVisibility()
        {
            // A signaled device that is not Detected is hidden; an unsignaled device passes this
            // first test whatever its visibility.
            if (IsSignaled == true && (VisibilityState != MVNetworkDeviceVisibility.Detected))
            {
                return false;
            }

            // best-Conn-Gerät oder spezial-Best-Conn-Gerät anzeigen 
            var appInstance = System.Windows.Application.Current as ObmeRia.Model.IOM2b_ModelMain;
            if (appInstance != null && appInstance.MainState_Snap.bestConnVMD != null
                && appInstance.MainState_Snap.bestConnVMD.DeviceID != this.DeviceID)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Implementation of IVMDEquals
        /// </summary>
        public bool VMDEquals(IVMDEquals obj)
        {
            // Decides identity. Two media center devices always match each other; otherwise both
            // need the same BaseObID and the same DeviceID. DeviceID is compared ordinally by
            // string.Equals, where two null values count as equal.
            if (obj == null)
                return false;

            VMDNetworkDevice ctd = obj as VMDNetworkDevice;
            if (ctd == null)
                return false;
            
            if (this.IsMedienCenterDevice && ctd.IsMedienCenterDevice)
                return true;
            
            // The other device must carry a BaseObID; if it does and this one has none, the
            // nullable Equals below returns false.
            if (!ctd.BaseObID.HasValue)
                return false;

            if (!ctd.BaseObID.Equals(this.BaseObID))
                return false;

            return string.Equals(ctd.DeviceID, this.DeviceID);
        }

        /// <summary>
        /// Implementation of IVMDEquals
        /// </summary>
        public bool VMDViewRelevantEquals(IVMDEquals obj)
        {
            // Starts from the identity test in VMDEquals, then compares each displayed value and
            // returns false at the first one that differs.
            if (!this.VMDEquals(obj))
                return false;

            VMDNetworkDevice ctd = obj as VMDNetworkDevice;
            if (ctd == null)
                return false;
       
            // LastSeen values count as equal within 300 minutes. Example: 10:00 and 14:59 still
            // compare equal, 10:00 and 15:01 do not.
            if(this.IsDateTimeDifferenceGreaterThan(this.LastSeen, ctd.LastSeen, 300))
                return false;
            
            if(this.Description != ctd.Description)
                return false;

            if(this.UserInfoIconIndex != ctd.UserInfoIconIndex)
                return false;

            if(this.ActiveAdapterAvailable != ctd.ActiveAdapterAvailable)
                return false;

            if(this.MacAddress != ctd.MacAddress)
                return false;

            if(this.Type != ctd.Type)
                return false;

            if(this.VisibilityState != ctd.VisibilityState)
                return false;

            if(this.IsSignaled != ctd.IsSignaled)
                return false;


            
            if (this.AdapterIDName != ctd.AdapterIDName)
                return false;

            if (this.AdapterIP != ctd.AdapterIP)
                return false;

            if (this.AdapterSubnetMask != ctd.AdapterSubnetMask)
                return false;

            if (this.AdapterDefaultGW != ctd.AdapterDefaultGW)
                return false;


            if (this.ActiveAdapterIP != ctd.ActiveAdapterIP)
                return false;

            if (this.ActiveAdapterSubnetMask != ctd.ActiveAdapterSubnetMask)
                return false;

            if (this.ActiveAdapterDefaultGW != ctd.ActiveAdapterDefaultGW)
                return false;

            if (this.ActiveAdapterAvailable != ctd.ActiveAdapterAvailable)
                return false;
            
            
            if(this.DefaultGWRouterModelName != ctd.DefaultGWRouterModelName)
                return false;

            if(this.TR64RouterType != ctd.TR64RouterType)
                return false;

            if (this.IsMedienCenterAvailable != ctd.IsMedienCenterAvailable)
                return false;

            if (this.IsMedienCenterDevice != ctd.IsMedienCenterDevice)
                return false;


            // The UPnP-derived values are recomputed from each device's own list, so devices with
            // different lists still compare equal when these results agree.
            if (this.UPnPFirstBestPrUrl != ctd.UPnPFirstBestPrUrl)
                return false;

            if (this.UPnPFirstBestFriendlyName != ctd.UPnPFirstBestFriendlyName)
                return false;

            if (this.UPnPIsFritzBox7170 != ctd.UPnPIsFritzBox7170)
                return false;

            if (this.UPnPIsFritzBox3270 != ctd.UPnPIsFritzBox3270)
                return false;

            if (this.UPnPIsFritzBox3170 != ctd.UPnPIsFritzBox3170)
                return false;

            if (this.UPnPIsFritzBox7270 != ctd.UPnPIsFritzBox7270)
                return false;

            if (this.UPnPIsFritzBox7390 != ctd.UPnPIsFritzBox7390)
                return false;

            if (this.UPnPIsFritzBox3370 != ctd.UPnPIsFritzBox3370)
                return false;

            if (this.UPnPIsPrinter != ctd.UPnPIsPrinter)
                return false;

            if (this.UPnPContainsMediaDevice != ctd.UPnPContainsMediaDevice)
                return false;

            if (this.UPnPIsRouter != ctd.UPnPIsRouter)
                return false;

            
            // The nested info objects are compared through each type's two-argument Equals.
            if (!VMDNetworkDeviceHttpInfo.Equals(this.HttpInfo, ctd.HttpInfo))
                return false;

            if (!VMDNetworkDeviceHomePlugInfo.Equals(this.HomePlugInfo, ctd.HomePlugInfo))
                return false;

            if (!VMDMedienCenterDevice.Equals(this.MedienCenterInfo, ctd.MedienCenterInfo))
                return false;



            // object.Equals boxes the two bools and compares their values.
            if (!object.Equals(this.IsOpenableByUserClick, ctd.IsOpenableByUserClick))
                return false;

            if (!object.Equals(this.IsSpeedportW102Basis, ctd.IsSpeedportW102Basis))
                return false;

            if (!object.Equals(this.IsSpeedportW102Bridge, ctd.IsSpeedportW102Bridge))
                return false;

            if (!object.Equals(this.IsSpeedportW102WLANAdapter, ctd.IsSpeedportW102WLANAdapter))
                return false;

            if (!object.Equals(this.IsSpeedportW100Repeater, ctd.IsSpeedportW100Repeater))
                return false;

            if (!object.Equals(this.IsSpeedportLTERouter, ctd.IsSpeedportLTERouter))
                return false;

            if (!object.Equals(this.IsSpeedportLTE2_Router, ctd.IsSpeedportLTE2_Router))
                return false;

            if (!object.Equals(this.IsLGNAS, ctd.IsLGNAS))
                return false;

            if (!object.Equals(this.IsSpeedphone700, ctd.IsSpeedphone700))
                return false;


            return true;
        }
        #endregion

        #region private methods

        /// <summary>
        /// Hilfsmethode um festzustellen ob zwei DateTimes, die 
        /// übergeben worden, weiter als die > der übergebene Minutenargumentenwert
        /// voneinander entfernt liegen.
        /// (Wir brauchen diese Hilfsmethode um für das LNV-Icon checken zu können, ob das 
        /// Ethernet-Gerät noch in der aktuellen Liste steht. Wenn wir NullMinutendifferenzt übergeben,
        /// prüfen wir hiermit sogar die Identetiät der LastSeen-Zeitstempel beider DateTimes.)
        /// </summary>
        /// <returns>true, falls die beiden DateTimes eine größere Differenz
        /// in Minuten gemessen haben als die die Methode übergeben bekommen hat.</returns>
        private bool IsDateTimeDifferenceGreaterThan(DateTime date1, DateTime date2, int minutes)
        {
            // Initialisierung
            bool biggerThanMinutes = false;

            // Equal stamps return false at once. Otherwise the later stamp is compared with the
            // earlier one plus the given minutes, and only a strictly greater gap returns true.
            // Example with 300 minutes: 10:00 and 15:00 give false, 10:00 and 15:01 give true;
            // with 0 minutes any difference gives true.
            if (date1 == date2) return biggerThanMinutes;

            DateTime later;
            DateTime earlier;

            if (date1 > date2)
            {
                later = date1;
                earlier = date2;
            }
            else
            {
                later = date2;
                earlier = date1;
            }

            if (later > earlier.AddMinutes(minutes))
            {
                biggerThanMinutes = true;
            }

            return biggerThanMinutes;
        }
        /// <summary>
        /// Entfernt CMIOB-UPnP-Device
        /// </summary>
        /// <param name="uPnPDevice">Das zu entfernende Device</param>
        private void RemoveCMIOB_UPnPDevice(CMIOB_UPnPDevice uPnPDevice)
        {
            // Finds the first stored device with an equal UDN and removes it after the loop, since
            // removing inside the foreach would make the list enumerator throw. Later entries with
            // the same UDN stay in the list.
            CMIOB_UPnPDevice tmp = null;
            foreach (CMIOB_UPnPDevice storedDevice in this.UPnPDevices)
            {
                if (string.Equals(uPnPDevice.UDN, storedDevice.UDN))
                {
                    tmp = storedDevice;
                    break;
                }
            }
            if (tmp != null)
            {
                this.UPnPDevices.Remove(tmp);
            }
        }
        /// <summary>
        /// Löscht CMIOB_UPnPDevice und fügt übergebenen CMIOB_UPnPDevice ein.
        /// </summary>
        /// <param name="uPnPDevice">Neue Einträge</param>
        private void UpdateUPnPDeviceInfos(CMIOB_UPnPDevice uPnPDevice)
        {
            // Removing before adding keeps a single entry per UDN. It also moves the updated
            // object to the end of the list, which changes the order the UPnPFirstBest properties
            // search in.
            RemoveCMIOB_UPnPDevice(uPnPDevice);
            this.UPnPDevices.Add(uPnPDevice);
        }
        /// <summary>
        /// Prüft, ob der übergebene upnpDevice, vom VMView-Device gespeichert wurde, indem die UDN verglichen wird.         
        /// </summary>
        /// <param name="upnpDevice">Vollständig formatiertes CMIOB_UPnPDevice</param>
        /// <returns>true, falls upnpDevice dem VMView-Device zugewiesen werden kann,
        /// oder false, falls upnpDevice nicht dem VMView-Device zugewiesen werden kann.</returns>
        private bool DoesMatchToStoredUPnPDevice(CMIOB_UPnPDevice upnpDevice)
        {
            // Matches by UDN alone with an ordinal comparison, so two null UDNs also count as a
            // match.
            foreach (CMIOB_UPnPDevice storedUPnPDevice in this.UPnPDevices)
            {
                if (String.Equals(upnpDevice.UDN, storedUPnPDevice.UDN))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Prüft, ob der übergebene upnpDevice, dem VMView-Device zugewiesen werden darf, indem die IP verglichen wird.         
        /// </summary>
        /// <param name="upnpDevice">Muss vollständig formatiert vorliegen</param>
        /// <returns>true, falls der übergebene UPnP-Device dem VMView-Device zugewiesen werden kann,
        /// false, falls der übergebene UPnP-Device nicht dem VMView-Device zugewiesen werden kann.</returns>
        private bool DoesMatchToVMDNetworkDevice(CMIOB_UPnPDevice upnpDevice)
        {
            bool result = false;
            // A UPnP device without an address never matches.
            if (string.IsNullOrEmpty(upnpDevice.IPAddress))
            {
                return result;
            }

            // The loopback address matches only a ComputerExtended device, whatever that device's
            // own IP is.
            if (this.Type == MVNetworkDeviceType.ComputerExtended && String.Equals(_localhostIP, upnpDevice.IPAddress))
            {
                // Fall #1
                // Localhost-Sonderbehandlung, ComputerExtended ist erlaubt.
                result = true;
                return result;
            }

            // Otherwise the two addresses must be equal as plain strings, with no normalization,
            // so different spellings of the same address do not match.
            if (String.Equals(upnpDevice.IPAddress, this.IP))
            {
                // Fall #2
                result = true;
            }
            else
            {
                // Fall #3
                // Auch keine Übereinstimmung hier, dann false wie zurückgegeben
            }


            return result;
        }
        /// <summary>
        /// Nimmt den übergebenen Wert und setzt {VisibilityState}
        /// </summary>
        /// <param name="visibility"></param>
        private void SetVisibility(Visibility visibility)
        {
            // Maps the four known states one to one; any other value leaves VisibilityState
            // unchanged.
            switch (visibility)
            {
                case Visibility.NotInit:
                    this.VisibilityState = MVNetworkDeviceVisibility.NotInit;
                    break;
                case Visibility.Error:
                    this.VisibilityState = MVNetworkDeviceVisibility.Error;
                    break;
                case Visibility.Detected:
                    this.VisibilityState = MVNetworkDeviceVisibility.Detected;
                    break;
                case Visibility.NotDetected:
                    this.VisibilityState = MVNetworkDeviceVisibility.NotDetected;
                    break;
                default:
                    // Ohnehin nicht verwendet..
                    break;
            }
        }
        /// <summary>
        /// Nimmt ein NBShare[] und liefert die Ordnernamen (mit Kommentar und ggf. freiem bzw gesamtem Speicher) einfach so als String[]
        /// </summary>
        /// <param name="nBShare">NBShare</param>
        /// <returns></returns>
        private string[] GetShareStringsWithAppendedSize(NBShare[] nBShare)
        {
            List<string> shareList = new List<string>();

            // Only shares marked IsSeen are listed. Each line is the share name, then " / " and
            // the comment when one exists. Then comes " / " and the size text from IPMacHelper,
            // when free and total bytes are both non-zero and the helper returns text. Example:
            // share "docs" with comment "team" and both sizes set gives "docs / team / " followed
            // by the size text, while a share with no comment and zero free bytes gives just
            // "docs".
            foreach (NBShare share in nBShare)
            {
                if (share.IsSeen)
                {
                    string shareString = null;
                    if (string.IsNullOrEmpty(share.Comment))
                    {
                        shareString = String.Format("{0}", share.Name);
                    }
                    else
                    {
                        shareString = String.Format("{0} / {1}", share.Name, share.Comment);
                    }

                    if (share.FreeBytesAvailable != 0 && share.TotalNumBytes != 0)
                    {
                        var shareSizeString = IPMacHelper.GetShareExCombinedSizeString(share.FreeBytesAvailable, share.TotalNumBytes);

                        if (shareSizeString != null)
                        {
                            shareString = shareString + " / " + shareSizeString;
                        }
                    }

                    shareList.Add(shareString);
                }
            }
            return shareList.ToArray();
        }
        #endregion
    }
}
