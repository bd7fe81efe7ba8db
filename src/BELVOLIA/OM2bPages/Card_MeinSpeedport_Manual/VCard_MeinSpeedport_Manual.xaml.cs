/*
 * A WPF page code-behind that binds itself to its view model and switches the list layout at a
 * width threshold. The constructor takes a view model, sets it as the data context of the root
 * element, and registers its four command bindings on the page. It then hands the view model the
 * details list box, the download progress bar and MainPage so the view model can drive those
 * controls directly.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Fendavel.MSystemHlp;
using ObmeRia.View.Controls;
using ObmeRia.MView.BaseClasses;
using ObmeRia.View.Helper;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView;

using ObmeRia.Model;

namespace BELVOLIA.OM2bPages.Card_MeinSpeedport_Manual
{
    /// <summary>
    /// Interaction logic for VCard_MeinSpeedport_Manual.xaml
    /// </summary>
	public partial class VCard_MeinSpeedport_Manual : Page
    {
        #region -- Data members --
		VMCard_MeinSpeedport_Manual _vm;
        #endregion

		#region -- unsorted --
		public VCard_MeinSpeedport_Manual(VMPageBase vmBase)
        {
            // The as-cast gives null for any other view model type; the page then stays unbound,
            // with no command bindings and no control references.
            _vm = vmBase as VMCard_MeinSpeedport_Manual;

            // This must run before the named elements such as rootElement, the list box and
            // pbDownload are touched, because it creates them.
            InitializeComponent();

            if (_vm != null)
			{
				this.rootElement.DataContext = this._vm;

                // The bindings are added to the page so routed commands raised by child controls
                // bubble up to handlers in the view model.
                this.CommandBindings.Add(_vm.BindingCMDListSpeedDetailAction);
                this.CommandBindings.Add(_vm.BindingCMDBtn_SPEEDPORT_Action);
                this.CommandBindings.Add(_vm.BtnBindingCMDBtn_Close_Details);
                this.CommandBindings.Add(_vm.BindingCMDEasySupportSwitch);

                _vm._SP_DetailsListbox = ListBox_SpeedportDeails;
                _vm.DownloadProgressBar = pbDownload;

                _vm.MainPage = MainPage;
            }
        }
		#endregion

        private void ListboxGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The threshold is 468. A width of 400 stretches the grid with a minimum of 350; a
            // width of 468 or more left-aligns it with a minimum of 468.
            int max = 423+45;
            int min = 350;

            // stretched with min. width
            if(e.NewSize.Width < max)
            {
                ListboxGrid.HorizontalAlignment = HorizontalAlignment.Stretch;
                ListboxBorder.MinWidth = min;

            }
            // left aligned, min. width
            else
            {
                ListboxBorder.MinWidth = max;
                ListboxGrid.HorizontalAlignment = HorizontalAlignment.Left;
            }
        }
    }
}
