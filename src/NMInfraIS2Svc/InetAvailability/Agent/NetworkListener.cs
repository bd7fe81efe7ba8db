using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using NETWORKLIST;

namespace InetAvailability.Agent
{
    /// <summary>
    /// Listens to the network events of the Windows Network List Manager (COM, INetworkEvents) and
    /// tells them, with the network's name, description and category, to an INetworkListListener.
    /// Windows only.
    /// </summary>
    internal sealed class NetworkListener : INetworkEvents, IDisposable
    {
        private static readonly Guid NetworkListManagerClsid = new Guid("DCB00C01-570F-4A9B-8D69-199FDBA5723B");

        private readonly INetworkListListener listener;
        private INetworkListManager manager;
        private IConnectionPoint connectionPoint;
        private int cookie;

        internal NetworkListener(INetworkListListener listener)
        {
            this.listener = listener;
        }

        /// <summary> Creates the Network List Manager and subscribes to its network events. </summary>
        internal void Start()
        {
            // off Windows a COM activation cannot be caught: Mono's runtime aborts on it
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                throw new PlatformNotSupportedException("Network List Manager (COM) needs Windows");
            manager = (INetworkListManager)Activator.CreateInstance(Type.GetTypeFromCLSID(NetworkListManagerClsid, true));
            Guid iid = typeof(INetworkEvents).GUID;
            ((IConnectionPointContainer)manager).FindConnectionPoint(ref iid, out connectionPoint);
            connectionPoint.Advise(this, out cookie);
        }

        public void Dispose()
        {
            if (connectionPoint != null)
            {
                try
                {
                    connectionPoint.Unadvise(cookie);
                }
                catch (COMException)
                {
                    // the manager is gone already
                }
                Marshal.ReleaseComObject(connectionPoint);
                connectionPoint = null;
            }
            if (manager != null)
            {
                Marshal.ReleaseComObject(manager);
                manager = null;
            }
        }

        public void NetworkAdded(Guid networkId)
        {
            INetwork network = GetNetwork(networkId);
            if (network != null) listener.OnNetworkNameChanged(networkId, network.GetName(), network.GetDescription());
        }

        public void NetworkDeleted(Guid networkId)
        {
            listener.OnNetworkUpdated(networkId, null, NLM_NETWORK_CATEGORY.NLM_NETWORK_CATEGORY_PUBLIC, null);
        }

        /// <summary> A network with IPv4/IPv6 connectivity is connected; any other change is an update. </summary>
        public void NetworkConnectivityChanged(Guid networkId, NLM_CONNECTIVITY newConnectivity)
        {
            INetwork network = GetNetwork(networkId);
            if (network == null) return;
            const NLM_CONNECTIVITY connected = NLM_CONNECTIVITY.NLM_CONNECTIVITY_IPV4_SUBNET | NLM_CONNECTIVITY.NLM_CONNECTIVITY_IPV4_LOCALNETWORK
                | NLM_CONNECTIVITY.NLM_CONNECTIVITY_IPV4_INTERNET | NLM_CONNECTIVITY.NLM_CONNECTIVITY_IPV6_SUBNET
                | NLM_CONNECTIVITY.NLM_CONNECTIVITY_IPV6_LOCALNETWORK | NLM_CONNECTIVITY.NLM_CONNECTIVITY_IPV6_INTERNET;
            if ((newConnectivity & connected) != 0)
                listener.OnNetworkConnected(networkId, network.GetNetworkId(), network.GetName(), network.GetCategory(), network.GetDescription());
            else
                listener.OnNetworkUpdated(networkId, network.GetName(), network.GetCategory(), network.GetDescription());
        }

        public void NetworkPropertyChanged(Guid networkId, NLM_NETWORK_PROPERTY_CHANGE flags)
        {
            INetwork network = GetNetwork(networkId);
            if (network == null) return;
            if ((flags & NLM_NETWORK_PROPERTY_CHANGE.NLM_NETWORK_PROPERTY_CHANGE_CATEGORY_VALUE) != 0)
                listener.OnNetworkCategoryChanged(network.GetCategory());
            else if ((flags & NLM_NETWORK_PROPERTY_CHANGE.NLM_NETWORK_PROPERTY_CHANGE_NAME) != 0)
                listener.OnNetworkNameChanged(networkId, network.GetName(), network.GetDescription());
            else
                listener.OnNetworkUpdated(networkId, network.GetName(), network.GetCategory(), network.GetDescription());
        }

        private INetwork GetNetwork(Guid networkId)
        {
            INetworkListManager m = manager;
            return m == null ? null : m.GetNetwork(networkId);
        }

        /// <summary> The start of the Network List Manager's interface (its methods up to GetNetwork). </summary>
        [ComImport]
        [Guid("DCB00000-570F-4A9B-8D69-199FDBA5723B")]
        [InterfaceType(ComInterfaceType.InterfaceIsDual)]
        private interface INetworkListManager
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            IEnumNetworks GetNetworks([In] int flags);

            [return: MarshalAs(UnmanagedType.Interface)]
            INetwork GetNetwork([In] Guid networkId);
        }
    }
}
