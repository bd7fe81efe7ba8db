using ObmeRia;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.View.Controls;
using ObmeRia.View.Helper;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;

namespace BELVOLIA.Pages.Card_Network_Notification {
    /// <summary>
    /// Interaction logic for Card_Network_Notification.xaml
    /// </summary>
    public partial class VCard_Network_Notification : Page {
        private VMCard_Network_Notification _vm = null;

        private SolidColorBrush takingInputBrush = new SolidColorBrush(Color.FromArgb(255, 0xd1, 0x00, 0x6c));
        private SolidColorBrush focusBrush = new SolidColorBrush(Color.FromArgb(255, 0xe2, 0x00, 0x74));
        private ImageBrush imgbProgressBackground = new ImageBrush(ImageLoaderExt.GetImageFromEnum(ImagesEnum.ProgressbarBckgrndDefault));
        private ImageBrush imgbProgressHoverBackground = new ImageBrush(ImageLoaderExt.GetImageFromEnum(ImagesEnum.ProgressbarBckgrndHover));
        
        private System.Windows.Controls.Border COMPLETE_Grid;
        private System.Windows.Media.Brush HyperLinkBrush;
        private System.Windows.Media.Brush CardContentTextBrush;
        private System.Windows.Media.Brush CardHeaderTextBrush;

        public VCard_Network_Notification(VMPageBase vmBase) {
            this._vm = vmBase as VMCard_Network_Notification;
            InitializeComponent();
            if (this._vm != null) {
                this.rootElement.DataContext = this._vm;
                this.CommandBindings.Add(this._vm.BtnBindingCMDBtn_Downlad_Confirm);
                this.CommandBindings.Add(this._vm.BtnBindingCMDBtn_Downlad_Show);
                this.CommandBindings.Add(this._vm.BtnBindingCMDBtn_Downlad_SkipOrCancel);
                this.CommandBindings.Add(this._vm.BindingCMDEasySupportSwitch);
                this.rootElement.MouseLeftButtonDown += new MouseButtonEventHandler(rootElement_MouseLeftButtonDown);
                this._vm.DownloadProgressBar = this.pbDownload;
                this._vm.StatusImage = this.StatusImage;

                Loaded += VCard_Network_Notification_Loaded;
            }
        }

        void VCard_Network_Notification_Loaded(object sender, RoutedEventArgs e) {
            _vm.ShowManualOrFirmwareCard();
        }
        

        void rootElement_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            _vm.vml.CardClicked();
        }

        void rootElement_Loaded(object sender, RoutedEventArgs e) {
            COMPLETE_Grid = (this.rootElement.Template.FindName("complete_Grid", rootElement) as Border);
            StatusImage.Visibility = System.Windows.Visibility.Visible;
            HyperLinkBrush = (System.Windows.Media.Brush)Resources["HyperlinkBrush"];
            CardContentTextBrush = (System.Windows.Media.Brush)Resources["CardContentText"];
            CardHeaderTextBrush = (System.Windows.Media.Brush)Resources["CardHeaderText"];
        }
    }
}
