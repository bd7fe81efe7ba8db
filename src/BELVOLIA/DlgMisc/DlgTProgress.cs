using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

using Fendavel.MSystemHlp;
using ObmeRia.MView.Helper;

namespace DlgMisc
{
    /// <summary>
    /// Modal wait dialog. RunWorkerThread runs the given DoWork handler on a BackgroundWorker while
    /// the dialog is shown and returns when the worker has ended. The worker reports with
    /// ReportProgress: the value moves the progress bar (int.MinValue leaves it), a string as user
    /// state replaces DialogText. Cancel (only when CancelAllowed) closes the dialog at once, asks the
    /// worker to stop and raises CancelClickedEvent; Cancel() does the same from outside the dialog.
    /// </summary>
    public class DlgTProgress : Window
    {
        /// <summary>Raised when the user presses Cancel.</summary>
        public class CancelClicked
        {
            public event GenericEventHandler<EventArgs> GenericEvent;

            internal void Raise()
            {
                GenericEventHandler<EventArgs> handler = GenericEvent;
                if (handler != null)
                    handler(EventArgs.Empty);
            }
        }

        private readonly TextBlock _text;
        private readonly ProgressBar _bar;
        private readonly Button _cancelButton;
        private readonly RotateTransform _rotate;
        private BackgroundWorker _worker;
        private bool _workerDone;
        private Exception _workerError;
        private volatile bool _cancelled;
        private volatile bool _cancelledFromExtern;

        public DlgTProgress()
        {
            CancelClickedEvent = new CancelClicked();
            Width = 420;
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;
            WindowStyle = WindowStyle.ToolWindow;
            ShowInTaskbar = false;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            _rotate = new RotateTransform();
            Ellipse spinner = new Ellipse
            {
                Width = 32,
                Height = 32,
                Stroke = SystemColors.HighlightBrush,
                StrokeThickness = 4,
                StrokeDashArray = new DoubleCollection { 4, 2 },
                RenderTransformOrigin = new Point(0.5, 0.5),
                RenderTransform = _rotate,
                Margin = new Thickness(0, 0, 12, 0),
                VerticalAlignment = VerticalAlignment.Top,
            };
            _text = new TextBlock { TextWrapping = TextWrapping.Wrap, VerticalAlignment = VerticalAlignment.Center };
            _bar = new ProgressBar { Height = 16, Margin = new Thickness(0, 12, 0, 0), IsIndeterminate = true };
            _cancelButton = new Button
            {
                Content = "Abbrechen",
                MinWidth = 90,
                Margin = new Thickness(0, 12, 0, 0),
                HorizontalAlignment = HorizontalAlignment.Right,
                IsCancel = true,
                Visibility = Visibility.Collapsed,
            };
            _cancelButton.Click += (s, e) => OnCancelClicked();

            DockPanel top = new DockPanel();
            DockPanel.SetDock(spinner, Dock.Left);
            top.Children.Add(spinner);
            top.Children.Add(_text);
            StackPanel root = new StackPanel { Margin = new Thickness(16) };
            root.Children.Add(top);
            root.Children.Add(_bar);
            root.Children.Add(_cancelButton);
            Content = root;
        }

        public DlgTProgress(Window owner)
            : this()
        {
            SetWndOwnerSafe(owner);
        }

        public DlgTProgress(string dialogText)
            : this()
        {
            DialogText = dialogText;
        }

        public CancelClicked CancelClickedEvent { get; private set; }

        /// <summary>The text above the progress bar; may be set from any thread.</summary>
        public string DialogText
        {
            get
            {
                return CheckAccess() ? _text.Text : Dispatcher.Invoke(new Func<string>(() => _text.Text));
            }
            set
            {
                if (CheckAccess())
                    _text.Text = value;
                else
                    Dispatcher.BeginInvoke(new Action(() => _text.Text = value));
            }
        }

        /// <summary>Shows the Cancel button; without it the dialog closes only when the worker ends.</summary>
        public bool CancelAllowed
        {
            get { return _cancelButton.Visibility == Visibility.Visible; }
            set { _cancelButton.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        /// <summary>Direction of the wait symbol.</summary>
        public bool RotateCounterClockwise { get; set; }

        /// <summary>True when the run was cancelled: by the user, by Cancel(), or by the worker itself (CancelAsync).</summary>
        public bool Cancelled
        {
            get { return _cancelled; }
        }

        /// <summary>True when Cancel() ended the run from outside the dialog.</summary>
        public bool CancelledFromExtern
        {
            get { return _cancelledFromExtern; }
        }

        public bool SetWndOwnerSafe(Window owner)
        {
            return HelperWindow.SetWndOwnerSafe(this, owner);
        }

        public bool RemoveWndOwnerSafe()
        {
            return HelperWindow.RemoveWndOwnerSafe(this);
        }

        public bool RunWorkerThread(DoWorkEventHandler work)
        {
            return RunWorkerThread(new DlgProgressSettings(), work);
        }

        /// <summary>
        /// Shows the dialog modally while work runs with argument as e.Argument. True when the worker
        /// ran to its end without an exception and the run was not cancelled.
        /// </summary>
        public bool RunWorkerThread(object argument, DoWorkEventHandler work)
        {
            if (work == null || _worker != null)
                return false;

            DlgProgressSettings settings = argument as DlgProgressSettings;
            if (settings != null && settings.EndIncValue != settings.StartIncValue)
            {
                _bar.Minimum = Math.Min(settings.StartIncValue, settings.EndIncValue);
                _bar.Maximum = Math.Max(settings.StartIncValue, settings.EndIncValue);
            }
            _bar.Value = _bar.Minimum;

            _worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            _worker.DoWork += work;
            _worker.ProgressChanged += OnProgressChanged;
            _worker.RunWorkerCompleted += OnWorkerCompleted;
            Loaded += (s, e) =>
            {
                if (_cancelled)
                {
                    // Cancel() came before the dialog was shown
                    Close();
                    return;
                }
                StartSpinner();
                _worker.RunWorkerAsync(argument);
            };
            if (Owner != null)
                WindowStartupLocation = WindowStartupLocation.CenterOwner;

            ShowDialog();
            return _workerDone && _workerError == null && !_cancelled;
        }

        /// <summary>Ends the run from outside (any thread): as Cancel, and CancelledFromExtern is set.</summary>
        public void Cancel()
        {
            _cancelledFromExtern = true;
            _cancelled = true;
            if (CheckAccess())
                StopAndClose();
            else
                Dispatcher.BeginInvoke(new Action(StopAndClose));
        }

        private void StartSpinner()
        {
            DoubleAnimation turn = new DoubleAnimation(0, RotateCounterClockwise ? -360 : 360, new Duration(TimeSpan.FromSeconds(1.5)))
            {
                RepeatBehavior = RepeatBehavior.Forever,
            };
            _rotate.BeginAnimation(RotateTransform.AngleProperty, turn);
        }

        private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage != int.MinValue)
            {
                _bar.IsIndeterminate = false;
                _bar.Value = Math.Max(_bar.Minimum, Math.Min(_bar.Maximum, e.ProgressPercentage));
            }
            string text = e.UserState as string;
            if (text != null)
                _text.Text = text;
        }

        private void OnWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            _workerDone = true;
            _workerError = e.Error;
            if (e.Error != null)
                OutputHelper.WriteLine("DlgTProgress: worker failed: " + e.Error);
            if (e.Cancelled || _worker.CancellationPending)
                _cancelled = true;
            if (IsVisible)
                Close();
        }

        private void OnCancelClicked()
        {
            if (!CancelAllowed)
                return;
            _cancelled = true;
            CancelClickedEvent.Raise();
            StopAndClose();
        }

        private void StopAndClose()
        {
            if (_worker != null && _worker.IsBusy)
                _worker.CancelAsync();
            if (IsVisible)
                Close();
        }

        /// <summary>Closing the window while the worker runs counts as Cancel, and is refused when Cancel is not allowed.</summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (!_workerDone && _worker != null && !_cancelled)
            {
                if (CancelAllowed)
                {
                    _cancelled = true;
                    CancelClickedEvent.Raise();
                    _worker.CancelAsync();
                }
                else
                {
                    e.Cancel = true;
                }
            }
            base.OnClosing(e);
        }
    }
}
