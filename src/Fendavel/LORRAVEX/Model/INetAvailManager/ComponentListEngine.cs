/*
 * Runs the registered IComponent objects one after another on a background worker thread while
 * internet access is signalled as available. SignalInetAvailState starts the worker when at least
 * one component is pending. The worker repeatedly takes the first pending component in insertion
 * order and calls Start. It then waits on two auto-reset events: one is set through
 * SignalFinishedAction when an asynchronous component completes, and the other stops the chain.
 * The worker holds StatChang_Lock for its whole run, and that lock also guards the start of a new
 * worker, while __componentsLock guards the component list. The worker ends when no component is
 * pending, on a stop signal or on an exception.
 */
using System.Collections.Generic;
using System;
using System.Threading;
using System.Text;
using System.Diagnostics;
using Fendavel.MSystemHlp;
using Fendavel.CommonUtils;

namespace LORRAVEX.Model.INetAvailManager
{
    internal class ComponentListEngine : IComponentContext
    {
        /// <summary>
        /// AsyncOperationFinished (0) and Stop (1) equal the indices of their events in the array
        /// built in WaitForThreadSignal, which lets the WaitAny result be cast directly;
        /// WaitTimeout (-1) stands for a wait that elapsed without either event.
        /// </summary>
        private enum UpdateChainThreadSignal
        {
            WaitTimeout = -1,
            AsyncOperationFinished,
            Stop,
        }

        private AutoResetEvent _threadAsyncComponentFinishedSignal = new AutoResetEvent(false);
        private AutoResetEvent _threadStopSignal = new AutoResetEvent(false);

        private Thread _AliveThread;
        private volatile bool _state;
        /// <summary>
        /// Volatile because SignalFinishedAction reads it on the component's thread while the
        /// worker writes it. It is non-null from selection until Start reports synchronous
        /// completion or the finished signal arrives.
        /// </summary>
        private volatile IComponent _currentComponent;
        private object StatChang_Lock = new object();

        private object __componentsLock = new object();
        private List<IComponent> _components = new List<IComponent>();

        private IComponentEngineCB _cb;

        internal static ComponentListEngine Create(IComponentEngineCB cb)
        {
            return new ComponentListEngine(cb);
        }

        private ComponentListEngine(IComponentEngineCB cb)
        {
            ParameterTester.TestObjectArgumentsOnNull(cb);

            _cb = cb;
        }

        internal void AddComponent(IComponent item)
        {
            lock (__componentsLock)
            {
                _components.Add(item);
            }
        }

        internal void RemoveAllComponents()
        {
            lock (__componentsLock)
            {
                foreach (IComponent c in _components)
                {
                    c.Clear();
                }
                _components.Clear();
            }
        }

        /// <summary>
        /// Lists the types of pending components, each prefixed by a separator. Pending FirmwareXml
        /// and SELROLIAUserLogin give ", FirmwareXml, SELROLIAUserLogin", and no pending component
        /// gives an empty string.
        /// </summary>
        internal string PendingComponents()
        {
            StringBuilder sb = new StringBuilder();
            lock (__componentsLock)
            {
                foreach (IComponent c in _components)
                {
                    if (c.IsPending())
                    {
                        sb.Append(String.Format(", {0}", c.Type.ToString()));
                    }
                }
            }
            return sb.ToString();
        }

        internal bool IsOneComponentPending
        {
            get
            {
                return (null != GetNextPendingComponent());
            }
        }

        /// <summary>
        /// Asks each component in list order and returns the first whose IsPending is true, or
        /// null. A component that does not clear its own pending state is therefore selected again
        /// on the next pass.
        /// </summary>
        internal IComponent GetNextPendingComponent()
        {
            IComponent nextComponent = null;
            lock (__componentsLock)
            {
                foreach (IComponent c in _components)
                {
                    if (c.IsPending())
                    {
                        nextComponent = c;
                        break;
                    }
                }
            }
            return nextComponent;
        }

        /// <summary>
        /// Going online starts a worker only if none exists and work is pending; if a worker is still
        /// there, it resets the stop event, so a stop still pending for that worker is dropped. Going
        /// offline only raises the stop event for a running worker.
        /// </summary>
        internal void SignalInetAvailState(bool state)
        {
            _state = state;
            if (state)
            {
                if (null == _AliveThread)
                {
                    if (!IsOneComponentPending)
                    {
                        return;
                    }
                    // TryEnter does not block: if a worker that has already cleared _AliveThread
                    // still owns the lock, no new worker is started for this signal.
                    if (Monitor.TryEnter(StatChang_Lock))
                    {
                        try
                        {
                            // Both events are reset so that a stop or finished signal left over
                            // from an earlier run cannot end the new worker's first wait.
                            _threadStopSignal.Reset();
                            _threadAsyncComponentFinishedSignal.Reset();
                            _AliveThread = new Thread(UpdateChainWorkerThread);
                            _AliveThread.IsBackground = true;
                            _AliveThread.Name = "INetUpdateChainWorker";
                            _AliveThread.Start();
                        }
                        finally
                        {
                            Monitor.Exit(StatChang_Lock);
                        }
                    }
                }
                else
                {
                    _threadStopSignal.Reset();
                }
            }
            else
            {
                if (null != _AliveThread)
                {
                    _threadStopSignal.Set();
                }
            }
        }

        private void UpdateChainWorkerThread()
        {
            // Waits up to 12000 ms for the starting thread to leave StatChang_Lock, then keeps the
            // lock until the worker returns.
            if (Monitor.TryEnter(StatChang_Lock, 12000))
            {
                try
                {
                    UpdateChainThreadSignal signal = UpdateChainThreadSignal.WaitTimeout;
                    while (true)
                    {
                        this._currentComponent = GetNextPendingComponent();
                        if (null == this._currentComponent)
                        {
                            return;
                        }
                        // True means the component finished synchronously and expects no finished
                        // signal. False leaves it current, so a SignalFinishedAction from it is
                        // accepted.
                        if (this._currentComponent.Start())
                        {
                            this._currentComponent = null;
                        }
                        // After a synchronous Start, current is null, so the first 10000 ms
                        // timeout leaves this loop and the next pending component is taken. After
                        // an asynchronous Start, timeouts repeat until the finished event arrives.
                        // A stop signal returns at once.
                        do
                        {
                            signal = WaitForThreadSignal();
                            if (UpdateChainThreadSignal.Stop == signal)
                            {
                                return;
                            }
                            if (UpdateChainThreadSignal.AsyncOperationFinished == signal)
                            {
                                this._currentComponent = null;
                                break;
                            }
                        } while (UpdateChainThreadSignal.WaitTimeout != signal || null != this._currentComponent);
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    this._AliveThread = null;
                    Monitor.Exit(StatChang_Lock);
                }
            }
        } //private void UpdateChainWorkerThread()

        private UpdateChainThreadSignal WaitForThreadSignal()
        {
            UpdateChainThreadSignal retVal = UpdateChainThreadSignal.Stop;
            try
            {
                AutoResetEvent[] multiStateSignaller = {_threadAsyncComponentFinishedSignal, _threadStopSignal};
                if (_threadAsyncComponentFinishedSignal != null && _threadStopSignal != null && multiStateSignaller != null)
                {
                    // Waits at most 10000 ms. Index 0 maps to AsyncOperationFinished and index 1
                    // to Stop, and an exception leaves retVal at Stop, which ends the worker.
                    int iSig = WaitHandle.WaitAny(multiStateSignaller, 10000, false);
                    if (WaitHandle.WaitTimeout == iSig)
                    {
                        retVal = UpdateChainThreadSignal.WaitTimeout;
                    }
                    else
                    {
                        retVal = (UpdateChainThreadSignal)iSig;
                    }
                }
                else
                {
                    retVal = UpdateChainThreadSignal.Stop;
                }
            }
            catch (Exception)
            {
            }
            return retVal;
        }

        void IComponentContext.SignalFinishedAction(bool allowINetAvailChainContinue, IComponent iSignaller)
        {
            // Signals from a component other than the current one, such as a download result
            // arriving after the worker moved on, are dropped.
            if (iSignaller != _currentComponent)
            {
                return;
            }
            // A component can end the whole chain by passing false, which wakes the worker with
            // the stop event instead of moving to the next component.
            if (allowINetAvailChainContinue == false)
            {
                _threadStopSignal.Set();
            }
            else
            {
                _threadAsyncComponentFinishedSignal.Set();
            }
        }

        void IComponentContext.DebugOut(string str)
        {
        }

        void IComponentContext.SignalComponentStarted(IComponent iSignaller)
        {
            _cb.SignalComponentStarted(iSignaller);
        }

        void IComponentContext.SignalComponentEnded(IComponent iSignaller)
        {
            _cb.SignalComponentEnded(iSignaller);
        }

        [Conditional("LOCAL_DEBUG")]
        private void DebugOut(string str)
        {
            OutputHelper.WriteLine("iacl: " + str);
        }

        [Conditional("INETACTION_DEBUG")]
        private void DebugOutINETACTION(string str)
        {
        }
    } //internal class ComponentListEngine
// namespace LORRAVEX.Model.INetAvailManager
}
