/*
 * One discovery result, a location string and a physical address; FindRouters hands back a list of
 * these.
 */
using System.Net.NetworkInformation;

namespace TRtrAgentI2
{
    public sealed class SSDP_Data
    {
        public string m_SSDP_Location;
        public PhysicalAddress mac;
    }
}
