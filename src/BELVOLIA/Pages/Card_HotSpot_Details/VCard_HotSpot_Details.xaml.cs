/*
 * Drives the hover and keyboard-focus look of a hotspot-details card page on top of its view
 * model. The constructor wires everything only when the passed view model really is a
 * VMCard_HotSpot_Details: it hands over the detail image, binds the settings command and sets the
 * data context. The Loaded handler then fetches the template border and the text brushes. The
 * focus and mouse handlers use these to swap between a highlighted state (hover image, white text,
 * filled border) and the normal state, with isFocused letting focus outlast a mouse leave.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using BELVOLIA.Pages;
using ObmeRia.MView.BaseClasses;

namespace BELVOLIA.Pages.Card_HotSpot_Details
{
    /// <summary>
    /// Interaktionslogik für VCard_HotSpot_Details.xaml
    /// </summary>
    public partial class VCard_HotSpot_Details : Page
    {

        private VMCard_HotSpot_Details _vm;
        Border COMPLETE_Grid;


        Brush HyperLinkBrush;
        Brush CardContentTextBrush;
        Brush CardHeaderTextBrush;
        /// <summary>
        /// Background of the template border while the pointer is over the card; focusBrush takes
        /// its place while the card holds keyboard focus.
        /// </summary>
        SolidColorBrush takingInputBrush = new SolidColorBrush(Color.FromArgb(255, 0xD1, 0x00, 0x6C));
        SolidColorBrush focusBrush = new SolidColorBrush(Color.FromArgb(255, 0xE2, 0x00, 0x74));
        bool isFocused = false;
        /// <summary>
        /// Read once per instance; when false the hover and focus handlers are never attached.
        /// </summary>
        bool HOVER_ACTIVE = Feature_ToggleFlags.Flag_CARDHOVERHIGHLIGHT;
        public VCard_HotSpot_Details(VMPageBase vmBase)
        {
            // The as-cast yields null for any other view model type, and then none of the wiring
            // below happens and the page stays unbound.
            _vm = vmBase as VMCard_HotSpot_Details;
            InitializeComponent(); 

            if( _vm != null )
            {
                // Highlight handlers are attached only if isDataChanged is already true when the
                // page is built; setting it later has no effect on this instance.
                if (_vm.isDataChanged && HOVER_ACTIVE)
                {
                    rootElement.MouseEnter += rootElement_MouseEnter;
                    rootElement.MouseLeave += rootElement_MouseLeave;
                    rootElement.GotFocus += rootElement_GotFocus;
                    rootElement.LostFocus += rootElement_LostFocus;
                }

                DetailImage.MouseLeftButtonDown += new MouseButtonEventHandler(DetailImage_MouseLeftButtonDown);
                _vm.DetailImage = DetailImage;
                rootElement.Loaded += rootElement_Loaded;
                rootElement.DataContext = _vm;
                // Lets the routed settings command raised inside this page reach the view model's
                // handler.
                CommandBindings.Add(_vm.BtnBindingCMDBtn_Open_HS_Settings);
            }
        }

        private void DetailImage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Unsubscribes before forwarding, so only the first click on the image reaches
            // CardClicked; a new delegate still removes the old one because delegate equality
            // compares target and method.
            DetailImage.MouseLeftButtonDown -= new MouseButtonEventHandler(DetailImage_MouseLeftButtonDown);
            _vm.vml.CardClicked();
        }

        private void rootElement_Loaded(object sender, RoutedEventArgs e)
        {
            // Template parts exist only once the template is applied, hence the lookup here rather
            // than in the constructor; FindName returns null when no part has that name, which
            // every handler guards against.
            COMPLETE_Grid = (Border)rootElement.Template.FindName(A.R.B(84717), rootElement);

            DetailImage.Visibility = Visibility.Visible;
            DetailImageHover.Visibility = Visibility.Hidden;

            // setNoramlTextColor assigns whatever these fields hold, so it relies on this handler
            // having run first.
            HyperLinkBrush = (Brush)this.Resources[A.R.B(84738)];
            CardContentTextBrush = (Brush)this.Resources[A.R.B(84817)];
            CardHeaderTextBrush = (Brush)this.Resources[A.R.B(84866)];
        }

        void setHoverTextColor()
        {
            TextBlock_pageTitel.Foreground = Brushes.White;
            TextBlock_cardSubTitel.Foreground = Brushes.White;
            TextBlock_cardSubText.Foreground = Brushes.White;
            TextBlock_cardSubTextSecondLine.Foreground = Brushes.White;
        }

        void setNoramlTextColor()
        {
            TextBlock_pageTitel.Foreground = CardHeaderTextBrush;
            TextBlock_cardSubTitel.Foreground = CardContentTextBrush;
            TextBlock_cardSubText.Foreground = CardContentTextBrush;
            TextBlock_cardSubTextSecondLine.Foreground = CardContentTextBrush;
        }
        

        private void rootElement_GotFocus(object sender, RoutedEventArgs e)
        {
            isFocused = true;
            if (COMPLETE_Grid != null) COMPLETE_Grid.Background = focusBrush;

            DetailImage.Visibility = Visibility.Hidden;
            DetailImageHover.Visibility = Visibility.Visible;
            setHoverTextColor();
        }

        private void rootElement_LostFocus(object sender, RoutedEventArgs e)
        {
            isFocused = false;
            if (COMPLETE_Grid != null) COMPLETE_Grid.Background = Brushes.Transparent;

            DetailImage.Visibility = Visibility.Visible;
            DetailImageHover.Visibility = Visibility.Hidden;
            setNoramlTextColor();
        }

        /// <summary>
        /// While focused, a mouse leave only restores the focus background that MouseEnter replaced
        /// and keeps the hover image and white text; e.g. focus, enter, leave ends with focusBrush
        /// and highlighted content.
        /// </summary>
        private void rootElement_MouseLeave(object sender, MouseEventArgs e)
        {
            if (isFocused)
            {
                if (COMPLETE_Grid != null) COMPLETE_Grid.Background = focusBrush;
                return;
            }

            if (COMPLETE_Grid != null) COMPLETE_Grid.Background = Brushes.Transparent;

            DetailImage.Visibility = Visibility.Visible;
            DetailImageHover.Visibility = Visibility.Hidden;
            setNoramlTextColor();            
        }

        /// <summary>
        /// Applies the highlight regardless of focus; the pointer background overrides focusBrush
        /// until the mouse leaves.
        /// </summary>
        private void rootElement_MouseEnter(object sender, MouseEventArgs e)
        {
            if (COMPLETE_Grid != null) COMPLETE_Grid.Background = takingInputBrush;

            DetailImage.Visibility = Visibility.Hidden;
            DetailImageHover.Visibility = Visibility.Visible;
            setHoverTextColor();
        }
        

    }
}
