using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ObmeRia.View.Controls
{
    /// <summary>
    /// Transfer rate gauge of the compact window: a bar filled to BwPercentage (0-100) of its
    /// height, an arrow for the direction whose opacity shows a change of the rate, and a click
    /// that goes to the manager (BwEntryAppToProvider).
    /// </summary>
    public class BandwidthControl : Control
    {
        public static readonly DependencyProperty BwEntryAppToProviderProperty =
            DependencyProperty.Register("BwEntryAppToProvider", typeof(BandwidthControlManager), typeof(BandwidthControl), new PropertyMetadata(null));
        public static readonly DependencyProperty IsDirectionDownloadProperty =
            DependencyProperty.Register("IsDirectionDownload", typeof(bool), typeof(BandwidthControl),
                new PropertyMetadata(true, (d, e) => ((BandwidthControl)d).UpdateArrow()));
        public static readonly DependencyProperty BwPercentageProperty =
            DependencyProperty.Register("BwPercentage", typeof(double), typeof(BandwidthControl),
                new PropertyMetadata(0.0, (d, e) => ((BandwidthControl)d).UpdateBar()));
        public static readonly DependencyProperty BwChangeIndicatorOpacityProperty =
            DependencyProperty.Register("BwChangeIndicatorOpacity", typeof(double), typeof(BandwidthControl),
                new PropertyMetadata(0.0, (d, e) => ((BandwidthControl)d).UpdateArrow()));

        private readonly Border _bar = new Border { Background = Brushes.SteelBlue, VerticalAlignment = VerticalAlignment.Bottom };
        private readonly TextBlock _arrow = new TextBlock { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center, FontSize = 20 };
        private readonly Grid _grid = new Grid();

        public BandwidthControl()
        {
            _grid.Children.Add(new Border { BorderBrush = Brushes.Gray, BorderThickness = new Thickness(1) });
            _grid.Children.Add(_bar);
            _grid.Children.Add(_arrow);
            AddVisualChild(_grid);
            SizeChanged += (s, e) => UpdateBar();
            MouseLeftButtonUp += BandwidthControl_MouseLeftButtonUp;
            Cursor = Cursors.Hand;
            UpdateArrow();
        }

        public BandwidthControlManager BwEntryAppToProvider
        {
            get { return (BandwidthControlManager)GetValue(BwEntryAppToProviderProperty); }
            set { SetValue(BwEntryAppToProviderProperty, value); }
        }

        public bool IsDirectionDownload
        {
            get { return (bool)GetValue(IsDirectionDownloadProperty); }
            set { SetValue(IsDirectionDownloadProperty, value); }
        }

        public double BwPercentage
        {
            get { return (double)GetValue(BwPercentageProperty); }
            set { SetValue(BwPercentageProperty, value); }
        }

        public double BwChangeIndicatorOpacity
        {
            get { return (double)GetValue(BwChangeIndicatorOpacityProperty); }
            set { SetValue(BwChangeIndicatorOpacityProperty, value); }
        }

        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        protected override Visual GetVisualChild(int index)
        {
            if (index != 0)
                throw new ArgumentOutOfRangeException("index");
            return _grid;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            _grid.Measure(constraint);
            return _grid.DesiredSize;
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            _grid.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }

        private void UpdateBar()
        {
            double percentage = Math.Max(0.0, Math.Min(100.0, BwPercentage));
            _bar.Height = ActualHeight * percentage / 100.0;
        }

        private void UpdateArrow()
        {
            _arrow.Text = IsDirectionDownload ? "\u25BC" : "\u25B2";
            _arrow.Opacity = Math.Max(0.0, Math.Min(1.0, BwChangeIndicatorOpacity));
        }

        private void BandwidthControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            BandwidthControlManager manager = BwEntryAppToProvider;
            if (manager != null && manager.CCTControlClicked != null && manager.CCTControlClicked.CanExecute(null))
                manager.CCTControlClicked.Execute(null);
        }
    }
}
