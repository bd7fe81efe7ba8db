/*
 * Holds the bindable state of the channel page and keeps two choices apart: typing a channel and
 * choosing a router reset. Property-change handlers on SelectedWlanChannel and ResetRouter switch
 * the Next button through vml. A conflicting entry is settled by asking the user and applying the
 * answer later through the dispatcher. The page logic fills GHzMode, the coverage items and the
 * connected-channel data.
 */
using System.Windows;
using System.Windows.Threading;
using DlgManagerNS;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.Helper;
using ObmeRia.View.Controls;
using ObmeRia.View.Helper;

namespace WizConnectionNS.Pages.PageCnfWLANChannel
{
    public class VMPageCnfWLANChannel : VMPageBaseEx<VMLPageCnfWLANChannel, Shared.MView.WizConnectionParameter>
    {
        /// <summary>
        /// Raw text of the entered channel, parsed only in the page logic's OnNext. An empty value
        /// means no channel is selected.
        /// </summary>
        public MViewType<string> SelectedWlanChannel { get; set; }
        public CustomCommandTarget CCTWlanChannelChanged { get; private set; }
        /// <summary>
        /// Null until the page logic sets the band on activation.
        /// </summary>
        public MViewType<VMDGHzMode?> GHzMode { get; set; }
        public CustomObservableCollection<int> ConnectedWlanChannels { get; set; }
        public CustomObservableCollection<VMDChannelCoverageItem> ChannelCoverageItems { get; set; }
        public MViewType<bool> ResetRouter { get; set; }
        public MViewType<string> ConnectedWlanChannels4TextBlock { get; set; }

        public VMPageCnfWLANChannel()
            : base()
        {
            this.GHzMode = new MViewType<VMDGHzMode?>(null);
            this.ConnectedWlanChannels = new CustomObservableCollection<int>();
            this.ChannelCoverageItems = new CustomObservableCollection<VMDChannelCoverageItem>();
            this.ConnectedWlanChannels4TextBlock = new MViewType<string>("");

            this.SelectedWlanChannel = new MViewType<string>("");
            this.SelectedWlanChannel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(SelectedWlanChannel_PropertyChanged);
            this.CCTWlanChannelChanged = new CustomCommandTarget();
            this.CCTWlanChannelChanged.Executed += new CustomMenuItemEventHandler(CCTWlanChannelChanged_Executed);
            this.ResetRouter = new MViewType<bool>(false);
            this.ResetRouter.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(ResetRouter_PropertyChanged);
            bool isDesign = HelperDesignTime.IsInDesignTime;

        }

        /// <summary>
        /// An empty value returns at once, because clearing the input from
        /// ResetRouter_PropertyChanged or from the No branch below re-enters this handler. A
        /// channel typed while reset is on prompts the user. Yes later turns reset off and enables
        /// Next; No later clears the input.
        /// </summary>
        private void SelectedWlanChannel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if(string.IsNullOrEmpty(this.SelectedWlanChannel.Value))
            {
                return;
            }
            if(this.ResetRouter.Value)
            {
                if (ShowInputWhileResetMessage())
                {
                    // Queued at Render priority instead of run here. Setting ResetRouter to false
                    // first runs its handler, which disables Next, so the ActivateNextButton call
                    // that follows leaves Next enabled.
                    Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Render,
                            new System.Threading.ThreadStart(() => { this.ResetRouter.Value = false; vml.ActivateNextButton(); }));
                }
                else
                {
                    Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Render,
                            new System.Threading.ThreadStart(() => { this.SelectedWlanChannel.Value = ""; }));
                }
            }
            else
            {
                vml.ActivateNextButton();
            }
        }

        /// <summary>
        /// Turning reset on clears the typed channel and enables Next, since OnNext then needs no
        /// channel. Turning it off disables Next until a channel is entered.
        /// </summary>
        private void ResetRouter_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (this.ResetRouter.Value)
            {
                SelectedWlanChannel.Value = "";
                vml.ActivateNextButton();
            }
            else
            {
                vml.DeactivateNextButton();
            }
        }

        private void CCTWlanChannelChanged_Executed(object sender, object parameter)
        {
            // Any command parameter is turned into text. A null parameter gives an empty string,
            // which the channel handler ignores.
            this.SelectedWlanChannel.Value = parameter + "";
        }

        private bool ShowInputWhileResetMessage()
        {
            // Returns true only for Yes. Any other answer makes the caller clear the typed channel
            // instead.
            if (DlgManagerNS.MessageBox.Show(vml._PM.wndOwnable, "Online Manager", "Um den Kanal manuell festzulegen, muss die Option \"Den Router auf Standard zurückstellen\" deaktiviert werden.\n Soll diese Option jetzt deaktiviert werden?",
                                    MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                return true;
            return false;
        }
    }
}
