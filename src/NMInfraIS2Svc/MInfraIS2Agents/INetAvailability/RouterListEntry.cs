using System;

namespace MInfraIS2Agents.INetAvailability
{
    /// <summary>
    /// One router of the list that the internet availability follows (IRouterListObserver): its
    /// key, the adapter it was last seen on and whether its WAN is connected.
    /// </summary>
    [Serializable]
    public sealed class RouterListEntry
    {
        public string KeyIdentifier { get; set; }

        public string DeviceIDAdapterLastSeen_Ref { get; set; }

        public bool IsWANConnected { get; set; }

        public string WANIpAddr { get; set; }

        public override string ToString()
        {
            return KeyIdentifier + (IsWANConnected ? " WAN up " + WANIpAddr : " WAN down");
        }
    }
}
