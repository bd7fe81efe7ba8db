/*
 * Runs a hidden native window that receives Win32 messages and forwards chosen ones to subscribers
 * on their own dispatcher threads. The constructor shows the window, which fires
 * OnSourceInitialized; that method hides the window and attaches WindowProc as a hook. WindowProc
 * looks up each incoming message in the handler map and queues every registered delegate. Dispose
 * removes the hook and closes the window.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using Fendavel.CommonUtils;
using Fendavel.MSystemHlp.OS;

namespace WindowMessages
{
    //uses HwndSource => currently not available in winui
    public class HiddenWindow : Window, IDisposable
    {
        private readonly ITraceFactory _tFactory;
        private readonly ITrace _tracer;
        private readonly Dictionary<WndMsg, List<MsgHandler>> _handlers;
        private HwndSource _hwndSource;
        /// <summary>
        /// The fields must be set before Show, because showing fires OnSourceInitialized, which
        /// installs the hook that reads _handlers.
        /// </summary>
        public HiddenWindow(ITraceFactory tFactory, Dictionary<WndMsg, List<MsgHandler>> handlers)
        {
            ParameterTester.TestObjectArgumentsOnNull(tFactory, handlers);
            _tracer = tFactory.GetDebugTracer();
            _tFactory = tFactory;
            _handlers = handlers;
            Show();
        }
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            // If the cast fails, no hook is added and Dispose later does nothing.
            _hwndSource = PresentationSource.FromVisual(this) as HwndSource;

            if (_hwndSource != null)
            {
                Width = 0;
                Height = 0;
                WindowState = WindowState.Minimized;
                WindowStyle = WindowStyle.None;
                Visibility = Visibility.Hidden;
                _hwndSource.AddHook(WindowProc);
            }
        }
        protected virtual IntPtr WindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Messages absent from the map fall through with handled left unchanged.
            if (_handlers.ContainsKey((WndMsg)msg))
            {
                handled = true;

                foreach (var handler in _handlers[(WndMsg)msg])
                {
                    // BeginInvoke queues the call, so handlers run later on their dispatcher's
                    // thread, after WindowProc has returned.
                    handler.CurrentDispatcher.BeginInvoke(handler.Handler, wParam, lParam);
                }
            }

            // Message 0x0013 is always marked handled with a zero result, even with no registered
            // handlers.
            if (msg == 0x0013)
            {
                handled = true;
                return IntPtr.Zero;
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// A second call does nothing, since the source is cleared.
        /// </summary>
        public void Dispose()
        {
            if (_hwndSource != null)
            {
                _hwndSource.RemoveHook(WindowProc);
                _hwndSource = null;
                Close();
            }
        }

        public delegate void HandleMessage(IntPtr wParam, IntPtr lParam);

        public class MsgHandler
        {
            public Dispatcher CurrentDispatcher { get; private set; }
            public HandleMessage Handler { get; private set; }
            public MsgHandler(Dispatcher currentDisp, HandleMessage handler)
            {
                ParameterTester.TestObjectArgumentsOnNull(handler, currentDisp);
                CurrentDispatcher = currentDisp;
                Handler = handler;
            }

            public static MsgHandler CreateForCurrentDispatcher(HandleMessage handler)
            {
                return new MsgHandler(Dispatcher.CurrentDispatcher, handler);
            }
        }
    }

}
