using Fendavel.CommonUtils;
using System;
using Fendavel.MSystemHlp; 

using Fendavel.Transferrate;

namespace BELVOLIA.Adaptor
{
    public partial class TR64RouterStatisticsAdaptor : BandwidthStatisticsAdaptor
    {
        #region Methods
        ~TR64RouterStatisticsAdaptor()
        {
            if (this._callBackImpl != null)
                this._callBackImpl.InfoCMIOB_TR64Router_Changed -= TR64signal; 
        }
        #endregion 

        // Router Serial Number: because of it, the adaptor will be linked to the correct router 
        private string serialNumber; 

        private MCommon.MInfraISClientInfoCBImpl _callBackImpl; 

        private object Lock; // protect all write / read me access
        private long _uploadBase; // upload base derived from historical data 
        private long _downloadBase; // download base derived from historical data  
        private long _ReceivedBytes; // current value NetUpDownBytes quad; new upload value - old upload value (already recosted) 
        private long _SentBytes; // current value NetUpDownBytes quad; new down value - old down value (already recosted) 

        TransferRate_Source _TransferRate_Source; 

        private DoWithLambdaCatch __catcher;

        private void DoLockedWithCatch(Action act)
        {
            __catcher.Invoke(() =>
            {
                lock (this.Lock)
                {
                    act.Invoke(); 
                }
            }); 
        }

        public static TR64RouterStatisticsAdaptor Create(
            ITrace tracer, 
            Fendavel.MInfraIS2.Info.CMIOB_TR64Router router, 
            MCommon.MInfraISClientInfoCBImpl callBackImpl, 
            long uploadBase, 
            long downloadBase
            , TransferRate_Source transferRate_Source)
        {
            return new TR64RouterStatisticsAdaptor(tracer, router, callBackImpl, uploadBase, downloadBase, transferRate_Source); 
        }

        private void TR64signal(object sender, MCommon.MISCBCustomEventArgs<Fendavel.MInfraIS2.Info.CMIOB_TR64Router> event_args)
        {
            // The callback fires for every router; only events for this adaptor's serial number
            // are applied.
            if (event_args.Data.Serialnumber != this.serialNumber)
            {
                return; 
            }

            this.SignalRouter(event_args.Data); 
        }

        private void SignalRouter(Fendavel.MInfraIS2.Info.CMIOB_TR64Router router)
        {
            this.DoLockedWithCatch(() =>
            {
                var old_rec = this._ReceivedBytes; // remember old values 
                var old_up = this._SentBytes; // remember old values 

                // Router counters can restart, so the bases absorb the jump to keep base plus
                // current continuous.
                this._ReceivedBytes = (long)router.NetDownBytes; 
                this._SentBytes = (long)router.NetUpBytes; 

                            // ReceivedBytes = oldDownValue + Dv
                            // SentBytes = oldUPvalue + Uv
                if (this._ReceivedBytes < old_rec) this._downloadBase += (old_rec - this._ReceivedBytes); 
                if (this._SentBytes < old_up) this._uploadBase += (old_up - this._SentBytes); 
            }); 
        }

        public override long GetReceivedBytes()
        {
            var ret = 0L; 
            this.DoLockedWithCatch(() =>
            {
                // Total received is the accumulated base plus the router's latest raw counter.
                ret = this._downloadBase + this._ReceivedBytes; 
            }); 

            return ret; 
        }

        public override long GetSentBytes()
        {
            var ret = 0L; 
            this.DoLockedWithCatch(() =>
            {
                ret = this._uploadBase + this._SentBytes; 
            }); 

            return ret; 
        }

        public override long GetInterval()
        {
            // Always -1: the router path provides no measured interval.
            return -1; 
        }
        public override TransferRate_Source GetTransferRate_Source()
        {
            return _TransferRate_Source; 
        }
    }
}
