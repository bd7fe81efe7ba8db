/*
 * Holds two pieces for the new-connection page. The page code-behind binds the page to its view
 * model and registers the re-analyze and manual-connection commands. It also passes left
 * double-clicks on list items to the view model. The value converter turns each connection entry
 * into the icon the list shows. It uses the connection type and, for router connections, the
 * router type or whether the router is reached over WLAN.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using ObmeRia;
using ObmeRia.MView;
using ObmeRia.View;
using ObmeRia.View.Controls;
using ObmeRia.MView.BaseClasses;

using WizConnectionNS.Shared.MView;
using WizConnectionNS.Pages.PageConnNew;
using WizConnectionNS.Shared;

namespace WizConnectionNS
{
    public partial class VPageConnNew : Page
    {
        #region Constructor

        /// <summary>
        /// Kept so the double-click handler can reach the view model after construction.
        /// </summary>
        private VMPageConnNew _vm;

        public VPageConnNew(VMPageBase vmBase)
        {
            #region type conversion, verification

            VMPageConnNew vm = vmBase as VMPageConnNew;

            _vm = vm;

            #endregion

            InitializeComponent();

            #region bind Context

            rootElement.DataContext = vm;

            #endregion

            WizConnectionVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(this.Resources.MergedDictionaries);

            #region bind Commands

            // Requires vmBase to be a VMPageConnNew; both bindings are read without a null check.
            this.CommandBindings.Add(vm.BindingCMDAnalyzeAgain);
            this.CommandBindings.Add(vm.BindingCMDOtherConnManual);

            #endregion

        }

        #endregion // constructor

        #region Event Handler

        /// <summary>
        /// Only the left button acts, and only when a view model exists; other double-clicks, such
        /// as right-button ones, are ignored.
        /// </summary>
        private void ListViewItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if ((e.ChangedButton == MouseButton.Left) && (_vm != null))
            {
                _vm.SelectedElementDoubleClicked();

            }
        }

        #endregion // Event Handler
    }



}
namespace WizConnectionNS.Shared.View.ValueConverter
{
    using ObmeRia;
    using ObmeRia.MView;
    using ObmeRia.View.Helper;
    using System;
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// One-way converter from a VMDConnectionNew to an image, built by setting ImageLoaderExt.Image
    /// and asking it for its value.
    /// </summary>
    class ConverterConnectionType2Image : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null input and any value that is not a VMDConnectionNew both give null, so the
            // binding shows no image.
            if (value == null)
                return null;
            else if (value is VMDConnectionNew)
            {
                VMDConnectionNew cn = (VMDConnectionNew)value;

                ImageLoaderExt img = new ImageLoaderExt();

                switch (cn.Type)
                {
                    case VMConnectionNewType.ConnectionSpecial_Unknown:
                        // Unknown connections get the enum's default value rather than a named
                        // image.
                        img.Image = default(ImagesEnum);
                        break;

                    // Connection types missing from this switch leave Image at whatever a new
                    // ImageLoaderExt starts with.
                    case VMConnectionNewType.ConnectionCurrent_WLAN:
                        img.Image = ImagesEnum.Conn_WLAN_icon64;
                        break;
                    case VMConnectionNewType.ConnectionCurrent_TalvoZoHS:
                        img.Image = ImagesEnum.Conn_TalvoZo_HS_icon64_v2;
                        break;
                    case VMConnectionNewType.ConnectionCurrent_ISDNModem:
                        img.Image = ImagesEnum.Conn_Browser_ISDN_icon64;
                        break;
                    case VMConnectionNewType.ConnectionCurrent_LANDSLPPPoE:
                        img.Image = ImagesEnum.Conn_Browser_LAN_icon64;
                        break;
                    case VMConnectionNewType.ConnectionCurrent_LANDSLRouter:
                        // A known router type wins: the helper maps it to an image. Without one,
                        // the WLAN flag picks between the two home icons. For example, with no
                        // router type and RouterConnectedViaWLAN true, the result is
                        // Conn_HomeWLAN_WLAN_icon64.
                        if (cn.TR64RouterType.HasValue)
                        {
                            img.Image = TR64RouterTypeHelper.GetImagesEnum4TR64RouterType(cn.TR64RouterType.Value);
                        }
                        else
                        {
                            if (cn.RouterConnectedViaWLAN == false)
                                img.Image = ImagesEnum.Conn_HomeWLAN_icon64;
                            else
                                img.Image = ImagesEnum.Conn_HomeWLAN_WLAN_icon64;
                        }
                        break;
                    case VMConnectionNewType.ConnectionManual_ISDNModem:
                        // Uses the same selection as the LAN/DSL router case: router type first,
                        // then the WLAN flag.
                        if (cn.TR64RouterType.HasValue)
                        {
                            img.Image = TR64RouterTypeHelper.GetImagesEnum4TR64RouterType(cn.TR64RouterType.Value);
                        }
                        else
                        {
                            if (cn.RouterConnectedViaWLAN == false)
                                img.Image = ImagesEnum.Conn_HomeWLAN_icon64;
                            else
                                img.Image = ImagesEnum.Conn_HomeWLAN_WLAN_icon64;
                        }
                        break;
                    case VMConnectionNewType.ConnectionCurrent_Browser:
                        // Both branches choose the same way, so here the image depends only on
                        // RouterConnectedViaWLAN.
                        if (cn.UnkownDefaultGWIsFritzBox)
                        {
                            if (cn.RouterConnectedViaWLAN == false)
                                img.Image = ImagesEnum.Conn_HomeWLAN_icon64;
                            else
                                img.Image = ImagesEnum.Conn_HomeWLAN_WLAN_icon64;
                        }
                        else
                        {
                            if (cn.RouterConnectedViaWLAN == false)
                                img.Image = ImagesEnum.Conn_HomeWLAN_icon64;
                            else
                                img.Image = ImagesEnum.Conn_HomeWLAN_WLAN_icon64;
                        }
                        break;
                    case VMConnectionNewType.ConnectionMADVPN_TalvoZoHS:
                        img.Image = ImagesEnum.Conn_MADVPN_icon64;
                        break;
                }
                // The extension is called from code with no service provider, and the value it
                // returns is what the binding receives.
                return img.ProvideValue(null);
            }

            return null;
        }


        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Icons cannot be turned back into connections, so only one-way bindings are
            // supported.
            throw new NotSupportedException();
        }
    }
}
