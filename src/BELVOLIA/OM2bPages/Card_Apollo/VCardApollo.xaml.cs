/*
 * Binds a card page to its view model and hides or shows header text, a progress element and a
 * notification image as the available width changes. On load it records two baseline widths, marks
 * the page initialised and runs the header and image checks. Later header size changes rerun both
 * checks only while the page is initialised. Unloading shows the header text again and clears the
 * flag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using BELVOLIA.Shared.View.Helper;
using ObmeRia.View.Helper;
using ObmeRia.MView.BaseClasses;
using ObmeRia;
using ObmeRia.View.Interfaces;
using BELVOLIA.Shared.MView;
using ObmeRia.MView;

namespace BELVOLIA.OM2bPages.Card_Apollo
{
    /// <summary>
    /// Interaction logic for VCardApollo.xaml
    /// </summary>
    public partial class VCardApollo : Page
    {

        #region Members
        /// <summary>
        /// Holds a value only when the passed view model is a VMCardApollo; otherwise no data
        /// context, command bindings or event handlers are attached.
        /// </summary>
        private VMCardApollo _vm = null;
        /// <summary>
        /// Width of header column 1 from the last load that measured it; while it stays zero,
        /// ChangeHeaderSize never shows the header text again.
        /// </summary>
        double firstTextMinlength=0;
        const double MIN_BORDER_PROG = 24;
        const double BORDER_WIDTH = 24;
        private bool isInited = false;
        /// <summary>
        /// Rendered width of MainWrapper from the first load; later loads keep it because it is
        /// only set while still zero.
        /// </summary>
        private double MinContentSize = 0;
        #endregion //Members

        #region Constructor
        public VCardApollo(VMPageBase vmBase)
        {
            InitializeComponent();


            _vm = vmBase as VMCardApollo;
            if (_vm != null)
            { 
                this._vm = vmBase as VMCardApollo;
                this.rootElement.DataContext = this._vm;
                // Gives the view model direct access to the page's progress control.
                _vm.ApolloProgress = this.ApolloProgress;
                // With the view model's bindings on the page, these commands raised inside the
                // page reach the view model's handlers.
                this.CommandBindings.Add(_vm.BindingCMDBtn_Order_DataVolumen);
                this.CommandBindings.Add(_vm.BindingCMDBtn_Consent_80_Percent_OK);
                this.CommandBindings.Add(_vm.BindingCMDBtn_ApolloDataAvailable);
                                
                HeaderGrid.SizeChanged += HeaderGrid_SizeChanged1;
                Loaded += VCardApollo_Loaded;
                this.Unloaded += VCardApollo_Unloaded;
            }


        }


        void VCardApollo_Unloaded(object sender, RoutedEventArgs e)
        {
            // Shows the header text that ChangeHeaderSize may have collapsed; with isInited
            // cleared, size changes run no checks until the next load.
            SetHeaderDefultSize();
            isInited = false;
        }

        private void SetHeaderDefultSize()
        {
            FirstHeaderText.Visibility = Visibility.Visible;
        }

        void VCardApollo_Loaded(object sender, RoutedEventArgs e)
        {
            // A zero width means the column has no measured size yet, so the earlier measurement
            // is kept.
            if (HeaderGrid.ColumnDefinitions[1].ActualWidth != 0)
            {
                firstTextMinlength = HeaderGrid.ColumnDefinitions[1].ActualWidth;
            }

            // Example: first load with a 600-wide wrapper sets 600; every later load keeps 600.
            if (!isInited&&MinContentSize==0)
                MinContentSize = MainWrapper.RenderSize.Width;
         
            isInited = true;
            ChangeHeaderSize();
            ShowOrHideImage();
        }

        private void ShowOrHideImage()
        {
            double leftColumnWith = ContentWrapperGrid.ColumnDefinitions[0].ActualWidth;
            double middleColumnWidth = ContentWrapperGrid.ColumnDefinitions[1].ActualWidth;
            double rightColumnWidth = ContentWrapperGrid.ColumnDefinitions[2].ActualWidth;
            // We hide the progress in the case when left column width is lower than the minimum width
            if (ProgressWrapper.Visibility == System.Windows.Visibility.Visible)
            {
                // A left column narrower than 24 collapses the progress element. Otherwise it is
                // shown only if 24*2 + MinContentSize fits in the three columns together. With
                // MinContentSize 600, the total must be at least 648. Between these cases the
                // visibility is left unchanged.
                if (leftColumnWith < MIN_BORDER_PROG)
                {
                    this.ApolloProgress.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    //We show progress if there is enough room to put that
                        if (MIN_BORDER_PROG   * 2 + MinContentSize <= leftColumnWith + rightColumnWidth + middleColumnWidth)
                        {
                            this.ApolloProgress.Visibility = System.Windows.Visibility.Visible;
                        }
                }
            }
            // We hide the notification image when the left column width is lower than the minimum width
            if (NotificationImageWrapper.Visibility == System.Windows.Visibility.Visible)
            {

                // Same rule as for the progress element, applied only while the image wrapper is
                // visible.
                if (leftColumnWith < MIN_BORDER_PROG)
                {
                    this.NotificationImage.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    //We show notification image if there is enough room to put that
                    if (MIN_BORDER_PROG * 2 + MinContentSize <= leftColumnWith + rightColumnWidth + middleColumnWidth)
                        {
                            this.NotificationImage.Visibility = System.Windows.Visibility.Visible;
                        } 
                }
            }
        }

        private void ChangeHeaderSize()
        {
            // When the last header column is narrower than 24, column 0 takes star sizing and the
            // text is hidden; the return keeps the second check from showing it again.
            if (HeaderGrid.ColumnDefinitions[3].ActualWidth < BORDER_WIDTH)
            {
                    HeaderGrid.ColumnDefinitions[0].Width = new GridLength(1, GridUnitType.Star);
                    FirstHeaderText.Visibility = Visibility.Collapsed;
             
                return;
            }
            //When light image is visible
            if (firstTextMinlength > 0)
                if (HeaderGrid.ColumnDefinitions[0].ActualWidth + HeaderGrid.ColumnDefinitions[3].ActualWidth > firstTextMinlength + BORDER_WIDTH*2)
            {
                HeaderGrid.ColumnDefinitions[0].Width = new GridLength(BORDER_WIDTH);
                FirstHeaderText.Visibility = Visibility.Visible;
            }
          
             
        }

        void HeaderGrid_SizeChanged1(object sender, SizeChangedEventArgs e)
        {
            // Size changes before the first load or after unloading are ignored.
            if (isInited)
            {
                ChangeHeaderSize();
                ShowOrHideImage();
            }
        }

        #endregion //Constructor


    }
}
