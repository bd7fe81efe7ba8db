using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;

using ObmeRia.MView.Helper;

namespace DlgMisc
{
    /// <summary>
    /// Waits a number of seconds under a DlgTProgress whose bar counts the seconds down. The wait
    /// ends early when the user cancels, when DlgTProgress.Cancel() is called from outside (event
    /// handlers reach the dialog through the DlgTProgress property), or when the cancel-wait delegate
    /// returns true: it is asked at once and then once a second, on the worker thread.
    /// </summary>
    public class DlgTProgressImpl
    {
        /// <summary>True ends the wait (the awaited state has come).</summary>
        public delegate bool delCancelWaitProgressDlg();

        private class WaitSettings : DlgProgressSettings
        {
            public int WaitSecs;
            public delCancelWaitProgressDlg CancelWait;
        }

        /// <summary>The dialog of the running (or last) wait.</summary>
        public DlgTProgress DlgTProgress { get; private set; }

        public bool WaitShowProgressDlg(Window parentWindow, int waitSecs)
        {
            return WaitShowProgressDlg(parentWindow, waitSecs, null, null);
        }

        public bool WaitShowProgressDlg(Window parentWindow, int waitSecs, string message)
        {
            return WaitShowProgressDlg(parentWindow, waitSecs, message, null);
        }

        /// <summary>
        /// True when the wait was cancelled (by the user or by DlgTProgress.Cancel()); false when the
        /// time ran out or cancelWait ended it.
        /// </summary>
        public bool WaitShowProgressDlg(Window parentWindow, int waitSecs, string message, delCancelWaitProgressDlg cancelWait)
        {
            DlgTProgress dlg = new DlgTProgress();
            HelperWindow.SetWndOwnerSafe(dlg, parentWindow);
            if (message != null)
                dlg.DialogText = message;
            dlg.CancelAllowed = true;
            DlgTProgress = dlg;

            WaitSettings settings = new WaitSettings { StartIncValue = 0, EndIncValue = Math.Max(1, waitSecs), WaitSecs = waitSecs, CancelWait = cancelWait };
            dlg.RunWorkerThread(settings, WaitWorkerThread);
            HelperWindow.RemoveWndOwnerSafe(dlg);
            return dlg.Cancelled;
        }

        private static void WaitWorkerThread(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = (BackgroundWorker)sender;
            WaitSettings settings = (WaitSettings)e.Argument;
            for (int sec = 0; sec < settings.WaitSecs; sec++)
            {
                if (settings.CancelWait != null && settings.CancelWait())
                    return;
                worker.ReportProgress(sec);
                for (int tick = 0; tick < 10; tick++)
                {
                    if (worker.CancellationPending)
                        return;
                    Thread.Sleep(100);
                }
            }
            worker.ReportProgress(settings.WaitSecs);
        }
    }
}
