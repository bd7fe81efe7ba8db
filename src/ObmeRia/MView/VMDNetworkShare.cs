/*
 * View-model types for a network browser list. VMDNetworkShare holds one row (a network share, a
 * printer or a locally mounted element) and is filled in steps: FillFromCMIOB_IPMac copies device
 * identity, visibility, type and user info from a scan object, then SetShare or SetPrinter adds
 * share or printer details. Its path getters turn the stored names into UNC strings of the form
 * \\host\share, picking host, DNS name or IP by fixed priorities. VMDEquals tells whether two rows
 * are the same entry, and VMDViewRelevantEquals also requires every displayed value to match.
 * VMDNetworkShareCategory holds a group header filled from a row, and VMDRasDev holds one RAS
 * device.
 */
using System;
using System.Linq;
using System.Text;
using MCommon.Helper;
using Fendavel.MInfraIS2.Info;
using ObmeRia.View.Interfaces;
using System.ComponentModel;

namespace ObmeRia.MView
{
    #region VMDNetworkShare
    /// <summary>
    /// One list entry, whose kind follows from two flags: IsPrinter, set by SetPrinter, selects the
    /// printer fields, and IsMountedShareElement selects the local-mount fields. With neither flag
    /// set, the entry is a network share. Most display getters test IsPrinter first and
    /// IsMountedShareElement second.
    /// </summary>
    public class VMDNetworkShare
        :IVMDFilterVisibility,
        IVMDEquals
    {
        #region Properties
        /// <summary>
        /// Backing field for IPSortable; it holds the value returned by IPMacHelper.GetSortableIP,
        /// not the raw address.
        /// </summary>
        private string _ipsortable;

        // VMDNetworkShareCategory - beginning ...
        public string ShareSizeString{get; set;}
        /// <summary>
        /// Set by FillFromCMIOB_IPMac; falls back to the placeholder in _defaultDescription when
        /// the scan object has no user info or an empty description.
        /// </summary>
        public string UserInfoDescription{get; set;}
        public int UserInfoIconIndex{get; set;}
        // VMDNetworkShareCategory - ending ...

        public VMDNetworkShareCategory Category{get; set;}

        public object Nothing{get; set;}

        /// <summary>
        /// Display name: the printer name for printers, the device name for mounted elements,
        /// otherwise the share name. The printer check runs first, so an entry with both flags set
        /// shows as a printer.
        /// </summary>
        public string ViewShare
        {
            get
            {
                if (IsPrinter == true)
                {
                    return PrinterName;
                }

                if (IsMountedShareElement == true)
                {
                    return DeviceName;
                }

                return Share;
            }
        }

        /// <summary>
        /// Printers show the comment passed to SetPrinter; every other entry, mounted elements
        /// included, shows the share comment from SetShare.
        /// </summary>
        public string ViewDescription
        {
            get
            {
                if (IsPrinter == true)
                {
                    return PrinterDescription;
                }

                return ShareDescription;
            }
        }

        /// <summary>
        /// Identity key that VMDEquals uses for non-mounted entries. FillFromBaseObject sets it
        /// only while it is still null, whereas SetPrinter always overwrites it.
        /// </summary>
        public Guid? BaseObID{get; set;}

        // taken from NetworkShareOpenList
        public bool IsMountedShareElement{get; set;}

        /// <summary>
        /// Header text the list groups by. All mounted elements fall into one group with a fixed
        /// label; every other entry is grouped per device by DeviceName. SetValuesFromNetworkShare
        /// copies it into VMDNetworkShareCategory.CategoryName.
        /// </summary>
        public string GroupName
        {
            get
            {
                if (IsMountedShareElement == true)
                {
                    return "Eingebundene Laufwerke";
                }

                return DeviceName;
            }
        }

        /// <summary>
        /// Display host name. FillFromCMIOB_IPMac fills it from the NetBIOS name, then falls back
        /// to the DNS name and then to the IP, so after filling it is empty only if all three were
        /// empty. CompleteSharePath and GetCompleteNetbiosSharePath build from this value, not from
        /// NetbiosName.
        /// </summary>
        public string DeviceName{get; set;}
        /// <summary>
        /// Raw NetBIOS name, stored without fallback; PathToOpenInExplorer tests it to decide
        /// whether to take the NetBIOS path.
        /// </summary>
        public string NetbiosName{get; set;}
        public string DNSName{get; set;}
        public string IP{get; set;}
        /// <summary>
        /// Sort key for the address. It is written only through the private setter, which converts
        /// the value with IPMacHelper.GetSortableIP, and only FillFromCMIOB_IPMac writes it.
        /// </summary>
        public string IPSortable
        {
            get
            {
                return _ipsortable;
            }
            private set
            {
                _ipsortable = IPMacHelper.GetSortableIP(value);
            }
        }
        public MVNetworkDeviceType Type{get; set;}
        public MVNetworkDeviceVisibility VisibilityState{get; set;}
        /// <summary>
        /// Copied from the scan object. GetFilterVisibility looks at VisibilityState only for
        /// signaled entries, and CanShareBeOpened needs this to be true for a non-mounted entry.
        /// </summary>
        public bool IsSignaled{get; set;}
        public string Share{get; set;}
        public string ShareDescription{get; set;}

        /// <summary>
        /// Marks a network share that is also mapped locally; PathToOpenInExplorer then prefers
        /// LocalMountPath when that path is non-empty.
        /// </summary>
        public bool IsLocallyMounted{get; set;}
        public string LocalMountPath{get; set;}
        public string LocalMountSize{get; set;}
        public string LocalMountFreeSpace{get; set;}
        public string LocalMountVolumeSerialNumber{get; set;}

        /// <summary>
        /// Hash passed to SetShare; the shown code reads it only in VMDViewRelevantEquals.
        /// </summary>
        public string SharesHash{get; set;}


        private bool _isFritzBox;
        /// <summary>
        /// Placeholder text assigned to UserInfoDescription when the scan object supplies none.
        /// </summary>
        private string _defaultDescription = "leer";
        /// <summary>
        /// Read-only here and set only in FillFromCMIOB_IPMac through IPMacHelper.IsFritzBox. When
        /// true, PathToOpenInExplorer builds from the DNS name instead of the NetBIOS name.
        /// </summary>
        public bool IsFritzBox
        {
            get
            {
                return _isFritzBox;
            }
        }


        /// <summary>
        /// True for mounted elements, or for a signaled device in Detected state with a non-empty
        /// IP. Example: Detected, IsSignaled false and IP set gives false; the same entry with
        /// IsMountedShareElement true gives true, because that check runs last and overrides the
        /// result.
        /// </summary>
        public bool CanShareBeOpened
        {
            get
            {
                bool canShareBeOpened = false;

                if ((VisibilityState == MVNetworkDeviceVisibility.Detected)
                    )
                {
                    if (IsSignaled == true)
                    {
                        if (string.IsNullOrEmpty(IP) == false)
                        {
                            canShareBeOpened = true;
                        }
                    }
                }

                // Mounted elements point at a local path, so the network state of the device does
                // not matter for them.
                if (IsMountedShareElement == true)
                {
                    canShareBeOpened = true;
                }

                return canShareBeOpened;
            }
        }

        public string PrintersHash{get; set;}
        public string PrinterName{get; set;}
        public string PrinterDescription{get; set;}

        public bool IsPrinter{get; set;}
        public bool IsPrinterDefault{get; set;}
        public bool IsPrinterInstalled{get; set;}
        
        public string PrinterName4APIs{get; set;}

        /// <summary>
        /// Each printer path getter returns null unless both its host value and PrinterName are
        /// non-empty; otherwise it returns \\host\printer, e.g. NetbiosName "PC1" and PrinterName
        /// "Laser" give \\PC1\Laser. The PrinterName check is needed because GetSharePathHelper
        /// would otherwise return just \\host.
        /// </summary>
        public string GetCompleteNetbiosPrinterPath()
        {
            if ((string.IsNullOrEmpty(NetbiosName) == true)
                || (string.IsNullOrEmpty(PrinterName) == true))
            {
                return null;
            }

            return GetSharePathHelper(NetbiosName, PrinterName);
        }

        public string GetCompleteDNSPrinterPath()
        {
            if ((string.IsNullOrEmpty(DNSName) == true)
                || (string.IsNullOrEmpty(PrinterName) == true))
            {
                return null;
            }

            return GetSharePathHelper(DNSName, PrinterName);
        }

        public string GetCompleteIPPrinterPath()
        {
            if ((string.IsNullOrEmpty(IP) == true)
                || (string.IsNullOrEmpty(PrinterName) == true))
            {
                return null;
            }

            return GetSharePathHelper(IP, PrinterName);
        }

        public bool IsHighlighted{get; set;}
        /// <summary>
        /// Name used for highlighting: the printer name, the share name, or null for mounted
        /// elements, which leaves them no name to match.
        /// </summary>
        public string ShareNameForHighlighting
        {
            get
            {
                if (IsPrinter == true)
                {
                    return PrinterName;
                }

                if (IsMountedShareElement == true)
                {
                    return null;
                }

                return Share;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Unlike the printer getters, the share path getters do not require Share: an empty Share
        /// gives only \\host, and an empty host gives null.
        /// </summary>
        public string GetCompleteIPSharePath()
        {
            return GetSharePathHelper(IP, Share);
        }

        public string GetCompleteDNSSharePath()
        {
            return GetSharePathHelper(DNSName, Share);
        }

        /// <summary>
        /// Builds from DeviceName, which may hold the DNS name or the IP after the fallback in
        /// FillFromCMIOB_IPMac.
        /// </summary>
        public string GetCompleteNetbiosSharePath()
        {
            return GetSharePathHelper(DeviceName, Share);
        }

        private string GetSharePathHelper(string nameOrIP, string share)
        {
            if (string.IsNullOrEmpty(nameOrIP) == true)
            {
                return null;
            }

            StringBuilder castString = new StringBuilder();
            if (string.IsNullOrEmpty(share) == true)
            {
                castString.AppendFormat(@"\\{0}", nameOrIP);
            }
            else
            {
                castString.AppendFormat(@"\\{0}\{1}", nameOrIP, share);
            }

            return castString.ToString();
        }

        /// <summary>
        /// UNC path that takes DeviceName, then DNSName, then IP as the host. With a Share but no
        /// host value at all, it returns an empty string. Without a Share it always uses IP, so a
        /// null IP yields just the two backslashes. VMDEquals compares this value for mounted
        /// elements.
        /// </summary>
        public string CompleteSharePath
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                if (string.IsNullOrEmpty(Share) == false)
                {
                    string devicename = this.DeviceName;
                    if (string.IsNullOrEmpty(devicename) == false)
                    {
                        sb.AppendFormat(@"\\{0}\{1}", devicename, Share);
                    }
                    else
                    {
                        string dnsname = this.DNSName;
                        if (string.IsNullOrEmpty(dnsname) == false)
                        {
                            sb.AppendFormat(@"\\{0}\{1}", dnsname, Share);
                        }
                        else
                        {
                            string ip = this.IP;
                            if (string.IsNullOrEmpty(ip) == false)
                            {
                                sb.AppendFormat(@"\\{0}\{1}", ip, Share);
                            }
                        }
                    }
                }
                else
                {
                    sb.AppendFormat(@"\\{0}", IP);
                }

                return sb.ToString();
            }
        }

        /// <summary>
        /// Path handed to the file browser. Mounted elements return LocalMountPath as is, even when
        /// it is null. Locally mapped shares return their mount path if it is non-empty. Otherwise
        /// a FritzBox takes the DNS path when DNSName is set, any other device takes the NetBIOS
        /// path when NetbiosName is set, and both fall back to the IP path.
        /// </summary>
        public string PathToOpenInExplorer
        {
            get
            {
                string com = null;

                if (IsMountedShareElement == true)
                {
                    com = this.LocalMountPath;
                }
                else
                {
                    if (this.IsLocallyMounted == true)
                    {
                        if (string.IsNullOrEmpty(this.LocalMountPath) == false)
                        {
                            return this.LocalMountPath;
                        }
                    }

                    StringBuilder castString = new StringBuilder();
                    if (IsFritzBox == true)
                    {
                        if (string.IsNullOrEmpty(this.DNSName) == false)
                        {
                            castString.Append(GetCompleteDNSSharePath());
                        }
                        else
                        {
                            castString.Append(GetCompleteIPSharePath());
                        }
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(this.NetbiosName) == false)
                        {
                            castString.Append(GetCompleteNetbiosSharePath());
                        }
                        else
                        {
                            castString.Append(GetCompleteIPSharePath());
                        }
                    }
                    // StringBuilder.Append ignores a null string, so if the chosen getter returned
                    // null because its host was empty, the result here is an empty string, not
                    // null.
                    com = castString.ToString();
                }

                return com;
            }

        }
        #endregion

        #region Fill methods
        /// <summary>
        /// used in Resultstart
        /// </summary>
        /// <param name="ipmac"></param>
        public void FillFromCMIOB_IPMac(CMIOB_IPMac ipmac)
        {
            // A null argument leaves every field as it was.
            if (ipmac == null)
            {
                return;
            }
            
            // Runs first, so BaseObID is taken from the scan object only when no ID was set
            // earlier, for example by SetPrinter.
            FillFromBaseObject(ipmac);

            // Each scan visibility maps to the view value of the same name; a value not listed
            // here keeps the previous VisibilityState.
            switch (ipmac.Visibility)
            {
                case Visibility.NotInit:
                    {
                        this.VisibilityState = MVNetworkDeviceVisibility.NotInit;
                        break;
                    }
                case Visibility.Error:
                    {
                        this.VisibilityState = MVNetworkDeviceVisibility.Error;
                        break;
                    }
                case Visibility.Detected:
                    {
                        this.VisibilityState = MVNetworkDeviceVisibility.Detected;
                        break;
                    }
                case Visibility.NotDetected:
                    {
                        this.VisibilityState = MVNetworkDeviceVisibility.NotDetected;
                        break;
                    }
            }

            IP = ipmac.IPAddress;
            // Goes through the private setter, so IPSortable holds the converted sort key while IP
            // keeps the raw address.
            IPSortable = ipmac.IPAddress;

            IsSignaled = ipmac.isSignaled;
            
            DeviceName = ipmac.NBName;
            NetbiosName = ipmac.NBName;
            DNSName = ipmac.DNSName;

            // Example: an empty NBName with DNSName "nas.lan" gives DeviceName "nas.lan" while
            // NetbiosName stays empty; with both names empty, DeviceName becomes the IP address.
            if (string.IsNullOrEmpty(DeviceName) == true)
            {
                if (string.IsNullOrEmpty(ipmac.DNSName) == false)
                {
                    DeviceName = ipmac.DNSName;
                }
                else
                {
                    DeviceName = ipmac.IPAddress;
                }
            }

            _isFritzBox = IPMacHelper.IsFritzBox(ipmac);

            // just init ...
            switch (ipmac.NodeTyp)
            {
                // Each node type maps to the view type of the same name; any value not listed
                // leaves Type unchanged.
                case IPMacType.Unknown:
                    {
                        Type = MVNetworkDeviceType.Unknown;
                        break;
                    }
                case IPMacType.Computer:
                    {
                        Type = MVNetworkDeviceType.Computer;
                        break;
                    }
                case IPMacType.Router:
                    {
                        Type = MVNetworkDeviceType.Router;
                        break;
                    }
                case IPMacType.TR064Router:
                    {
                        Type = MVNetworkDeviceType.TR064Router;
                        break;
                    }
                case IPMacType.DNSName:
                    {
                        Type = MVNetworkDeviceType.DNSName;
                        break;
                    }
                case IPMacType.ComputerExtended:
                    {
                        Type = MVNetworkDeviceType.ComputerExtended;
                        break;
                    }
            }

            // Without user info, the description falls back to the placeholder and the icon index
            // to 0. With user info but an empty description, only the description falls back.
            if (ipmac.UserInfo != null)
            {
                if (string.IsNullOrEmpty(ipmac.UserInfo.Description) == false)
                {
                    UserInfoDescription = ipmac.UserInfo.Description;
                }
                else
                {
                    UserInfoDescription = this._defaultDescription;
                }

                UserInfoIconIndex = ipmac.UserInfo.IconIndex;
            }
            else
            {
                UserInfoDescription = this._defaultDescription;
                UserInfoIconIndex = 0;
            }
        }

        /// <summary>
        /// Adds the share part to an entry already filled from its device. It does not touch
        /// IsPrinter, so it does not turn a printer entry back into a share.
        /// </summary>
        public void SetShare(NBShare nbShare, string hash)
        {
            SharesHash = hash;

            Share = nbShare.Name;
            ShareDescription = nbShare.Comment;

            ShareSizeString = IPMacHelper.GetShareExCombinedSizeString(nbShare.FreeBytesAvailable, nbShare.TotalNumBytes);
        }

        /// <summary>
        /// Makes the entry a printer entry: IsPrinter becomes true, and BaseObID is replaced by the
        /// given ID. This replacement wins over the keep-first rule in FillFromBaseObject.
        /// </summary>
        public void SetPrinter(NBShare nbPrinter, string hash, Guid baseObjID)
        {
            BaseObID = baseObjID;
            IsPrinter = true;
            
            PrintersHash = hash;

            PrinterName = nbPrinter.Name;
            PrinterDescription = nbPrinter.Comment;
        }


        /// <summary>
        /// used in Resultstart
        /// </summary>
        /// <param name="baseObj"></param>
        public void FillFromBaseObject(CMIOB_BaseOb baseObj)
        {
            // Only the first assigned ID is kept; a later call with a different object leaves
            // BaseObID unchanged.
            if (BaseObID == null) // just for performance
            {
                BaseObID = baseObj.ID;
            }
        }
        #endregion

        #region Compare methods
        /// <summary>
        /// True when the scan state and VisibilityState are the same-named value, for the four
        /// states listed; any other scan value gives false.
        /// </summary>
        public bool HasSameVisibility(Visibility iPMacState)
        {
            if ((iPMacState == Visibility.NotInit)
                && (this.VisibilityState == MVNetworkDeviceVisibility.NotInit))
            {
                return true;
            }

            if ((iPMacState == Visibility.Error)
                && (this.VisibilityState == MVNetworkDeviceVisibility.Error))
            {
                return true;
            }
            if ((iPMacState == Visibility.Detected)
                && (this.VisibilityState == MVNetworkDeviceVisibility.Detected))
            {
                return true;
            }
            if ((iPMacState == Visibility.NotDetected)
                && (this.VisibilityState == MVNetworkDeviceVisibility.NotDetected))
            {
                return true;
            }
            return false;
        }

        #region IVMDFilterVisibility Members

        /// <summary>
        /// Decides whether the row passes the visibility filter. Locally mapped and mounted entries
        /// always pass, a signaled device passes only in Detected state, and an unsignaled device
        /// always passes. Example: IsSignaled true with VisibilityState NotDetected gives false.
        /// </summary>
        public bool GetFilterVisibility()
        {
            if (IsLocallyMounted == true)
            {
                return true;
            }

            if (IsMountedShareElement == true)
            {
                return true;
            }

            if(IsSignaled == true)
            {
                if (this.VisibilityState != MVNetworkDeviceVisibility.Detected)
                {
                    return false;
                }
                return true;
            }

            return true; // the default 
        }

        #endregion

        /// <summary>
        /// Example: DeviceName "PC1" and Share "public" give "PC1 public"; a printer shows its
        /// printer name in place of the share.
        /// </summary>
        public override string ToString()
        {
            return DeviceName + " " + ViewShare;
        }

        /// <summary>
        /// Identity test for two rows. Both must be mounted elements or both must not be. Mounted
        /// elements match on CompleteSharePath and LocalMountPath. Other entries need a non-null
        /// BaseObID on the other row that equals this one's, the same printer flag, and then an
        /// equal PrinterName for printers or an equal Share for shares.
        /// </summary>
        public bool VMDEquals(IVMDEquals obj)
        {
            if (obj == null)
            {
                return false;
            }

            VMDNetworkShare other = obj as VMDNetworkShare;
            if (other == null)
            {
                return false;
            }

            // Together these two branches reject rows whose IsMountedShareElement differs, so the
            // later checks can assume both flags are equal.
            if (IsMountedShareElement == true)
            {
                if (other.IsMountedShareElement == false)
                {
                    return false;
                }
            }
            else
            {
                if (other.IsMountedShareElement == true)
                {
                    return false;
                }
            }

            if (IsMountedShareElement == true)
            {
                if (other.IsMountedShareElement == true)
                {
                    if (string.Equals(CompleteSharePath, other.CompleteSharePath) == false)
                    {
                        return false;
                    }
                    if (string.Equals(LocalMountPath, other.LocalMountPath) == false)
                    {
                        return false;
                    }
                    return true;
                }
            }
                // From here both rows are non-mounted. A null BaseObID on the other row always
                // fails, even when this row's BaseObID is also null.
                if (other.BaseObID == null)
                {
                    return false;
                }
                if (other.BaseObID.Equals(BaseObID) == false)
                {
                    return false;
                }

                if (other.IsPrinter != IsPrinter)
                {
                    return false;
                }

                if (other.IsPrinter == true)
                {
                    return (other.PrinterName.Equals(PrinterName));
                }
                // The other entry's Share is null when SetShare was never called or the share had
                // no name. The static string.Equals treats null on both sides as equal.
                return (string.Equals(other.Share, Share));
        }

        /// <summary>
        /// Stricter test: the rows must first be the same entry by VMDEquals, then every displayed
        /// field below must match as well, including Category and IsHighlighted. IPSortable is not
        /// compared, since its only writer derives it from the same address as IP.
        /// </summary>
        public bool VMDViewRelevantEquals(IVMDEquals obj)
        {
            if (this.VMDEquals(obj) == false)
            {
                return false;
            }

            // VMDEquals has already returned false for anything that is not a VMDNetworkShare, so
            // this cast succeeds here.
            VMDNetworkShare other = obj as VMDNetworkShare;
            if (other == null)
            {
                return false;
            }

            // The string comparisons use ==, which is ordinal and treats two nulls as equal.
            if (this.DeviceName != other.DeviceName)
                return false;

            if (this.DNSName != other.DNSName)
                return false;

            if (this.IP != other.IP)
                return false;

            if (this.IsFritzBox != other.IsFritzBox)
                return false;

            if (this.IsLocallyMounted != other.IsLocallyMounted)
                return false;

            if (this.IsMountedShareElement != other.IsMountedShareElement)
                return false;

            if (this.IsPrinter != other.IsPrinter)
                return false;

            if (this.IsPrinterDefault != other.IsPrinterDefault)
                return false;

            if (this.IsPrinterInstalled != other.IsPrinterInstalled)
                return false;

            if (this.IsSignaled != other.IsSignaled)
                return false;

            if (this.LocalMountFreeSpace != other.LocalMountFreeSpace)
                return false;

            if (this.LocalMountPath != other.LocalMountPath)
                return false;

            if (this.LocalMountSize != other.LocalMountSize)
                return false;

            if (this.LocalMountVolumeSerialNumber != other.LocalMountVolumeSerialNumber)
                return false;

            if (this.NetbiosName != other.NetbiosName)
                return false;

            if (this.PrinterDescription != other.PrinterDescription)
                return false;

            if (this.PrinterName != other.PrinterName)
                return false;

            if (this.PrinterName4APIs != other.PrinterName4APIs)
                return false;

            if (this.PrintersHash != other.PrintersHash)
                return false;

            if (this.Share != other.Share)
                return false;

            if (this.ShareDescription != other.ShareDescription)
                return false;

            if (this.SharesHash != other.SharesHash)
                return false;

            if (this.ShareSizeString != other.ShareSizeString)
                return false;
            
            if (this.Type != other.Type)
                return false;

            if (this.UserInfoDescription != other.UserInfoDescription)
                return false;

            if (this.UserInfoIconIndex != other.UserInfoIconIndex)
                return false;

            if (this.VisibilityState != other.VisibilityState)
                return false;

            // Uses the static helper, so two null categories count as equal and a single null as
            // different. Otherwise the category's value Equals decides, and that comparison
            // includes IsExpandedGroup.
            if (VMDNetworkShareCategory.Equals(this.Category, other.Category) == false)
                return false;

            if (this.IsHighlighted != other.IsHighlighted)
                return false;

            return true;
        }
        #endregion
    }
    #endregion

    /// <summary>
    /// Group header data for the list. It is filled from one row through SetValuesFromNetworkShare
    /// and compared by value in Equals.
    /// </summary>
    [global::System.Serializable] 
    public class VMDNetworkShareCategory
    {
        private bool _isExpandedGroup;

        public VMDNetworkDeviceImageNameContainer ImageNameContainer{get; set;}

        /// <summary>
        /// New categories start expanded; the constructor reads this value.
        /// </summary>
        public static bool GetDefaultIsExpandedGroup()
        {
            return true;
        }
        public string CategoryName{get; set;}
        public Guid? BaseObID{get; set;}

        public bool IsMountedSharedElement{get; set;}

        public bool IsExpandedGroup
        {
            get
            {
                return _isExpandedGroup;
            }
            set
            {
                _isExpandedGroup = value;
            }
        }
        public MVNetworkDeviceType Type{get; set;}
        public bool IsSignaled{get; set;}
        public MVNetworkDeviceVisibility VisibilityState{get; set;}

        public int UserInfoIconIndex{get; set;}

        public bool IsFritzBox{get; set;}

        public bool IsHighlighted{get; set;}

        public VMDNetworkShareCategory()
        {
            this.IsExpandedGroup = GetDefaultIsExpandedGroup();
        }
        /// <summary>
        /// Copies the grouping values of a row. IsExpandedGroup, ImageNameContainer and
        /// IsHighlighted are left untouched, so an expanded or collapsed state set earlier is kept.
        /// </summary>
        public void SetValuesFromNetworkShare(VMDNetworkShare vmdns)
        {
            this.CategoryName = vmdns.GroupName;
            this.Type = vmdns.Type;
            this.IsSignaled = vmdns.IsSignaled;
            this.VisibilityState = vmdns.VisibilityState;
            this.UserInfoIconIndex = vmdns.UserInfoIconIndex;
            BaseObID = vmdns.BaseObID;
            IsMountedSharedElement = vmdns.IsMountedShareElement;
            IsFritzBox = vmdns.IsFritzBox;
        }

        // to help in NetworkShareGroupTemplateSelector
        #region next section
        public override bool Equals(object obj)
        {
            // Compares every header field by value, IsExpandedGroup included, so the same group
            // collapsed and expanded compares unequal. The image container is compared through its
            // own static Equals.
            if (obj == null)
                return false;

            VMDNetworkShareCategory cast = obj as VMDNetworkShareCategory;

            if (cast == null)
                return false;

            if (CategoryName != cast.CategoryName)
                return false;

            if (BaseObID != cast.BaseObID)
                return false;

            if (IsMountedSharedElement != cast.IsMountedSharedElement)
                return false;

            if (this.IsExpandedGroup != cast.IsExpandedGroup)
                return false;

            if (this.Type != cast.Type)
                return false;

            if (this.IsSignaled != cast.IsSignaled)
                return false;

            if (this.VisibilityState != cast.VisibilityState)
                return false;

            if (this.UserInfoIconIndex != cast.UserInfoIconIndex)
                return false;

            if (this.IsFritzBox != cast.IsFritzBox)
                return false;

            if (VMDNetworkDeviceImageNameContainer.Equals(this.ImageNameContainer, cast.ImageNameContainer) == false)
                return false;

            return true;
        }

        /// <summary>
        /// Uses only CategoryName, which Equals also requires to match, so equal categories always
        /// get equal hash codes. A null or empty name gives 0.
        /// </summary>
        public override int GetHashCode()
        {
            if (string.IsNullOrEmpty(CategoryName) == false)
            {
                return CategoryName.GetHashCode();
            }

            return 0;
        }

        /// <summary>
        /// Null-aware comparison: two nulls are equal, a single null is not, and otherwise the
        /// instance Equals decides. Because it is typed for this class, a call with two category
        /// arguments binds here rather than to object.Equals(object, object).
        /// </summary>
        static public bool Equals(VMDNetworkShareCategory one, VMDNetworkShareCategory two)
        {
            if ((one == null) && (two != null))
            {
                return false;
            }

            if ((one != null) && (two == null))
            {
                return false;
            }
            if ((one == null) && (two == null))
            {
                return true;
            }

            return one.Equals(two);
        }
        #endregion
    }

    /// <summary>
    /// One RAS device for display. Ordering and equality both use the ToString text "name : type",
    /// so two devices with the same name and type count as equal. Both interfaces are implemented
    /// explicitly and are reached through the interface, for example by List&lt;VMDRasDev&gt;.Sort
    /// or Contains with their default comparers.
    /// </summary>
    public class VMDRasDev
        : IComparable<VMDRasDev>,
        IEquatable<VMDRasDev>
    {
        public DatabindingHelper.MViewType<string> DeviceType{get; set;}
        public DatabindingHelper.MViewType<string> DeviceName{get; set;}

        /// <summary>
        /// Both wrappers are created here, so FillFromRasDevInfo and ToString can set and read
        /// their Value without meeting a null wrapper.
        /// </summary>
        public VMDRasDev()
        {
            DeviceName = new DatabindingHelper.MViewType<string>(string.Empty);
            DeviceType = new DatabindingHelper.MViewType<string>(string.Empty);
        }

        public void FillFromRasDevInfo(Fendavel.MSystemHlp.Ras.RasDevInfo rasdev)
        {
            DeviceName.Value = rasdev.szDeviceName;
            DeviceType.Value = rasdev.szDeviceType;
        }

        public override string ToString()
        {
            return DeviceName.Value.ToString() + " : " + DeviceType.Value.ToString();
        }

        #region IComparable<VMDRasDev> Members

        /// <summary>
        /// A null other returns -1, so this item sorts before null. The text comparison uses
        /// string.CompareTo, which is culture-sensitive.
        /// </summary>
        int IComparable<VMDRasDev>.CompareTo(VMDRasDev other)
        {
            if (other == null)
            {
                return -1;
            }

            return this.ToString().CompareTo(other.ToString());
        }

        #endregion

        #region IEquatable<VMDRasDev> Members

        /// <summary>
        /// Compares the ToString texts with string.Equals, which is ordinal and case-sensitive.
        /// </summary>
        bool IEquatable<VMDRasDev>.Equals(VMDRasDev other)
        {
            if (other == null)
            {
                return false;
            }

            return this.ToString().Equals(other.ToString());
        }

        #endregion
    }
}
