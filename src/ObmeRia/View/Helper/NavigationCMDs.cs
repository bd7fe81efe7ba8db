/*
 * Defines two static WPF routed commands, VMLPageMngCMD and VMLPageMngCMDNotifyPage, each named
 * after its field and owned by NavigationCMDs.
 */
using System.Windows.Input;

namespace ObmeRia.View.Helper
{
    public class NavigationCMDs
    {
        public static readonly RoutedCommand VMLPageMngCMD = new RoutedCommand("VMLPageMngCMD", typeof(NavigationCMDs));
        public static readonly RoutedCommand VMLPageMngCMDNotifyPage = new RoutedCommand("VMLPageMngCMDNotifyPage", typeof(NavigationCMDs));
    }
}
