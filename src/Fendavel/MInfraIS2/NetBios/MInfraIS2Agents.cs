using System;
using System.Text;
using System.ServiceModel;
using System.Runtime.Serialization;
using System.Net;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.Container;
using System.Net.NetworkInformation;

namespace Fendavel.MInfraIS2.NetBios
{
    /// <summary>
    /// Valid NetBios Target Names
    /// </summary>
    [DataContract]
    public sealed class NameRequestResult
    {
        /// <summary>
        /// NetBios - Name
        /// </summary>
        private string name;
        /// <summary>
        /// Workgroup or domain name
        /// </summary>
        private string workGroupOrDomainName;
        /// <summary>
        /// ComputerType of the NetBios - Unit
        /// </summary>
        private ComputerType compType;

        /// <summary>
        /// The DataMember attribute sits on the property and not on this field, so serialization
        /// goes through the property accessors.
        /// </summary>
        private MACAddress MACaddressNBUnitID;

        /// <summary>
        /// The values are assigned through the properties, which store them as given; no argument
        /// is checked for null.
        /// </summary>
        public NameRequestResult(string name, string domainName, ComputerType compType, MACAddress MACAddressNBUnitID) {
            this.Name = name;
            this.WorkGroupOrDomainName = domainName;
            this.CompType = compType;
            this.MACAddressNBUnitID = MACAddressNBUnitID;
        }

        /// <summary>
        /// Get/Set NetBios - Name.
        /// </summary>
        [DataMember(Order = 1)]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Get/Set NetBios - DomainName.
        /// </summary>
        [DataMember(Order = 2)]
        public string WorkGroupOrDomainName
        {
            get { return workGroupOrDomainName; }
            set { workGroupOrDomainName = value; }
        }

        /// <summary>
        /// Get/Set NetBios - ComputerType from the NetBios - Unit.
        /// </summary>
        [DataMember(Order = 3)]
        public ComputerType CompType
        {
            get { return compType; }
            set { compType = value; }
        }

        [DataMember(Order = 4)]
        public MACAddress MACAddressNBUnitID
        {
            get { return MACaddressNBUnitID; }
            set { MACaddressNBUnitID = value; }
        }

        /// <summary>
        /// String return value containing all Information from the respons.
        /// </summary>
        /// <returns>String return value containing all Information from the respons.</returns>
        public override string ToString()
        {
            StringBuilder s = new StringBuilder();
            s.Append(@"Name = '");
            s.Append(Name);
            s.Append(@"', DomainName = '");
            s.Append(WorkGroupOrDomainName);
            s.Append(@"', CompType = '");
            s.Append(CompType);
            s.Append(@"', MAC = '");
            // Throws a NullReferenceException if MACAddressNBUnitID is null, unlike Name and
            // WorkGroupOrDomainName, which StringBuilder appends as empty.
            s.Append(MACAddressNBUnitID.ToString());
            s.Append(@"'");

            return s.ToString();
        }
    }

    /// <summary>
    /// NetBios - Name/Number - Pair
    /// </summary>
    [DataContract]
    public sealed class NBNRPair
    {
        /// <summary>
        /// Name
        /// </summary>
        private string name;
        /// <summary>
        /// Type
        /// </summary>
        private uint type;
        /// <summary>
        /// Flags
        /// </summary>
        private NBNRFlags flags;

        public NBNRPair(string name, uint type, NBNRFlags flags)
        {
            this.Name = name;
            this.Type = type;
            this.Flags = flags;
        }

        /// <summary>
        /// Get/Set Name
        /// </summary>
        [DataMember(Order = 1)]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Get/Set Type
        /// </summary>
        [DataMember(Order = 2)]
        public uint Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// Get/Set Flags
        /// </summary>
        [DataMember(Order = 3)]
        public NBNRFlags Flags
        {
            get { return flags; }
            set { flags = value; }
        }

        /// <summary>
        /// This method returns a String representation of the NBNRPair.
        /// </summary>
        /// <returns>String representation of the NBNRPair.</returns>
        public override string ToString()
        {
            // Flags is formatted with the enum's ToString and Type as a plain decimal number.
            return "Name = '" + Name + "', Type = '" + Type + "', Flags = '" + Flags + "'";
        }
    }

    /// <summary>
    /// NetBios - Name/Number - Result
    /// </summary>
    [DataContract]
    public sealed class NBNRResult
    {
        /// <summary>
        /// NetBios - Name/Number - Pair
        /// </summary>
        private NBNRPair[] pairs;
        /// <summary>
        /// IP-Adress
        /// </summary>
        private IPAddress ip;
        /// <summary>
        /// TimeStamp
        /// </summary>
        private DateTime timeStamp;
        /// <summary>
        /// The MACAddress for Monitor distinction of the NetBios Unit (has predifined Client Object MACAddressNBUnitID. 
        /// This could differe to Monitor[x].UnitInfo.MACAddress. In this case the Client Proxy could hold x Monitor Objects using the same NetBios Unit)
        /// </summary>
        private MACAddress mACAddressNBUnitID;

        /// <summary>
        /// TimeStamp records the local time of construction, not the time of discovery on the
        /// service.
        /// </summary>
        public NBNRResult(NBNRPair[] infos, IPAddress Target, MACAddress MACAddressNBUnitID)
        {
            // Definition of members
            this.Pairs = infos;
            this.IP = Target;
            // DateTime.Now is local time, so results built on machines in different time zones
            // cannot be compared directly.
            this.TimeStamp = DateTime.Now;
            this.MACAddressNBUnitID = MACAddressNBUnitID;
        }

        /// <summary>
        /// Get/Set NetBios - Name/Number - Pairs
        /// </summary>
        [DataMember(Order = 1)]
        public NBNRPair[] Pairs
        {
            get { return pairs; }
            set { pairs = value; }
        }

        /// <summary>
        /// Get/Set IP-Adress
        /// </summary>
        [DataMember(Order = 2)]
        public IPAddress IP
        {
            get { return ip; }
            set { ip = value; }
        }

        /// <summary>
        /// Get/Set TimeStamp
        /// </summary>
        [DataMember(Order = 3)]
        public DateTime TimeStamp
        {
            get { return timeStamp; }
            set { timeStamp = value; }
        }

        /// <summary>
        /// Get/Set the agent object ID for Monitor distinction of the associated NetBios Unit MAC Address (has predifined Client Object MACAddressNBUnitID. 
        /// This could differe to Monitor[x].UnitInfo.MACAddress. In this case the Client Proxy could hold x Monitor Objects using the same NetBios Unit)
        /// </summary>
        [DataMember(Order = 4)]
        public MACAddress MACAddressNBUnitID
        {
            get { return mACAddressNBUnitID; }
            set { mACAddressNBUnitID = value; }
        }

        /// <summary>
        /// This method returns a String representation of the NBNRResult.
        /// </summary>
        /// <returns>String representation of the NBNRResult.</returns>
        public override string ToString()
        {
            StringBuilder s = new StringBuilder();
            s.Append("NetBios - Information from ");
            s.Append(IP);

            // Both a null and an empty Pairs array lead to the "no information" text; no pair
            // lines are written in either case.
            if (Pairs != null && Pairs.Length != 0)
            {
                int i = 0;
                foreach (NBNRPair nbnrp in Pairs)
                {
                    i++;
                    s.Append(Environment.NewLine);
                    // Numbering starts at 1 and is followed directly by the pair text, for example
                    // "NBNRPair #2:Name = '...'".
                    s.Append(string.Format("NBNRPair #{0}:", i.ToString()));
                    s.Append(nbnrp.ToString());
                }
                s.Append(Environment.NewLine);
                // Indents the trailing "discovered at" text under the pair lines; in the
                // no-information case it follows directly with no separator.
                s.Append("       ");
            }
            else
            {
                s.Append(" - no information available!");
            }

            s.Append("discovered at: ");
            s.Append(TimeStamp);
            return s.ToString();
        }
    }

    /// <summary>
    /// NetBios - NetServerInfo - Information
    /// </summary>
    [DataContract]
    public sealed class NetServerInfoResult
    {
        /// <summary>
        /// IP - Adress Array (returned by DNS -Query)
        /// </summary>
        private IPAddress[] ipArray;
        /// <summary>
        /// Target - Unc
        /// </summary>
        private string uNC;
        /// <summary>
        /// NetBios - Server - Name
        /// </summary>
        private string name;
        /// <summary>
        /// NetBios - Server - Type
        /// </summary>
        private NetServerInfoType? type;
        /// <summary>
        /// NetBios - Server - Platform
        /// </summary>
        private PlatformID? platformID;
        /// <summary>
        /// NetBios - Server - Comment
        /// </summary>
        private string comment;
        /// <summary>
        /// Server - MajorVersion
        /// </summary>
        private int? majorVersion;
        /// <summary>
        /// Server - MinorVersion
        /// </summary>
        private int? minorVersion;
        /// <summary>
        /// Level
        /// </summary>
        private NetServerInfoLevel level;
        /// <summary>
        /// TimeStamp
        /// </summary>
        private DateTime timeStamp;

        /// <summary>
        /// Only TimeStamp is set here, at local construction time; every other member stays null or
        /// default until it is assigned.
        /// </summary>
        public NetServerInfoResult()
        {
            this.TimeStamp = DateTime.Now;
        }

        /// <summary>
        /// Get/Set IP - Adress Array (returned by DNS -Query)
        /// </summary>
        [DataMember(Order = 1)]
        public IPAddress[] IPs
        {
            get { return ipArray; }
            set { ipArray = value; }
        }

        /// <summary>
        /// Get/Set Target - Unc
        /// </summary>
        [DataMember(Order = 2)]
        public string UNC
        {
            get { return uNC; }
            set { uNC = value; }
        }

        /// <summary>
        /// Get/Set NetBios - Server - Name
        /// </summary>
        [DataMember(Order = 3)]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Get/Set NetBios - Server - Type
        /// </summary>
        [DataMember(Order = 4)]
        public NetServerInfoType? Type
        {
            // Nullable so that an unknown type can be told apart from an enum value; a null value
            // appends nothing in ToString.
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// Get/Set NetBios - Server - Platform
        /// </summary>
        [DataMember(Order = 5)]
        public PlatformID? PlatformID
        {
            get { return platformID; }
            set { platformID = value; }
        }

        /// <summary>
        /// Get/Set NetBios - Server - Comment
        /// </summary>
        [DataMember(Order = 6)]
        public string Comment
        {
            get { return comment; }
            set { comment = value; }
        }

        /// <summary>
        /// Get/Set Server - MajorVersion
        /// </summary>
        [DataMember(Order = 7)]
        public int? MajorVersion
        {
            get { return majorVersion; }
            set { majorVersion = value; }
        }

        /// <summary>
        /// Get/Set Server - MinorVersion
        /// </summary>
        [DataMember(Order = 8)]
        public int? MinorVersion
        {
            get { return minorVersion; }
            set { minorVersion = value; }
        }

        /// <summary>
        /// Get/Set Level
        /// </summary>
        [DataMember(Order = 9)]
        public NetServerInfoLevel Level
        {
            get { return level; }
            set { level = value; }
        }

        /// <summary>
        /// Get/Set TimeStamp
        /// </summary>
        [DataMember(Order = 10)]
        public DateTime TimeStamp
        {
            get { return timeStamp; }
            set { timeStamp = value; }
        }

        /// <summary>
        /// This method returns a String representation of the NetServerInfoResult.
        /// </summary>
        /// <returns>String representation of the NetServerInfoResult.</returns>
        public override string ToString()
        {
            StringBuilder s = new StringBuilder();
            s.Append("IP: ");

            // If IPs is null, the IP section stays empty and "Target:" follows directly after "IP:
            // " on the same line.
            if (IPs != null)
            {
                foreach (IPAddress ip in IPs)
                {
                    // Throws a NullReferenceException if the array contains a null element.
                    s.Append(ip.ToString());
                    s.Append(" ");
                }

                s.Append(Environment.NewLine);
                s.Append("       ");
            }

            s.Append("Target: ");
            s.Append(UNC);
            s.Append(" Level: ");
            s.Append(Level);
            s.Append(" Name: ");
            s.Append(Name);
            s.Append(Environment.NewLine);
            s.Append("       ");

            s.Append("Type: ");
            s.Append(Type);

            s.Append(Environment.NewLine);
            s.Append("       ");
            s.Append("Platform: ");
            s.Append(PlatformID);

            s.Append(" Comment: ");
            s.Append(Comment);
            s.Append(" Major: ");
            // Null versions append as empty text, so the output shows " Major:  Minor - Version:
            // ".
            s.Append(MajorVersion);
            s.Append(" Minor - Version: ");
            s.Append(MinorVersion);
            s.Append(" discovered at: ");
            s.Append(TimeStamp);

            return s.ToString();
        }
    }

    /// <summary>
    /// FSD - Share Enum Result
    /// </summary>
    [DataContract]
    public sealed class NetShareEnumResult
    {
        /// <summary>
        /// ShareInfos available at the share level
        /// </summary>
        [DataMember(Order = 1)]
        public ShareInfo[] shareInfos;
        /// <summary>
        /// IP-Adress
        /// </summary>
        [DataMember(Order = 2)]
        public IPAddress IP;
        /// <summary>
        /// Target - Unc
        /// </summary>
        private string uNC;
        /// <summary>
        /// TimeStamp
        /// </summary>
        private DateTime timeStamp;
        /// <summary>
        /// Level
        /// </summary>
        [DataMember(Order = 5)]
        public NetShareEnumLevel Level;

        /// <summary>
        /// The infos array is stored without a copy, so later changes the caller makes to the array
        /// show up in this result.
        /// </summary>
        public NetShareEnumResult(ShareInfo[] infos, IPAddress Target, string TargetUnc, NetShareEnumLevel level)
        {
            // Definition of members
            this.shareInfos = infos;
            this.IP = Target;
            this.UNC = TargetUnc;
            this.TimeStamp = DateTime.Now;
            this.Level = level;
        }

        /// <summary>
        /// Get/Set Target - Unc
        /// </summary>
        [DataMember(Order = 3)]
        public string UNC
        {
            get { return uNC; }
            set { uNC = value; }
        }

        /// <summary>
        /// Get/Set TimeStamp
        /// </summary>
        [DataMember(Order = 4)]
        public DateTime TimeStamp
        {
            get { return timeStamp; }
            set { timeStamp = value; }
        }

        /// <summary>
        /// This method returns a String representation of the ShareEnumResult.
        /// </summary>
        /// <returns>String representation of the ShareEnumResult.</returns>
        public override string ToString()
        {
            StringBuilder s = new StringBuilder();
            s.Append("Share - Enum - Information from ");

            s.Append(IP);
            s.Append(@" - ");
            s.Append(UNC);


            // A null shareInfos skips the share lines, and "discovered at" then follows the UNC on
            // the same line.
            if (shareInfos != null)
            {
                foreach (ShareInfo share in shareInfos)
                {
                    s.Append(Environment.NewLine);
                    s.Append("       ");
                    // Throws a NullReferenceException on a null array element.
                    s.Append(share.ToString());
                }

                s.Append(Environment.NewLine);
            }

            s.Append("discovered at: ");
            s.Append(TimeStamp);
            return s.ToString();
        }
    }
}
