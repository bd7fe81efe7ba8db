using System;
using System.Net;
using System.Threading;

using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Http;
using Fendavel.MInfraIS2.Info;
using MInfraIS2Agents;

namespace DeviceDetection
{
    /// <summary>
    /// The run half of HttpWorker: one request at a time (main page or special page) runs its probe
    /// on the worker's main thread; the result is kept for Get…Result and told to the client
    /// (MainPageFinished / SpecialPageFinished). The agent is TaskRunning while a request runs.
    /// </summary>
    internal sealed partial class HttpWorker
    {
        /// <summary> Milliseconds a probe may take in all (the special page tries up to five times). </summary>
        private const int ProbeTimeout = 60000;

        private volatile bool specialRunning;

        internal AgentReturn Init()
        {
            abortProtocol = new ManualResetEvent(false);
            cancelExecute = false;
            _callingAgent.SetState(AgentState.Idle);
            return AgentReturn.OK;
        }

        internal AgentReturn Cleanup()
        {
            AgentReturn ret = _callingAgent.CheckCleanup();
            if (ret != AgentReturn.OK) return ret;
            cancelExecute = true;
            if (abortProtocol != null) abortProtocol.Set();
            waitOnMainThreadEnd();
            _callingAgent.SetState(AgentState.NotInit);
            return AgentReturn.OK;
        }

        /// <summary> A request cannot be paused (no capability). </summary>
        internal AgentReturn PauseAgent()
        {
            return AgentReturn.NotSupported;
        }

        internal AgentReturn ResumeAgent()
        {
            return AgentReturn.NotSupported;
        }

        internal AgentReturn AbortAgent()
        {
            lock (abortThread)
            {
                if (mainThread == null || !mainThread.IsAlive) return AgentReturn.NotPossible;
                abortResult = HttpReqResult.Timeout;
                if (abortProtocol != null) abortProtocol.Set();
            }
            waitOnMainThreadEnd();
            return AgentReturn.OK;
        }

        internal void ChangePrio(AgentPrio prio)
        {
            _callingAgent.SetPrioSuccess(prio);
        }

        internal Footprint GetFootprintTable(int label)
        {
            Footprint fp = new Footprint();
            fp.Label = label;
            fp.Table["Running"] = (mainThread != null && mainThread.IsAlive).ToString();
            fp.Table["MainPage"] = _haveMainPageRes ? MainPageResult.HttpReqResult.ToString() : string.Empty;
            fp.Table["SpecialPage"] = SpecialPageResult.HttpReqResult.ToString();
            return fp;
        }

        internal AgentReturn MainPageRequest(IPAddress remAddr)
        {
            return StartProbe(delegate
            {
                MainPageResult = null;
                _haveMainPageRes = false;
                specialRunning = false;
                PageFetchJob job = new PageFetchJob(this);
                mainPageProbe = job;
                return job;
            }, remAddr, delegate
            {
                _haveMainPageRes = true;
                if (_myCallback != null) _myCallback.MainPageFinished(MainPageResult);
            });
        }

        internal Fendavel.MInfraIS2.Http.MainPageResult GetMainPageResult()
        {
            return MainPageResult;
        }

        internal AgentReturn SpecialPageRequest(IPAddress remAddr, HTTPSpecialDetectType dtype)
        {
            return StartProbe(delegate
            {
                SpecialPageResult = null;
                specialRunning = true;
                SpecialDetectionProbe probe = new SpecialDetectionProbe(this, dtype);
                specialPageProbe = probe;
                return probe;
            }, remAddr, delegate
            {
                Fendavel.MInfraIS2.Http.HTTPSpecialDevice res = SpecialPageResult;
                res.SpecialType = dtype;
                if (_myCallback != null) _myCallback.SpecialPageFinished(res, dtype);
            });
        }

        internal Fendavel.MInfraIS2.Http.HTTPSpecialDevice GetSpecialPageResult()
        {
            return SpecialPageResult;
        }

        /// <summary>
        /// Runs the probe the factory makes on the main thread: the address goes to the probe, the
        /// thread waits for its end (or an abort, or the timeout), then the result is told.
        /// </summary>
        private AgentReturn StartProbe(Func<IDisposable> createProbe, IPAddress remAddr, Action finished)
        {
            if (remAddr == null) return AgentReturn.ErrorParameter;
            IAgentBaseMainProtected<IAgentHttpCallback> agent = _callingAgent;
            if (agent == null) return AgentReturn.NotPossible;
            lock (abortThread)
            {
                if (mainThread != null && mainThread.IsAlive) return AgentReturn.NotPossible;
                if (abortProtocol == null) abortProtocol = new ManualResetEvent(false);
                abortProtocol.Reset();
                abortResult = HttpReqResult.none;
                cancelExecute = false;
                mainThread = new Thread(delegate ()
                {
                    agent.SetState(AgentState.TaskRunning);
                    IDisposable probe = createProbe();
                    try
                    {
                        ManualResetEvent done;
                        if (probe is SpecialDetectionProbe)
                        {
                            ((SpecialDetectionProbe)probe).OnAddress(remAddr);
                            done = ((IHttpProbe<SpecialProbeKind>)probe).DoneEvent;
                        }
                        else
                        {
                            ((PageFetchJob)probe).OnAddress(remAddr);
                            done = ((IHttpProbe<ProbeStage>)probe).DoneEvent;
                        }
                        int which = WaitHandle.WaitAny(new WaitHandle[] { done, abortProtocol }, ProbeTimeout);
                        if (which != 0) ReportResult(which == WaitHandle.WaitTimeout ? HttpReqResult.Timeout : abortResult);
                    }
                    finally
                    {
                        probe.Dispose();
                    }
                    if (!cancelExecute)
                    {
                        finished();
                        agent.SetState(AgentState.Idle);
                    }
                });
                mainThread.Name = "HttpWorker " + shortSession;
                mainThread.IsBackground = true;
                mainThread.Start();
            }
            return AgentReturn.OK;
        }

        /// <summary> Waits for the main thread's end (at most the abort timeout); true when it ended. </summary>
        private bool waitOnMainThreadEnd()
        {
            Thread t = mainThread;
            if (t == null || !t.IsAlive) return true;
            if (abortProtocol != null) abortProtocol.Set();
            return t.Join(_callingAgent == null ? 500 : Math.Max(500, _callingAgent.GetAbortTimeout()));
        }

        public void ReportDevice(HTTPDeviceType result, HttpReqResult detectResultByBody, string name, string ipAddress, string userAgent, string userAgentByTCP)
        {
            Fendavel.MInfraIS2.Http.MainPageResult res = MainPageResult;
            res.HTTPType = result;
            res.HttpReqResult = detectResultByBody;
            res.Title = name;
            IHttpProbe<ProbeStage> probe = mainPageProbe as IHttpProbe<ProbeStage>;
            if (probe != null)
            {
                res.Content = probe.Message;
                res.ContentType = probe.Detail;
            }
            res.HttpPort = "80";
        }

        public void ReportResult(HttpReqResult result)
        {
            if (specialRunning)
                SpecialPageResult.HttpReqResult = result;
            else
                MainPageResult.HttpReqResult = result;
        }

        public void ReportError(HttpStatusCode result, string htmlText)
        {
            ReportResult(HttpReqResult.ErrorWebException);
            if (specialRunning)
                SpecialPageResult.Content = htmlText;
            else
                MainPageResult.Content = htmlText;
        }

        public void SPDeviceDetectFinish(HTTPSpecialDetectType specialType, HttpReqResult detectResultByBody, Fendavel.MInfraIS2.Http.HTTPSpecialDevice specialDevice)
        {
            specialDevice.HttpReqResult = detectResultByBody;
            specialDevice.SpecialType = specialType;
            SpecialPageResult = specialDevice;
        }
    }
}
