/*
 * Hosts a page that lists hot spot service entries and forwards a chosen entry to the page logic.
 * The page constructor makes the view model the data context, registers its command binding and
 * hooks the list box's Loaded and SourceUpdated events. When the take-action command runs, the
 * view model reads the first selected item from the ListBox passed as the command parameter and
 * hands its OM2ListItem value to the logic object returned by GetVML.
 */
using A;
using DlgManagerNS;
using MCommon;
using ObmeRia;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.Model;
using ObmeRia.View.AttachedProperties;
using ObmeRia.View.Controls;
using ObmeRia.View.Helper;
using ObmeRia.View.ValueConverter;
using BELVOLIA.Shared.View.Helper;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BELVOLIA.Pages.Card_HotSpot_Services
{
public partial class VCard_HotSpot_Services : Page
{
    private VMCard_HotSpot_Services _vm;

    /// <summary>
    /// vmBase is cast with 'as', so if it is not a VMCard_HotSpot_Services, _vm is null and the
    /// page shows without a data context, command binding or list box handlers.
    /// </summary>
    public VCard_HotSpot_Services(VMPageBase vmBase)
    {
        this._vm = vmBase as VMCard_HotSpot_Services;
        this.InitializeComponent();
        
        if (this._vm != null)
        {
            this.rootElement.DataContext = this._vm;

            // Adding the view model's binding to the page's CommandBindings lets
            // CMDListItemTakeAction, when raised inside this page, reach
            // HandleExecutedCMDListItemTakeAction.
            int iIndex = this.CommandBindings.Add(this._vm.BindingCMDListItemTakeAction);
        
            this.ListBox_HS_Services.SourceUpdated +=  new System.EventHandler<System.Windows.Data.DataTransferEventArgs>(this.ListBox_HS_Services_SourceUpdated);
            this.ListBox_HS_Services.Loaded += new RoutedEventHandler(this.ListBox_HS_Services_Loaded);
        }
        
    }

    /// <summary>
    /// This handler is attached only when the cast succeeded, so _vm is set here; it gives the view
    /// model the inner ListBox once that ListBox exists.
    /// </summary>
    private void ListBox_HS_Services_Loaded(object sender, RoutedEventArgs e)
    {
        this.removeBorederFromLastItem();
        this._vm.ListBox = this.ListBox_HS_Services.ListBox;
    }

    private void ListBox_HS_Services_SourceUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
    {
        this.removeBorederFromLastItem();
    }

    private void removeBorederFromLastItem()
    {
        System.Int32 count = this.ListBox_HS_Services.ListBox.Items.Count;
    }

}

internal class VMCard_HotSpot_Services : VMPageBase
{
    #region Commands

    /// <summary>
    /// The owner type passed here is VMCard_HotSpot_Services, and the command is static, so every
    /// page instance shares the same command object.
    /// </summary>
    public static readonly RoutedCommand CMDListItemTakeAction = new RoutedCommand(A.R.B(20095), typeof(VMCard_HotSpot_Services));
    #endregion Commands

    #region Properties

    /// <summary>
    /// GetVML is called on every access, so the logic object is resolved each time rather than
    /// cached in this class.
    /// </summary>
    public VMLCard_HotSpot_Services vml { get { return GetVML<VMLCard_HotSpot_Services>(); } }

    public MViewType<string> pageTitel { get; set; }
    public MViewType<string> listCount { get; set; }

    public ListBox ListBox { get; set; }

    public CustomObservableCollection<MViewType<OM2ListItem>> HS_ServicesList { get; set; }
    public MViewType<MViewType<OM2ListItem>> SelectedService { get; set; }
    #endregion Properties

    public VMCard_HotSpot_Services()
    {
        this.HS_ServicesList = new CustomObservableCollection<MViewType<OM2ListItem>>();

        // The binding is created in the constructor so that it already exists when the page
        // constructor adds it to CommandBindings.
        this.BindingCMDListItemTakeAction = new CommandBinding(CMDListItemTakeAction, this.HandleExecutedCMDListItemTakeAction);

        this.pageTitel = new MViewType<string>(A.R.B(87161));
        this.listCount = new MViewType<string>(string.Empty);
    }

    #region CommandBindings
    #region CMDListItemTakeAction
    public CommandBinding BindingCMDListItemTakeAction { get; set; }

    #region HandleExecutedCMDListItemTakeAction
    /// <summary>
    /// Expects the ListBox itself as the command parameter and uses only the first selected item;
    /// for example, with two items selected only SelectedItems[0] is forwarded. A parameter that is
    /// not a ListBox, an empty selection, or an item of another type leaves item null and the
    /// method returns without calling the logic.
    /// </summary>
    public void HandleExecutedCMDListItemTakeAction(object sender, ExecutedRoutedEventArgs e)
    {
        ListBox listBox = e.Parameter as ListBox;
        MViewType<OM2ListItem> item = null;

        if (listBox != null && listBox.SelectedItems.Count > 0)
        {
            try
            {
                item = listBox.SelectedItems[0] as MViewType<OM2ListItem>;
            }
            catch (Exception)
            {

            }
        }
        
        if (item == null)
            return;

        vml.CMDHandleMenuCommandForEntry(item.Value);
        
    }
    #endregion HandleExecutedCMDListItemTakeAction
    #endregion CMDListItemTakeAction
    #endregion CommandBindings

}
}
