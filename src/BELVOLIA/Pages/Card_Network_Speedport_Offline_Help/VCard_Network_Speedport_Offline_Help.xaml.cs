/*
 * Code-behind for a help page. It binds the root element to its view model and hooks the list
 * box's Loaded and SourceUpdated events to one shared method, which reads the item count of the
 * inner ListBox.
 */
using System.Windows;
using ObmeRia.MView.BaseClasses;

namespace BELVOLIA.Pages.Card_Network_Speedport_Offline_Help
{
	/// <summary>
	///   Interaction logic for VCard_Network_Speedport_Offline_Help.xaml
	/// </summary>
	public partial class VCard_Network_Speedport_Offline_Help
	{
		private VMCard_Network_Speedport_Offline_Help _vm;

		public VCard_Network_Speedport_Offline_Help(VMPageBase vmBase)
		{
			// The as-cast gives null for any other view-model type, and then no DataContext is
			// set.
			_vm = vmBase as VMCard_Network_Speedport_Offline_Help;

			InitializeComponent();
			if (_vm != null)
				rootElement.DataContext = _vm;

			this.ListBox_Help.SourceUpdated += ListBox_Help_SourceUpdated;
			this.ListBox_Help.Loaded += new RoutedEventHandler(ListBox_Help_Loaded);
		}

		private void ListBox_Help_Loaded(object sender, RoutedEventArgs e)
		{
			this.removeBorederFromLastItem();
		}

		private void ListBox_Help_SourceUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
		{
			this.removeBorederFromLastItem();
		}

		private void removeBorederFromLastItem()
		{
			int i = this.ListBox_Help.ListBox.Items.Count;
		}
	}
}
