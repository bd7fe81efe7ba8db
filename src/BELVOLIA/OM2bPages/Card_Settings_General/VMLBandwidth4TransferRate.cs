/*
 * Relays bandwidth figures from a transfer-rate source obtained from the app model instead of
 * sampling counters itself. Start resets the shown data, subscribes to the source's reset event
 * and registers BwInfoHandler with converters scaling values by 8/1024. Stop undoes both and
 * resets again. Each report goes first to the control-manager callback with its interval, then to
 * the info callback with the source kind. _isActive makes a repeated Start or Stop return early.
 */
#define DEBUG_OUT

using System;
using System.Diagnostics;
using Fendavel.CommonUtils;
using Fendavel.MSystemHlp;
using Fendavel.Transferrate;
using System.Windows;
using ObmeRia.Model;
using ObmeRia.MView;
using MWindowsFormsHlp;

namespace BELVOLIA.OM2bPages.Card_Settings_General
{
    class VMLBandwidth4TransferRate : IBandWidthTransferer
    {
        private readonly ITAHMAppModelMain _lorravexAppModelMain;

        IRegisterForTransferRate _transferRateSource = null;
        ITraceFactory _tFactory;

        private readonly System.Action _resetBwData; 
        private readonly System.Action<double, double, TransferRate_Source> _handleBwInfo; 
        private readonly System.Action<double, double, long> _handleBwCtrlManager;

        /// <summary>
        /// Guards Start and Stop so each registers or unregisters only once per cycle.
        /// </summary>
        private volatile bool _isActive = false;

        public VMLBandwidth4TransferRate(ITAHMAppModelMain lorravexAppModelMain,
                         System.Action resetBwData,
                         System.Action<double, double, TransferRate_Source> handleBwInfo,
                         System.Action<double, double, long> handleBwCtrlManager)
        {
            // handleBwCtrlManager is not null-checked.
            ParameterTester.TestObjectArgumentsOnNull(new object[] { lorravexAppModelMain, resetBwData, handleBwInfo });
            _lorravexAppModelMain = lorravexAppModelMain;
            _resetBwData = resetBwData;
            _handleBwInfo = handleBwInfo;
            _handleBwCtrlManager = handleBwCtrlManager;
            // Tracer output is routed through Debugout.
            _tFactory = TraceFactory.Create(delegate(string str, object[] args) { Debugout(str, args); });
        }
        #region IBandWidthTransferer Members

        void IBandWidthTransferer.StartBandwidthOberservation()
        {
            Debugout(d.R.B(129071));            
            if (_isActive) 
                { Debugout(d.R.B(129152)); return; }

            // The reset runs before registration, so figures from an earlier session are cleared
            // before new reports arrive.
            _resetBwData();

            //// start source
            InitTransferRateInformationSource();
            _isActive = true;
        }

        void IBandWidthTransferer.StopBandwidthOberservation()
        {
            Debugout(d.R.B(129261));
            if (!_isActive)
            { Debugout(d.R.B(129340)); return; }

            _isActive = false;
            UninitTransferRateInformationSource();
            _resetBwData();
        }

        #endregion

        #region Transfer-Rate Source

        private void InitTransferRateInformationSource()
        {
            Debugout(d.R.B(129439));

            //// init transfer rate source
            if (_transferRateSource == null)
            {
                // The source is fetched and registered only when none is held, so a later Start
                // reuses nothing stale after Stop has cleared it.
                _transferRateSource = _lorravexAppModelMain.GetTransferRateInformationSource();
                _transferRateSource.SourceResetted+=new EventHandler<ResettedEventArgs>(_transferRateSource_SourceResetted);

                // Both converters compute value × 8 / 1024, e.g. 1024 becomes 8; exceptions
                // reported by the source go to an empty handler.
                _transferRateSource.RegisterWithSource(BwInfoHandler, _tFactory.GetDebugTracer(),
                    delegate(double value) { return ((value*8)/1024); },
                    delegate(double value) { return ((value*8)/1024); },
                    delegate(Exception e) {},
                    d.R.B(130263));
            }    
        }

        /// <summary>
        /// On a source reset, the displayed rates are set to 0 for that source kind before the data
        /// is reset.
        /// </summary>
        void _transferRateSource_SourceResetted(object sender, ResettedEventArgs e)
        {
            Debugout(d.R.B(129532));
            _handleBwInfo(0, 0, e.transferRate_Source);
            _resetBwData();
        }

        /// <summary>
        /// For example, 128000 becomes 1000.
        /// </summary>
        private double NormTokBitperSecond(double value)
        {
            return ((value * 8) / 1024);
        }

        private void UninitTransferRateInformationSource()
        {
            Debugout(d.R.B(129627));
            if (_transferRateSource != null)//destroy it if it still doesnt.
            {
                // Removing with a new delegate instance works because delegates compare by target
                // and method, so it matches the handler added at init.
                _transferRateSource.SourceResetted-=new EventHandler<ResettedEventArgs>(_transferRateSource_SourceResetted);
                _transferRateSource.UnregisterFromSource(BwInfoHandler);
                _transferRateSource = null;
            }
        }

        /// <summary>
        /// Called by the source for each report; the control manager is notified before the info
        /// callback.
        /// </summary>
        private void BwInfoHandler(double upload, double download, long interval, TransferRate_Source transferRate_Source)
        {
            _handleBwCtrlManager(upload, download, interval);
            _handleBwInfo(upload, download, transferRate_Source);
        }
        #endregion


        #region debugging

        /// <summary>
        /// Calls compile only where DEBUG_OUT is defined, as this file does at its top.
        /// </summary>
        [Conditional("DEBUG_OUT")]
        private void Debugout(string str)
        {
            OutputHelper.WriteLine(d.R.B(129754) + str);
        }
        [Conditional("DEBUG_OUT")]
        private void Debugout(string str, params object[] args)
        {
            OutputHelper.WriteLine(d.R.B(129754) + String.Format(str, args));
        }

        [Conditional("EXCESSIVE_DEBUG_OUT")]
        private void DebugoutEx(string str)
        {
            OutputHelper.WriteLine(d.R.B(129754) + str);
        }
        [Conditional("EXCESSIVE_DEBUG_OUT")]
        private void DebugoutEx(string str, params object[] args)
        {
            OutputHelper.WriteLine(d.R.B(129754) + String.Format(str, args));
        }

        #endregion
    }
}
