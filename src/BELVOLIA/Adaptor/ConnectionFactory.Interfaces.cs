using System;

using Fendavel.MInfraIS2.Info;
using ObmeRia.MView;
using System.Net.NetworkInformation;

namespace BELVOLIA.Adaptor
{
    public partial class ConnectionFactory
    {
        /// <summary>
        /// The network interface of a LAN, WLAN, VPN or virtual connection: the WLAN interface by its device
        /// GUID, the others by the GUID of their adapter; the name of the connection where neither is known.
        /// </summary>
        protected NetworkInterface FindLANWLANInterfaceForVMDConn(VMDConnection conn)
        {
            this.CheckOnConnectionType(conn, VMConnectionType.ActiveLAN, VMConnectionType.ActiveWLAN, VMConnectionType.VPN, VMConnectionType.ActiveVirtual, VMConnectionType.TrueLayer3);

            Guid? guid = conn.WlanDevGuid;
            if (!guid.HasValue)
            {
                CMIOB_Adapter adapter = _lorravexAppModelMain.GetMInfraISClientInfoMain().GetAdapter4ID(conn.DeviceID, true);
                if (adapter != null)
                {
                    guid = adapter.wmiGUID;
                }
            }

            if (guid.HasValue)
            {
                return FindNetworkInterface(i => Guid.TryParse(i.Id, out Guid id) && id == guid.Value);
            }
            return FindNetworkInterface(i => (i.Description == conn.Name) || (i.Name == conn.Name));
        }
    }
}
