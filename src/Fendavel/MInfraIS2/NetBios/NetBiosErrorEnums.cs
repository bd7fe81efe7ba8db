using System;
using System.Runtime.Serialization;


namespace Fendavel.MInfraIS2.NetBios
{
    
    /// <summary>
    /// This ErrorCode is separate from the Arp ErrorCode and keeps its own ordinal values starting
    /// at None = 0.
    /// </summary>
    public enum ErrorCode
    {
        None,
        UnknownError,
        AccessDenied,
        NetworkpathNotFound,
        NetworkServerNnResp,
        NetworkNameDeleted,
        ErrorRemNotList,
        InvalidLevel,
        UDPUnknown,
        UDPTimeOut,
        UDPConnectionReset,
        UDPInvalidArgument,
        UDPAccessDenied,
        NetworkUnreachable,
        GenFailure,
        ConnectionInvalid,
        ConnectionAborted,
        PortUnreachable,
        ServerNotStarted,
        LogonFailure,
        InvalidNetName,
        /// <summary>
        /// Set when the WCF call itself failed rather than the NetBIOS operation.
        /// </summary>
        WCFCommunicationException,
        RPC_S_ProtocolError
    }

    /// <summary>
    /// Bit flags that follow the server type mask, so a single server can report several types.
    /// </summary>
    [Flags]
    public enum NetServerInfoType : uint
    {
        SV_TYPE_WORKSTATION		   = 0x00000001,   // All LAN Manager 2.x workstations
        SV_TYPE_SERVER			   = 0x00000002,   // All LAN Manager 2.x servers
        SV_TYPE_SQLSERVER		   = 0x00000004,   // Any server running with Microsoft SQL Server
        SV_TYPE_DOMAIN_CTRL		   = 0x00000008,   // Primary domain controller
        SV_TYPE_DOMAIN_BAKCTRL	   = 0x00000010,   // Backup domain controller
        SV_TYPE_TIME_SOURCE		   = 0x00000020,   // Server running the Timesource service
        SV_TYPE_AFP				   = 0x00000040,   // Apple File Protocol servers
        SV_TYPE_NOVELL			   = 0x00000080,   // Novell servers
        SV_TYPE_DOMAIN_MEMBER	   = 0x00000100,   // LAN Manager 2.x Domain member
        SV_TYPE_PRINTQ_SERVER	   = 0x00000200,   // Server sharing print queue
        SV_TYPE_DIALIN_SERVER	   = 0x00000400,   // Server running dial-in service
        SV_TYPE_XENIX_SERVER	   = 0x00000800,   // Xenix server
        /// <summary>
        /// Alias with the same bit as SV_TYPE_XENIX_SERVER, so the two names cannot be told apart
        /// when converted back from a value.
        /// </summary>
        SV_TYPE_SERVER_UNIX		   = SV_TYPE_XENIX_SERVER,
        SV_TYPE_NT				   = 0x00001000,   // Windows NT non-DC server
        SV_TYPE_WFW				   = 0x00002000,   // Server running Windows for Workgroups
        SV_TYPE_SERVER_MFPN		   = 0x00004000,   // Microsoft File and Print for NetWare
        SV_TYPE_SERVER_NT		   = 0x00008000,   // Windows NT non-DC server
        SV_TYPE_POTENTIAL_BROWSER  = 0x00010000,   // Server that can run the browser service
        SV_TYPE_BACKUP_BROWSER	   = 0x00020000,   // Backup browser server
        SV_TYPE_MASTER_BROWSER	   = 0x00040000,   // Master browser server
        SV_TYPE_DOMAIN_MASTER	   = 0x00080000,   // Domain Master Browser server
        SV_TYPE_SERVER_OSF		   = 0x00100000,   // OSF server
        SV_TYPE_SERVER_VMS		   = 0x00200000,   // VMS server
        SV_TYPE_WINDOWS			   = 0x00400000,   // Windows
        SV_TYPE_DFS				   = 0x00800000,   // Root of a DFS
        SV_TYPE_CLUSTER_NT	       = 0x01000000,   // NT Cluster
        SV_TYPE_TERMINALSERVER     = 0x02000000,   // Server running Terminal Server service
        SV_TYPE_CLUSTER_VS_NT      = 0x04000000,   // Cluster Virtual Server
        SV_TYPE_NOTSPEC			   = 0x08000000,   // reserved Type
        SV_TYPE_DCE				   = 0x10000000,   // IBM DSS (Directory and Security Services) or equivalent
        SV_TYPE_ALTERNATE_XPORT	   = 0x20000000,   // return list for alternate transport
        SV_TYPE_LOCAL_LIST_ONLY	   = 0x40000000,   // Return local list only
        SV_TYPE_DOMAIN_ENUM        = 0x80000000,   // Enumerate Domains.  List of domains in servers domain 
        /// <summary>
        /// Sets every bit; as a uint it fits only because of the uint base type.
        /// </summary>
        SV_TYPE_ALL				   = 0xFFFFFFFF    // handy for NetServerEnum2
    }

    /// <summary>
    /// The low values form a type rather than single bits: STYPE_IPC = 3 equals PRINTQ | DEVICE,
    /// and DISKTREE is 0. Compare the low bits by value, and test only TEMPORARY and SPECIAL as
    /// flags.
    /// </summary>
    [DataContract]
    [Flags]
    public enum NetShareEnumShareType : uint
    {
        /// <summary>
        /// A value of zero, so a HasFlag test for it is always true.
        /// </summary>
        [EnumMember]
        STYPE_DISKTREE		= 0x00000000,                 // Disk Drive
        [EnumMember]
        STYPE_PRINTQ		= 0x00000001,                 // Print queue
        [EnumMember]
        STYPE_DEVICE		= 0x00000002,                 // Device 
        [EnumMember]
        STYPE_IPC			= 0x00000003,                 // Interpro  Communication
        [EnumMember]
        STYPE_TEMPORARY		= 0x40000000,                 // Temporary network connection
        [EnumMember]
        STYPE_SPECIAL		= 0x80000000                  // Connected special share
    }

    public enum NetShareEnumLevel
    {
        Level1 = 1,
        Level2 = 2
    }

    /// <summary>
    /// The list level uses 0 rather than 101, even though it returns level-101 data.
    /// </summary>
    public enum NetServerInfoLevel
    {
        Level100 = 100,
        Level101 = 101,
        ListLevel101 = 0
    }

    /// <summary>
    /// Platform identifiers that go in steps of 100.
    /// </summary>
    public enum PlatformID : uint
    {
        UNKNOWN = 0,
        DOS     = 300,
        OS2     = 400,
        NT      = 500,
        OSF     = 600,
        VMS     = 700
    }
    /// <summary>
    /// Chooses which NetBIOS callbacks fire; combine with OR.
    /// </summary>
    [Flags]
    public enum CallbackFlag : uint
    {
        None = 0x0,
        NetShare = 0x01,
        NBNameRequest = 0x02,
        NetServerInfo = 0x04
    };

    /// <summary>
    /// Bit flags that can be combined, unlike the NBNR suffix values they relate to.
    /// </summary>
    [System.Flags]
    public enum ComputerType : uint
    {
        DomainMasterBrowser = 0x00000001,
        DomainController = 0x00000002,
        SegmentMasterBrowser = 0x00000004,
        BackupController = 0x00000008,
        WorkstationService = 0x00000010,
        MessengerService = 0x00000020,
        ServerService = 0x00000040,
        NetworkDDE = 0x00000080,
        uniqueNameMonitorAgent = 0x100,
        GroupNameMonitorAgent = 0x200
    }
}
