using ObmeRia;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.Model;
using ObmeRia.View.Controls;
using ObmeRia.View.Helper;
using DlgManagerNS;
using Fendavel.MSystemHlp;
using System.Windows;
using System.Windows.Controls;
using BELVOLIA;
using BELVOLIA.Shared.View.Helper;
using BELVOLIA.Shared.Model;

namespace BELVOLIA.Pages.Card_Network_Speedport {
    /// <summary>
    /// Interaction logic for Card_Network_Speedport.xaml
    /// </summary>
    public partial class VCard_Network_Speedport : Page{
        private VMCard_Network_Speedport _vm = null;
        public VCard_Network_Speedport(VMPageBase vmBase){
            this._vm = vmBase as VMCard_Network_Speedport;
            InitializeComponent();
            if (this._vm != null){
                this.rootElement.DataContext = this._vm;
                this.CommandBindings.Add(this._vm.BindingCMDListItemTakeAction);
                this._vm.ListBox = this.ListBox_SpeedPortActionList.ListBox;
            }
            ListBox_SpeedPortActionList.Loaded += new RoutedEventHandler(ListBox_SpeedPortActionList_Loaded);
        }
        private void ListBox_SpeedPortActionList_Loaded(object sender, RoutedEventArgs e)
            {
            if (this._vm != null)
                {
                this._vm.ListBox = this.ListBox_SpeedPortActionList.ListBox;
                }
        }
    }
}
