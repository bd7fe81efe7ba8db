/*
 * Collects the enums the info data objects carry: change flags for IP/MAC and share entries;
 * classifications of devices, adapters, routers, connections and shares; and state codes for
 * adapters, WLAN and router links. Members marked DataContract and EnumMember can pass through the
 * DataContractSerializer; the others have no such attributes. Some enums are bit sets combined
 * with |, while others are plain codes, including a few marked [Flags] whose values are
 * consecutive, so combining them yields another member. Two enums are marked Obsolete and raise a
 * build warning pointing to NetwInterfaceTypeValues.
 */
using System;
using System.Runtime.Serialization;
using System.IO;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.Container;
using Fendavel.MSystemHlp.SELROLIA.Firmware;

namespace Fendavel.MInfraIS2.Info
{
    #region Info_MconDataObjs_648

    /*********************************************************
     * ATTENTION THAT IS NOT THE FULL info_MconDataObjs_648  *
     * ITS A SLIM VERSION WITHOUT MERGE WITH INFOSERVICE DLL *
     * LIKE MINFRAIS2IF.DLL FOR THE INFOGUIEVENTHANDLER      *
     *********************************************************/

    #region enum - DataContract - Flags

    [Flags]
    [DataContract]
    public enum IPMacChangeFlags : ulong
    {
        /// <summary>
        /// The two flags are bits 30 and 31 of a 64-bit value: 1 &lt;&lt; 30 is 0x40000000 and 1
        /// &lt;&lt; 31 is 0x80000000. The shift is done on ulong, so the top one is not a sign bit.
        /// none (0) is the empty set, so test a flag with (value &amp; flag) != 0.
        /// </summary>
        [EnumMember]
        none = ((ulong)0x00),

        [EnumMember]
        LastChangeToDetected = ((ulong)0x01 << 30),

        [EnumMember]
        LastActiveChangeToNotDetected = ((ulong)0x01 << 31)
    }

    [Flags]
    [DataContract]
    public enum NBShareChangeFlags : ulong
    {
        /// <summary>
        /// Bits 8 and 9 (0x100 and 0x200). There is no zero member, so an empty value prints as the
        /// number 0.
        /// </summary>
        [EnumMember]
        LastChangeToDetected = ((ulong)0x0100),

        [EnumMember]
        LastActiveChangeToNotDetected = ((ulong)0x0200),
    }

    /// <summary>
    /// Values 0 to 9 match UPnPDetectTypeEx member for member, so a cast between the two keeps the
    /// name. Value 10 exists only in the Ex enum and has no EnumMember here.
    /// </summary>
    [DataContract]
    public enum UPnPDetectType
    {
        [EnumMember]
        none = 0,

        [EnumMember]
        Speedport_W102_Bridge = 1,

        [EnumMember]
        Speedport_W102_Bridge_Basisstation = 2,

        [EnumMember]
        Speedport_W102_Bridge_WLANAdapter = 3,

        [EnumMember]
        InternetGatewayDevice = 4,

        [EnumMember]
        FRITZ_Box = 5,

        [EnumMember]
        FRITZ_Box_Fon_WLAN_7270 = 6,

        [EnumMember]
        FRITZ_Box_Fon_WLAN_7170 = 7,

        [EnumMember]
        FRITZ_Box_WLAN_3270 = 8,

        [EnumMember]
        FRITZ_Box_WLAN_3170 = 9
    }
    #endregion enum and flags

    #region obsolet enum and flags

    /// <summary>
    /// normalLan is 0, the absence of both bits rather than a bit of its own. IsWlan is 1 &lt;&lt;
    /// 0 = 1 and PysicalAdapter is 1 &lt;&lt; 1 = 2, so a physical WLAN adapter is 3.
    /// </summary>
    [Obsolete("AdapterOptions has been deprecated in OM 2.0 and later. Please use NetwInterfaceTypeValues instead.")]
    [Flags]
    [DataContract]
    public enum AdapterOptions: uint
    {
        [EnumMember]
        normalLan = ((uint)0x00),

        [EnumMember]
        IsWlan = ((uint)1 << 0x00),

        [EnumMember]
        PysicalAdapter = ((uint)1 << 0x01)
    }

    /// <summary>
    /// No member has an explicit value, so they run 0 to 14 in declaration order: Ethernet_802_3 is
    /// 0, Drahtlos is 9 and NULL_ENUM_VALUE is 14. Inserting a member would shift every later
    /// stored value.
    /// </summary>
    [Obsolete("AdapterTypeIdValues has been deprecated in OM 2.0 and later. Please use NetwInterfaceTypeValues instead.")]
    [DataContract]
    public enum AdapterTypeIdValues: uint
    {
        [EnumMember]
        Ethernet_802_3,

        [EnumMember]
        Token_Ring_802_5,

        [EnumMember]
        FDDI_Fiber_Distributed_Data_Interface_,

        [EnumMember]
        WAN_Wide_Area_Network,

        [EnumMember]
        LocalTalk,

        [EnumMember]
        Ethernet_mit_DIX_Headerformat,

        [EnumMember]
        ARCNET,

        [EnumMember]
        ARCNET_878_2_,

        [EnumMember]
        ATM,

        [EnumMember]
        Drahtlos,

        [EnumMember]
        Infrarot,

        [EnumMember]
        Bpc,

        [EnumMember]
        CoWan,

        [EnumMember]
        Val_1394,

        [EnumMember]
        NULL_ENUM_VALUE
    }

    #endregion obsolet enum and flags
 
    #region public enum
    /// <summary>
    /// Unknown (0) is the default, so a value that was never assigned reads as Unknown rather than
    /// NotAvailable.
    /// </summary>
    public enum SELROLIAApolloServiceAvailability
    {
        Unknown = 0,
        Available = 1,
        NotAvailable = 2,
        NoLongerSupported = 3
    }

    public enum EasySupportStates
    {
        UNKNOWN = 0,
        ENABLED = 1,
        DISABLED = 2
    }

    /// <summary>
    /// The nine FILE_ bits, 0x1 through 0x100, add up to FILE_ALL_ACCESS:
    /// 1+2+4+8+0x10+0x20+0x40+0x80+0x100 = 0x1FF. The standard rights, DELETE (0x10000) to
    /// SYNCHRONIZE (0x100000), lie above that range, so FILE_ALL_ACCESS does not include them.
    /// </summary>
    [Flags]
    public enum AccessControlEntryPermissions : long
    {
        UNKNOWN_ACCESS = 0x00000000,
        FILE_LIST_DIRECTORY = 0x00000001,
        FILE_ADD_FILE = 0x00000002,
        FILE_ADD_SUBDIRECTORY = 0x00000004,
        FILE_READ_EA = 0x00000008,
        FILE_WRITE_EA = 0x00000010,
        FILE_TRAVERSE = 0x00000020,
        FILE_DELETE_CHILD = 0x00000040,
        FILE_READ_ATTRIBUTES = 0x00000080,
        FILE_WRITE_ATTRIBUTES = 0x00000100,

        DELETE = 0x00010000,
        READ_CONTROL = 0x00020000,
        WRITE_DAC = 0x00040000,
        WRITE_OWNER = 0x00080000,
        SYNCHRONIZE = 0x00100000,
        FILE_ALL_ACCESS = 0x000001FF,
        SHARE_READ = 0x001200A9L, // 0x00100000 | 0x00020000 | 0x00000001 | 0x00000008 | 0x00000020 | 0x00000080
        SHARE_CHANGE = 0x001301BFL, // 0x00100000 | 0x00020000 | 0x00010000 | 0x00000001 | 0x00000002 | 0x00000004 | 0x00000008 | 0x00000010 | 0x00000020 | 0x00000080 | 0x00000100
        /// <summary>
        /// SHARE_FULL holds the five standard rights plus only FILE_READ_ATTRIBUTES, so SHARE_READ
        /// is not a subset of it: 0x1200A9 &amp; 0x1F0080 = 0x120080, which is not SHARE_READ.
        /// </summary>
        SHARE_FULL = 0x001F0080, // 0x00100000 | 0x00080000 | 0x00040000 | 0x00020000 | 0x00010000 | 0x00000080
    }

    /// <summary>
    /// Explicit values 0 to 7 with UNKNOWN last (7), whereas UNKNOWN is 2 in
    /// TR64_I2_IP_CONNECTION_STATUS. Converting between the two enums must go by name, not by
    /// number.
    /// </summary>
    public enum RTR_CONNECTION_STATUS
    {
        UNCONFIGURED = 0,

        CONNECTING = 1,

        AUTHENTICATING = 2,

        CONNECTED = 3,

        PENDING_DISCONNECTED = 4,

        DISCONNECTING = 5,

        DISCONNECTED = 6,

        UNKNOWN = 7
    }

    /// <summary>
    /// GatewayIPv4 (0) is the default, so an unset kind reads as gateway.
    /// </summary>
    [DataContract]
    public enum NetwAdapterServerTypeValues: uint
    {
        [EnumMember]
        GatewayIPv4 = 0,

        [EnumMember]
        DNSServerIPv4 = 1
    }

    /// <summary>
    /// Only Disabled has an explicit value. NotInit to L3IP_Up take 0 to 4, 5 is skipped, Disabled
    /// is 6, and the later members continue from 7 (NotFoundButInDB) to 14 (Wechselt). The value 5
    /// has no name and no EnumMember.
    /// </summary>
    [DataContract]
    public enum AdapterStateValues: uint
    {
        [EnumMember]
        NotInit,

        [EnumMember]
        Error,

        [EnumMember]
        L2MediaWLan_Down,

        [EnumMember]
        L3IP_Down,

        [EnumMember]
        L3IP_Up,

        [EnumMember]
        Disabled = 6,

        [EnumMember]
        NotFoundButInDB,

        [EnumMember]
        HardwareRemoved,

        [EnumMember]
        Connecting,

        [EnumMember]
        Reconnecting,

        [EnumMember]
        Disconnecting,

        [EnumMember]
        MediaConnectStateDormant,

        [EnumMember]
        MediaBusy,

        [EnumMember]
        Wechselt
    }

    /// <summary>
    /// NotAvailable (0) is the default, which keeps a category that was never read apart from
    /// Public (1).
    /// </summary>
    [DataContract]
    public enum NetworkCategory
    {
        [EnumMember]
        NotAvailable,

        // Category is Public
        [EnumMember]
        Public,

        // Category is Private
        [EnumMember]
        Private,

        // Identify the domain to which this computer is currently authenticated
        [EnumMember]
        DomainAuthenticated
    }

    /// <summary>
    /// Testing for absence must compare with NotDetected (3). A test of != Detected also matches
    /// NotInit, Error and NoUserWLanProfile.
    /// </summary>
    [DataContract]
    public enum Visibility
    {
        [EnumMember]
        NotInit,

        [EnumMember]
        Error,

        [EnumMember]
        Detected,

        [EnumMember]
        NotDetected,

        // a profile the program made for itself that the user does not see (hotspot profiles)
        [EnumMember]
        NoUserWLanProfile
    }

    public enum ValidityPeriod
    {
        Unknown = 0,
        EndOfDay = 1,
        EndOfMonth = 2,
        Inherited = 3,
        Custom = 4,
        Duration = 5
    }

    /// <summary>
    /// A uint copy of UPnPDetectType without serialization attributes, extended by value 10.
    /// </summary>
    public enum UPnPDetectTypeEx : uint
    {
        none = 0,
        Speedport_W102_Bridge = 1,
        Speedport_W102_Bridge_Basisstation = 2,
        Speedport_W102_Bridge_WLANAdapter = 3,
        InternetGatewayDevice = 4,
        FRITZ_Box = 5,
        FRITZ_Box_Fon_WLAN_7270 = 6,
        FRITZ_Box_Fon_WLAN_7170 = 7,
        FRITZ_Box_WLAN_3270 = 8,
        FRITZ_Box_WLAN_3170 = 9,
        FRITZ_Box_Fon_WLAN_7390 = 10
    }

    [DataContract]
    public enum FWUpdateState
    {
        [EnumMember]
        None = 0,

        [EnumMember]
        Available = 1,

        [EnumMember]
        FWUpdateError = 2
    }

    public enum SessionState
    {
        Normal = 0,
        InvalidEU_APN = 1
    }

    /// <summary>
    /// UnreachableDevice is 0, so a status that was never filled in reads as unreachable.
    /// </summary>
    [DataContract]
    public enum PlcStatus
    {
        // Not really known
        [EnumMember]
        UnreachableDevice = 0,
        // Device is in power line mode, is matched and operational
        // (with respect to networking, a correct configuration is still needed).
        [EnumMember]
        LocalDevice = 1,
        // Device is in power line mode,
        // but is matched with a "Remote" or with a "None" device
        // or is matched but does not forward packets.
        [EnumMember]
        RemoteDevice = 2,
        // Device is in bootloader mode.
        [EnumMember]
        Bootloader = 3
    }

    [DataContract]
    public enum HomePlugModel
    {
        [EnumMember]
        none = 0,
        [EnumMember]
        LEAPowerline = 1,
        [EnumMember]
        Devolo = 2,
        [EnumMember]
        Netgear = 3,
        [EnumMember]
        MSI = 4
    }

    /// <summary>
    /// none (0) is the default before any result is set; Found (1) is the single value reporting a
    /// match.
    /// </summary>
    [DataContract]
    public enum HomePlugReqResult
    {
        [EnumMember]
        none = 0,

        [EnumMember]
        Found = 1,

        [EnumMember]
        Timeout = 2,

        [EnumMember]
        ErrorInvalidModel = 3,

        [EnumMember]
        InterOpError = 4
    }

    // OM auf den Router kam keiner konnektivitaett zustande
    [DataContract]
    public enum HttpReqResult
    {
        /// <summary>
        /// Both Found (1) and Html_OK (5) follow a successful read. A caller that needs an
        /// identified device must test Found alone.
        /// </summary>
        [EnumMember]
        none = 0,
        [EnumMember]
        Found = 1,
        [EnumMember]
        Timeout = 2,
        [EnumMember]
        ErrorCreateUri4IP = 3,
        [EnumMember]
        ErrorWebException = 4,
        // the page was read, but it identified no device (MainPageResult)
        [EnumMember]
        Html_OK = 5
    }

    /// <summary>
    /// Values fall in blocks: 1 to 0x26 (38 members), 0x64 to 0x67 (100 to 103), 0x3E8 (1000) with
    /// MAX at 0x3E9, and 0x1000 (4096) to 0x1055 (4181) for the view identifiers. SPW720_V and
    /// SP_WEBUI_MAX share 0x67, so ToString on that value may return either name.
    /// </summary>
    public enum InfoRouterType
    {
        UNKNOWN = 0,
        SP500_V = 0x00000001,
        SPW500_V = 0x00000002,
        SPW501_V = 0x00000003,
        SPW700_V = 0x00000004,
        SPW701_V = 0x00000005,
        SPW900_V = 0x00000006,
        SPW901_V = 0x00000007,
        TR64_500_V = 0x00000008,
        TR64_W500_V = 0x00000009,
        TR64_W501_V = 0x0000000A,
        TR64_W700_V = 0x0000000B,
        TR64_W701_V = 0x0000000C,
        TR64_W900_V = 0x0000000D,
        TR64_W901_V = 0x0000000E,
        TR64_W502_VTA = 0x0000000F,
        TR64_W502_VTB = 0x00000010,
        TR64_W502_VTC = 0x00000011,
        TR64_W720_V = 0x00000012,
        TR64_AVM_7170 = 0x00000013,
        TR64_W920_V = 0x00000014,
        TR64_W721_V = 0x00000015, // italien
        TR64_W303_VTA = 0x00000016, // deutschland - Verbund-Anschluss
        TR64_W303_VTB = 0x00000017, // deutschland - Einzel-Anschluss
        TR64_W503_VTA = 0x00000018, // Deutschland
        TR64_W503_VTB = 0x00000019, // Rumaenien
        TR64_W722_V = 0x0000001A,
        TR64_W503_VTC = 0x0000001B, // Oesterreich
        TR64_W722_VTA = 0x0000001C,
        TR64_W722_VTB = 0x0000001D,
        TR64_W504_VTA = 0x0000001E,
        TR64_W504_VTB = 0x0000001F,
        TR64_W723_VTA = 0x00000020,
        TR64_W723_VTB = 0x00000021,
        TR64_W921_VTA = 0x00000022,
        TR64_W724_VTA = 0x00000023,
        TR64_W724_VTB = 0x00000024,
        TR64_W724_VTC = 0x00000025,
        TR64_SP_Hybrid = 0x00000026,
        
        SPW502_VTA = 0x00000064, // late deutschland - Verbund-Anschluss
        SPW502_VTB = 0x00000065, // late deutschland - Einzel-Anschluss
        SPW502_VTC = 0x00000066, // late oesterreich
        SPW720_V = 0x00000067,
        SP_WEBUI_MAX = 0x00000067,

        OCTRL_STATPAGE = 0x000003E8,
        /// <summary>
        /// MAX lies below every member from DC2800HG on, so a test of value &lt; MAX rejects all
        /// view identifiers.
        /// </summary>
        MAX = 0x000003E9,
        /// <summary>
        /// Router identifications the views map to pictures and names (from 0x1000 on).
        /// </summary>
        DC2800HG = 0x00001000,
        DC3011MI = 0x00001001,
        FRITZ_BOX_303V = 0x00001002,
        FRITZ_BOX_303V_UK = 0x00001003,
        FRITZ_BOX_3170 = 0x00001004,
        FRITZ_BOX_3270 = 0x00001005,
        FRITZ_BOX_502V_BOB = 0x00001006,
        FRITZ_BOX_502V_BOB_UK = 0x00001007,
        FRITZ_BOX_502V_FR = 0x00001008,
        FRITZ_BOX_502V_NL = 0x00001009,
        FRITZ_BOX_502V_UK = 0x0000100A,
        FRITZ_BOX_502_BOB_INTL = 0x0000100B,
        FRITZ_BOX_503V = 0x0000100C,
        FRITZ_BOX_503V_CA = 0x0000100D,
        FRITZ_BOX_503V_STD_AS = 0x0000100E,
        FRITZ_BOX_503V_TD = 0x0000100F,
        FRITZ_BOX_503V_TDS = 0x00001010,
        FRITZ_BOX_700V = 0x00001011,
        FRITZ_BOX_700V_NO_ADSL = 0x00001012,
        FRITZ_BOX_701V = 0x00001013,
        FRITZ_BOX_701V_NO_ADSL = 0x00001014,
        FRITZ_BOX_7170 = 0x00001015,
        FRITZ_BOX_7170_2Phone = 0x00001016,
        FRITZ_BOX_720V = 0x00001017,
        FRITZ_BOX_720V_BOB = 0x00001018,
        FRITZ_BOX_721V = 0x00001019,
        FRITZ_BOX_722V = 0x0000101A,
        FRITZ_BOX_722V_TD = 0x0000101B,
        FRITZ_BOX_722V_TDS = 0x0000101C,
        FRITZ_BOX_723V = 0x0000101D,
        FRITZ_BOX_723V_US = 0x0000101E,
        FRITZ_BOX_724V = 0x0000101F,
        FRITZ_BOX_724V_AU = 0x00001020,
        FRITZ_BOX_724V_AU_INTL = 0x00001021,
        FRITZ_BOX_724V_CH = 0x00001022,
        FRITZ_BOX_7270 = 0x00001023,
        FRITZ_BOX_7390 = 0x00001024,
        FRITZ_BOX_7390_7690 = 0x00001025,
        FRITZ_BOX_900V = 0x00001026,
        FRITZ_BOX_900V_NO_ADSL = 0x00001027,
        FRITZ_BOX_903V = 0x00001028,
        FRITZ_BOX_903V_NO_ADSL = 0x00001029,
        FRITZ_BOX_920V = 0x0000102A,
        FRITZ_BOX_921V = 0x0000102B,
        Router_10_10_0_0_255_255 = 0x0000102C,
        Router_10_168_20_1_255_255 = 0x0000102D,
        Router_10_168_x_x_720v = 0x0000102E,
        Router_10_168_x_x_720v_IPoE = 0x0000102F,
        Router_10_168_x_x_isLan4 = 0x00001030,
        Router_10_172_0_1_255_255 = 0x00001031,
        Router_10_172_x_x_920v = 0x00001032,
        Router_10_172_x_x_isLan4 = 0x00001033,
        Router_10_252_1_1_255_255 = 0x00001034,
        Router_10_252_1_1_isLan1 = 0x00001035,
        Router_10_252_1_1_isLan12 = 0x00001036,
        Router_10_252_1_1_isLan4 = 0x00001037,
        Router_10_253_11_1_China = 0x00001038,
        Router_10_253_1_1_China = 0x00001039,
        Router_10_253_6_1_China = 0x0000103A,
        Router_10_97_40_1_255_255 = 0x0000103B,
        Router_10_97_40_1_isLan1 = 0x0000103C,
        Router_10_97_40_1_isLan4 = 0x0000103D,
        Router_10_x_x_x_303v = 0x0000103E,
        Router_10_x_x_x_303v_IPoE = 0x0000103F,
        Router_10_x_x_x_500v = 0x00001040,
        Router_10_x_x_x_500v_IPoE = 0x00001041,
        Router_10_x_x_x_500v_IPv6 = 0x00001042,
        Router_10_x_x_x_503v = 0x00001043,
        Router_10_x_x_x_503v_IPoE = 0x00001044,
        Router_10_x_x_x_503v_RauTakeI = 0x00001045,
        Router_10_x_x_x_504v = 0x00001046,
        Router_10_x_x_x_504v_IPv6 = 0x00001047,
        Router_10_x_x_x_722v = 0x00001048,
        Router_10_x_x_x_722v_2020 = 0x00001049,
        Router_10_x_x_x_722v_2020_IPv6 = 0x0000104A,
        Router_10_x_x_x_723v = 0x0000104B,
        Router_10_x_x_x_723v_IPv6 = 0x0000104C,
        Router_10_x_x_x_921v = 0x0000104D,
        Router_10_x_x_x_isLan4 = 0x0000104E,
        Router_192_168_178_1_255_255 = 0x0000104F,
        Router_192_168_178_1_318v = 0x00001050,
        Router_192_168_178_1_isLan1 = 0x00001051,
        Router_192_168_178_1_isLan12 = 0x00001052,
        Router_192_168_178_1_isLan4 = 0x00001053,
        Router_192_168_x_x_721v = 0x00001054,
        TR064_nondefined = 0x00001055
    }

    /// <summary>
    /// No explicit values: UP 0, DOWN 1, UNKNOWN 2, DORMANT 3, NOTPRESENT 4, LOWERLAYERDOWN 5,
    /// ERROR 6. Because UP is 0, an unset field reads as UP.
    /// </summary>
    public enum TR64_I2_IP_CONNECTION_STATUS
    {
        UP,
        DOWN,
        UNKNOWN,
        DORMANT,
        NOTPRESENT,
        LOWERLAYERDOWN,
        ERROR
    }

    public enum PassStage
    {
        Unknown = 0,
        // OfflineMode == Normal
        FullSpeed = 1,
        // OfflineMode != Normal
        ReducedSpeed = 2
    }

    /// <summary>
    /// The first two detections are the bits 1 &lt;&lt; 0 = 1 and 1 &lt;&lt; 1 = 2. The third is 3,
    /// both bits at once, so HasFlag for either single bit also succeeds on it. Compare with ==
    /// when the exact kind matters.
    /// </summary>
    public enum HTTPSpecialDetectType: uint
    {
        none = 0,
        Speedport_W_100_Repeater = ((uint)1 << 0x00),
        Speedport_LTE = ((uint)1 << 0x01),
        Speedport_LTE2 = ((uint)0x03)
    }

    [DataContract]
    public enum HTTPDeviceType
    {
        [EnumMember]
        none = 0,
        [EnumMember]
        Speedport_W_100_Bridge = 1,
        [EnumMember]
        Speedport_W_100_Bridge_RouterAdapter = 2,
        [EnumMember]
        Speedport_W_100_Bridge_MediaReceiverAdapter = 3,
        [EnumMember]
        Speedport_Router = 4,
        [EnumMember]
        FRITZ_Box = 5
    }

    /// <summary>
    /// One uint bit per server role, so a host reporting several roles ORs them together.
    /// Xenix_Server and Server_Unix are both 0x800, one value with two names, and ToString may
    /// return either name.
    /// </summary>
    [Serializable]
    [DataContract]
    [Flags]
    public enum NBServerType : uint
    {
        [EnumMember]
        Unknown = 0,

        // A LAN Manager workstation service is running
        [EnumMember]
        Workstation = 0x00000001,

        // A LAN Manager server service is running
        [EnumMember]
        Server = 0x00000002,

        // A SQL server is running
        [EnumMember]
        SQLServer = 0x00000004,

        // A primary domain controller is running
        [EnumMember]
        Domain_Ctrl = 0x00000008,

        // A backup domain controller is running
        [EnumMember]
        Domain_BakCtrl = 0x00000010,

        // A server running the timesource service
        [EnumMember]
        Time_Source = 0x00000020,

        // Apple File and Print Protocol server
        [EnumMember]
        Apple_FP = 0x00000040,

        // Novell server
        [EnumMember]
        Novell = 0x00000080,

        // Domain Member
        [EnumMember]
        Domain_Member = 0x00000100,

        // Print queue Server running on this machine
        [EnumMember]
        PrintQ_Server = 0x00000200,

        // Dialin Server running on this machine
        [EnumMember]
        Dialin_Server = 0x00000400,

        // Xenix Server running on this machine
        [EnumMember]
        Xenix_Server = 0x00000800,

        // Same as SV_TYPE_XENIX_SERVER
        [EnumMember]
        Server_Unix = 0x00000800,

        // A LAN Manager server is running
        [EnumMember]
        NT = 0x00001000,

        // A WFW server is running
        [EnumMember]
        WFW = 0x00002000,

        // Microsoft File and Print for NetWare
        [EnumMember]
        Server_MFPN = 0x00004000,

        // Windows NT non DC server
        [EnumMember]
        Server_NT = 0x00008000,

        // Server that can run the browser service
        [EnumMember]
        Potential_Browser = 0x00010000,

        // Backup browser server
        [EnumMember]
        Backup_Browser = 0x00020000,

        // Master browser server
        [EnumMember]
        Master_Browser = 0x00040000,

        // Domain Master Browser server
        [EnumMember]
        Domain_Master = 0x00080000,

        // OSF device
        [EnumMember]
        Server_OSF = 0x00100000,

        // VMS device
        [EnumMember]
        Server_VMS = 0x00200000,

        // Windows95 and above
        [EnumMember]
        Windows = 0x00400000,

        // Root of a DFS tree
        [EnumMember]
        DFS = 0x00800000,

        // NT Cluster
        [EnumMember]
        Cluster_NT = 0x01000000,

        // Server running Terminal Server
        [EnumMember]
        TerminalServer = 0x02000000,

        // NT Cluster Virtual Server Name
        [EnumMember]
        Cluster_VS_NT = 0x04000000,

        // NatSpec Specific Protocol
        [EnumMember]
        NatSpec = 0x08000000,

        // Server running DCE Remote Procedure Call (RPC)
        [EnumMember]
        DCE = 0x10000000,

        // Return list for alternate transport
        [EnumMember]
        Alternate_XPort = 0x20000000,

        // Return only local domain browser or no-domain browsers
        [EnumMember]
        Local_List_Only = 0x40000000,

        // Enumerate Domains.
        [EnumMember]
        Domain_Enum = 0x80000000,

        /// <summary>
        /// All is 0xFFFFFFFF with every bit set, so (All &amp; x) == x holds for any value x, while
        /// a host value equals All only if every bit is set.
        /// </summary>
        [EnumMember]
        All = 0xFFFFFFFF
    }

    /// <summary>
    /// Unknown (0) is the default. Values are fixed explicitly, so stored values stay valid only if
    /// a new type takes an unused number, 10 or above.
    /// </summary>
    [DataContract]
    public enum ConnectionType
    {
        [EnumMember]
        Unknown = 0,
        [EnumMember]
        RAS = 1,
        [EnumMember]
        WLAN = 2,
        [EnumMember]
        Router = 3,
        [EnumMember]
        LAN = 4,
        [EnumMember]
        WAN = 5,
        [EnumMember]
        SimpleRouter = 6,
        [EnumMember]
        MBN = 7,
        [EnumMember]
        Bonding = 8,
        [EnumMember]
        WLAN4WLANRouterHandling = 9
    }

    /// <summary>
    /// The low two bits hold a share kind from 0 to 3, and bit 31 (0x80000000) marks the admin
    /// variant; for example, PRINT_QUEUE_ADMIN is 0x80000000 | 1. Because the kinds are codes,
    /// DISK_DRIVE is 0 and PRINT_QUEUE | DEVICE equals IPC (3). Read the kind with value &amp; 0x3
    /// and the admin mark with value &amp; 0x80000000.
    /// </summary>
    [Flags]
    public enum ShareType : uint
    {
        /*
        // this is a dword so it is unsigned
        #define STYPE_DISKTREE          0
        #define STYPE_PRINTQ            1
        #define STYPE_DEVICE            2
        #define STYPE_IPC               3
        #define STYPE_SPECIAL           0x80000000

        #define STYPE_TEMPORARY         0x40000000
        */

        DISK_DRIVE = (uint)0x000,
        PRINT_QUEUE = (uint)0x001,
        DEVICE = (uint)0x002,
        IPC = (uint)0x003,
        DISK_DRIVE_ADMIN = (uint)0x80000000,
        PRINT_QUEUE_ADMIN = (uint)0x80000001,
        DEVICE_ADMIN = (uint)0x80000002,
        IPC_ADMIN = (uint)0x80000003
    }

    /// <summary>
    /// Consecutive codes 0 to 6 despite [Flags], so combining members gives another member; for
    /// example, No_Root_Directory | Removable_Disk is 3, Local_Disk. Compare these values with ==.
    /// </summary>
    [Flags]
    public enum LogicalDiskInfo_DiskType
    {
        Unknown = 0,
        No_Root_Directory = 1,
        Removable_Disk = 2,
        Local_Disk = 3,
        Network_Drive = 4,
        Compact_Disc = 5,
        RAM_Disk = 6
    }

    /// <summary>
    /// Values 0 to 7 form one range and 100 to 104 a second. The numbers 8 to 99 have no name, so a
    /// switch over this enum needs a default branch.
    /// </summary>
    public enum WlanConnectionState
    {
        NotReady = 0,
        Connected = 1,
        AdHocNetworkFormed = 2,
        Disconnecting = 3,
        Disconnected = 4,
        Associating = 5,
        Discovering = 6,
        Authenticating = 7,
        WaitingForIp = 100,
        Reconnecting = 101,
        ConnectedProfileChanged = 102,
        SignedOnAtServer = 103,
        Reset = 104
    }

    // https://www.netzwelt.de/lanwlan/digitaler-alltag/172955-adresstyp.html
    public enum HostsAddressSource
    {
        /// <summary>
        /// No explicit values, so DHCP is 0 and also the default of an unset field; UNKNOWN (3) and
        /// NONE (4) are separate values.
        /// </summary>
        DHCP,
        STATIC,
        AUTOIP,
        UNKNOWN,
        NONE
    }

    // https://www.netzwelt.de/lanwlan/digitaler-alltag/172955-adresstyp.html
    public enum HostsInterfaceTyp
    {
        /// <summary>
        /// ETHERNET is 0 and therefore the default; UNKNOWN comes last at 6, after OTHER (5).
        /// </summary>
        ETHERNET,
        USB,
        WLAN,
        HOMEPNA,
        HOMEPLUG,
        OTHER,
        UNKNOWN
    }

    /// <summary>
    /// Unknown (0) is the default; the other values run from Computer (1) to IPMAC_HOSTED_DEVICE
    /// (10) with no gaps.
    /// </summary>
    [DataContract]
    public enum IPMacType
    {
        [EnumMember]
        Unknown = 0,
        [EnumMember]
        Computer = 1,
        [EnumMember]
        Router = 2,
        [EnumMember]
        TR064Router = 3,
        [EnumMember]
        DNSName = 4,
        [EnumMember]
        ComputerExtended = 5,
        [EnumMember]
        HomePlug = 6,
        [EnumMember]
        WLanBridge = 7,
        [EnumMember]
        RasFakeTunnel = 8,
        [EnumMember]
        NetworkStorage = 9,
        [EnumMember]
        IPMAC_HOSTED_DEVICE = 10
    }

    #endregion public enum
    #endregion Info_MconDataObjs_648
}
