using Fendavel.CommonUtils;

using Fendavel.Transferrate;

namespace BELVOLIA.Adaptor
{
    public partial class TR64RouterStatisticsAdaptor
    {
        /// <summary>
        /// Follows the byte counters of the router with that serial number, starting from the bases of
        /// earlier sessions.
        /// </summary>
        private TR64RouterStatisticsAdaptor(
            ITrace tracer,
            Fendavel.MInfraIS2.Info.CMIOB_TR64Router router,
            MCommon.MInfraISClientInfoCBImpl callBackImpl,
            long uploadBase,
            long downloadBase,
            TransferRate_Source transferRate_Source)
            : base(tracer)
        {
            ParameterTester.TestObjectArgumentsOnNull(router, callBackImpl);

            this.Lock = new object();
            this.serialNumber = router.Serialnumber;
            this._callBackImpl = callBackImpl;
            this._uploadBase = uploadBase;
            this._downloadBase = downloadBase;
            this._TransferRate_Source = transferRate_Source;
            this.__catcher = LambdaCatchCreator.Create(ExceptionInfo.Default(e => this._tracer.TraceException(e)));

            this._callBackImpl.InfoCMIOB_TR64Router_Changed += TR64signal;
        }
    }
}
