using Fendavel.CommonUtils;
using Fendavel.Transferrate;
using MCommon;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.Model;
using System;
using System.Threading;
using System.Windows.Threading;


namespace BELVOLIA.Adaptor
{
    partial class RouterRateAdaptor : IRouterRateAdaptor
    {
        /// <summary>
        /// Reads router counters from the main model state and turns them into rates, which are
        /// pushed to the transfer rate source every 4 seconds.
        /// </summary>
        protected ITrace _tracer;
        protected ITraceFactory _tFactory = null;
        private Timer _timer;
        private Timer _routerDataThroughputTimer;
        private Dispatcher _guiDispatcher;
        protected readonly IOM2b_ModelMain _om2bMM;
        private volatile bool _IsInit = false;
        private VMDMain _oldState;
        private bool _last_RouterTransferRateScanning = false;
        private ITransferRateSource _transferRateSources;
        private RouterRate _uptimeForRouter = new RouterRate();
        private object _lock = new object();

        public RouterRateAdaptor(ITraceFactory tFactory,
                                    IOM2b_ModelMain om2bMM)
        {
            ParameterTester.TestObjectArgumentsOnNull(tFactory, om2bMM);

            // Captures the dispatcher of the creating thread, so the adaptor must be constructed
            // on the GUI thread.
            _guiDispatcher = Dispatcher.CurrentDispatcher;

            _tFactory = tFactory;
            _tracer = tFactory.GetDebugTracer(@"FormatForm");

            _om2bMM = om2bMM;
            _IsInit = false;
        }

        private void DoLocked(Action act)
        {
            lock(_lock)
            {
                act();
            }
        }

        private T DoLocked<T>(Func<T> act)
        {
            lock(_lock)
            {
                return act();
            }
        }

        protected void DoGuiDispatched(Action act)
        {
            DoGuiDispatched(DispatcherPriority.Normal, act);
        }

        protected void DoGuiDispatched(DispatcherPriority prio, Action act)
        {
            try
            {
                // BeginInvoke queues the work and returns at once; only exceptions from queuing
                // are traced, not from the action itself.
                _guiDispatcher.BeginInvoke(prio, act);
            }
            catch(Exception ex)
            {
                _tracer.TraceException(ex);
            }
        }

        /// <summary>
        /// Timers start only after the first main state change, not here.
        /// </summary>
        void IRouterRateAdaptor.Init()
        {
            _om2bMM.GetMainStateMgmt().MainStateChanged += MainStateChanged;
            var rtrIS = InformationSource.GetInstance(_tFactory);
            _transferRateSources = rtrIS;
        }

        void IRouterRateAdaptor.Cleanup()
        {
            _om2bMM.GetMainStateMgmt().MainStateChanged -= MainStateChanged;
            // Stops both timers; the state change handler is removed by Cleanup itself.
            UnHookEventing();
        }
    
        private void MainStateChanged(object sender, VMDMainStateEventArgs e)
        {
            DoGuiDispatched(()=>
                            {
                                // Several state changes can queue before the first one runs, so
                                // this check keeps the timers from being created twice.
                                if(_IsInit == false)
                                {
                                    HookEventing();
                                }
                            });
        }

        /// <summary>
        /// True when the main state or its best router appears, disappears, or changes in a view
        /// relevant way; two states both without a router count as no change.
        /// </summary>
        bool CheckUpdateState(VMDMain oldState, VMDMain mainState)
        {
            var result = false;

            if((oldState == null) && (mainState != null))
            {
                result = true;
            }
            else if ((oldState != null) && (mainState == null))
            {
                result = true;
            }
            else if((oldState != null) && (mainState != null))
            {
                if((oldState.bestRtrVMD == null) && (mainState.bestRtrVMD != null))
                {
                    result = true;
                }
                else if((oldState.bestRtrVMD != null) && (mainState.bestRtrVMD == null))
                {
                    result = true;
                }
                else if((oldState.bestRtrVMD == null) && (mainState.bestRtrVMD == null))
                {
                }
                else if (!oldState.bestRtrVMD.VMDViewRelevantEquals(mainState.bestRtrVMD))
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// True when scanning must be pushed to the router: on the first state only when no router
        /// is known yet and scanning is on, or when a router is known; also when the scanning flag
        /// flips, a router appears, or a view relevant change comes with a new serial number. A
        /// router disappearing never triggers it.
        /// </summary>
        bool CheckUpdateTransferRateScanning(VMDMain oldState, VMDMain mainState)
        {
            var result = false;

            if (mainState != null)
            {
                if(oldState == null)
                {
                    result =
                        (mainState.bestRtrVMD == null)
                        ? mainState.RouterTransferRateScanning
                        : true;
                }
                else if(oldState.RouterTransferRateScanning !=
                    mainState.RouterTransferRateScanning)
                {
                    result = true;
                }
                else if((oldState.bestRtrVMD == null) &&
                    (mainState.bestRtrVMD != null))
                {
                    result = true;
                }
                else if ((oldState.bestRtrVMD != null) &&
                    (mainState.bestRtrVMD == null))
                {
                }
                else if ((oldState.bestRtrVMD != null) &&
                    (mainState.bestRtrVMD != null))
                {
                    if(!oldState.bestRtrVMD.VMDViewRelevantEquals(mainState.bestRtrVMD))
                    {
                        result = oldState.bestRtrVMD.SerialNumber !=
                            mainState.bestRtrVMD.SerialNumber;
                    }
                }
            }
            return result;
        }

        private void HookEventing()
        {
            // Unsubscribes first so later state changes cannot start a second pair of timers.
            _om2bMM.GetMainStateMgmt().MainStateChanged -= MainStateChanged;
            _IsInit = true;
            var mainState = _om2bMM.MainState_Snap;
            DoUpdate(mainState);
            // Polls the main state every 2 seconds; only the compare and the swap of the stored
            // state run under the lock.
            _timer = new Timer(s =>
                {
                    try
                    {
                        var updateNeeded = false;
                        var changeTransferRateScan = false;
                        DoLocked(() =>
                        {
                            var nuState = _om2bMM.MainState_Snap;
                            updateNeeded = CheckUpdateState(_oldState, nuState);
                            changeTransferRateScan =
                                CheckUpdateTransferRateScanning(_oldState, nuState);
                            _oldState = nuState;
                        });

                        if (changeTransferRateScan)
                        {
                            // Uses _oldState after the lock is released; it was just set to the
                            // new state, but another tick could replace it in between.
                            ChangeTransferRateScanning(_oldState);
                        }
                        if (!updateNeeded)
                        {
                            return;
                        }

                        DoUpdate(_oldState);
                    }
                    catch (Exception thrEx)
                    {
                        _tracer.TraceException(thrEx);
                    }

                },
                null,
                2000,
                2000);

            // Pushes the latest rate every 4 seconds, twice the state poll interval.
            _routerDataThroughputTimer = new Timer(
                a =>
                {
                    try
                    {
                        PokeRouterStatistics();
                    }
                    catch(Exception thrEx)
                    {
                        _tracer.TraceException(thrEx);
                    }
                },
                null,
                4000,
                4000);
        }

        private void UnHookEventing()
        {
            StopTimer();
        }

        private void StopTimer()
        {
            // Timer callbacks already queued can still run once after Dispose.
            if(_timer != null)
            {
                _timer.Dispose();
            }
            _timer = null;
            if(_routerDataThroughputTimer != null)
            {
                _routerDataThroughputTimer.Dispose();
            }
            _routerDataThroughputTimer = null;
        }

        /// <summary>
        /// A Fritzbox that needs credentials produces no rates; a null router does nothing.
        /// </summary>
        private void DoUpdate(VMDMain mainState)
        {
            var router = mainState.bestRtrVMD;

            if (router != null)
            {
                if (router.IsFritzbox && router.RequiresCredentials)
                {
                }
                else
                {
                    DoGuiDispatched(()=>
                        {
                            ManageRouterTransferRateSources(router);
                        });
                }
            }
        }

        private void ChangeTransferRateScanning(VMDMain mainState)
        {
            if (mainState.bestRtrVMD != null)
            {
                _om2bMM.MisMain(mis =>
                {
                    mis.SetRouterTransferRateScanning(mainState.bestRtrVMD.DeviceID, mainState.RouterTransferRateScanning);
                });
            }

        }

        private void ManageRouterTransferRateSources(VMDRouter router)
        {
            DoLocked(()=>
                {
                    var sent = router.TotalBytesSent;
                    var received = router.TotalBytesReceived;
                    var uptime = router.WANUpTime;
                    var isWAN = router.IsWANConnected;
                    // The inner test is always false here, since DoUpdate skips Fritzboxes that
                    // need credentials, so this yields TR64Fritz for a Fritzbox and TR64SpeedPort
                    // otherwise.
                    var transfRateSource = router.IsFritzbox
                        ? (router.IsFritzbox && router.RequiresCredentials)
                            ? TransferRate_Source.TR64Fritz
                            : TransferRate_Source.TR64Fritz
                        : TransferRate_Source.TR64SpeedPort;

                    // The UInt32 counters widen to long.
                    CheckRouterRates(
                                sent,
                                received,
                                uptime,
                                isWAN,
                                transfRateSource);
                });
        }

        void IRouterRateAdaptor.ClearTransferrate()
        {
            // A fresh RouterRate has source None, so the next sample is only stored as the
            // baseline.
            DoLocked(()=>             
                        _uptimeForRouter = new RouterRate());
        }

        class RouterRate
        {
            public RouterRate()
            {
                LastReceivedRate = 0;
                LastSentRate = 0;
                Received = 0;
                Sent = 0;
                ToBeDrawn = false;
                // MinValue makes any first uptime compare as newer.
                UpTime = long.MinValue;
                IsWANConnnected = false;
                TransferRate_Source = TransferRate_Source.notConnected;
            }

            public long UpTime { get; set; }
            public long Sent { get; set; }
            public long Received { get; set; }
            public long LastSentRate { get; set; }
            public long LastReceivedRate { get; set; }
            public bool ToBeDrawn { get; set; }
            public long LastInterval { get; set; }
            public bool IsWANConnnected { get; set; }
            public TransferRate_Source TransferRate_Source { get; set; }
        }

        private void CheckRouterRates(
            long sent,
            long received,
            long uptime,
            bool isWANConnected,
            TransferRate_Source transferRate_Source)
        {
            // The first sample after a reset only becomes the baseline, because a rate needs two
            // samples.
            if (_uptimeForRouter.TransferRate_Source == TransferRate_Source.notConnected)
            {
                _uptimeForRouter.UpTime = uptime;
                _uptimeForRouter.Received = received;
                _uptimeForRouter.Sent = sent;
                _uptimeForRouter.IsWANConnnected = isWANConnected;
                _uptimeForRouter.TransferRate_Source = transferRate_Source;
                return;
            }

            // Uptime may drop by up to 100 before it is treated as a router restart, so small
            // jitter is not taken for a new baseline.
            long delta = 100;

            // A restart is detected only while WAN stays connected; for example stored 5000 and
            // new 200 gives 300 < 5000, so the baseline is reset and no rate is computed.
            if (isWANConnected && isWANConnected == _uptimeForRouter.IsWANConnnected)
            {
                if (uptime + delta < _uptimeForRouter.UpTime)
                {
                    _uptimeForRouter.UpTime = uptime;
                    _uptimeForRouter.Received = received;
                    _uptimeForRouter.Sent = sent;
                    _uptimeForRouter.IsWANConnnected = isWANConnected;
                    _uptimeForRouter.TransferRate_Source = transferRate_Source;
                    return;
                }
            }

            // Any other step back in uptime, such as after a WAN state change, is ignored without
            // moving the baseline.
            if (uptime < _uptimeForRouter.UpTime)
            {
                return;
            }

            UpdateRouterRates(sent, received, uptime,isWANConnected);
        }

        private void PokeRouterStatistics()
        {
            DoLocked(PokeRouterStatisticsLocked);
        }

        /// <summary>
        /// Must run under the lock, since it reads and clears fields that the rate calculation
        /// writes.
        /// </summary>
        private void PokeRouterStatisticsLocked()
        {
            var mis = _transferRateSources;
            if(_transferRateSources == null)
            {
                return;
            }

            // Each computed rate is pushed once; ToBeDrawn is cleared so the next tick does not
            // push it again.
            if (_uptimeForRouter.ToBeDrawn)
            {
                _uptimeForRouter.ToBeDrawn = false;
                mis.PokeWithRate(
                            _uptimeForRouter.LastReceivedRate,
                            _uptimeForRouter.LastSentRate,
                            _uptimeForRouter.LastInterval,
                            _uptimeForRouter.TransferRate_Source);
            }
            else
            {
                // -1 for all values tells the source that no new rate exists for this tick.
                mis.PokeWithRate(-1,-1,-1, _uptimeForRouter.TransferRate_Source);
            }
        }
    }
}
