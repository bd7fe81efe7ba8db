using Fendavel.Transferrate;
using Fendavel.CommonUtils;
using System.Net.NetworkInformation;

namespace BELVOLIA.Adaptor
{
    public partial class NetworkStatisticsAdaptor
    {
        /// <summary>
        /// Counts the bytes of the interface; each reading is kept, so the counters stay at the last values
        /// once the interface is gone.
        /// </summary>
        private NetworkStatisticsAdaptor(ITrace tracer, NetworkInterface inter, TransferRate_Source transferRate_Source)
            : base(tracer)
        {
            ParameterTester.TestObjectArgumentsOnNull(inter);

            this._interface = inter;
            this._TransferRate_Source = transferRate_Source;

            this.Received = () => this._lastReceived = this._interface.GetIPv4Statistics().BytesReceived;
            this.Sent = () => this._lastSent = this._interface.GetIPv4Statistics().BytesSent;

            this._ReceivedBytesStartValue = this.Received();
            this._SentBytesStartValue = this.Sent();

            this.BindNetworkEvent(inter);
        }
    }
}
