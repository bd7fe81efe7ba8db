/*
 * Base for adapters that run a state machine on its own dispatcher thread.
 * CreateStateMachineThread starts a background thread running a dispatcher loop and returns that
 * thread's Dispatcher only after the thread has published it. The constructor then takes such a
 * dispatcher and builds settings, a tracer and a delegate that queues work onto that dispatcher.
 * Dispose calls the OnDispose hook and suppresses the finalizer. If Dispose is never called, the
 * finalizer calls it instead.
 */
namespace BELVOLIA.Shared.Model
{
    using System;
    using System.Diagnostics;
    using Fendavel.CommonUtils;
    using Common;
    using System.Threading;
    using System.Windows.Threading;


    internal class StateMachineAdapterBase<ISTATEMACHINE, SETTINGS, ISETTINGS> : IDisposable
        where SETTINGS: class, ISETTINGS, new()
    {
        protected ISTATEMACHINE _stateMachine;
        protected ITraceFactory _tFactory; //tracer in a thread SM runs
        protected ITrace _tracer;
        protected ISETTINGS _settings;
        protected DoOnDispatcherDelegate _doOnGuiDispatcher;

        private volatile bool _disposed;

        //SM created and started on a "gui thread". Crerateing STM instance first - thread later in "parent" classes ctor.
        public StateMachineAdapterBase(ITraceFactory tFactory, Dispatcher toRunOn, String label)
        {
            _tFactory = tFactory;
            // The new() constraint on SETTINGS allows a default instance to be created here; it is
            // stored through the ISETTINGS interface.
            _settings = new SETTINGS();
            _tracer = tFactory.GetDebugTracer(String.Format("Adapter:{0}", label));
            // Work passed to this delegate is queued to the given dispatcher at Normal priority
            // rather than run on the calling thread.
            _doOnGuiDispatcher = DispatcherHelper.CreateDoOnDispatcher(toRunOn, DispatcherPriority.Normal);
            OpenTracker(toRunOn);
        }

        /// <summary>
        /// Blocks the caller until the new thread has stored its dispatcher and signalled. The
        /// thread is a background thread, so it does not keep the process alive on exit.
        /// </summary>
        public static Dispatcher CreateStateMachineThread(String label, Action<String> debugout)
        {
            Dispatcher toRunOn = null;
            AutoResetEvent startEvent = new AutoResetEvent(false);

            Action proc = () =>
            {
                // Reading CurrentDispatcher on the new thread creates that thread's dispatcher. It
                // is stored before the signal, so the waiting caller sees a value.
                toRunOn = Dispatcher.CurrentDispatcher;
                bool result = startEvent.Set();
                try
                {
                    // Pumps the queue on this thread until the dispatcher is shut down.
                    Dispatcher.Run();
                }
                catch (System.Reflection.TargetInvocationException e)
                {
                    debugout(String.Format("Adapter:{0} LastException: {1}", label, e.ToString()));
                }
            };

            new Thread(proc.Invoke) { Name = label + "-thread", IsBackground = true }.Start();
            // Waits without a timeout, so a thread that never signals would block the caller
            // indefinitely.
            bool retVal = startEvent.WaitOne();
            if (toRunOn == null)
                throw new ApplicationException("CreateStateMachineThread-null:" + label);

            return toRunOn;
        }

        /// <summary>
        /// With the Conditional attribute, calls to this method and the evaluation of their
        /// arguments are removed unless DEBUGOUT is defined.
        /// </summary>
        [Conditional("DEBUGOUT")]
        protected void WriteHere(String message, params object[] args)
        {
            _tracer.Writeline(message, args);
        }

        //********Merely for these deriving classes*********
        protected virtual void OnDispose()
        {
            //empty - derived classes may override
        }
        
        #region IDisposable Members
        
        void IDisposable.Dispose()
        {
        }

        /// <summary>
        /// Runs Dispose only when it was not called before, so OnDispose then executes on the
        /// finalizer thread.
        /// </summary>
        ~StateMachineAdapterBase()
        {
            //Someone/"derivee" forgot to call Dispose  
            if (!_disposed)
                Dispose();
        }

        /// <summary>
        /// OnDispose runs before the flag is set. This method does not check the flag, so each
        /// repeated call runs OnDispose again.
        /// </summary>
        public void Dispose()
        {
            OnDispose();
            _disposed = true;
            GC.SuppressFinalize(this);
        }
        
        #endregion

        //simplified compared to old
        protected void Tracker_AddEntry(String format, params object[] args)
        {
            WriteHere(format, args);
        }

        void OpenTracker(Dispatcher toRunOn)
        {
        }
    }
}
