/*
 * Takes change signals for the CMIOB record types and folds them into a shared store. The per-call
 * service class passes each signal to the object returned by
 * Managers.ManagMIOBSignalsImplSigleton. That object, ManagMIOBSignalsImpl, looks the record up in
 * Managers.MioDatabase4Signal by its key and creates it if it is missing. It then merges the
 * incoming data into it and, only when Merge returns nonzero, counts the signal and sends the
 * stored record on through Managers.SrvManagSignalsCB marked New or Update.
 * ManagMIOBSignalsCallbackHandler relays init and alive notices to the registered callbacks. The
 * symbol defined here turns on the [Conditional] Trace methods in this file; without it, those
 * calls and the building of their arguments are dropped at compile time.
 */
#define EXTENDED_DEBUGOUT

namespace MInfraIS2Mgmt
{
	using System;
	using System.ServiceModel;
	using MgmtShared;
	using Fendavel.MInfraIS2;
	using Fendavel.MInfraIS2.Info;
	using System.Diagnostics;
	using Fendavel.MSystemHlp;
	using MInfraIS2Mgmt.MIOBSignals;


#region Interface

    /// <summary>
    /// With InstanceContextMode.PerCall, WCF builds a new instance for every incoming call. So the
    /// constructor, the singleton lookup and the IsInited notification run once per request, and
    /// nothing kept in these fields survives between calls.
    /// </summary>
    [ServiceBehavior( Namespace = "MInfraIS2AgentsUH", InstanceContextMode = InstanceContextMode.PerCall )]
    public sealed class ManagMIOBSignalsIF : MgmtBase<IManagMIOBSignals, IManagMIOBSignalsCallback>, IManagMIOBSignals
	{ 	
        /// <summary>
        /// The shared implementation that receives every signal. It can be null when the singleton
        /// is not set; only the constructor checks for that before use.
        /// </summary>
        private IManagMIOBSignals                   m_refManagMIOBSignals;
        /// <summary>
        /// This instance's own handler, created afresh on each call; it sends IsInited and IsAlive
        /// to whatever callbacks its base class holds.
        /// </summary>
        private ManagMIOBSignalsCallbackHandler    m_refManagMIOBSignalsCallbackHandler;

        public ManagMIOBSignalsIF()
            : base()
        {
            m_refManagMIOBSignalsCallbackHandler = new ManagMIOBSignalsCallbackHandler();
            // The implementation is fetched from the static Managers holder rather than created
            // here, so all per-call instances work on the same object and the same database.
            m_refManagMIOBSignals = Managers.ManagMIOBSignalsImplSigleton;
            // IsInited is sent only when an implementation exists; the state passed on comes from
            // the implementation's GetState, which asks MioDatabase4Signal.
            if( m_refManagMIOBSignals != null )
                m_refManagMIOBSignalsCallbackHandler.IsInited( m_refManagMIOBSignals.GetState() );
        }

        /// <summary>
        /// Drops only this instance's references; the object behind
        /// Managers.ManagMIOBSignalsImplSigleton is not disposed and stays in use by later calls.
        /// </summary>
        protected override void OnDispose()
        {
            try
            {
                m_refManagMIOBSignals         = null;
                m_refManagMIOBSignalsCallbackHandler = null;
            }
            catch( Exception ex )
            {
                // Trace is conditional, so without EXTENDED_DEBUGOUT this catch does nothing but
                // rethrow.
                Trace( ex, Strings.ePoC_OnDispose );
                throw;
            }
        }

		#region Local or remote
		#region Signals

        /// <summary>
        /// Each signal method here is a plain pass-through to the shared implementation. The catch
        /// records which signal failed, using a distinct Strings location per method, and "throw;"
        /// rethrows with the original stack trace so the WCF caller still sees the fault.
        /// </summary>
        public void InfoCMIOB_AdapterChange( CMIOB_Adapter adapter )
        {
            try
            {
                // Lookup, merge and notification all happen inside the implementation; no signal
                // data is kept on this per-call object.
                m_refManagMIOBSignals.InfoCMIOB_AdapterChange( adapter );
            }
            catch( Exception ex )
            {
                Trace( ex, Strings.MIOB_Signals_Adapter );
                throw;
            }
        }


        /// <summary>
        /// The parameter name matches the method name but is only the incoming CMIOB_IPMac record;
        /// it is forwarded unchanged.
        /// </summary>
        public void InfoCMIOB_IPMacChange( CMIOB_IPMac InfoCMIOB_IPMac )
        {
            try
            {
                m_refManagMIOBSignals.InfoCMIOB_IPMacChange( InfoCMIOB_IPMac );
            }
            catch( Exception ex )
            {
                Trace( ex, Strings.MIOB_Signals_IPMac );
                throw;
            }
        }


        public void InfoCMIOB_ComputerExtendedChange( CMIOB_ComputerExtended cMIOB_ComputerExtended )
        {
            try
            {
                m_refManagMIOBSignals.InfoCMIOB_ComputerExtendedChange( cMIOB_ComputerExtended );
            }
            catch( Exception ex )
            {
                Trace( ex, Strings.MIOB_Signals_ComputerExtended );
                throw;
            }
        }


        /// <summary>
        /// Same pass-through pattern; the connection's key is worked out on the implementation side
        /// from its type and identifier.
        /// </summary>
        public void InfoCMIOB_ConnectionChange( CMIOB_Connection CMIOB_Connection )
        {
            try
            {
                m_refManagMIOBSignals.InfoCMIOB_ConnectionChange( CMIOB_Connection );
            }
            catch( Exception ex )
            {
                Trace( ex, Strings.MIOB_Signals_Connection );
                throw;
            }
        }


        public void InfoCMIOB_TR64RouterChange( CMIOB_TR64Router CMIOB_TR64Router )
        {
            try
            {
                m_refManagMIOBSignals.InfoCMIOB_TR64RouterChange( CMIOB_TR64Router );
            }
            catch( Exception ex )
            {
                Trace( ex, Strings.MIOB_Signals_TR64Router );
                throw;
            }
        }


        public void InfoCMIOB_RASEntryChange( CMIOB_RASEntry CMIOB_RASEntry )
        {
            try
            {
                m_refManagMIOBSignals.InfoCMIOB_RASEntryChange( CMIOB_RASEntry );
            }
            catch( Exception ex )
            {
                Trace( ex, Strings.MIOB_Signals_RASEntry );
                throw;
            }
        }


        public void InfoCMIOB_MedienCenterChange( CMIOB_MedienCenter CMIOB_MedienCenter )
        {
            try
            {
                m_refManagMIOBSignals.InfoCMIOB_MedienCenterChange( CMIOB_MedienCenter );
            }
            catch( Exception ex )
            {
                Trace( ex, Strings.MIOB_Signals_MedienCenter );
                throw;
            }
        }


        public void InfoCMIOB_MBDeviceChange( CMIOB_MBDevice CMIOB_MBDevice )
        {
            try
            {
                m_refManagMIOBSignals.InfoCMIOB_MBDeviceChange( CMIOB_MBDevice );
            }
            catch( Exception ex )
            {
                Trace( ex, Strings.MIOB_Signals_MBDevice );
                throw;
            }
        }


        public void InfoCMIOB_WLanBssidChange( CMIOB_WLanBssid CMIOB_WLanBssid )
        {
            try
            {
                m_refManagMIOBSignals.InfoCMIOB_WLanBssidChange( CMIOB_WLanBssid );
            }
            catch( Exception ex )
            {
                Trace( ex, Strings.MIOB_Signals_WLanBssid );
                throw;
            }
        }


        /// <summary>
        /// Like the other signal methods, it checks neither argument nor field for null; any
        /// exception from the implementation goes up after tracing.
        /// </summary>
        public void InfoCMIOB_WLanProfileChange( CMIOB_WLanProfile InfoCMIOB_WLanProfile )
        {
            try
            {
                m_refManagMIOBSignals.InfoCMIOB_WLanProfileChange( InfoCMIOB_WLanProfile );
            }
            catch( Exception ex )
            {
                Trace( ex, Strings.MIOB_Signals_WLanProfile );
                throw;
            }
        }

        public void InfoCMIOB_UPnPDeviceChange( CMIOB_UPnPDevice CMIOB_UPnPDevice )
        {
            try
            {
                m_refManagMIOBSignals.InfoCMIOB_UPnPDeviceChange( CMIOB_UPnPDevice );
            }
            catch( Exception ex )
            {
                Trace( ex, Strings.MIOB_Signals_UPnPDevice );
                throw;
            }
        }
		#endregion Signals

		#region Common
		
		#region Setup
		/// <summary>
		/// Reports the database state through the implementation; it does not go through the
		/// callback handler.
		/// </summary>
		public ManagerState GetState( )
        {
            return m_refManagMIOBSignals.GetState();
        }

		/// <summary>
		/// Both parameters are ignored, and the implementation's GetAlive is not called, so no
		/// database or SrvManagSignalsCB alive request starts from here. It only pings this
		/// instance's callbacks and always returns ManagerState.Init.
		/// </summary>
		public ManagerState GetAlive( Boolean WithCallback, ServiceState ServiceState )
        {
            m_refManagMIOBSignalsCallbackHandler.IsAlive();
            return ManagerState.Init;
        }		


		#endregion Setup

		#region Web interface 


		#endregion Web interface

		#endregion Common

		#region ICallback
		#endregion ICallback
		#endregion Local or remote

		#region private
		#region Trace
        /// <summary>
        /// Because of [Conditional], the compiler removes every call, including the string
        /// concatenation in its arguments, when EXTENDED_DEBUGOUT is not defined.
        /// </summary>
        [Conditional( "EXTENDED_DEBUGOUT" )]
        private void Trace( Exception ex, String Location )
        {
            // Builds one message from the ExceptionIn prefix, the location, a separator, a line
            // break and the full ex.ToString() with its stack trace.
            Trace( Strings.ExceptionIn + Location.ToString() + Strings.StrShortSeparator + Environment.NewLine + ex.ToString() );
        }

        [Conditional( "EXTENDED_DEBUGOUT" )]
        private void Trace( String Msg )
        {
            // All messages from the service class carry the PCMIOBSignalsIF prefix, so they can be
            // told apart from the implementation's PCMIOBSignals output.
            OutputHelper.WriteLine( Strings.PCMIOBSignalsIF + Msg );
        }
		#endregion Trace

		#endregion private
	}
    #endregion Interface	

    #region CallbackHandler

    /// <summary>
    /// Relays notices to the IManagMIOBSignalsCallback instances held in the base class's
    /// Callbacks. It also implements that interface itself, so callers can treat it as one
    /// callback.
    /// </summary>
    public sealed class ManagMIOBSignalsCallbackHandler : MgmtBaseCallbackHandler<IManagMIOBSignalsCallback>, IManagMIOBSignalsCallback
    {
        public ManagMIOBSignalsCallbackHandler()
            : base()
        { }

        #region  IManagMIOBSignalsCallback Member

        /// <summary>
        /// Returns quietly when Callbacks is null. The lambda has no catch, so an exception from
        /// one callback's IsInited ends the loop and goes up to the constructor of the service
        /// class.
        /// </summary>
        public void IsInited( ManagerState State )
        {
            if( Callbacks != null )
                Callbacks.ForEach( x => x.IsInited( State ) );
        }

        /// <summary>
        /// Unlike IsInited, each callback is routed through Trace(x). That wrapper catches channel
        /// failures, so one dead client does not stop the pings to the rest.
        /// </summary>
        public void IsAlive()
        {
            if( Callbacks != null )
                Callbacks.ForEach( x => Trace( x ) );            
        }
        #endregion

        #region Trace
        /// <summary>
        /// Conditional, so only the start and end markers vanish when the symbol is off.
        /// </summary>
        [Conditional( "EXTENDED_DEBUGOUT" )]
        void Trace( String msg )
        {
            OutputHelper.WriteLine( Strings.PMIOBSignalsCallback + msg );
        }

        /// <summary>
        /// This overload has no [Conditional] attribute. It must keep running in every build,
        /// because it is what actually calls x.IsAlive(); only its inner Trace(String) lines are
        /// removed without EXTENDED_DEBUGOUT.
        /// </summary>
        void Trace( IManagMIOBSignalsCallback x )
        {
            try
            {
                Trace( Strings.StrStart + Strings.StrShortSeparator );                

                // The actual alive ping; it is placed between the start and end markers so a hang
                // or failure shows up in the debug output between them.
                x.IsAlive();

                Trace( Strings.StrEnd + Strings.StrShortSeparator );
            }
            catch( CommunicationException ex )
            {
                // These three catches write the message through OutputHelper in every build. Any
                // other exception type is not caught here, leaves the ForEach and skips the
                // remaining callbacks.
                OutputHelper.WriteLine( ex.Message.ToString() );
            }
            catch( ObjectDisposedException ex )
            {
                OutputHelper.WriteLine( ex.Message.ToString() );
            }
            catch( TimeoutException ex )
            {
                OutputHelper.WriteLine( ex.Message.ToString() );
            }
        }
        #endregion Trace
    }

    #endregion CallbackHandler

}

namespace MInfraIS2Mgmt.MIOBSignals
{
    using System;
    using MgmtShared;
    using Fendavel.MInfraIS2;
    using System.Diagnostics;
    using Fendavel.MInfraIS2.Info;
    using Fendavel.MSystemHlp;

#region Signaltransmition

#region SignalTransmition Implementation
    /// <summary>
    /// Holds the logic for every record type. Each method follows the same order: bump the busy
    /// counter, find the stored record by its key, create it if missing, merge the incoming data,
    /// and on a nonzero merge result count the signal and notify SrvManagSignalsCB with the stored
    /// record.
    /// </summary>
    public sealed class ManagMIOBSignalsImpl : IManagMIOBSignals
    {
        /// <summary>
        /// An entry counter used only to spot overlapping calls. Each signal method increments it
        /// on entry and keeps the value it read; if another call entered meanwhile, the value
        /// differs in finally and a WatchBusy trace is written. It wraps at Int32.MaxValue in the
        /// default unchecked context, which does not affect the inequality test.
        /// </summary>
        private volatile Int32 m_SignalTransmitionContr;

        public ManagMIOBSignalsImpl()
        {

        }

        /// <summary>
        /// Adapters are keyed by DeviceID. For example, a first signal for an unknown DeviceID
        /// sends a New notification, and a later signal for the same DeviceID sends an Update, but
        /// only if Merge returns nonzero.
        /// </summary>
        public void InfoCMIOB_AdapterChange( CMIOB_Adapter adapter )
        {
            m_SignalTransmitionContr++;
            Int32 iSignalTransmitionContrLocal = m_SignalTransmitionContr;
            try
            {
                // Update is the default; it becomes New only when the lookup below returns null.
                SignalTyp eSignalTyp = SignalTyp.Update;

                CMIOB_Adapter refCMIOB_Adapter = Managers.MioDatabase4Signal.FindCMIOB_Adapter( adapter.DeviceID );

                if( refCMIOB_Adapter == null )
                {
                    eSignalTyp = SignalTyp.New;
                    Trace( Strings.PCMIOBSignals + Strings.Adapter + adapter.DeviceID.ToString() );
                    // After the lookup fails, GetOrCreate supplies the record that will take the
                    // merge; eSignalTyp stays New for this call whatever that method returns.
                    refCMIOB_Adapter = Managers.MioDatabase4Signal.GetOrCreateCMIOB_Adapter( adapter.DeviceID );
                }

                // The flag is set on the incoming object before Merge, not on the stored record,
                // so it counts as part of the data Merge receives.
                adapter.isSignaled = true;
                Int32 Result = refCMIOB_Adapter.Merge( adapter );

                // A zero Merge result sends no notification and leaves ContOfSignals unchanged.
                if( Result != 0 )
                {
                    refCMIOB_Adapter.ContOfSignals++;
                    // Subscribers receive the stored, merged record rather than the incoming
                    // object, so they see the combined state.
                    Managers.SrvManagSignalsCB.InfoCMIOB_Adapter( eSignalTyp, refCMIOB_Adapter );
                }
                // The finally block below still runs after this return, so the busy check covers
                // both success and exception paths.
                return;
            }
            catch( Exception ex )
            {
                Trace( ex, Strings.MIOB_Signals_Adapter );
                throw;
            }
            finally
            {
                // Example: this call reads 5 after incrementing; another call enters and raises
                // the counter to 6; here 5 != 6, so WatchBusy "5" separator "6" is traced. The
                // check only writes a trace and changes nothing.
                if( iSignalTransmitionContrLocal != m_SignalTransmitionContr )
                {
                    Trace( Strings.WatchBusy + iSignalTransmitionContrLocal.ToString() + Strings.StrShortSeparator + m_SignalTransmitionContr.ToString() );
                }
            }
        }

        /// <summary>
        /// IP/MAC records use a compound key of MacAddress plus MACAddressNBUnitID, so the same MAC
        /// with a different unit ID becomes a separate record.
        /// </summary>
        public void InfoCMIOB_IPMacChange( CMIOB_IPMac IPMac )
        {
            m_SignalTransmitionContr++;
            Int32 iSignalTransmitionContrLocal = m_SignalTransmitionContr;
            try
            {
                SignalTyp eSignalTyp = SignalTyp.Update;
                CMIOB_IPMac refCMIOB_IPMac = Managers.MioDatabase4Signal.FindCMIOB_IPMac( IPMac.MacAddress, IPMac.MACAddressNBUnitID );
                if( refCMIOB_IPMac == null )
                {
                    eSignalTyp = SignalTyp.New;
                    Trace( Strings.PCMIOBSignals + Strings.IPMac + IPMac.MacAddress.ToString() + Strings.StrShortSeparator + IPMac.MACAddressNBUnitID.ToString() );
                    refCMIOB_IPMac = Managers.MioDatabase4Signal.GetOrCreateCMIOB_IPMac( IPMac.MacAddress, IPMac.MACAddressNBUnitID );
                }

                IPMac.isSignaled = true;
                // Here the merge result is tested inline instead of being stored; the behaviour
                // matches the other methods.
                if( refCMIOB_IPMac.Merge( IPMac ) != 0 )
                {
                    refCMIOB_IPMac.ContOfSignals++;
                    Managers.SrvManagSignalsCB.InfoCMIOB_IPMac( eSignalTyp, refCMIOB_IPMac );
                }
                return;
            }
            catch( Exception ex )
            {
                Trace( ex, Strings.MIOB_Signals_IPMac );
                throw;
            }
            finally
            {
                if( iSignalTransmitionContrLocal != m_SignalTransmitionContr )
                {
                    Trace( Strings.WatchBusy + iSignalTransmitionContrLocal.ToString() + Strings.StrShortSeparator + m_SignalTransmitionContr.ToString() );
                }
            }
        }

        /// <summary>
        /// Keyed by the record's Guid.
        /// </summary>
        public void InfoCMIOB_ComputerExtendedChange( CMIOB_ComputerExtended ComputerExtended )
        {
            m_SignalTransmitionContr++;
            Int32 iSignalTransmitionContrLocal = m_SignalTransmitionContr;
            try
            {
                SignalTyp eSignalTyp = SignalTyp.Update;
                CMIOB_ComputerExtended refCMIOB_ComputerExtended = Managers.MioDatabase4Signal.FindCMIOB_ComputerExtended( ComputerExtended.Guid );
                if( refCMIOB_ComputerExtended == null )
                {
                    eSignalTyp = SignalTyp.New;
                    Trace( Strings.PCMIOBSignals + Strings.ComputerExtendedGUID + ComputerExtended.Guid.ToString() );
                    refCMIOB_ComputerExtended = Managers.MioDatabase4Signal.GetOrCreateCMIOB_ComputerExtended( ComputerExtended.Guid );
                }

                ComputerExtended.isSignaled = true;
                if( refCMIOB_ComputerExtended.Merge( ComputerExtended ) != 0 )
                {
                    refCMIOB_ComputerExtended.ContOfSignals++;
                    Managers.SrvManagSignalsCB.InfoCMIOB_ComputerExtended( eSignalTyp, refCMIOB_ComputerExtended );
                }
                return;
            }
            catch( Exception ex )
            {
                Trace( ex, Strings.MIOB_Signals_ComputerExtended );
                throw;
            }
            finally
            {
                if( iSignalTransmitionContrLocal != m_SignalTransmitionContr )
                {
                    Trace( Strings.WatchBusy + iSignalTransmitionContrLocal.ToString() + Strings.StrShortSeparator + m_SignalTransmitionContr.ToString() );
                }
            }
        }

        public void InfoCMIOB_ConnectionChange( CMIOB_Connection Connection )
        {
            m_SignalTransmitionContr++;
            Int32 iSignalTransmitionContrLocal = m_SignalTransmitionContr;
            try
            {
                SignalTyp eSignalTyp = SignalTyp.Update;
                // The key is the connection type plus GetIdentifier4eConnectionType(), which is
                // called again for the trace and for creation. It must give the same value each
                // time, or the created record would not match later lookups.
                CMIOB_Connection refCMIOB_Connection = Managers.MioDatabase4Signal.FindCMIOB_Connection( Connection.eConnectionType, Connection.GetIdentifier4eConnectionType() );
                if( refCMIOB_Connection == null )
                {
                    eSignalTyp = SignalTyp.New;
                    Trace( Strings.PCMIOBSignals + Strings.Connection + Connection.eConnectionType.ToString() + Strings.StrShortSeparator + Connection.GetIdentifier4eConnectionType() );
                    refCMIOB_Connection = Managers.MioDatabase4Signal.GetOrCreateCMIOB_Connection( Connection.eConnectionType, Connection.GetIdentifier4eConnectionType() );
                }

                Connection.isSignaled = true;
                Int32 Result = refCMIOB_Connection.Merge( Connection );

                if( Result != 0 )
                {
                    refCMIOB_Connection.ContOfSignals++;
                    Managers.SrvManagSignalsCB.InfoCMIOB_Connection( eSignalTyp, refCMIOB_Connection );
                }
                return;
            }
            catch( Exception ex )
            {
                Trace( ex, Strings.MIOB_Signals_Connection );
                throw;
            }
            finally
            {
                // Same busy check as the other methods, written here without braces.
                if( iSignalTransmitionContrLocal != m_SignalTransmitionContr )
                    Trace( Strings.WatchBusy + iSignalTransmitionContrLocal.ToString() + Strings.StrShortSeparator + m_SignalTransmitionContr.ToString() );
            }
        }

        public void InfoCMIOB_TR64RouterChange( CMIOB_TR64Router router )
        {
            m_SignalTransmitionContr++;
            Int32 iSignalTransmitionContrLocal = m_SignalTransmitionContr;
            try
            {
                SignalTyp eSignalTyp = SignalTyp.Update;
                // Keyed by Serialnumber. In this method TR64Router is the stored record and router
                // is the incoming one, the reverse of the naming in the other methods.
                CMIOB_TR64Router TR64Router = Managers.MioDatabase4Signal.FindCMIOB_TR64Router( router.Serialnumber );
                if( TR64Router == null )
                {
                    eSignalTyp = SignalTyp.New;
                    Trace( Strings.PCMIOBSignals + Strings.SerialNumber + router.Serialnumber );
                    TR64Router = Managers.MioDatabase4Signal.GetOrCreateCMIOB_TR64Router( router.Serialnumber );
                }
                                
                router.isSignaled = true;
                Int32 Result = TR64Router.Merge( router );
                if( Result != 0 )
                {
                    TR64Router.ContOfSignals++;
                    Managers.SrvManagSignalsCB.InfoCMIOB_TR64Router( eSignalTyp, TR64Router );
                }
                return;
            }
            catch( Exception ex )
            {
                Trace( ex, Strings.MIOB_Signals_TR64Router );
                throw;
            }
            finally
            {
                if( iSignalTransmitionContrLocal != m_SignalTransmitionContr )
                {
                    Trace( Strings.WatchBusy + iSignalTransmitionContrLocal.ToString() + Strings.StrShortSeparator + m_SignalTransmitionContr.ToString() );
                }
            }
        }

        public void InfoCMIOB_RASEntryChange( CMIOB_RASEntry RASEntry )
        {
            m_SignalTransmitionContr++;
            Int32 iSignalTransmitionContrLocal = m_SignalTransmitionContr;
            try
            {
                SignalTyp eSignalTyp = SignalTyp.Update;
                // Looked up and created by Guid, although the trace line prints EntryName instead.
                CMIOB_RASEntry refCMIOB_RASEntry = Managers.MioDatabase4Signal.FindCMIOB_RASEntry( RASEntry.Guid );
                if( refCMIOB_RASEntry == null )
                {
                    eSignalTyp = SignalTyp.New;
                    Trace( Strings.PCMIOBSignals + Strings.RasEntry + RASEntry.EntryName.ToString() );
                    refCMIOB_RASEntry = Managers.MioDatabase4Signal.GetOrCreateCMIOB_RASEntry( RASEntry.Guid );
                }

                RASEntry.isSignaled = true;
                Int32 Result = refCMIOB_RASEntry.Merge( RASEntry );

                if( Result != 0 )
                {
                    refCMIOB_RASEntry.ContOfSignals++;
                    Managers.SrvManagSignalsCB.InfoCMIOB_RASEntry( eSignalTyp, refCMIOB_RASEntry );
                }
                return;
            }
            catch( Exception ex )
            {
                Trace( ex, Strings.MIOB_Signals_RASEntry );
                throw;
            }
            finally
            {
                if( iSignalTransmitionContrLocal != m_SignalTransmitionContr )
                {
                    Trace( Strings.WatchBusy + iSignalTransmitionContrLocal.ToString() + Strings.StrShortSeparator + m_SignalTransmitionContr.ToString() );
                }
            }
        }

        public void InfoCMIOB_MedienCenterChange( CMIOB_MedienCenter MedienCenter )
        {
            m_SignalTransmitionContr++;
            Int32 iSignalTransmitionContrLocal = m_SignalTransmitionContr;
            try
            {
                SignalTyp eSignalTyp = SignalTyp.Update;
                // Media center records are keyed by userName.
                CMIOB_MedienCenter refCMIOB_MedienCenter = Managers.MioDatabase4Signal.FindCMIOB_MedienCenter( MedienCenter.userName );
                if( refCMIOB_MedienCenter == null )
                {
                    eSignalTyp = SignalTyp.New;
                    Trace( Strings.PCMIOBSignals + Strings.MedienCenter + MedienCenter.userName.ToString() );
                    refCMIOB_MedienCenter = Managers.MioDatabase4Signal.GetOrCreateCMIOB_MedienCenter( MedienCenter.userName );
                }

                MedienCenter.isSignaled = true;
                Int32 Result = refCMIOB_MedienCenter.Merge( MedienCenter );

                if( Result != 0 )
                {
                    // Only this method and the MBDevice one set LastModifiedDateTime, using local
                    // time DateTime.Now, and only on a nonzero merge. The stamp is set before the
                    // notification, so subscribers see it.
                    refCMIOB_MedienCenter.LastModifiedDateTime = DateTime.Now;
                    refCMIOB_MedienCenter.ContOfSignals++;
                    Managers.SrvManagSignalsCB.InfoCMIOB_MedienCenter( eSignalTyp, refCMIOB_MedienCenter );
                }
                return;
            }
            catch( Exception ex )
            {
                Trace( ex, Strings.MIOB_Signals_MedienCenter );
                throw;
            }
            finally
            {
                if( iSignalTransmitionContrLocal != m_SignalTransmitionContr )
                {
                    Trace( Strings.WatchBusy + iSignalTransmitionContrLocal.ToString() + Strings.StrShortSeparator + m_SignalTransmitionContr.ToString() );
                }
            }
        }

        public void InfoCMIOB_MBDeviceChange( CMIOB_MBDevice MBDevice )
        {
            m_SignalTransmitionContr++;
            Int32 iSignalTransmitionContrLocal = m_SignalTransmitionContr;
            try
            {
                SignalTyp eSignalTyp = SignalTyp.Update;
                // Keyed by InterfaceID. As in the media center method, the timestamp and counter
                // change only on a nonzero merge, just before the notification.
                CMIOB_MBDevice refCMIOB_MBDevice = Managers.MioDatabase4Signal.FindCMIOB_MBDevice( MBDevice.InterfaceID );
                if( refCMIOB_MBDevice == null )
                {
                    eSignalTyp = SignalTyp.New;
                    Trace( Strings.PCMIOBSignals + Strings.MBDevice + MBDevice.InterfaceID.ToString() );
                    refCMIOB_MBDevice = Managers.MioDatabase4Signal.GetOrCreateCMIOB_MBDevice( MBDevice.InterfaceID );
                }

                MBDevice.isSignaled = true;
                if( refCMIOB_MBDevice.Merge( MBDevice ) != 0 )
                {
                    refCMIOB_MBDevice.LastModifiedDateTime = DateTime.Now;
                    refCMIOB_MBDevice.ContOfSignals++;
                    Managers.SrvManagSignalsCB.InfoCMIOB_MBDevice( eSignalTyp, refCMIOB_MBDevice );
                }
                return;
            }
            catch( Exception ex )
            {
                Trace( ex, Strings.MIOB_Signals_MBDevice );
                throw;
            }
            finally
            {
                if( iSignalTransmitionContrLocal != m_SignalTransmitionContr )
                {
                    Trace( Strings.WatchBusy + iSignalTransmitionContrLocal.ToString() + Strings.StrShortSeparator + m_SignalTransmitionContr.ToString() );
                }
            }
        }

        public void InfoCMIOB_WLanBssidChange( CMIOB_WLanBssid WLanBssid )
        {
            m_SignalTransmitionContr++;
            Int32 iSignalTransmitionContrLocal = m_SignalTransmitionContr;
            try
            {
                SignalTyp eSignalTyp = SignalTyp.Update;
                // Keyed by Bssid together with DeviceID, so one BSSID seen by two devices gives
                // two records and two separate New notifications.
                CMIOB_WLanBssid refCMIOB_WLanBssid = Managers.MioDatabase4Signal.FindCMIOB_WLanBssid( WLanBssid.Bssid, WLanBssid.DeviceID );
                if( refCMIOB_WLanBssid == null )
                {
                    eSignalTyp = SignalTyp.New;
                    Trace( Strings.PCMIOBSignals + Strings.Bssid + WLanBssid.Bssid.ToString() + Strings.StrShortSeparator + Strings.DeviceID + WLanBssid.DeviceID );
                    refCMIOB_WLanBssid = Managers.MioDatabase4Signal.GetOrCreateCMIOB_WLanBssid( WLanBssid.Bssid, WLanBssid.DeviceID );
                }

                WLanBssid.isSignaled = true;
                Int32 Result = refCMIOB_WLanBssid.Merge( WLanBssid );

                if( Result != 0 )
                {
                    refCMIOB_WLanBssid.ContOfSignals++;
                    Managers.SrvManagSignalsCB.InfoCMIOB_WLanBssid( eSignalTyp, refCMIOB_WLanBssid );
                }
                return;
            }
            catch( Exception ex )
            {
                Trace( ex, Strings.MIOB_Signals_WLanBssid );
                throw;
            }
            finally
            {
                if( iSignalTransmitionContrLocal != m_SignalTransmitionContr )
                {
                    Trace( Strings.WatchBusy + iSignalTransmitionContrLocal.ToString() + Strings.StrShortSeparator + m_SignalTransmitionContr.ToString() );
                }
            }
        }

        public void InfoCMIOB_WLanProfileChange( CMIOB_WLanProfile WLanProfile )
        {
            m_SignalTransmitionContr++;
            Int32 iSignalTransmitionContrLocal = m_SignalTransmitionContr;
            try
            {
                SignalTyp eSignalTyp = SignalTyp.Update;
                // Keyed by profile Name plus DeviceID; the trace prints the whole object's
                // ToString() rather than the key fields.
                CMIOB_WLanProfile refCMIOB_WLanProfile = Managers.MioDatabase4Signal.FindCMIOB_WLanProfile( WLanProfile.Name, WLanProfile.DeviceID );
                if( refCMIOB_WLanProfile == null )
                {
                    eSignalTyp = SignalTyp.New;
                    Trace( Strings.PCMIOBSignals + Strings.WlanProfile + WLanProfile.ToString() );
                    refCMIOB_WLanProfile = Managers.MioDatabase4Signal.GetOrCreateCMIOB_WLanProfile( WLanProfile.Name, WLanProfile.DeviceID );
                }

                WLanProfile.isSignaled = true;
                Int32 Result = refCMIOB_WLanProfile.Merge( WLanProfile );

                if( Result != 0 )
                {
                    refCMIOB_WLanProfile.ContOfSignals++;
                    Managers.SrvManagSignalsCB.InfoCMIOB_WLanProfile( eSignalTyp, refCMIOB_WLanProfile );
                }
                return;
            }
            catch( Exception ex )
            {
                Trace( ex, Strings.MIOB_Signals_WLanProfile );
                throw;
            }
            finally
            {
                if( iSignalTransmitionContrLocal != m_SignalTransmitionContr )
                {
                    Trace( Strings.WatchBusy + iSignalTransmitionContrLocal.ToString() + Strings.StrShortSeparator + m_SignalTransmitionContr.ToString() );
                }
            }
        }

        public void InfoCMIOB_UPnPDeviceChange( CMIOB_UPnPDevice UPnPDevice )
        {
            m_SignalTransmitionContr++;
            Int32 iSignalTransmitionContrLocal = m_SignalTransmitionContr;
            try
            {
                SignalTyp eSignalTyp = SignalTyp.Update;
                // UPnP devices are keyed by UDN.
                CMIOB_UPnPDevice refCMIOB_UPnPDevice = Managers.MioDatabase4Signal.FindCMIOB_UPnPDevice( UPnPDevice.UDN );
                if( refCMIOB_UPnPDevice == null )
                {
                    eSignalTyp = SignalTyp.New;
                    Trace( Strings.PCMIOBSignals + Strings.UPnPDevice + UPnPDevice.UDN.ToString() );
                    refCMIOB_UPnPDevice = Managers.MioDatabase4Signal.GetOrCreateCMIOB_UPnPDevice( UPnPDevice.UDN );
                }

                UPnPDevice.isSignaled = true;
                Int32 Result = refCMIOB_UPnPDevice.Merge( UPnPDevice );

                if( Result != 0 )
                {
                    refCMIOB_UPnPDevice.ContOfSignals++;
                    Managers.SrvManagSignalsCB.InfoCMIOB_UPnPDevice( eSignalTyp, refCMIOB_UPnPDevice );
                }
                return;
            }
            catch( Exception ex )
            {
                Trace( ex, Strings.MIOB_Signals_UPnPDevice );
                throw;
            }
            finally
            {
                if( iSignalTransmitionContrLocal != m_SignalTransmitionContr )
                {
                    Trace( Strings.WatchBusy + iSignalTransmitionContrLocal.ToString() + Strings.StrShortSeparator + m_SignalTransmitionContr.ToString() );
                }
            }
        }

        #region Setup

        /// <summary>
        /// The manager state comes straight from the database holder; this class keeps no state of
        /// its own apart from the busy counter.
        /// </summary>
        public ManagerState GetState()
        {
            return Managers.MioDatabase4Signal.GetState();
        }

        /// <summary>
        /// First asks the database for its alive state, passing WithCallback on, then asks
        /// SrvManagSignalsCB for an alive round with the given ServiceState. Only the database's
        /// answer is returned; the request result is not checked.
        /// </summary>
        public ManagerState GetAlive( Boolean WithCallback, ServiceState ServiceState )
        {
            ManagerState reg = Managers.MioDatabase4Signal.GetAlive( WithCallback );
            Managers.SrvManagSignalsCB.RequestAlive( ServiceState );

            return reg;
        }
        #endregion

        #region private
        #region Trace
        /// <summary>
        /// Conditional like the service class's tracer. With the symbol off, failures still
        /// propagate through "throw;" but leave no output.
        /// </summary>
        [Conditional( "EXTENDED_DEBUGOUT" )]
        private void Trace( Exception ex, String Location )
        {
            Trace( Strings.ExceptionIn + Location.ToString() + Strings.StrShortSeparator + Environment.NewLine + ex.ToString() );
        }

        [Conditional( "EXTENDED_DEBUGOUT" )]
        private void Trace( String Msg )
        {
            // Prefix PCMIOBSignals marks output from the implementation. The same prefix is also
            // put in front of the New-record trace messages above, so those lines carry it twice.
            OutputHelper.WriteLine( Strings.PCMIOBSignals + Msg );
        }
        #endregion
        #endregion private
    }
        #endregion 

#endregion SignalTransmition
}
