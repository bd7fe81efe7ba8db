/*
 * Holds the bindable state of the edit-network-device page: description and name text, watermarks,
 * a fixed list of twelve selectable icons, the selected icon and the reset button's visibility.
 * Two routed commands are exposed through CommandBinding properties, and their Executed handlers
 * call into the page logic (vml). Changes of the selected icon are forwarded to
 * vml.ChangeResetToDefaultVisibility. The page logic reads and writes these values in OnSetActive
 * and OnKillActive. Each icon entry carries the int index that the page logic compares with the
 * device's icon indices.
 */
using System.Windows;
using System.Windows.Input;
using ObmeRia.MView.DatabindingHelper;
using System.Windows.Media;
using System.Collections.Generic;
using ObmeRia.View.Controls;
using ObmeRia.View.Helper;
using ObmeRia.MView.BaseClasses;
using System.ComponentModel;

namespace DlgManagerNS.Pages.PageDlgEditNetworkDevice
{
    public class VMPageDlgEditNetworkDevice : VMPageBase
    {
        #region Variables
        /// <summary>
        /// Page logic that this view model delegates to; each handler checks it for null before
        /// calling.
        /// </summary>
        public VMLPageDlgEditNetworkDevice vml
        {
            get { return GetVML<VMLPageDlgEditNetworkDevice>(); }
        }
        #endregion
        #region Properties
        /// <summary>
        /// Reaches the dialog parameter through the page logic, so it depends on vml being
        /// available.
        /// </summary>
        public DlgEditNetworkDeviceParameter param
        {
            get { return vml.GetParam<DlgEditNetworkDeviceParameter>(); }
        }

        /// <summary>
        /// Executed reaches this view model only through BindingCMDResetImageToDefault, once that
        /// binding is in the CommandBindings of an element on the command's route.
        /// </summary>
        public static readonly RoutedCommand CMDResetImageToDefault = new RoutedCommand("CMDResetImageToDefault", typeof(VMPageDlgEditNetworkDevice));

        public CommandBinding BindingCMDResetImageToDefault { get; private set; }

        /// <summary>
        /// Runs the reset through the page logic, which also selects the default icon.
        /// </summary>
        private void BindingCMDResetImageToDefault_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (vml != null)
            {
                vml.ResetImageToDefault();
            }
        }

        /// <summary>
        /// Save command; its handler asks the page logic to close the dialog with the OK result.
        /// </summary>
        public static readonly RoutedCommand CMDBtn_Save_Description = new RoutedCommand("CMDBtn_Save_Description", typeof(VMPageDlgEditNetworkDevice));

        public CommandBinding BindingCMDBtn_Save_Description { get; private set; }

        private void BindingCMDBtn_Save_Description_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (vml != null)
            {
                vml.CMDBtn_Save_Description();
            }
        }

        /// <summary>
        /// Its text "Bezeichnung" is the same literal the page logic shows in place of a "leer"
        /// description and turns back into "leer" when the page is left.
        /// </summary>
        public MViewType<string> TextBoxEditNetworkUserNameWatermark { get; set; }

        public MViewType<string> ComboBoxSelectItemWatermark { get; set; }

        public MViewType<string> Description { get; set; }

        public MViewType<string> Name { get; set; }

        /// <summary>
        /// Filled once in the constructor. The page logic searches it in order and selects the
        /// first entry with a matching UserInfoIconIndex.
        /// </summary>
        public List<ComboBoxImageItemWithNetworkDeviceUserInfoIcon> CBImageItems { get; set; }

        /// <summary>
        /// Null until a starting icon is selected. Its PropertyChanged event updates the reset
        /// button's visibility through the page logic.
        /// </summary>
        public MViewType<ComboBoxImageItemWithNetworkDeviceUserInfoIcon> SelectedItemSearchComboBox { get; set; }

        /// <summary>
        /// Starts Hidden. It is shown when a stored user icon exists or when the pick differs from
        /// the type default.
        /// </summary>
        public MViewType<Visibility> ResetImageToDefaultVisibility { get; set; }

        public MViewType<Visibility> ChangeImageVisibility { get; set; }
        #endregion
        #region LocalVariables

        #endregion
        #region Constructor
        public VMPageDlgEditNetworkDevice()
        {
            Description = new MViewType<string>("");
            Name = new MViewType<string>("");
            TextBoxEditNetworkUserNameWatermark = new MViewType<string>("Bezeichnung");
            ComboBoxSelectItemWatermark        = new MViewType<string>("Symbol auswählen");

            // One loader is reused: its Image is changed before each ProvideValue(null). The
            // result is cast with as, so an image that is not a DrawingImage becomes null in the
            // entry.
            ImageLoaderExt loader = new ImageLoaderExt();

            CBImageItems = new List<ComboBoxImageItemWithNetworkDeviceUserInfoIcon>();
            ChangeImageVisibility = new MViewType<Visibility>(Visibility.Visible);
            DrawingImage img = null;

            loader.Image = ImagesEnum.ISASUITE_LOGO_BLACK;
            img = loader.ProvideValue(null) as DrawingImage;
            // Each entry ties a display text and an 18x18 image to the int value of a
            // NetworkDeviceUserInfoIcon. The page logic compares against these ints. The nothing
            // icon has no entry, so a device whose default is nothing gets no starting selection.
            CBImageItems.Add(new ComboBoxImageItemWithNetworkDeviceUserInfoIcon()
            {
                Text = "Netzwerkrechner",
                Image = img,
                Height = 18,
                Width = 18,
                UserInfoIconIndex = (int)NetworkDeviceUserInfoIcon.networkpc
            });

            loader.Image = ImagesEnum.BASIS_ROUTER;
            img = loader.ProvideValue(null) as DrawingImage;
            CBImageItems.Add(new ComboBoxImageItemWithNetworkDeviceUserInfoIcon()
            {
                Text = "Router",
                Image = img,
                Height = 18,
                Width = 18,
                UserInfoIconIndex = (int)NetworkDeviceUserInfoIcon.router
            });

            loader.Image = ImagesEnum.BASIS_PRINTER;
            img = loader.ProvideValue(null) as DrawingImage;
            CBImageItems.Add(new ComboBoxImageItemWithNetworkDeviceUserInfoIcon()
            {
                Text = "Drucker/Scanner",
                Image = img,
                Height = 18,
                Width = 18,
                UserInfoIconIndex = (int)NetworkDeviceUserInfoIcon.printer
            });

            loader.Image = ImagesEnum.BASIS_MULTIMEDIA;
            img = loader.ProvideValue(null) as DrawingImage;
            CBImageItems.Add(new ComboBoxImageItemWithNetworkDeviceUserInfoIcon()
            {
                Text = "Mediareceiver",
                Image = img,
                Height = 18,
                Width = 18,
                UserInfoIconIndex = (int)NetworkDeviceUserInfoIcon.mediareceiver
            });

            loader.Image = ImagesEnum.BASIS_GAMECONSOLE;
            img = loader.ProvideValue(null) as DrawingImage;
            CBImageItems.Add(new ComboBoxImageItemWithNetworkDeviceUserInfoIcon()
            {
                Text = "Spielekonsole",
                Image = img,
                Height = 18,
                Width = 18,
                UserInfoIconIndex = (int)NetworkDeviceUserInfoIcon.gameconsole
            });

            loader.Image = ImagesEnum.BASIS_STORAGE;
            img = loader.ProvideValue(null) as DrawingImage;
            CBImageItems.Add(new ComboBoxImageItemWithNetworkDeviceUserInfoIcon()
            {
                Text = "Netzwerkspeicher",
                Image = img,
                Height = 18,
                Width = 18,
                UserInfoIconIndex = (int)NetworkDeviceUserInfoIcon.nas
            });

            loader.Image = ImagesEnum.BASIS_TELEPHON;
            img = loader.ProvideValue(null) as DrawingImage;
            CBImageItems.Add(new ComboBoxImageItemWithNetworkDeviceUserInfoIcon()
            {
                Text = "Telefon",
                Image = img,
                Height = 18,
                Width = 18,
                UserInfoIconIndex = (int)NetworkDeviceUserInfoIcon.telefon
            });

            loader.Image = ImagesEnum.BASIS_POWERLAN;
            img = loader.ProvideValue(null) as DrawingImage;
            CBImageItems.Add(new ComboBoxImageItemWithNetworkDeviceUserInfoIcon()
            {
                Text = "Powerlan",
                Image = img,
                Height = 18,
                Width = 18,
                UserInfoIconIndex = (int)NetworkDeviceUserInfoIcon.powerlan
            });

            loader.Image = ImagesEnum.BASIS_REPEATER;
            img = loader.ProvideValue(null) as DrawingImage;
            CBImageItems.Add(new ComboBoxImageItemWithNetworkDeviceUserInfoIcon()
            {
                Text = "Repeater",
                Image = img,
                Height = 18,
                Width = 18,
                UserInfoIconIndex = (int)NetworkDeviceUserInfoIcon.repeater
            });

            loader.Image = ImagesEnum.BASIS_TV;
            img = loader.ProvideValue(null) as DrawingImage;
            CBImageItems.Add(new ComboBoxImageItemWithNetworkDeviceUserInfoIcon()
            {
                Text = "TV",
                Image = img,
                Height = 18,
                Width = 18,
                UserInfoIconIndex = (int)NetworkDeviceUserInfoIcon.tv
            });

            loader.Image = ImagesEnum.BASIS_PHONE;
            img = loader.ProvideValue(null) as DrawingImage;
            CBImageItems.Add(new ComboBoxImageItemWithNetworkDeviceUserInfoIcon()
            {
                Text = "Smartphone",
                Image = img,
                Height = 18,
                Width = 18,
                UserInfoIconIndex = (int)NetworkDeviceUserInfoIcon.Handy
            });

            loader.Image = ImagesEnum.BASIS_TABLET;
            img = loader.ProvideValue(null) as DrawingImage;
            CBImageItems.Add(new ComboBoxImageItemWithNetworkDeviceUserInfoIcon()
            {
                Text = "Tablet-PC",
                Image = img,
                Height = 18,
                Width = 18,
                UserInfoIconIndex = (int)NetworkDeviceUserInfoIcon.Tablet_PC
            });

            // Starts with no selection; OnSetActive selects the starting icon.
            SelectedItemSearchComboBox    = new MViewType<ComboBoxImageItemWithNetworkDeviceUserInfoIcon>(null);
            // Subscribed before any selection is made, so later selections, including those from
            // OnSetActive and ResetImageToDefault, reach the handler.
            SelectedItemSearchComboBox.PropertyChanged += SelectedItemSearchComboBox_PropertyChanged;

            ResetImageToDefaultVisibility = new MViewType<Visibility>(Visibility.Hidden);

            // Each binding is hooked to its handler here; the view still has to register the
            // binding before the command can run.
            BindingCMDResetImageToDefault = new CommandBinding(CMDResetImageToDefault);
            BindingCMDResetImageToDefault.Executed += BindingCMDResetImageToDefault_Executed;

            BindingCMDBtn_Save_Description = new CommandBinding(CMDBtn_Save_Description);
            BindingCMDBtn_Save_Description.Executed += BindingCMDBtn_Save_Description_Executed;

            // Fills the description and name with sample text only when running in the designer.
            if (ObmeRia.MView.Helper.HelperDesignTime.IsInDesignTime)
            {
                Description.Value = "Design Time Description";
                Name.Value = "Design Time Name";
            }
        }

        /// <summary>
        /// Any property change of the selection wrapper triggers the check; e.PropertyName is not
        /// filtered.
        /// </summary>
        private void SelectedItemSearchComboBox_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (vml != null)
            {
                vml.ChangeResetToDefaultVisibility();
            }
        }
        #endregion
    }
}
