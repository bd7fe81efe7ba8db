/*
 * Runs a background thread that waits on a named, machine-wide event and, each time another
 * process signals it, keeps asking the UI thread to close the remaining top windows, then asks it
 * to shut the application down once enough of those attempts report nothing left to close. The
 * worker thread and EvaluateLastWindowClosedCount share _lastWindowClosedCount: the dispatcher
 * thread raises it, and the worker reads it after each sleep. Construction only stores the model
 * and dispatcher. StartShutdownMsgScanner starts the worker, which loops until an exception ends
 * it.
 */
using System;
using System.Windows.Threading;
using ObmeRia.Model;
using System.Threading;
using Fendavel.MSystemHlp;
using System.Diagnostics;
using System.Security.AccessControl;
using System.Security.Principal;




namespace BELVOLIA
{
    public class AppXShutdownMsgScanner
    {
        /// <summary>
        /// The Global\ prefix puts the event in the kernel namespace shared by all sessions, so a
        /// process in any session can open and signal it by this name.
        /// </summary>
        private const string strNMShutdownMtxName = @"Global\OnlineManagerShutdownMtx";

        private ITAHMAppModelMain _lorravexAppModelMain;
        private Dispatcher _dispatcher;

        /// <summary>
        /// Incremented only on the dispatcher thread, in EvaluateLastWindowClosedCount, and
        /// compared against _lastWindowCloseSuccessCount on the worker thread.
        /// </summary>
        private short _lastWindowClosedCount = 0;
        
        /// <summary>
        /// 最後のウィンドウを閉じようとした際に、Windows終了時にそのウィンドウが終了するまでの時間。
        /// </summary>
        private short _windowCloseTimeout = 1000;

       

        /// <summary>
        /// 「最後のウィンドウを閉じる試行」の成功がいくつ連続したら、Windowの終了成功だったと判断するか。
        /// </summary>
        private short _lastWindowCloseSuccessCount = 3;


        

        /// <summary>
        /// A null argument throws, and the scanner does nothing until StartShutdownMsgScanner is
        /// called.
        /// </summary>
        public AppXShutdownMsgScanner(ITAHMAppModelMain lorravexAppModelMain, Dispatcher dispatcher)
        {
            if (dispatcher == null) { throw new NullReferenceException(); }
            _dispatcher = dispatcher;


            if (lorravexAppModelMain == null) { throw new NullReferenceException(); }
            _lorravexAppModelMain = lorravexAppModelMain;
        }



        public void StartShutdownMsgScanner()
        {

            Thread th = new Thread(new ThreadStart(this.WaitForShutdownMsg));
            th.Name = "WaitForShutdownMsg";
            // A background thread does not keep the process alive, so the endless wait loop cannot
            // hold up application exit.
            th.IsBackground = true;
            th.Start();

        }

        private void WaitForShutdownMsg()
        {
            try
            {
                ///// ACLによる権限を定義。誰でも同期可能にしておく。
                EventWaitHandleSecurity ewhs = new EventWaitHandleSecurity();
                // "WD" is the SDDL alias for the Everyone group, and Modify includes the right to
                // set the event, so processes under other accounts can signal it.
                EventWaitHandleAccessRule ewhar = new EventWaitHandleAccessRule(new SecurityIdentifier("WD"), EventWaitHandleRights.Modify, AccessControlType.Allow);
                ewhs.AddAccessRule(ewhar);

                bool createdNew;
                // Creates the event unsignaled or opens an existing one, in which case the given
                // security is not applied. Auto-reset means each Set releases one wait and the
                // event clears itself again.
                EventWaitHandle ewh = new EventWaitHandle(false, EventResetMode.AutoReset, strNMShutdownMtxName, out createdNew, ewhs);


                while (true)
                {
                    // The 10-second timeout only bounds each wait. A timeout goes straight back to
                    // waiting.
                    if (ewh.WaitOne(10000) == false)
                    {
                        continue;
                    }

                    Debugout("WaitForShutdownMsg: Event wait done. Unlocking.");

                    // Windowの終了を待ち合わせる
                    
                    bool shutdowned = false;
                    for (int retryCount = 0; retryCount < 20; retryCount++)
                    {
                        // Queues the close attempt on the UI thread without waiting for it. The
                        // sleep below gives it time to run before the counter is read.
                        DispatcherOperation dispatcherOp = _dispatcher.BeginInvoke(DispatcherPriority.Normal, new DispatcherOperationCallback(this.EvaluateLastWindowClosedCount), null);
                        
                        Debugout("Sleep time ms " + _windowCloseTimeout);
                        Thread.Sleep(_windowCloseTimeout);

                        // The counter is never reset, so after the first shutdown signal it
                        // already carries earlier counts. It must exceed 3, meaning at least four
                        // calls that found no window left to close, each up to about 1 second
                        // apart; 20 tries give roughly 20 seconds at most.
                        if (_lastWindowClosedCount > _lastWindowCloseSuccessCount)
                        {
                            shutdowned = true;

                            // 「最後の1枚のクローズ」が安定して成功したと判断したので、シャットダウンシーケンスに入る。
                            DispatcherOperation shutdownOp = _dispatcher.BeginInvoke(DispatcherPriority.Normal, new DispatcherOperationCallback(delegate(object arg)
                            {

                                Debugout("Try to shutdown Online Manager. Window close perhaps failed.");

                                _lorravexAppModelMain.ShutdownAppWithoutDisconnectingEstablishedConnections(0);

                                return null;

                            }), null);

                            // Leaves the retry loop without waiting for the queued shutdown to
                            // finish. The outer loop then resumes waiting for the next signal.
                            break;
                        }
                    
                    }

                    if (shutdowned)
                    {
                        continue;
                    }

                    // Reached after 20 attempts without the counter passing the threshold. The
                    // count reached so far carries into the next signal.
                    Debugout("WaitForShutdownMsg: Window close did not succeed. Waiting again.");
                }
                
            }
            catch (Exception ex)
            {
                // Any exception, including failure to create or open the event, ends the worker
                // thread for good. Later signals then go unanswered.
                Debugout("Exception has occurred during waiting for shutdown message." + ex.ToString());
            }

        }


        /// <summary>
        /// Calls to Debugout are removed at compile time unless DEBUGOUT is defined, so their
        /// string concatenations are not evaluated in other builds.
        /// </summary>
        [Conditional("DEBUGOUT")]
        private void Debugout(string str)
        {
            OutputHelper.WriteLine("[tahmscan]" + str);
        }

        /// <summary>
        /// Runs on the dispatcher thread. Its signature matches DispatcherOperationCallback, so arg
        /// is not read and the result is always null.
        /// </summary>
        private object EvaluateLastWindowClosedCount(object arg)
        {
            Debugout("EvaluateLastWindowClosedCount: Call CloseAllTopWindowsBeneathActiveWindow()");
            // A true result means "no window left to close"; only those results advance the
            // counter.
            if (_lorravexAppModelMain.CloseAllTopWindowsBeneathActiveWindow() == true)
            {
                Debugout("EvaluateLastWindowClosedCount: _lastWindowClosedCount " + _lastWindowClosedCount);

                _lastWindowClosedCount++;
            }
            return null;
        }

        
    }
}
