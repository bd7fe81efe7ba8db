using System;
using System.Threading;
using System.Diagnostics;

namespace MCommon.Dialer.HSSession
{
    /// <summary>
    /// Base for keep-alive tickers: a background thread waits on an abort event with a timeout, and
    /// each timeout runs HandleTickerOnTimer once. Subclasses override that method and Start.
    /// </summary>
    internal class WlanAliveTicker
    {
        /// <summary>
        /// This lock is static, so it is shared by every ticker instance, and at most one tick runs
        /// at a time across all of them.
        /// </summary>
        private static Object SyncObject = new Object();

        protected HttpSession m_pcWLanSession;
        protected UInt32 m_nTickerTimerEventID;
        public System.Net.WebExceptionStatus m_dwErrorFromInternet;

        
        // Members to implement the timer to do the proof of live request
        private System.Threading.Thread timerThread;

        /// <summary>
        /// wait handle array access helpers
        /// </summary>
        private AutoResetEvent[] m_mtxList;
        /// <summary>
        /// Index of the abort event in m_mtxList. WaitAny returns this value when Stop sets the
        /// event.
        /// </summary>
        private const int m_idxAbort = 0;

        /// <summary>
        /// The wait period in seconds. Start resets it to 2 before the thread starts, and
        /// SetAction overwrites it afterwards.
        /// </summary>
        private int ActiveInterval = 0;

        private TickerEvents m_pcTickerEvents;
        public void SetTickerEvent(TickerEvents pcTickerEvents)
        {
            this.m_pcTickerEvents = pcTickerEvents;
        }

        /// <summary>
        ///  Each class derived from WlanAliveTicker must overwrite this function to handle
        ///  the timer event.
        ///   wParam is the result from the keep alive attempt
        /// </summary>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        /// <returns></returns>
        public virtual WLANERRES SignalTimerSec(long wParam, long lParam, out long pResult)
        {
            pResult = 0;
            return WLANERRES.NONE;
        }

        public class TickerEvents
        {
            public enum ETICKEVENTS : int
            {
                Ticker_InetError = 2, // internet communication error
                Ticker_NavError = 3, // Page can't be opened, already redirected page
                Ticket2Gateway_InetError = 4,
                Ticket2Gateway_NavError = 5,
                Ticker_OnTimerResult = 6, // Result that comes with timer event
                Ticket2Gateway_OnTimerResult = 7,
                Ticket2Gateway_ = 8,
            }

            public virtual WLANERRES OnTickerEvent(ETICKEVENTS eEvent, WLANERRES wParam, long lParam)
            {
                return wParam;
            }

            public virtual WLANERRES OnTickerEvent(ETICKEVENTS eEvent, System.Net.WebExceptionStatus wParam, string strP)
            {
                return WLANERRES.NONE;
            }
        };

        public WlanAliveTicker(HttpSession pcWLanSession)
        {
            m_pcWLanSession = pcWLanSession;
            // Starting value for the tick counter. timerCb increments it before each tick and
            // wraps it back to 42 after 999999.
            m_nTickerTimerEventID = 42;   // just a number
            m_dwTickerTimeout = 0;
        }

        public WLANERRES SignalTickerEvent(TickerEvents.ETICKEVENTS eEvent, WLANERRES wParam, long lParam)
        {
            if (m_pcTickerEvents != null)
            {
                return m_pcTickerEvents.OnTickerEvent(eEvent, wParam, lParam);
            }
            return wParam;
        }

        public WLANERRES SignalTickerEvent(TickerEvents.ETICKEVENTS eEvent, System.Net.WebExceptionStatus wParam, string strP)
        {
            if (m_pcTickerEvents != null)
            {
                return m_pcTickerEvents.OnTickerEvent(eEvent, wParam, strP);
            }
            return WLANERRES.NONE;
        }



        /// <summary>
        /// Creates the thread but does not start it, so Start must still call timerThread.Start.
        /// </summary>
        private long Init(string pszClassName)
        {
            

            timerThread = new Thread(new ThreadStart(timerCallback));
            timerThread.Name = pszClassName + " timer";
            // Don't let the thread block termination of the program
            timerThread.IsBackground = true;

            return 0;
        }

        private void Cleanup()
        {
        }

        private long AdditionalSecTimerEvent(long nIDEvent, long uElapseSec)
        {
            return nIDEvent;
        }

        /// <summary>
        /// Only ActiveInterval changes the tick period, and the new value applies from the next
        /// wait. The return value comes from AdditionalSecTimerEvent, which returns the event ID,
        /// so it is true whenever that ID is nonzero.
        /// </summary>
        public bool SetAction(long dwTimout)
        {
            bool bRet = false;

            // The value is narrowed to int. If it is zero or negative, WaitAny gets a zero or
            // negative TimeSpan.
            ActiveInterval = (int)dwTimout;  // timeout in seconds.

            // first make a timer, so we are not stuck here

            m_nTickerTimer = AdditionalSecTimerEvent(m_nTickerTimerEventID, m_dwTickerTimeout);

            if (m_nTickerTimer != 0)  // successful
            {
                bRet = true;  // don't interfere
            }

            // success
            return bRet;
        }

       
       

        /// <summary>
        /// Runs one tick. TryEnter skips the tick instead of queueing it when another tick is still
        /// running. Any result other than NONE stops the ticker, and exceptions are swallowed so
        /// the timer thread keeps going.
        /// </summary>
        private void timerCb(object state)
        {
          
                // Accept only one thread per enty
                if (Monitor.TryEnter(SyncObject))
                {
                    try
                    {
                        WLANERRES wRet = WLANERRES.NONE;
                        // The ID counts ticks. The subclass derives its dump file name from it, so
                        // the first tick produces file number 1.
                        m_nTickerTimerEventID++;

                        if (m_nTickerTimerEventID > 999999)
                        {
                            m_nTickerTimerEventID = 42;   // just a number
                        }
                        wRet = HandleTickerOnTimer();

                        if (wRet != WLANERRES.NONE)
                        {
                            // Stop sets the abort event, so the wait loop ends on its next
                            // WaitAny.
                            Stop(); // shutdown the timer...
                        }
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        Monitor.Exit(SyncObject);
                    }
                }
           
        }

        /// <summary>
        ///  Called periodically, sometimes because no requests have been made lately, sometimes as a result of a failure
        ///  the provider should react in this function and perform a request, etc.
        /// </summary>
        /// <returns></returns>
        public virtual WLANERRES HandleTickerOnTimer()
        {
            return WLANERRES.NONE;
        }

        //*********************************  Timer ***************************
        // Dead Man Thread for timer

        internal void timerCallback()
        {

            // This is a single-element array, so WaitAny returns either 0 (abort) or WaitTimeout.
            m_mtxList = new AutoResetEvent[1];
            m_mtxList[0] = _AbortMutex;

            try
            {
                bool fDone = false;

                while (!fDone)
                {
                    // The interval is read again on every pass, so a change made by SetAction
                    // during a wait applies from the next wait.
                    TimeSpan waitTime = new TimeSpan(0, 0, 0, ActiveInterval);
                    int eventThatSignaled = WaitHandle.WaitAny(m_mtxList, waitTime, false);

                    if (eventThatSignaled == m_idxAbort)
                    {
                        fDone = true;
                    }
                    else if (WaitHandle.WaitTimeout == eventThatSignaled)
                    {
                        timerCb(this);

                    }
                    else
                    {
                        fDone = true;
                    }
                }
            }
            catch (ThreadAbortException)
            {
                // Cancels the abort so the thread can end normally instead of rethrowing.
                Thread.ResetAbort();

            }
            catch (Exception)
            {
            }
        }



               
        /// <summary>
        /// external setting of AbortMutex.
        /// </summary>
        private AutoResetEvent _AbortMutex = new AutoResetEvent(false);

        //
        // Timer and Helpers
        //
        long m_nTickerTimer;
        long m_dwTickerTimeout;



        //
        // TICKER START
        //

        /// <summary>
        ///  Should be overridden in clients, and called as initializer
        /// </summary>
        /// <param name="pcTickerEvents"></param>
        /// <returns></returns>
        public virtual long Start(TickerEvents pcTickerEvents)
        {
            // Init builds a new thread on every call, so each Start begins with a fresh thread.
            long lRet = Init("TickerWnd");

            if (lRet == 0)
            {
                // default 
                ActiveInterval = 2;  // repeat every two seconds to keep the timer alive; 
                                     //        SetAction lets it run with the wished length
                timerThread.Start();
                // The listener is set after the thread starts. The first tick fires only after
                // ActiveInterval seconds, which gives time for the listener to be attached.
                SetTickerEvent(pcTickerEvents);
            }
            return lRet;
        }


        /// <summary>
        /// To be embedded in providers
        /// </summary>
        /// <returns></returns>
        public virtual WLANERRES Stop()
        {
            // Shut down timer 
            if (_AbortMutex != null)
            {
                _AbortMutex.Set();
            }

            // Clears the listener so that a tick still in progress reports no more events.
            SetTickerEvent(null);
            Cleanup();

            return WLANERRES.NONE;
        }


        // TICKER STOP

        [Conditional("TRACE_ON")]
        private void Trace(string str)
        {
        }
    }
}
