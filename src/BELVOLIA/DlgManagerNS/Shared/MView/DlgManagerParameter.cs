/*
 * Carries the settings a DlgManager applies to its window. The title, button-bar visibility and
 * start mode are public fields; size, minimum size, border, Topmost and ShowInTaskbar are
 * properties. The constructor sets the defaults: the nullable sizes start null so the window keeps
 * its own values, SizeToContent is Manual, and the window appears in the taskbar and is not
 * topmost.
 */
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using System.Windows;
using System.Windows.Media;

namespace DlgManagerNS.Shared.MView
{
    public class DlgManagerParameter : ParameterBase
    {
        /// <summary>
        /// Not set in the constructor, so it starts as Visibility.Visible, the enum's zero value.
        /// </summary>
        public Visibility _buttonBarVisibility;
        public DlgManagerStartMode _startMode = DlgManagerStartMode.New;
        public string _windowTitle = "";

        public DlgManagerParameter()
        {
            Width = null;
            Height = null;
            SizeToContent = System.Windows.SizeToContent.Manual;
            MinWidth = null;
            MinHeight = null;
            Topmost = false;
            ShowInTaskbar = true;
            BorderBrush = new SolidColorBrush(Color.FromArgb(255, 208, 208, 208));
            BorderThickness = new Thickness(1);
        }

        public double? Width
        {
            get;
            set;
        }

        public double? Height
        {
            get;
            set;
        }

        public SizeToContent SizeToContent
        {
            get;
            set;
        }

        public double? MinWidth
        {
            get;
            set;
        }

        public double? MinHeight
        {
            get;
            set;
        }

        public SolidColorBrush BorderBrush
        {
            get;
            set;
        }

        public Thickness BorderThickness
        {
            get;
            set;
        }

        public bool Topmost
        {
            get;
            set;
        }

        public bool ShowInTaskbar
        {
            get;
            set;
        }
    }
}
