/*
 * Placeholder statistics source with nothing behind it: the byte counts and the interval are
 * always zero, and the rate source is always notConnected.
 */
using Fendavel.CommonUtils;
using Fendavel.Transferrate;

namespace BELVOLIA.Adaptor
{
    public class DummyStatistics : IGetBandwidthStatistics
    {
        public long GetReceivedBytes()
        {
            return 0;
        }

        public long GetSentBytes()
        {
            return 0;
        }

        public long GetInterval()
        {
            return 0;
        }

        public TransferRate_Source GetTransferRate_Source()
        {
            return TransferRate_Source.notConnected;                        
        }
    }
}
