using System.Windows;
using System.Windows.Input;
using WizConnectionNS.Shared.MView;
using ObmeRia;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;

namespace WizConnectionNS.Pages.PageWelcome
{
    /// <summary>
    /// Logik für VMPageWelcome.xaml
    /// </summary>
    public class VMPageWelcome : VMPageBaseEx<VMLPageWelcome, WizConnectionParameter>
    {
        #region "Commands"

        /// <summary>Der Command BindingCMDPCAnalyse.</summary>
        public static readonly RoutedCommand CMDPCAnalyse = new RoutedCommand("PCAnalyse", typeof(VMPageWelcome));

        #endregion //Commands

        /// <summary>
        /// Standard-Konstruktor
        /// </summary>
        public VMPageWelcome()
        {
            BindingCMDPCAnalyse = new CommandBinding(CMDPCAnalyse, HandleExecutedPCAnalyse);
        }

        /// <summary>
        /// Das Command binding des Command PCAnalyse.
        /// </summary>
        public CommandBinding BindingCMDPCAnalyse
        {
            get;
            set;
        }

        /// <summary>
        /// Event-Handler für den Command CMDPCAnalyse.
        /// </summary>
        public void HandleExecutedPCAnalyse(object sender, ExecutedRoutedEventArgs e)
        {
            if (vml != null)
            {
                // Without a linked logic object the command does nothing.
                vml.OnCMDPCAnalyse();
            }
        }
    }
}
