/*
 * Holds the bindable state of the dialog manager's main window (title, taskbar position, arrow
 * margins and size, button bar visibility, and the topmost and taskbar flags), each wrapped in
 * MViewType so the view can bind to it. The logic class later writes Topmost and ShowInTaskbar
 * through these wrappers' Value.
 */
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using System.Windows;

namespace DlgManagerNS.Main
{
    /// <summary>
    /// ViewModell (VM) des Hauptfenster-Dialogs
    /// </summary>
    public class VMDlgManagerMain : VMMainBase
    {
        /// <summary>
        /// der Titel des Fensters
        /// </summary>
        public MViewType<string> WindowTitle { get; set; }

        public MViewType<MWindowsFormsHlp.TaskbarPos> taskBarPos { get; set; }

        public MViewType<Thickness> arrowMargin { get; set; }

        public MViewType<Thickness> arrowBorderMargin { get; set; }

        public MViewType<Point> NotificationArrowDimension { get; set; }
        
        /// <summary>
        /// gelber Streifen indem AppId und HelpOverlayFrage angezeigt wird
        ///     Visible der Input-Domäne
        /// </summary>
        public MViewType<Visibility> ButtonBarVisibility { get; set; }

        public MViewType<bool> Topmost { get; set; }

        public MViewType<bool> ShowInTaskbar { get; set; }

        /// <summary>
        /// Gives every property a wrapper with a starting value, so no binding meets a null
        /// property. The defaults are an empty title, the taskbar at the bottom, a visible button
        /// bar, not topmost, shown in the taskbar, zero arrow margins and a 12 by 12 arrow size.
        /// </summary>
        public VMDlgManagerMain()
        {
            this.WindowTitle = new MViewType<string>("");
            this.taskBarPos = new MViewType<MWindowsFormsHlp.TaskbarPos>(MWindowsFormsHlp.TaskbarPos.BOTTOM);
            this.ButtonBarVisibility = new MViewType<Visibility>(Visibility.Visible);
            this.Topmost = new MViewType<bool>(false);
            this.ShowInTaskbar = new MViewType<bool>(true);
            this.arrowMargin = new MViewType<Thickness>(new Thickness(0));
            this.arrowBorderMargin = new MViewType<Thickness>(new Thickness(0));
            this.NotificationArrowDimension = new MViewType<Point>(new Point(12, 12));
        }
    }
}
