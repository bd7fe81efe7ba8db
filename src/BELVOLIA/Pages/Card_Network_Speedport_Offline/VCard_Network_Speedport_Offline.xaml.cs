/*
 * Code-behind for the offline page: it connects the page to its view model and forwards the view
 * model's commands to the page. If the argument is the expected view model, it becomes the data
 * context. Its command bindings are added to the page, and three named elements of the page are
 * handed back to it.
 */
namespace BELVOLIA.Pages.Card_Network_Speedport_Offline
{
    using System.Windows.Controls;
    using ObmeRia.MView;
    using ObmeRia.MView.BaseClasses;
    using ObmeRia.MView.DatabindingHelper;
    using ObmeRia.View.Helper;
    using Fendavel.MCommon;
    using BELVOLIA.Shared.View.Helper;

    /// <summary>
    /// VCard_Network_Speedport_Offline View class - handles Code Behind Events and is responsible for DataContext
    /// </summary>
    public partial class VCard_Network_Speedport_Offline : Page
    {
      /// <summary>
      /// Viewmodel Class
      /// </summary>
      private VMCard_Network_Speedport_Offline _vm;

      /// <summary>
      /// Initializes a new instance of the VCard_Network_Speedport_Offline class.
      /// </summary>
      public VCard_Network_Speedport_Offline(VMPageBase vmBase)
      {
            // The as cast yields null for any other view model type; the page then stays without
            // data context or command bindings instead of throwing.
            this._vm = vmBase as VMCard_Network_Speedport_Offline;
            // Must run before the block below, since rootElement and the other named elements are
            // only assigned here.
            this.InitializeComponent();
            if (this._vm != null)
            {
                this.rootElement.DataContext = this._vm;

                // Registering the view model's bindings on the page lets routed commands raised by
                // its buttons reach the view model's Executed handlers.
                this.CommandBindings.Add(this._vm.BtnBindingCMDBtn_Reconnect_WAN);
                this.CommandBindings.Add(this._vm.BtnBindingCMDBtn_Reboot_Speedport);
                this.CommandBindings.Add(this._vm.BtnBindingCMDBtn_Check_Cabel);
                this.CommandBindings.Add(this._vm.BtnBindingCMDBtn_Close_CheckedActionsList);
                this.CommandBindings.Add(this._vm.BtnBindingCMDBtn_ShowCheckedActionsList);
                this.CommandBindings.Add(this._vm.BindingCMDBtn_SPEEDPORT_OFFLINE_Action);

                // Gives the view model direct references to these elements so it can work with
                // them outside data binding.
                this._vm.UIElementText = page_Offline_Hint_Text;
                this._vm.UIElementShortList = page_Offline_ShortList_Text;
                this._vm.FlowDocumentReaderLongList = FlowDocumentReaderLongList;
            }
      }
    }
}
