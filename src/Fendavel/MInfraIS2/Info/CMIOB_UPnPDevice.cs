using System.Diagnostics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;

namespace Fendavel.MInfraIS2.Info
{
    /// <summary>
    /// Object für UPnP Gerätebeschreibungen
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class CMIOB_UPnPDevice : CMIOB_VisibilityBaseOb, IDBHelper<CMIOB_UPnPDevice>
    {
        #region Ctors
        /// <summary>
        /// CTOR
        /// </summary>
        /// <param name="udn"></param>
        public CMIOB_UPnPDevice(String udn)
        {
            // The list is created before InitThis so that a new device never has a null
            // EmbeddedDevices.
            this.EmbeddedDevices = new UPnPEmbeddedDeviceList();
            this.InitThis();
            // UDN is set last and is the identity used by DBEqual.
            this.UDN = udn;
        }
        /// <summary>
        /// CTOR
        /// </summary>
        public CMIOB_UPnPDevice()
        {
            this.EmbeddedDevices = new UPnPEmbeddedDeviceList();
            this.InitThis();
        }
        #endregion

        /// <summary>
        /// UDN des Geräts
        /// </summary>
        [DataMember(Order = 1)]
        public String UDN { get; set; }
        /// <summary>
        /// IPAdresse des Geräts
        /// </summary>
        [DataMember(Order = 2)]
        public String IPAddress { get; set; }

        /// <summary>
        /// URL zum Geräteinfofile des Geräts
        /// </summary>
        [DataMember(Order = 3)]
        public String DocumentURL { get; set; }

        /// <summary>
        /// Liste der Embedded Devices
        /// </summary>
        [DataMember(Order = 4)]
        public UPnPEmbeddedDeviceList EmbeddedDevices { get; set; }

        /// <summary>
        /// Sets the base identity fields; each call issues a new Guid, so two instances never share
        /// an ID from construction.
        /// </summary>
        private void InitThis()
        {
            this.ID = Guid.NewGuid();
            this.Typ = CMIOBObjectType.UPnPDevice;
            this.Description = "UPnP_Dev";
            this.Visibility = Visibility.NotInit;
            this.isSignaled = false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return UDN;
        }

        public override string ToExtString()
        {
            return String.Format("UPnP_Dev[UDN: {0}, IP: {1}, URL: {2}]", this.UDN, this.IPAddress, this.DocumentURL);
        }

        #region IDBHelper Members
        /// <summary>
        /// Identity is the UDN alone, compared culture-sensitively; a null UDN on this instance
        /// throws.
        /// </summary>
        public Boolean DBEqual(CMIOB_UPnPDevice source)
        {
            return (this.UDN.CompareTo(source.UDN) == 0);
        }

        /// <summary>
        /// Returns the number of fields that changed; zero means the source added nothing.
        /// </summary>
        public Int32 Merge(CMIOB_UPnPDevice source)
        {
            Int32 nr = 0;
            this.IPAddress = CMIOB_BaseOb.ch(this.IPAddress, source.IPAddress, ref nr);
            this.DocumentURL = CMIOB_BaseOb.ch(this.DocumentURL, source.DocumentURL, ref nr);
            // Embedded devices are merged as a list rather than replaced, so known entries keep
            // their stored data.
            this.EmbeddedDevices = mergeUPnPEmbeddedDeviceList(this.EmbeddedDevices, source.EmbeddedDevices, ref nr);
            // Base fields are merged last, in the same counter.
            this.MergeWithoutLastModifiedTrigger(source, ref nr);
            return nr;
        }

        /// <summary>
        /// A null target takes the source list object itself, counting one change; otherwise the
        /// target list merges in place.
        /// </summary>
        private UPnPEmbeddedDeviceList mergeUPnPEmbeddedDeviceList(UPnPEmbeddedDeviceList target, UPnPEmbeddedDeviceList source, ref Int32 numOfChanges)
        {
            if (target == null)
            {
                if (source != null)
                {
                    target = source;
                    numOfChanges++;
                }
            }
            else
            {
                if (target.Merge(source))
                    numOfChanges++;
    
            }
            return target;
        }

        #region DBInit
        public override void DBInit()
        {
            base.DBInit();
        }
        #endregion

        #region Debug
        [Conditional("SHOWMERGEREASON")]
        private void ShowDebugReason_MergeNoAdditionalInformation()
        {
        }

        [Conditional("SHOWMERGEREASON")]
        private void ShowDebugReason_MergeMsg(int id, String text)
        {
        }

        [Conditional("SHOWMERGEREASON")]
        private void ShowDebugReason_NoMergeMsg()
        {
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// Clas encapsualtes an array of UPnP EmbeddedDevice
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class UPnPEmbeddedDeviceList
    {
        /// <summary>
        /// CTOR
        /// </summary>
        public UPnPEmbeddedDeviceList()
        {
            this.Devices = null;
        }

        /// <summary>
        /// Liste der EmbeddedDevices
        /// </summary>
        [DataMember(Order = 1)]
        public UPnPEmbeddedDevice[] Devices { get; set; }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override String ToString()
        {
            if (this.Devices != null)
                return "NumberOfDevices: " + this.Devices.Length.ToString() + ".";
            else
                return "No Devices.";
        }

        /// <summary>
        /// merge the data of source in this instance below the following conditions
        /// <br />- if the element does not exist in this instance, the element will be added
        /// <br />- if the element already exists and the values of the properties are different, then the source switch with the target (this instance)
        /// 
        /// </summary>
        /// <param name="source">data which should merge to this instance</param>
        public Boolean Merge(UPnPEmbeddedDeviceList source)
        {
            // True whenever Devices now differs from before the call.
            Boolean merged = false;

            if (source != null)
            {
                if (source.Devices == null && this.Devices == null)
                    return merged;

                // A source with a null array clears existing devices, so an empty discovery
                // replaces the stored list.
                if (source.Devices == null && this.Devices != null)
                {
                    this.Devices = source.Devices;
                    merged = true;
                    return merged;
                }
                if (source.Devices != null && this.Devices == null)
                {
                    // The target adopts the source array itself, not a copy.
                    this.Devices = source.Devices;
                    merged = true;
                    return merged;
                }

                // Create intermediate list
                List<UPnPEmbeddedDevice> targetIntermediateList = new List<UPnPEmbeddedDevice>();
                // Following intermediate list (for source) is not needed, because the elements can be clable transposted to the targetIntermediateList

                // 1) Compare and merge source to target and build target intermediate list (union)
                int diff = 0;
                // Pass 1 keeps only target entries that also appear in the source, each merged
                // with its first match; target entries missing from the source are dropped and
                // set merged.
                foreach (UPnPEmbeddedDevice element1 in this.Devices)
                { 
                    // Only the first equal source element is merged into a target element; later
                    // duplicates are ignored.
                    foreach (UPnPEmbeddedDevice element2 in source.Devices)
                    {
                        if (element1.DBEqual(element2))
                        {
                            diff = element1.Merge(element2);
                            if (diff != 0)
                                merged = true;
                            // Add element (enriched with new information) to target
                            targetIntermediateList.Add(element1);
                            break;
                        }
                    }
                }
                if (targetIntermediateList.Count != this.Devices.Length)
                    merged = true;

                // 2) Fetch elements from source to target intermediate list which are unique (complement)
                foreach (UPnPEmbeddedDevice element1 in source.Devices)
                {
                    // Pass 2 appends each source element that has no equal in the original target,
                    // so unseen devices are added.
                    bool found = false;
                    foreach (UPnPEmbeddedDevice element2 in this.Devices)
                    {
                        if (element1.DBEqual(element2))
                        {
                            found = true;
                            break;
                        }
                    }
                    // Duplicate new source entries are all appended, because the check looks only
                    // at the original target.
                    if (!found)
                    {
                        targetIntermediateList.Add(element1);
                        merged = true;
                    }
                }
                // 3) Transfer target intermediate list to Devices
                this.Devices = targetIntermediateList.ToArray();
            }
            else
            {
                // A null source list clears any stored devices.
                if (this.Devices != null)
                {
                    this.Devices = null;
                    merged = true;
                }
            }

            return merged;
        }
    }

    /// <summary>
    /// Class encapsulates infromations about UPnP EmbeddedDevices
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class UPnPEmbeddedDevice : IDBHelper<UPnPEmbeddedDevice>
    {
        /// <summary>
        /// CTOR
        /// </summary>
        public UPnPEmbeddedDevice()
        {
        }

        /// <summary>
        /// DeviceType URI des Geräts
        /// </summary>
        [DataMember(Order = 1)]
        public String DeviceTypeURI { get; set; }
        /// <summary>
        /// Friendly Name des Geräts
        /// </summary>
        [DataMember(Order = 2)]
        public String FriendlyName { get; set; }
        /// <summary>
        /// Ist das Gerät ein RootDevice?
        /// </summary>
        [DataMember(Order = 3)]
        public Boolean IsRootDevice { get; set; }
        /// <summary>
        /// Has the device embedded device?
        /// </summary>
        [DataMember(Order = 4)]
        public Boolean HasChildren { get; set; }
        /// <summary>
        /// Wenn es nicht das RootDevice ist, speichere dessen FriendlyName
        /// </summary>
        [DataMember(Order = 5)]
        public String RootFriendlyName { get; set; }
        /// <summary>
        /// Wenn es nicht das RootDevice ist, speichere die FriendlyName des Parents
        /// </summary>
        [DataMember(Order = 6)]
        public String ParentFriendlyName { get; set; }
        /// <summary>
        /// Returns the manufacturer’s name 
        /// </summary>
        [DataMember(Order = 7)]
        public String ManufacturerName { get; set; }
        /// <summary>
        /// Returns a Web site for the device manufacturer. 
        /// </summary>
        [DataMember(Order = 8)]
        public String ManufacturerURL { get; set; }
        /// <summary>
        /// Returns the model name 
        /// </summary>
        [DataMember(Order = 9)]
        public String ModelName { get; set; }
        /// <summary>
        /// Returns the model number
        /// </summary>
        [DataMember(Order = 10)]
        public String ModelNumber { get; set; }
        /// <summary>
        /// Returns a Web site for the model.
        /// </summary>
        [DataMember(Order = 11)]
        public String ModelURL { get; set; }
        /// <summary>
        /// PresentationURL
        /// </summary>
        [DataMember(Order = 12)]
        public String PresentationURL { get; set; }
        /// <summary>
        /// Returns the product serial number 
        /// </summary>
        [DataMember(Order = 13)]
        public String SerialNumber { get; set; }
        /// <summary>
        /// Returns the product code 
        /// </summary>
        [DataMember(Order = 14)]
        public String ProductCode { get; set; }
        /// <summary>
        /// Returns a description for this level of device embedding. 
        /// </summary>
        [DataMember(Order = 15)]
        public String DeviceDescr { get; set; }
        /// <summary>
        /// Alias für DeviceDescr
        /// </summary>
        public String ModelDescription
        {
            get { return this.DeviceDescr; }
            set { this.DeviceDescr = value; }
        }
        /// <summary>
        /// Liste der Für das Device definierten Icons
        /// </summary>
        [DataMember(Order = 16)]
        public UPnPIconList IconList { get; set; }
        /// <summary>
        /// Die von diesem (embed)Gerät angebotenen UPNPServices
        /// </summary>
        [DataMember(Order = 17)]
        public UPnPServiceList Services { get; set; }
        /// <summary>
        /// Enthält für das Device definierte DLNADeviceDescr-Dateien
        /// </summary>
        [DataMember(Order = 18)]
        public DLNADeviceDocList DLNADeviceDocs { get; set; }
        /// <summary>
        /// Liste von URLs  auf Seiten mit näheren Informationen zum Device
        /// </summary>
        [DataMember(Order = 19)]
        public String[] DLNACapabilities { get; set; }

        #region Methods
        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override String ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // 1.
            sb.Append("[DeviceTypeURI: " + this.DeviceTypeURI);
            sb.Append(Environment.NewLine);
            sb.Append("          FriendlyName: " + this.FriendlyName);
            sb.Append(", IsRootDevice: " + this.IsRootDevice.ToString());
            sb.Append(", HasChildren: " + this.HasChildren.ToString());
            sb.Append(", RootFriendlyName: " + this.RootFriendlyName);
            sb.Append(", ParentFriendlyName: " + this.ParentFriendlyName);
            sb.Append(", ManufacturerName: " + this.ManufacturerName);
            sb.Append(", ManufacturerURL: " + this.ManufacturerURL);
            sb.Append(Environment.NewLine);
            // 2.
            sb.Append("          ModelName: " + this.ModelName);
            sb.Append(", ModelNumber: " + this.ModelNumber);
            sb.Append(", ModelURL: " + this.ModelURL);
            sb.Append(", PresentationURL: " + this.PresentationURL);
            // 3.
            sb.Append("),(          SerialNumber: " + this.SerialNumber);
            sb.Append(", ProductCode: " + this.ProductCode);
            sb.Append(", DeviceDescr: " + this.DeviceDescr);
            sb.Append(", Services: " + ((this.Services != null) ? this.Services.ToString() : String.Empty));
            sb.Append(", DLNA_X_DLNADOC: " + ((this.DLNADeviceDocs != null) ? this.DLNADeviceDocs.ToString() : String.Empty));
            sb.Append(", DLNA_X_DLNACAP: " + ((this.DLNACapabilities != null) ? ("NumberOfEntries: " + this.DLNACapabilities.Length) : String.Empty));

            return sb.ToString();
        }

        public Boolean DBEqual(UPnPEmbeddedDevice source)
        {
            if (this.DeviceTypeURI == null && source.DeviceTypeURI == null)
                return true;
            if (this.DeviceTypeURI != null && source.DeviceTypeURI == null)
                return false;
            if (this.DeviceTypeURI == null && source.DeviceTypeURI != null)
                return false;

            // Device types match ignoring case, so "urn:X" and "URN:x" are one device.
            return this.DeviceTypeURI.Equals(source.DeviceTypeURI, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// DeviceTypeURI is never merged because it is the match key; the result is the count of
        /// changed fields.
        /// </summary>
        public Int32 Merge(UPnPEmbeddedDevice source)
        {
            Int32 nr = 0;
            this.FriendlyName = CMIOB_BaseOb.ch(this.FriendlyName, source.FriendlyName, ref nr);
            this.IsRootDevice = CMIOB_BaseOb.ch<Boolean>(this.IsRootDevice, source.IsRootDevice, ref nr);
            this.HasChildren = CMIOB_BaseOb.ch<Boolean>(this.HasChildren, source.HasChildren, ref nr);
            this.RootFriendlyName = CMIOB_BaseOb.ch(this.RootFriendlyName, source.RootFriendlyName, ref nr);
            this.ParentFriendlyName = CMIOB_BaseOb.ch(this.ParentFriendlyName, source.ParentFriendlyName, ref nr);
            this.ManufacturerName = CMIOB_BaseOb.ch(this.ManufacturerName, source.ManufacturerName, ref nr);
            this.ManufacturerURL = CMIOB_BaseOb.ch(this.ManufacturerURL, source.ManufacturerURL, ref nr);
            this.ModelName = CMIOB_BaseOb.ch(this.ModelName, source.ModelName, ref nr);
            this.ModelNumber = CMIOB_BaseOb.ch(this.ModelNumber, source.ModelNumber, ref nr);
            this.ModelURL = CMIOB_BaseOb.ch(this.ModelURL, source.ModelURL, ref nr);
            this.PresentationURL = CMIOB_BaseOb.ch(this.PresentationURL, source.PresentationURL, ref nr);
            this.SerialNumber = CMIOB_BaseOb.ch(this.SerialNumber, source.SerialNumber, ref nr);
            this.ProductCode = CMIOB_BaseOb.ch(this.ProductCode, source.ProductCode, ref nr);
            this.DeviceDescr = CMIOB_BaseOb.ch(this.DeviceDescr, source.DeviceDescr, ref nr);
            // Nested lists merge through helpers that adopt the source when the target is null and
            // otherwise merge in place.
            this.IconList = mergeUPnPIconList(this.IconList, source.IconList, ref nr);
            this.Services = mergeUPnPServiceList(this.Services, source.Services, ref nr);
            this.DLNADeviceDocs = mergeDLNADeviceDocList(this.DLNADeviceDocs, source.DLNADeviceDocs, ref nr);
            this.DLNACapabilities = CMIOB_BaseOb.ch(this.DLNACapabilities, source.DLNACapabilities, ref nr);
            return nr;
        }

        /// <summary>
        /// A null target adopts the source object itself and counts one change.
        /// </summary>
        private UPnPServiceList mergeUPnPServiceList(UPnPServiceList target, UPnPServiceList source, ref Int32 numOfChanges)
        {
            if (target == null)
            {
                if (source != null)
                {
                    target = source;
                    numOfChanges++;
                }
            }
            else
            {
                if (target.Merge(source))
                {
                    numOfChanges++;
                }
            }
            return target;
        }

        private UPnPIconList mergeUPnPIconList(UPnPIconList target, UPnPIconList source, ref Int32 numOfChanges)
        {
            if (target == null)
            {
                if (source != null)
                {
                    target = source;
                    numOfChanges++;
                }
            }
            else
            {
                if (target.Merge(source))
                {
                    numOfChanges++;
                }
            }
            return target;
        }

        private DLNADeviceDocList mergeDLNADeviceDocList(DLNADeviceDocList target, DLNADeviceDocList source, ref Int32 numOfChanges)
        {
            if (target == null)
            {
                if (source != null)
                {
                    target = source;
                    numOfChanges++;
                }
            }
            else
            {
                if (target.Merge(source))
                {
                    numOfChanges++;
                }
            }
            return target;
        }
        #endregion
    }
}
