/*
 * Runs the HTTP page requests for one agent and keeps their results until the agent asks for them.
 * The constructor pulls the session id and callback instance from the calling agent and sets its
 * capabilities and abort timeout. Results sit behind the accessRes lock. Cancellation goes through
 * volatile flags and the abort fields. Dispose raises the cancel flag, waits on the main thread,
 * and then drops every reference to results, callback and agent.
 */
using System;
using System.Threading;

using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Info;
using MInfraIS2Agents;

namespace DeviceDetection
{
    internal sealed partial class HttpWorker : IDeviceReporter, IResultListener, ISpecialReporter, IDisposable
    {

        // callback and active agent
        private IAgentBaseMainProtected<IAgentHttpCallback> _callingAgent;
        private IAgentHttpCallback _myCallback;
        private Thread mainThread;

        // page probes executed within the main thread
        private IAddressProbe<ProbeStage> mainPageProbe;
        private IAddressProbe<SpecialProbeKind> specialPageProbe;
        private string shortSession;

        // request hold
        private object accessRes = new object();
        /// <summary>
        /// Guarded by accessRes and reached through the MainPageResult property, which never
        /// returns null.
        /// </summary>
        private Fendavel.MInfraIS2.Http.MainPageResult _mainPageRes;
        /// <summary>
        /// The getter never yields null, so a null check cannot show whether a result arrived; this
        /// flag records that instead. It is volatile so a write on one thread is seen by reads on
        /// another.
        /// </summary>
        private volatile bool _haveMainPageRes;
        private Fendavel.MInfraIS2.Http.HTTPSpecialDevice _specialPageRes;
        /// <summary>
        /// Volatile so that Dispose's write is visible to the running main thread without a lock.
        /// </summary>
        private volatile bool cancelExecute;

        // cancellation management
        private object abortThread = new object();
        private ManualResetEvent abortProtocol;
        private HttpReqResult abortResult;

        internal HttpWorker(IAgentBaseMainProtected<IAgentHttpCallback> callingAgent)
        {
            // store parameters for later (callback and session
            _callingAgent = callingAgent;
            // The session id is read once here, so later debug output uses the value from
            // construction time.
            shortSession = _callingAgent.GetShortSessionID();

            // get callback for internal event generation
            _myCallback = _callingAgent.GetCallbackInstance();

            // initialize results holder
            MainPageResult = null;
            SpecialPageResult = null;
            _haveMainPageRes = false;

            // and capabilities enumeration
            _callingAgent.SetCapabilities(CapabilitiesFlags.None);
            // The worker reports no capabilities and gives the agent an abort timeout of 500.
            _callingAgent.SetAbortTimeout(500);
        }

        // used to return MainPageResult info through interface
        Fendavel.MInfraIS2.Http.MainPageResult MainPageResult
        {
            get
            {
                // Creates an empty result on first read and keeps it. Assigning null, as Dispose
                // does, makes the next read create a fresh empty object.
                lock (accessRes) return _mainPageRes ?? (_mainPageRes = new Fendavel.MInfraIS2.Http.MainPageResult());
            }
            set
            {
                lock (accessRes) _mainPageRes = value;
            }
        }

        // used to return _specialPageRes info through interface
        Fendavel.MInfraIS2.Http.HTTPSpecialDevice SpecialPageResult
        {
            get
            {
                lock (accessRes) return _specialPageRes ?? (_specialPageRes = new Fendavel.MInfraIS2.Http.HTTPSpecialDevice());
            }
            set
            {
                lock (accessRes) _specialPageRes = value;
            }
        }

        public void Dispose()
        {
            cancelExecute = true;
            // cancelExecute is raised before the wait so the running thread can see it and stop.
            bool threadEnded = waitOnMainThreadEnd();

            _mainPageRes = null;
            _specialPageRes = null;
            _myCallback = null;
            _callingAgent = null;
            MainPageResult = null;
            SpecialPageResult = null;
            _haveMainPageRes = false;
        }

    }
}
