using System;

namespace Fendavel.MSystemHlp.SystemNetwork
{
    /// <summary>What changed between two AdapterInfo of the same adapter (ChangeEvent of the system network agent).</summary>
    [Flags]
    public enum AdapterInfoChanges
    {
        None = 0,
        Added = 0x1,
        Removed = 0x2,
        OperationalStatus = 0x4,
        IPAddresses = 0x8,
        Gateways = 0x10,
        DnsServers = 0x20,
        Name = 0x40,
        Speed = 0x80,
    }
}
