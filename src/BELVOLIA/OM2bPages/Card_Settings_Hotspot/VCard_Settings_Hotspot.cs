/*
 * Hosts the hotspot settings card and connects it to its view model. When the supplied base model
 * really is a VMCard_Settings_Hotspot, it becomes the data context and its four command bindings
 * join the page's. The switch, email box and password box are also handed to the model as
 * references. On Loaded the model also receives the content grid and runs its page-load step.
 */
using System.Windows;
using System.Windows.Controls;

namespace BELVOLIA.OM2bPages.Card_Settings_Hotspot
{
    /// <summary>
    /// Interaction logic for VCard_Settings_Hotspot.xaml
    /// </summary>
    public partial class VCard_Settings_Hotspot : Page
    {
        VMCard_Settings_Hotspot _vm;

        public VCard_Settings_Hotspot(ObmeRia.MView.BaseClasses.VMPageBase vmBase)
        {
            this._vm = vmBase as VMCard_Settings_Hotspot;

            InitializeComponent();

            if (this._vm != null)
            {
                this.rootElement.DataContext = this._vm;

                // Save and Delete commands bindings.
                this.CommandBindings.Add(this._vm.BindingCMDBtn_Save_HotSpot_PWD);
                this.CommandBindings.Add(this._vm.BindingCMDDeletCredentials);
                this.CommandBindings.Add(this._vm.BindingCMDHotSpotSwitch);
                this.CommandBindings.Add(this._vm.BtnBindingCMDBtn_By_Pass);

                // Set VM UI Refs for modal save/delete confirmed dialogue.
                this._vm.HotSpotSwitch           = this.HotSpotSwitch;
                this._vm.UIElement_Email_Box     = this.HotSpotEmail_Box;
                this._vm.UIElementPasswordbox    = this.HotSpotPasswordbox;

                this.Loaded += VCard_Settings_Hotspot_Loaded;
                
            }
        }

        /// <summary>
        /// Attached only when the cast succeeded, so _vm is non-null here, and HotSpotSwitch was
        /// already assigned in the constructor.
        /// </summary>
        void VCard_Settings_Hotspot_Loaded(object sender, RoutedEventArgs e)
        {
            this._vm.HotSpotSwitch.Focus();
            this._vm.ContentGrid             = this.ContentGrid;

            this._vm.PageLoaded();
        }


    }
}
