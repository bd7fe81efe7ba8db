/*
 * Declares a contract for turning VMDConnection records into IConnection objects, and SeldaRex,
 * which ties a statistics database, a connection factory and the app model's MInfraIS client info
 * together. The constructor builds a catch wrapper whose default handler traces the exception,
 * ends the database connection and saves the database. DoLockedAndWithCatch runs actions one at a
 * time through that wrapper. A key lookup returns the single matching MInfraIS connection object.
 */
using System;
using System.Linq;
using ObmeRia.MView;

using Fendavel.Statistics.ConnectionsDatabase;
using Fendavel.Transferrate;

using ObmeRia;
using ObmeRia.Model;
using MCommon;

using Fendavel.CommonUtils;

namespace BELVOLIA.Adaptor
{

    public interface IConnectionFactory
    {
        IConnection CreateConnectionObject(VMDConnection conn);
    }

    public class SeldaRex
    {
        #region lock constructs

        private object Lock = new object(); 

        /// <summary>
        /// Lock is held for the whole run, including the exception handler, so the handler's
        /// end-and-save cannot interleave with another locked action. Extra ExceptionInfo cases are
        /// handed to the wrapper together with the action.
        /// </summary>
        private void DoLockedAndWithCatch(Action act, params ExceptionInfo[] cases)
        {
            lock(this.Lock)
            {
                this.__catch.Invoke(() =>
                    {
                        act.Invoke(); 
                    }, cases); 
            }
        }

        #endregion lock constructs

        #region Protection of statistics DB from contention

        /// <summary>
        /// Disposes the database on finalization. The null check covers a constructor that threw in
        /// ParameterTester before _database was assigned.
        /// </summary>
        ~SeldaRex()
        {
            if (this._database != null)
                this._database.Dispose(); // close the database, save last state 
        }

        #endregion

        private ITraceFactory _tFactory;
        private ITrace _tracer; 

        private IConnectionFactory _connectionFactory;

        private ITAHMAppModelMain _lorravexAppModelMain;
        private MCommon.MInfraISClientInfoMain _minfraISMain; 

        private DoWithLambdaCatch __catch;
        private IStatisticsDatabase _database; 

        #region SigCache

        private string _lastConnectionRef = string.Empty;
        
        private string _lastRouterRef = string.Empty; 

        #endregion

        private enum internalWANState
        {
            UP, DOWN
        }

        private internalWANState _internalState = internalWANState.DOWN; 

        #region Methods

        private SeldaRex(ITraceFactory tFactory, IStatisticsDatabase database, IConnectionFactory cFactory, ITAHMAppModelMain lorravexAppModelMain)
        {
			ParameterTester.TestObjectArgumentsOnNull(tFactory, database, cFactory, lorravexAppModelMain);

            this._tFactory = tFactory; 
            this._connectionFactory = cFactory; 
            this._tracer = tFactory.GetDebugTracer();
            this._database = database;

            this._lorravexAppModelMain = lorravexAppModelMain; 
            
            this.__catch = LambdaCatchCreator.Create(ExceptionInfo.Default(e =>
                {
                    // in any case: signal ConnectionEnd and save the database 
                    this._tracer.TraceException(e);
                    // The inner try keeps a failure in signalling or saving from escaping the
                    // handler; that second exception is only traced.
                    try
                    {
                        this._database.SignalConnectionEnd();
                        this._database.SaveDatabase(); 
                    }
                    catch(Exception eInner)
                    {
                        this._tracer.TraceException(eInner); 
                    }
                }));

            // Fetched once here, and the key lookup uses this stored client info object.
            this._minfraISMain = _lorravexAppModelMain.GetMInfraISClientInfoMain(); 
        }

        public static SeldaRex Create(ITraceFactory tFactory, IStatisticsDatabase database, IConnectionFactory cFactory, ITAHMAppModelMain lorravexAppModelMain)
        {
            return new SeldaRex(tFactory, database, cFactory, lorravexAppModelMain); 
        }

        private Fendavel.MInfraIS2.Info.CMIOB_Connection AnalyzeWANConnectionAndGetAssociatedCMIOB(string bestConnKey)
        {
            System.Collections.Generic.IEnumerable<Fendavel.MInfraIS2.Info.CMIOB_Connection> connectionObs = this._minfraISMain.GetConnectionObjects().Where(c => c.eConnectionTypeSNrOrBSSIDOrMACOrRuidHash == bestConnKey);
            
            // Exactly one match is required: a key with zero matches, or with two objects sharing
            // it, throws ApplicationException instead of picking one.
            if (connectionObs.Count() != 1)
            {
                throw new ApplicationException("Found none or more than one connection corresponding to the given key ??");
            }

            var cmiobConn = connectionObs.ElementAt(0); 
            this._tracer.Writeline("Found connection for corresponding key: {0}, type: {1}", cmiobConn.eConnectionTypeSNrOrBSSIDOrMACOrRuidHash, cmiobConn.eConnectionType);

            return cmiobConn; 
        }

        #endregion
    }
}
