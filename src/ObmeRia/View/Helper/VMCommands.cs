/*
 * Declares the routed commands for help actions and the parameter object passed with the
 * overlay-help command.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;

namespace ObmeRia.View.Helper
{
    public class HelpCMDs
    {
        #region members
        /// <summary>
        /// Both commands are registered with HelpCMDs as owner type and are matched by reference in
        /// command bindings.
        /// </summary>
        public static readonly RoutedCommand VMCHMHelpCMD = new RoutedCommand("VMCHMHelpCMD", typeof(HelpCMDs));
        public static readonly RoutedCommand VMOverlayHelpCMD = new RoutedCommand("VMOverlayHelpCMD", typeof(HelpCMDs));
        #endregion members
    }

    public class VMOverlayHelpCMDParameter : DependencyObject
    {
        #region members
        /// <summary>
        /// These are plain CLR properties, not dependency properties, so they can be set in code or
        /// XAML but cannot serve as binding targets.
        /// </summary>
        public OverlayHelpTopic OverlayHelpTopic { get; set; }
        public UIElement PlacementTarget { get; set; }
        public object PageID { get; set; }
        #endregion members

        #region methods
        /// <summary>
        /// Returns the topic's text form, or an empty string when it is null.
        /// </summary>
        public override string ToString()
        {
            return "" + OverlayHelpTopic;
        }
        #endregion methods
    }
}
