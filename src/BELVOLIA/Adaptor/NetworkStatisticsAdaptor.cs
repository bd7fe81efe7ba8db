/*
 * Bandwidth source backed by a local NetworkInterface. Received and sent byte counts come from
 * swappable delegates read under delLock, and the interval is measured between successive calls. A
 * handler on the system-wide address-change event checks whether the interface still exists. If it
 * is gone, the handler swaps both delegates to return the stored last values, so the counts stop
 * changing. The finalizer detaches that handler.
 */
using System;
using System.Linq;
using Fendavel.Transferrate;
using Fendavel.CommonUtils;
using System.Net.NetworkInformation;

namespace BELVOLIA.Adaptor
{
    public partial class NetworkStatisticsAdaptor : BandwidthStatisticsAdaptor
    {
        
        #region Methods

        ~NetworkStatisticsAdaptor()
        {
            System.Net.NetworkInformation.NetworkChange.NetworkAddressChanged -= AvailabilityChanged;
        }

        #endregion

        private delegate long CalcDelegate(); 

        private NetworkInterface _interface; 
        
        private CalcDelegate Received;
        private CalcDelegate Sent;

        private long _lastReceived;  
        private long _lastSent;  

        TransferRate_Source _TransferRate_Source; 

        /// <summary>
        /// Guards Received and Sent, so a getter never invokes a delegate while the event handler
        /// is replacing it.
        /// </summary>
        private object delLock = new object(); 

        private void BindNetworkEvent(System.Net.NetworkInformation.NetworkInterface inter)
        {
            System.Net.NetworkInformation.NetworkChange.NetworkAddressChanged += AvailabilityChanged; 
        }

        private void AvailabilityChanged(object sender, EventArgs e)
        {            
            var currInters = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces(); 

            // The interface counts as gone only when no current interface has its Id; a null
            // interface list is treated the same way.
            if ((currInters == null) || (currInters.Where(i => (i.Id == _interface.Id)).Count() == 0))
            {
                this._tracer.Writeline("interface unavailable: {0}", this._interface.Description); 
                
                lock (delLock)
                {
                    Received = () => this._lastReceived; 
                    Sent = () => this._lastSent;
                }
            }
        }

        public static IGetBandwidthStatistics Create(NetworkInterface inter, ITrace tracer, TransferRate_Source transferRate_Source)
        {
            return new NetworkStatisticsAdaptor(tracer, inter, transferRate_Source); 
        }

        /// <summary>
        /// Any failure in the delegate is traced and rethrown as ApplicationException with the
        /// original as the inner exception. GetSentBytes does the same.
        /// </summary>
        public override long GetReceivedBytes()
        {
            try 
            {
                lock (delLock)
                {
                    return Received.Invoke(); 
                }
            }
            catch(Exception ex)
            {
                _tracer.TraceException(ex); 

                throw new ApplicationException("Could not retrieve received bytes", ex); 
            }
        }

        public override long GetSentBytes()
        {
            try
            {
                lock (delLock)
                {
                    return Sent.Invoke(); 
                }
            }
            catch(Exception ex)
            {
                _tracer.TraceException(ex); 

                throw new ApplicationException("Could not retrieve sent bytes", ex); 
            }
        }

        private DateTime _lastCall = new DateTime(); 

        /// <summary>
        /// The default DateTime marks "never called". The first call only stores the time and
        /// returns -1. Later calls return whole seconds since the previous call, truncated, so
        /// calls 2.7 s apart give 2.
        /// </summary>
        public override long GetInterval()
        {
            if (_lastCall == new DateTime())
            {
                _lastCall = DateTime.Now; 
                return -1; // return false value 
            }

            var curr = DateTime.Now;
            var ret = curr.Subtract(_lastCall).TotalSeconds;
            _lastCall = curr; // store new value for later 
            return (int)ret;
        }

        public override TransferRate_Source GetTransferRate_Source()
        {
            return _TransferRate_Source; 
        }
    }
}
