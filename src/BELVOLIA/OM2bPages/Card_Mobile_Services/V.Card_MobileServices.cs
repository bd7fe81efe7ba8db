/*
 * Code-behind for the Mobile Services card page. The constructor keeps the page view model only
 * when it is a VMCard_Mobile_Services, makes it the DataContext, registers its list-item command
 * binding and hooks two events of ListBox_MOB_Services. Once the list has loaded, its inner
 * ListBox is handed to the view model, which uses it to clear the selection after an entry's
 * action starts.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView;
using ObmeRia.View.Helper;
using Fendavel.MSystemHlp;
using ObmeRia.MView.BaseClasses;

namespace BELVOLIA.OM2bPages.Card_Mobile_Services
{
    /// <summary>
    /// Interaktionslogik für VCard_MobileServices.xaml
    /// </summary>
    public partial class VCard_MobileServices : System.Windows.Controls.Page
    {
        private VMCard_Mobile_Services _vm;

        /// <summary>
        /// Card_MobileServices View
        /// </summary>
        public VCard_MobileServices( VMPageBase vmBase )
        {
            // With any other view model type _vm stays null, and no bindings or event handlers are
            // set up.
            _vm = vmBase as VMCard_Mobile_Services;
            InitializeComponent();

            // Databind!
            if ( _vm != null )
            {
                // from scratch
                this.rootElement.DataContext = _vm;
                // Befehlsbindung fürs Einzelbinden.
                int x = this.CommandBindings.Add( _vm.BindingCMDListItemTakeAction );

                this.ListBox_MOB_Services.SourceUpdated += new EventHandler<DataTransferEventArgs>( ListBox_MOB_Services_SourceUpdated );
                this.ListBox_MOB_Services.Loaded += new RoutedEventHandler( ListBox_MOB_Services_Loaded );
            }
        }

        /// <summary>
        /// The view model's ListBox is null until this handler runs, so selecting an entry before
        /// the list has loaded reaches the logic object without a ListBox.
        /// </summary>
        void ListBox_MOB_Services_Loaded( object sender, RoutedEventArgs e )
        {
            // remove borders..
            removeBorederFromLastItem();

            // id to vm
            _vm.ListBox = this.ListBox_MOB_Services.ListBox;
        }

        void ListBox_MOB_Services_SourceUpdated( object sender, DataTransferEventArgs e )
        {
            // remove borders..
            removeBorederFromLastItem();
        }

        private void removeBorederFromLastItem()
        {
        }

    }
}
