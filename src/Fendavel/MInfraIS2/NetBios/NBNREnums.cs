/*
 * Numeric codes for NetBIOS name request results: bit flags for a name entry, and name-type values
 * grouped by domain, browse and computer names, then merged into NBNRType.
 */
using System;


namespace Fendavel.MInfraIS2.NetBios
{
    /// <summary>
    /// The bits combine: 0x8400 reads as GroupName | NameIsActive. Every defined bit lies between
    /// 0x0200 and 0x8000.
    /// </summary>
    [Flags]
    public enum NBNRFlags : uint
    {
        GroupName			= 0x8000,
        unknown1			= 0x4000,
        unknown2			= 0x2000,
        NameDeregister		= 0x1000,
        NameInConflict		= 0x0800,
        NameIsActive		= 0x0400,
        PermanentNodeName	= 0x0200	
    }

    public enum NBNRTypeDomain : uint
    {
        domainname = 0x00,
        DomainMasterBrowser = 0x1B,
        DomainController = 0x1C,
        SegmentMasterBrowser = 0x1D,
        BackupController = 0x1E
    }

    public enum NBNRTypeMSBrowse : uint
    {
        MasterBrowser = 0x01
    }

    public enum NBNRTypeComputer : uint
    {
        WorkstationName = 0x00,
        WorkstationService = 0x01,
        MessengerService = 0x03,
        MasterBrowser = 0x1B,
        SegmentMasterBrowser = 0x1D,
        ServerService = 0x20,
        NetworkDDE = 0x1F,
        uniqueNameMonitorAgent = 0xBE,
        GroupNameMonitorAgent = 0xBF
    }

    /// <summary>
    /// Each value has exactly one member, so casting a raw value yields a single name. For example,
    /// 0x1B gives Comp_MasterBrowser and 0x1D gives Comp_SegmentMasterBrowser, even though
    /// NBNRTypeDomain uses those same numbers for domain roles.
    /// </summary>
    public enum NBNRType : uint
    {
        CorD_DontKnow0  = 0x0,				//0x00
        Comp_NameWorkstationService = 0x1,	//0x01
        Comp_NameMessengerService = 0x3,	//0x03
        Comp_MasterBrowser = 0x1B,			//0x1B
        Dom_DomainController = 0x1C,		//0x1C
        Comp_SegmentMasterBrowser = 0x1D,	//0x1D
        Dom_BackupController = 0x1E,		//0x1E
        DontKnow31 = 0x1f,					//0x1F
        Comp_NameServerService = 0x20,		//0x20
        Comp_uniqueName = 0xBE,				//0xBE
        Comp_GroupName = 0xbf				//0xbf
    }
}
