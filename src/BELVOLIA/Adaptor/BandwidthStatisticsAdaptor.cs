/*
 * Abstract base for bandwidth statistics sources. Derived classes supply the received and sent
 * byte counts, the measurement interval and the rate source, and the constructor checks and stores
 * the shared tracer.
 */
using Fendavel.Transferrate;
using Fendavel.CommonUtils;

namespace BELVOLIA.Adaptor
{
    public abstract class BandwidthStatisticsAdaptor : IGetBandwidthStatistics
    {
        protected long _ReceivedBytesStartValue; 
        protected long _SentBytesStartValue; 

        protected ITrace _tracer;

        #region overrides
        public abstract long GetReceivedBytes(); 

        public abstract long GetSentBytes(); 

        public abstract long GetInterval();

        public abstract TransferRate_Source GetTransferRate_Source(); 

        #endregion overrides

        protected BandwidthStatisticsAdaptor(ITrace tracer)
        {
            // Rejects a null tracer up front, so derived classes can use _tracer without their own
            // check.
            ParameterTester.TestObjectArgumentsOnNull(tracer); 
            _tracer = tracer; 
        }
    }
}
