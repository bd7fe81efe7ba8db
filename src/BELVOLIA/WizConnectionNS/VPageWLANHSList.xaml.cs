/*
 * Code-behind for a page that lists WLAN hotspot entries. It binds the page to its view model and
 * registers the commands for manual entry and import. A left double-click on a list item is passed
 * to the view model, which decides what happens to the selected entry.
 */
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
using WizConnectionNS.Pages.PageWLANHSList;

namespace WizConnectionNS
{
    public partial class VPageWLANHSList : Page
    {
        #region Constructor

        /// <summary>
        /// Keeps the view model for the double-click handler.
        /// </summary>
        private VMPageWLANHSList _vm;

        public VPageWLANHSList(VMPageBase vmBase)
        {
            #region type conversion, verification

            VMPageWLANHSList vm = vmBase as VMPageWLANHSList;

            _vm = vm;

            #endregion

            InitializeComponent();

            #region bind Context

            rootElement.DataContext = vm;

            #endregion

            WizConnectionVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(this.Resources.MergedDictionaries);

            #region bind Commands

            // Both bindings need a successful cast; vm is not checked here.
            this.CommandBindings.Add(vm.BindingCMDConnWLANManual);
            this.CommandBindings.Add(vm.BindingCMDConnWLANImport);
            #endregion
        }

        /// <summary>
        /// Acts only on the left button and only if the cast gave a view model; any other
        /// double-click is ignored.
        /// </summary>
        private void ListViewItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if ((e.ChangedButton == MouseButton.Left) && (_vm != null))
            {
                _vm.SelectedElementDoubleClicked();

            }

        }

        #endregion // constructor


        #region Event Handler

        #endregion // Event Handler

    }



}
