/*
 * Immutable holder that bundles one network connection's WAN and LAN type, bandwidth statistics
 * source, key, gateway IP and MAC address and name behind IConnection. Instances come only from
 * Create, which forwards to the private constructor. The constructor validates the inputs and
 * takes a debug tracer from the factory, and every getter afterwards returns the stored value
 * unchanged.
 */
using Fendavel.CommonUtils;
using Fendavel.Transferrate;


namespace BELVOLIA.Adaptor
{
    public class ConnectionAdapter : IConnection
    {
        private IGetBandwidthStatistics _statistic;

        private WideAreaNetworkType _wideConnection;
        private LocalAreaNetworkType _localConnection;
        private ITraceFactory _tFactory;
        private ITrace _tracer;
        private string _connectionKey;
        private string _IPAddress;
        private string _MACAddress;
        private string _ConnectionName;

        /// <summary>
        /// Throws via ParameterTester on a null factory or statistics object, and on a null or
        /// empty IP, MAC or key. The name is not checked, so it may be null or empty.
        /// </summary>
        private ConnectionAdapter(ITraceFactory tFactory, WideAreaNetworkType wide, LocalAreaNetworkType local, IGetBandwidthStatistics statistics, string key,
            string IPAddress, string MACAddress, string name)
        {
            ParameterTester.TestObjectArgumentsOnNull(tFactory, statistics, statistics);
            ParameterTester.TestStringArgumentsOnNullOrEmpty(IPAddress, MACAddress, key);
            
            _tFactory = tFactory; 
            _tracer = tFactory.GetDebugTracer(); 

            _wideConnection = wide;
            _localConnection = local;

            _statistic = statistics;

            _connectionKey = key;
            _IPAddress = IPAddress;
            _MACAddress = MACAddress;
            _ConnectionName = name; 
        }

        /// <summary>
        /// Static factory, so callers receive the IConnection interface rather than the concrete
        /// type.
        /// </summary>
        public static IConnection Create(ITraceFactory tFactory, WideAreaNetworkType wide, LocalAreaNetworkType local, IGetBandwidthStatistics statistics, string key,
            string IPAddress, string MACAddress, string name)
        {
            return new ConnectionAdapter(tFactory, wide, local, statistics, key, IPAddress, MACAddress, name); 
        }

        #region IConnection Members
        /// <summary>
        /// Returns the same statistics object reference passed to Create, so its counters are
        /// shared with every other holder of that object.
        /// </summary>
        public IGetBandwidthStatistics GetNetworkInterfaceStatistics()
        {
            return _statistic; 
        }
        #endregion

        #region IConnection Members
        public WideAreaNetworkType GetWideAreaConnectionType()
        {
            return _wideConnection;
        }
        #endregion

        #region IConnection Members
        public LocalAreaNetworkType GetLocalAreaConnectionType()
        {
            return _localConnection; 
        }
        #endregion

        public string GetConnectionKey()
        {
            return this._connectionKey;
        }

        public string GetGateWayIPAddresss()
        {
            return this._IPAddress; 
        }

        public string GateWayMACAddress()
        {
            return this._MACAddress; 
        }

        public string GetName()
        {
            return this._ConnectionName;
        }
    }
}
