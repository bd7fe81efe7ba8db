/*
 * Code-behind for the general settings page. The constructor casts the supplied page view model to
 * the settings view model, builds the XAML tree and makes the view model the root element's data
 * context. It then registers the view model's command bindings on the page and gives the view
 * model direct references to the settings and bandwidth list boxes, the start URL combo box and
 * the update spinner image. The event handlers forward check box clicks to the view model and
 * switch the list layout depending on the available width.
 */
using System.Windows;
using System.Windows.Controls;

using ObmeRia.View.Controls;
using ObmeRia.MView.BaseClasses;
using ObmeRia.View.Helper;
using ObmeRia.MView.DatabindingHelper;

namespace BELVOLIA.OM2bPages.Card_Settings_General
{
    /// <summary>
    /// Interaction logic for VCard_Settings_General.xaml
    /// </summary>
    public partial class VCard_Settings_General : Page
    {
        VMCard_Settings_General _vm;

        public VCard_Settings_General(VMPageBase vmBase)
        {
            // The `as` cast gives null when vmBase is some other page view model.
            // InitializeComponent still runs, so the page is built but stays without data context
            // or command bindings.
            this._vm = vmBase as VMCard_Settings_General;
            InitializeComponent();

            if (null == this._vm)
            {
                return;
            }

            rootElement.DataContext = this._vm;

            // Registering the binding on the page lets the list command, raised from inside the
            // page, reach the view model's Executed handler.
            var resCmdListSettings_GeneralAction = CommandBindings.Add(this._vm.BindingCMDListSettings_GeneralAction);

            //get Reference from resourc
            if (null != this._vm)
            {
                // These assignments must come after InitializeComponent, because the named XAML
                // fields are null until then.
                this._vm._Setttings_GeneralListbox = ListBox_Setttings_General;
                this._vm._Setttings_Upload_List = ListBox_Bandwith_Upload;
                this._vm._Setttings_Download_List = ListBox_Bandwith_Download;
                this._vm._Setttings_Interval_List = ListBox_Bandwith_Interval;

                this._vm.URLCombo = StartURL_Combo;
                //baind AppUpdate Button
                var resCmdBtn_AppUpdate_Action = CommandBindings.Add(this._vm.BindingCMDBtn_AppUpdate_Action);

                this._vm.SpinnerUpdate = SpinnerUpdate;
            }
        }
        //change deskband  show state
        private void DeskbandCheckbox_Checked(object sender, RoutedEventArgs e)
        {
            // This assumes the constructor found a matching view model, since _vm is used without
            // a null check.
            _vm.ShowDeskbandChanged();
        }

        private void ListboxGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Below 468 the grid stretches and its border may shrink to 350. At 468 or wider the
            // border is held at 468 and the grid is left-aligned. For example, width 400 gives
            // Stretch with MinWidth 350, and width 500 gives Left with MinWidth 468.
            int MaxWidth = 468;
            int MinWidth = 350;
            if (e.NewSize.Width < MaxWidth)
            {
                ListboxGrid.HorizontalAlignment = HorizontalAlignment.Stretch;
                ListboxBorder.MinWidth = MinWidth;
            }
            else
            {
                ListboxBorder.MinWidth = MaxWidth;
                ListboxGrid.HorizontalAlignment = HorizontalAlignment.Left;
            }
        }

        private void checkboxReportingClicked(object sender, RoutedEventArgs e)
        {
          

            var cbox = sender as CheckBox;
            if (null != cbox)
            {
                // IsChecked.Value expects a two-state check box, because a null IsChecked has no
                // Value. The view model watches this property through PropertyChanged and passes
                // the new value on to its logic layer.
                _vm.isDataPrivacy_IsChecked.Value = cbox.IsChecked.Value;
            }
        }
    }
}
