/*
 * Builds IConnection objects from view-model connections, for per-connection traffic statistics.
 * Create calls the private constructor, which checks its arguments, takes a debug tracer and sets
 * up a catcher. The catcher's handler wraps any exception in an ApplicationException that keeps
 * the original as its inner exception. CreateConnectionObject switches on the connection type to
 * choose the WAN and LAN types and a transfer-rate source tag. It then wraps a matching
 * operating-system NetworkInterface in a NetworkStatisticsAdaptor. The lookup helpers throw
 * instead of returning null, so a missing RAS entry or interface reaches the caller through that
 * handler.
 */
using System;
using System.Linq; 
using System.Collections.Generic; 

using Fendavel.CommonUtils;
using Fendavel.Transferrate;
using ObmeRia.Model;
using ObmeRia.MView;

using Fendavel.MSystemHlp.Ras;
using Fendavel.MInfraIS2.Info;
using MCommon;
using System.Net.NetworkInformation;

using System.Diagnostics; 

namespace BELVOLIA.Adaptor
{
    public partial class ConnectionFactory : IConnectionFactory
    {
        #region IConnectionFactory Members

        protected ITrace _tracer;
        protected ITraceFactory _tFactory;
        protected ITAHMAppModelMain _lorravexAppModelMain;

        /// <summary>
        /// Private, so Create is the only way in. tFactory is used right after the null check to
        /// obtain the tracer, so the check must come first.
        /// </summary>
        private ConnectionFactory(ITraceFactory tFactory, ITAHMAppModelMain lorravexAppModelMain)
        {
            ParameterTester.TestObjectArgumentsOnNull(tFactory, lorravexAppModelMain);

            this._tFactory = tFactory;
            this._tracer = tFactory.GetDebugTracer();
            this._lorravexAppModelMain = lorravexAppModelMain;

            // Work run through __catch that throws ends up in this handler. Callers of
            // CreateConnectionObject therefore see an ApplicationException whose inner exception
            // is the real cause.
            this.__catch = LambdaCatchCreator.Create(ExceptionInfo.Default(e =>
            {
                throw new ApplicationException("Catched exception in ConnectionFactory.", e); 
            })); 
        }

        /// <summary>
        /// Returns only the interface type, so callers cannot reach the protected helpers except
        /// through a subclass.
        /// </summary>
        public static IConnectionFactory Create(ITraceFactory tFactory, ITAHMAppModelMain lorravexAppModelMain)
        {
            return new ConnectionFactory(tFactory, lorravexAppModelMain); 
        }

        /// <summary>
        /// Assigned once, in the constructor, and shared by every CreateConnectionObject call.
        /// </summary>
        protected DoWithLambdaCatch __catch; 

        /// <summary>
        /// Maps a view-model connection to an IConnection; unknown types throw inside the catcher,
        /// which rethrows as ApplicationException.
        /// </summary>
        public virtual IConnection CreateConnectionObject(VMDConnection conn)
        {
            // The lambda captures this local. Each branch that does not throw assigns it before
            // the lambda returns.
            IConnection retVal = null;

            __catch.Invoke(() =>
            {
                switch (conn.Type)
                {
                    case VMConnectionType.RAS:
                        // Dial-up: the WAN type comes from the RAS entry and the interface is
                        // matched by name; gateway fields are fixed placeholders.
                        retVal = ConnectionAdapter.Create(_tFactory,
                                                         this.GetWideForRAS(this.FindRASEntryForVMDConn(conn)),
                                                         LocalAreaNetworkType.Undefined,
                                                         NetworkStatisticsAdaptor.Create(this.FindRASNetworkInterfaceForVMDConn(conn), this._tracer, TransferRate_Source.otheConn),
                                                         conn.GetIdentifier4eConnectionType(),
                                                         "0.0.0.0",
                                                         "00-00-00-00-00-00",
                                                         conn.Name);
                        break;
                    // Three labels share one branch. Only ActiveWLAN changes the source tag to
                    // wlanConn; ActiveLAN and VPN get lanConn.
                    case VMConnectionType.ActiveLAN:
                    case VMConnectionType.ActiveWLAN:
                    case VMConnectionType.VPN:
                        // LAN, WLAN and VPN are counted as Ethernet, with the WAN type set only
                        // for hotspots.
                        retVal = ConnectionAdapter.Create(_tFactory,
                                                         conn.IsHotSpot ? WideAreaNetworkType.HOTSPOT : WideAreaNetworkType.Undefined,
                                                         LocalAreaNetworkType.LAN,
                                                          NetworkStatisticsAdaptor.Create(this.FindLANWLANInterfaceForVMDConn(conn), this._tracer, conn.Type == VMConnectionType.ActiveWLAN ? TransferRate_Source.wlanConn : TransferRate_Source.lanConn),
                                                         conn.GetIdentifier4eConnectionType(),
                                                         "0.0.0.0",
                                                         "00-00-00-00-00-00",
                                                         conn.Name);
                        break; 
                    // A virtual adapter ignores IsHotSpot, uses the otheConn source and passes an
                    // empty name instead of conn.Name.
                    case VMConnectionType.ActiveVirtual:
                        retVal = ConnectionAdapter.Create(_tFactory, WideAreaNetworkType.Undefined,
                                                          LocalAreaNetworkType.LAN,
                                                          NetworkStatisticsAdaptor.Create(this.FindLANWLANInterfaceForVMDConn(conn), this._tracer, TransferRate_Source.otheConn),
                                                          conn.GetIdentifier4eConnectionType(),
                                                         "0.0.0.0",
                                                         "00-00-00-00-00-00",
                                                         ""); 
                        break; 
                    // Uses the interface counters but is tagged with the dial-up source.
                    case VMConnectionType.TrueLayer3:
                        // as of now, this is the TR 64 USB (TP-Link)...
                        retVal = ConnectionAdapter.Create(_tFactory, 
                                                          WideAreaNetworkType.Mobile,
                                                          LocalAreaNetworkType.LAN,
                                                          NetworkStatisticsAdaptor.Create(this.FindLANWLANInterfaceForVMDConn(conn), this._tracer, TransferRate_Source.otheConn),
                                                          conn.GetIdentifier4eConnectionType(),
                                                         "0.0.0.0",
                                                         "00-00-00-00-00-00",
                                                         ""); 
                        break; 
                    default:
                        // Because this is thrown inside the lambda, it also goes through the
                        // catcher's handler, not straight to the caller.
                        throw new ArgumentOutOfRangeException(string.Format("Cannot create IConnection for connection type: {0}", conn.Type)); 

                }

            });
            return retVal; 
        #endregion
        }

        #region 

        /// <summary>
        /// Not conditional, so this check always runs. An empty types array rejects every
        /// connection.
        /// </summary>
        protected void CheckOnConnectionType(VMDConnection conn, params VMConnectionType[] types)
        {
            if (!types.Contains( conn.Type))
            {
                throw new ArgumentException(string.Format("conn_Connection is of type: {0}!", conn.Type)); 
            }
        }

        /// <summary>
        /// Compiled in only when EXTENDED_CONNECTION_TYPE_CHECK is defined; otherwise the calls are
        /// removed.
        /// </summary>
        [Conditional("EXTENDED_CONNECTION_TYPE_CHECK")]
        protected void CheckOnConnectionType(CMIOB_Connection cmiob, params ConnectionType[] types)
        {
            // Under ConditionalAttribute, when the symbol is undefined the call sites are dropped,
            // and their argument expressions are not evaluated either.
            if (!types.Contains(cmiob.eConnectionType))
            {
                throw new ArgumentException(string.Format("CMIOB_Connection is of type: {0}!", cmiob.eConnectionType)); 
            }
        }

        /// <summary>
        /// Only dwType is read. A Phone entry and a Broadband entry both return DSL, and any other
        /// value returns Undefined.
        /// </summary>
        protected WideAreaNetworkType GetWideForRAS(CMIOB_RASEntry entry)
        {
            // Phone entries count as ADSL and broadband entries as VDSL; all other RAS types map
            // to None.
            switch (entry.dwType)
            {
                case RasEntryTypes.Phone: return WideAreaNetworkType.DSL;
                case RasEntryTypes.Broadband: return WideAreaNetworkType.DSL;
                default: return WideAreaNetworkType.Undefined;
            }
        }

        /// <summary>
        /// The type guard runs before RASGuid is touched, so a non-RAS connection fails with
        /// ArgumentException rather than on the guid.
        /// </summary>
        protected CMIOB_RASEntry FindRASEntryForVMDConn(VMDConnection conn)
        {
            this.CheckOnConnectionType(conn, VMConnectionType.RAS);
            // RASGuid.Value throws when the connection carries no RAS guid.
            var e = _lorravexAppModelMain.GetMInfraISClientInfoMain().GetRASEntry(conn.RASGuid.Value, true); 
            
            // A null result from the app model is turned into an exception that names the guid, so
            // callers never receive null.
            if (null == e)
            {
                throw new ApplicationException(string.Format("Did not find any RAS entry corresponding to: [{0}]", conn.RASGuid)); // not found 
            }

            return e; // found so return 
        }                        
         
        /// <summary>
        /// The connection name is compared against both fields. For example, an interface whose
        /// Name equals conn.Name matches even if its Description differs.
        /// </summary>
        protected NetworkInterface FindRASNetworkInterfaceForVMDConn(VMDConnection conn)
        {
            this.CheckOnConnectionType(conn, VMConnectionType.RAS);

            // Matches either description or name to the connection name; the first match wins.
            return FindNetworkInterface(i => (i.Description == conn.Name) || (i.Name == conn.Name));
        }

        /// <summary>
        /// Shared by the RAS lookup here and by the interface searches in the LAN, WLAN and virtual
        /// branches. It takes a fresh snapshot of the interfaces on every call.
        /// </summary>
        private NetworkInterface FindNetworkInterface(Predicate<NetworkInterface> predicate)
        {
            // if found -> interface nw 
            var l = new List<NetworkInterface>(NetworkInterface.GetAllNetworkInterfaces());
            // List.Find returns the first match in the order GetAllNetworkInterfaces produced, or
            // null when nothing matches.
            var ret = l.Find(predicate);

            // No matching interface is an error, never a null result.
            if (null == ret)
            {
                // The message carries no name or id, so the connection can only be identified from
                // the trace or the caller's context.
                throw new ApplicationException(string.Format("Could not find interface for Connection!"));
            }

            return ret;
        }

        #endregion
    }
}
