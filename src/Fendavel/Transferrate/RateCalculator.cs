/*
 * Turns byte counters from an IGetBandwidthStatistics into bytes per second. It subtracts the
 * previous reading and divides by the wall-clock seconds elapsed since then. The constructor takes
 * a first reading, so the first CalculateRates covers only the time since construction. The last
 * counters and timestamp change on every call and are not synchronized.
 */
using System;
using System.Net.NetworkInformation;
using Fendavel.CommonUtils;

namespace Fendavel.Transferrate {
  public class RateCalculator {
    public class Rates {
      public double ReceivedRate;
      public double SentRate;
      public long Interval;
      public TransferRate_Source TransferRate_Source;
    }

    DoWithLambdaCatch __catch;
    ITraceFactory _tFactory;

    IGetBandwidthStatistics _currentNetworkStatistics;
    long   _bytesSentLast;
    long   _bytesReceivedLast;

    DateTime _now = DateTime.Now;
    DateTime _timeOfLastMeasurement = DateTime.Now;

    RateCalculator(ITraceFactory tFactory, IGetBandwidthStatistics stat) {
      ParameterTester.TestObjectArgumentsOnNull(tFactory, stat);      
      _currentNetworkStatistics   = stat;
      _tFactory                   = tFactory;
      __catch = LambdaCatchCreator.CreateTraceCatcher(_tFactory.GetDebugTracer());
      DoCalculateRates();
    }   

    #region static
    public static RateCalculator Create(ITraceFactory tFactory, IGetBandwidthStatistics inter) {
      return new RateCalculator(tFactory, inter);
    }
    #endregion

    #region transfer rate calculation
    /// <summary>
    /// If an ArithmeticException occurs, it is traced and the zero rates with notConnected set here
    /// are returned.
    /// </summary>
    public Rates CalculateRates() {
      Rates retVal = new Rates() { ReceivedRate = 0, SentRate = 0, Interval = 0, TransferRate_Source = TransferRate_Source.notConnected };
      __catch.Invoke(
        () => { retVal = DoCalculateRates(); },
        ExceptionInfo.Case<ArithmeticException>(e => { _tFactory.GetDebugTracer().Writeline("Catched arithmetic exception of wideType: {0}. Rate will be zero.", e.GetType().Name); })
        );
      return retVal;
    }
    
    /// <summary>
    /// Example: last 1000, current 5000, span 2.0 gives 2000 B/s. A lower current value (counter
    /// reset) gives a negative result, and a zero span gives infinity or NaN; each of these becomes
    /// 0.
    /// </summary>
    double SafeRateCalculation(double lastValue, double currentValue, double span) {
      double differenceValue = (currentValue - lastValue)/span;

      if (differenceValue < 0 || double.IsInfinity(differenceValue) || double.IsNaN(differenceValue)) { // infinity or negative or NaN belongs to wrap around => what to do... set rate to zero...
        differenceValue = 0;
      }
      return differenceValue;
    }

    Rates DoCalculateRates() {
      DateTime now = DateTime.Now;
      double timeSpan = (now - _timeOfLastMeasurement).TotalSeconds;
      Rates retVal = new Rates();
      retVal.SentRate = SafeRateCalculation(_bytesSentLast, _currentNetworkStatistics.GetSentBytes(), timeSpan);
      retVal.ReceivedRate = SafeRateCalculation(_bytesReceivedLast, _currentNetworkStatistics.GetReceivedBytes(), timeSpan);
      // Interval and source are copied from the statistics object, not computed.
      retVal.Interval = _currentNetworkStatistics.GetInterval();
      retVal.TransferRate_Source = _currentNetworkStatistics.GetTransferRate_Source();

      // The counters are read again to form the next baseline, and now becomes the next start
      // time.
      _bytesSentLast = _currentNetworkStatistics.GetSentBytes();
      _bytesReceivedLast = _currentNetworkStatistics.GetReceivedBytes();
      _timeOfLastMeasurement = now;
      return retVal;
    }
    #endregion
  }
}
