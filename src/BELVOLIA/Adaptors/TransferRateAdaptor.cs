using System;
using Fendavel.CommonUtils;
using Fendavel.Transferrate;
using System.Windows;
using MCommon;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.Model;
using System.Windows.Threading;

namespace BELVOLIA.Adaptors
{
    /// <summary>
    /// Forwards reset notifications from the shared transfer rate source to its own subscribers;
    /// registration calls are accepted but not acted on here.
    /// </summary>
    public class TransferRateAdaptor : IRegisterForTransferRate, IDisposable
    {
        protected ITraceFactory _tFactory;
        private ITrace _tracer = null;
        protected InformationSource _transferRateInformation;
        protected readonly IOM2b_ModelMain _om2bMM;
        /// <summary>
        /// Set to false in the constructor and not changed anywhere in this class.
        /// </summary>
        volatile bool _IsInit = false;

        public TransferRateAdaptor(ITraceFactory tFactory,
                                    IOM2b_ModelMain om2bMM)
        {
            ParameterTester.TestObjectArgumentsOnNull(tFactory, om2bMM);

            _tFactory = tFactory;
            // Replaces the null tracer set at declaration with the debug tracer named
            // "FormatForm".
            _tracer = tFactory.GetDebugTracer(@"FormatForm");
            _transferRateInformation = InformationSource.GetInstance(_tFactory);
            // Subscribed in the constructor and only removed in Dispose, so an undisposed adaptor
            // stays reachable from the shared source.
            _transferRateInformation.SourceResetted += RaiseSourceResetted;
            _om2bMM = om2bMM;
            _IsInit = false;
        }

      

        /// <summary>
        /// Init and Cleanup must be called in pairs, or the handler stays attached to the main
        /// state management.
        /// </summary>
        void Init()
        {
            _om2bMM.GetMainStateMgmt().MainStateChanged += OnlineStateChanged;
        }

        void Cleanup()
        {
            _om2bMM.GetMainStateMgmt().MainStateChanged -= OnlineStateChanged;
        }

        void OnlineStateChanged(object sender, VMDMainStateEventArgs e)
        {
        }

        public void RegisterWithSource(
           BwInfoHandler handler,
           ITrace tracer,
              ErrorDelegate onError,
              string Name)
        {
        }

        public void RegisterWithSource(
            BwInfoHandler handler,
            ITrace tracer,
               Normalizer uploadNormalizer,
               Normalizer downloadNormalizer,
               ErrorDelegate onError,
               string Name)
        {
        }

        public bool UnregisterFromSource(
            BwInfoHandler handler)
        {
            return true;
        }

        private void RaiseSourceResetted(object sender, ResettedEventArgs args)
        {
            // Copies the delegate first so a subscriber leaving between the null check and the
            // call cannot cause a null call.
            EventHandler<ResettedEventArgs> l_sourceResetted = SourceResetted;
            if(l_sourceResetted != null)
            {
                l_sourceResetted(sender, args);
            }
        }

        public event EventHandler<ResettedEventArgs> SourceResetted;

        protected volatile bool _disposed = false;
        /// <summary>
        /// Repeat calls return at once; the flag is set last, so an exception while unsubscribing
        /// leaves the object not marked disposed.
        /// </summary>
        public virtual void Dispose()
        {
            if(_disposed)
            {
                return;
            }

            _transferRateInformation.SourceResetted -= RaiseSourceResetted;
            GC.SuppressFinalize(this);
            _disposed = true;
        }
    }
}
