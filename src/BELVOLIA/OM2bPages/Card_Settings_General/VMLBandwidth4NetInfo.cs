/*
 * Samples the byte counters of the network interface behind the app model's default internet
 * connection once a second and turns them into damped send and receive rates. SetInetConnInfos
 * picks the connection. SetUpPerformanceCounters matches it to a NetworkInterface, seeds two
 * zero-filled histories and starts a timer. Each tick, UpdateBandwidthInfo derives the rates and
 * reports them in kbit/s, then hands the GUI dispatcher delegate a call that reports each rate as
 * a fraction of an adaptive scale. The scale starts at 125000 byte/s, doubles as traffic nears it
 * with _MaxByteRate bounding repeated doubling, and restarts from 125000 when the recent peak
 * falls below a tenth of it.
 */
#define DEBUG_OUT

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Threading;
using Common;
using Fendavel.CommonUtils;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp;
using System.Windows;
using ObmeRia.Model;
using ObmeRia.MView;
using MWindowsFormsHlp;

namespace BELVOLIA.OM2bPages.Card_Settings_General
{
    /// <summary>
    /// Read NetInformation 
    /// </summary>
    class VMLBandwidth4NetInfo 
    {
        private readonly ITAHMAppModelMain _lorravexAppModelMain;
        /// <summary>
        /// _handleBwInfo receives (sent, received) in kbit/s on each tick, _handleBwCtrlManager
        /// receives (sent, received) as fractions of _Current_MaxByteRate, and _resetBwData is
        /// called on stop.
        /// </summary>
        private readonly System.Action _resetBwData;
        private readonly System.Action<double, double> _handleBwInfo;
        private readonly System.Action<double, double> _handleBwCtrlManager;

        protected DoOnDispatcherDelegate _guiDispatcher = null;
        /// <summary>
        /// Set by Start and cleared by Stop; UpdateState re-runs the setup only while it is set.
        /// </summary>
        volatile bool _isActive = false;
        /// <summary>
        /// Starting scale in byte/s, 125000 byte/s being 1,000,000 bit/s; calculateRateRatio also
        /// restarts the scale from it.
        /// </summary>
        private static double CURRENT_BANDWIDTH_MAX_RATE_START = 125000d;

        #region SOME PARAMETERS
        /// <summary>
        /// Length of each rate history; the lists are created with this many zeros and keep that
        /// length, and _measured_max is the peak over all of them.
        /// </summary>
        private static int number_of_values_to_calculate_regression = 20;
        /// <summary>
        /// Only the newest this-many history values enter the damped average.
        /// </summary>
        private static int number_of_values_to_calculate_damping = 5;
        //timer notification time
        private static int PerformanceTimerInterval = 1000;
        //maximum byte receive rate of SELROLIA (50 MBit/s = (( 50.000.000 ) / 8 ) = 6.250.000 Byte)
        private static double MaxSELROLIAByteReceiveRate = 6250000d;
        #endregion

        public VMLBandwidth4NetInfo(ITAHMAppModelMain lorravexAppModelMain,
                         System.Action resetBwData,
                         System.Action<double, double> handleBwInfo,
                         System.Action<double, double> handleBwCtrlManager,
                         DoOnDispatcherDelegate doOnGuiDispatcher)
        {
            // Only the first three arguments are null-checked; handleBwCtrlManager and
            // doOnGuiDispatcher are stored as given.
            ParameterTester.TestObjectArgumentsOnNull(new object[] { lorravexAppModelMain, resetBwData, handleBwInfo});
            _lorravexAppModelMain = lorravexAppModelMain;
            _resetBwData = resetBwData;
            _handleBwInfo = handleBwInfo;
            _handleBwCtrlManager = handleBwCtrlManager;
            _guiDispatcher = doOnGuiDispatcher;
        }

        #region PART A: NetInformation

        private double _currentReceiveRate;
        private double _currentSentRate;

        object _RateLock = new object();
        NetworkInterface _currentNetworkInterface;
        DateTime _now;
        DateTime _last_Measurement;
        IPv4InterfaceStatistics stat;

        /// <summary>
        /// Current scale in byte/s for the ratios; both the send and receive calculations read it
        /// and calculateRateRatio rewrites it.
        /// </summary>
        double _Current_MaxByteRate = CURRENT_BANDWIDTH_MAX_RATE_START;

        LinkedList<double> _ReceiveRateList;
        LinkedList<double> _SentRateList;

        /// <summary>
        /// Counter values from the previous sample, seeded at setup so the first tick measures only
        /// traffic since then.
        /// </summary>
        long _BytesSentLast = 0;
        long _BytesReceivedLast = 0;

        long _BytesSent;
        long _BytesReceived;

        // container for current information str
        string _CurrentInetConnDownloadBitValue;
        string _CurrentInetConnUploadBitValue;

        /// <summary>
        /// Highest measured Rate in byte/s in last measurings period
        /// </summary>
        double _measured_max;
        /// <summary>
        /// MaxImum rate in byte/s that is suportet by phy. interface
        /// </summary>
        double _MaxByteRate;

        /// <summary>
        /// If there is no default connection or no matching interface, no timer runs, but
        /// observation is still flagged active, so a later UpdateState tries the setup again.
        /// </summary>
        public void StartBandwidthOberservation()
        {                               
            //e.g. we waited for a dialup. lets continue..
            SetInetConnInfos();

            _isActive = true;
        }

        public void StopBandwidthOberservation()
        {
            // The timer is stopped and re-setup through UpdateState is suppressed.
            _isActive = false;
            // Disposing stops further ticks, though a callback already running may still finish.
            if (_pcTimer != null)
                _pcTimer.Dispose();
            _resetBwData();
        }
        public void UpdateState(VMDMain state)
        {
            if (state == null) return;
            // Each state change while active repeats the whole setup, which restarts the timer and
            // clears both rate histories.
            if (_isActive)
            {
                SetInetConnInfos();
            }
        }
        private Timer _pcTimer;
        
        /// <summary>
        /// Timer callback on a thread-pool thread, run once per PerformanceTimerInterval ms.
        /// </summary>
        private void UpdateBandwidthInfo(Object state)
        {
            // Exceptions are swallowed so none escapes the thread-pool callback.
            try
            {
                calculateNewAndSaveLastIterationValues();

                // Rates go out as kbit/s (byte/s × 8 / 1024), so 128000 byte/s gives 1000.
                _handleBwInfo(
                          _currentSentRate * 8 / 1024,
                          _currentReceiveRate * 8 / 1024);
                
                // make sure that stored values are from same period
                _CurrentInetConnDownloadBitValue = string.Format(d.R.B(156349),
                       _currentReceiveRate * 8 / 1024);
                _CurrentInetConnUploadBitValue = string.Format(d.R.B(156349),
                       _currentSentRate * 8 / 1024);

                // The delegate reads the rate fields when it runs. Argument order matters: the
                // send ratio is computed first and may change _Current_MaxByteRate, and the
                // receive ratio then reads the updated field.
                _guiDispatcher(new System.Action(delegate { _handleBwCtrlManager(calculateRateRatio(_currentSentRate, _Current_MaxByteRate),
                calculateRateRatio(_currentReceiveRate, _Current_MaxByteRate));}));
            }
            catch (Exception e)
            {
            }
        }

        private void calculateNewAndSaveLastIterationValues()
        {
            _now = DateTime.Now;

            stat = _currentNetworkInterface.GetIPv4Statistics();

            _BytesReceived = stat.BytesReceived;
            _BytesSent = stat.BytesSent;

            
            // If no time has elapsed, secs is 0 and the division yields infinity or NaN; a counter
            // that went backwards yields a negative rate. The damped result is forced to 0 in
            // those cases.
            double secs = (_now - _last_Measurement).TotalSeconds;
            _currentSentRate = CalculateDampedRate((_BytesSent - _BytesSentLast) / secs, _SentRateList);
            if (_currentSentRate < 0 || double.IsInfinity(_currentSentRate) || double.IsNaN(_currentSentRate))
                _currentSentRate = 0;

            _currentReceiveRate = CalculateDampedRate((_BytesReceived - _BytesReceivedLast) / secs, _ReceiveRateList);
            if (_currentReceiveRate < 0 || double.IsInfinity(_currentReceiveRate) || double.IsNaN(_currentReceiveRate))
                _currentReceiveRate = 0;

            // Saved only after both rates are computed, so the next tick measures from this
            // sample.
            _BytesReceivedLast = _BytesReceived;
            _BytesSentLast = _BytesSent;
            _last_Measurement = _now;
        }

        /// <summary>
        /// Returns the largest value, or 0 when every value is at most 0 or the list is empty.
        /// </summary>
        private double GetMaxRate(LinkedList<double> rates)
        {
            double max = 0.0d;

            foreach (double rate in rates)
            {
                if (rate <= max) 
                    continue;
                max = rate;
            }

            return max;
        }
        /// <summary>
        /// calculates the weighted average of the newest number_of_values_to_calculate_damping values 
        /// (inculding the last measurement 'lastrate')
        /// </summary>
        /// <param name="lastrate"></param>
        /// <param name="former_rates"></param>
        /// <returns></returns>
        private double CalculateDampedRate(double lastrate, LinkedList<double> former_rates)
        {
            double Sum = 0.0d;
            double weight_Sum = 0.0d;

            lock (_RateLock)
            {
                // The list keeps its fixed length: the oldest value is dropped from the tail and
                // the new value goes on the head, so the head is always the newest.
                double dysufunctionalRate = former_rates.Last.Value;
                former_rates.RemoveLast();
                var dysufunctionalRateHandle = former_rates.AddFirst(lastrate);

                // A new higher value becomes the peak; only when the dropped value was the peak is
                // the list rescanned, e.g. a peak of 500 leaving while 200 arrives rescans for the
                // next highest. The field is shared, so send and receive samples both update it.
                if (lastrate > _measured_max)
                    _measured_max = lastrate;
                else if (dysufunctionalRate == _measured_max)
                    _measured_max = GetMaxRate(former_rates);

                // Weights are 2^i by position from the head over the first 5 values: the newest
                // gets 1, then 2, 4, 8 and 16, for a total of 31. Values newest-first 31,0,0,0,0
                // give 1; 0,0,0,0,31 give 16.
                int i = 0;
                foreach (double rate in former_rates)
                {
                    if (i >= number_of_values_to_calculate_damping)
                        break;
                    Sum += rate * Math.Pow(2.0, i);
                    weight_Sum += Math.Pow(2.0, i);
                    i++;
                }
            }

            return Sum / weight_Sum;
        }

        /// <summary>
        /// Returns x as a fraction of the scale, possibly replacing _Current_MaxByteRate first.
        /// </summary>
        private double calculateRateRatio(double x, double x_max)
        {
            // Example: scale 1,000,000, x 50,000, peak 80,000 (below 100,000). The scale is
            // rebuilt from 125000, and since 50,000 is under 93,750 it stays 125000, giving a
            // ratio of 0.4.
            if (0.75 * x_max > x)
            {
                if (_measured_max < 0.1 * x_max)
                {
                    _Current_MaxByteRate = x_max = calculate_max_byte_rate(x, CURRENT_BANDWIDTH_MAX_RATE_START);
                }

                return x / x_max;
            }
            else
            {
                // Example: scale 125000, x 600000, _MaxByteRate 12,500,000: doubling goes to
                // 250000, then 500000, then returns 1,000,000, giving a ratio of 0.6.
                _Current_MaxByteRate = x_max = calculate_max_byte_rate(x, x_max);

                return x / x_max;
            }
        }

        /// <summary>
        /// Under 75% of x_max the scale is kept. Between that and twice x_max one doubling is
        /// returned. Above twice x_max it keeps doubling recursively, or returns _MaxByteRate once
        /// the doubled value exceeds it.
        /// </summary>
        private double calculate_max_byte_rate(double x, double x_max)
        {
            if (x < 0.75 * x_max)
                return x_max;
            if (x > 2 * x_max && 2 * x_max < _MaxByteRate)
                return calculate_max_byte_rate(x, 2 * x_max);
            if (x > 2 * x_max && 2 * x_max > _MaxByteRate)
                return _MaxByteRate;
            return 2 * x_max;
        }

        delegate bool InterfaceComparer(NetworkInterface inter);
        
        private void SetUpPerformanceCounters(CMIOB_Connection connection_to_use)
        {
            // A null connection leaves any running timer untouched.
            if (null == connection_to_use) return;

            try
            {
                InterfaceComparer ByID_Comp = inter =>
                {
                    // new Guid(inter.Id) throws for an Id not in GUID form, which ends the setup
                    // in the catch below.
                    if (connection_to_use.AdapterGUID.CompareTo(new Guid(inter.Id)) == 0)
                    {
                        _currentNetworkInterface = inter;
                        return true;
                    }
                    return false;
                };

                InterfaceComparer ByName_Comp = inter =>
                {
                    // RAS connections are matched by comparing the interface description with the
                    // RAS entry name.
                    if (inter.Description == connection_to_use.RASEntryName)
                        return true;
                    return false;
                };

                InterfaceComparer Comp = connection_to_use.eConnectionType == ConnectionType.RAS
                    ? ByName_Comp : ByID_Comp;

                NetworkInterface[] interfaceArray = NetworkInterface.GetAllNetworkInterfaces();
                for (int i = 0; i < interfaceArray.Length; i++)
                {
                    NetworkInterface inter = interfaceArray[i];
                    if (Comp(inter))
                    {
                        _currentNetworkInterface = inter;
                        break;
                    }
                }
                // _currentNetworkInterface is not cleared before the search, so an interface found
                // earlier stays in use when nothing matches now.
                if (_currentNetworkInterface == null) return;

                // Fresh zero-filled histories are swapped in under _RateLock; after each restart
                // the damped rate climbs up from 0.
                lock (_RateLock)
                {
                    // [0] = Last Measurement
                    _ReceiveRateList = new LinkedList<double>(new double[number_of_values_to_calculate_regression]);
                    _SentRateList = new LinkedList<double>(new double[number_of_values_to_calculate_regression]);
                }

                // if there runs a timer: kill it.                
                if (_pcTimer != null)
                    _pcTimer.Dispose();

                // The baseline time and counters are taken before the new timer starts, so its
                // first tick measures from here.
                _last_Measurement = DateTime.Now;
                stat = _currentNetworkInterface.GetIPv4Statistics();

                // For any connection type not listed, the method returns after the old timer was
                // disposed, leaving no sampling running.
                switch (connection_to_use.eConnectionType)
                {
                    case ConnectionType.LAN:
                    case ConnectionType.WLAN:
                        {
                            // Speed is in bit/s, so 100,000,000 gives 12,500,000 byte/s.
                            _MaxByteRate = _currentNetworkInterface.Speed / 8d;
                        }
                        break;
                    case ConnectionType.RAS:
                    case ConnectionType.MBN:
                        {
                            _MaxByteRate = MaxSELROLIAByteReceiveRate;
                        }
                        break;
                    default:
                        return;
                }

                _BytesReceivedLast = stat.BytesReceived;
                _BytesSentLast = stat.BytesSent;

                // The first tick comes after one interval, then one every interval.
                _pcTimer = new Timer(UpdateBandwidthInfo, null, PerformanceTimerInterval, PerformanceTimerInterval);       

            }
            catch (Exception e)
            {
                // Any failure leaves sampling off; under a debugger, execution breaks here.
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
            }
            
        }

        private void SetInetConnInfos()
        {
           // Without a default internet connection, the current setup stays as it is.
           CMIOB_Connection _defaultInet = _lorravexAppModelMain.GetDefaultInetConnection();
            if (_defaultInet != null)
            {
                SetUpPerformanceCounters(_defaultInet);
            }
        }
        #endregion

        #region debugging

        /// <summary>
        /// Calls compile only where DEBUG_OUT is defined, as this file does at its top.
        /// </summary>
        [Conditional("DEBUG_OUT")]
        private void Debugout(string str)
        {
            OutputHelper.WriteLine(d.R.B(156474) + str);
        }
        [Conditional("DEBUG_OUT")]
        private void Debugout(string str, params object[] args)
        {
            OutputHelper.WriteLine(d.R.B(156474) + String.Format(str, args));
        }

        /// <summary>
        /// Calls are removed unless EXCESSIVE_DEBUG_OUT is defined for the compilation.
        /// </summary>
        [Conditional("EXCESSIVE_DEBUG_OUT")]
        private void DebugoutEx(string str)
        {
            OutputHelper.WriteLine(d.R.B(156474) + str);
        }
        [Conditional("EXCESSIVE_DEBUG_OUT")]
        private void DebugoutEx(string str, params object[] args)
        {
            OutputHelper.WriteLine(d.R.B(156474) + String.Format(str, args));
        }

        #endregion
    }
}
