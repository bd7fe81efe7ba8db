/*
 * View model for the network overview page. It builds the page background brush from a packaged
 * image at construction, receives the central card frame from the view, and passes the view's
 * Loaded event on to the logic object.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace BELVOLIA.OM2bPages.PageOM2b_NetworkOverview
{
    class VMPageOM2b_NetworkOverview : ObmeRia.MView.BaseClasses.VMPageBase
    {
        internal ImageBrush pageBackgroundBrush;

        public VMPageOM2b_NetworkOverview()
        {
            pageBackgroundBrush = new ImageBrush();
            // BeginInit and EndInit bracket the property assignment, so the bitmap loads with
            // UriSource already set.
            var backgroundImage = new BitmapImage();
            backgroundImage.BeginInit();
            backgroundImage.UriSource = new Uri("pack://application:,,,/Images/NetworkOverviewBackground.png");
            backgroundImage.EndInit();
            pageBackgroundBrush.ImageSource = backgroundImage;
        }

        public VMLPageOM2b_NetworkOverview vml
        { get { return base.GetVML<VMLPageOM2b_NetworkOverview>(); } }

        #region Code Behind / for XAML

        public Frame frameCardCenter { get; set; }

        #endregion

        #region Pagemanagement

        internal void PageLoaded(object sender, RoutedEventArgs e)
        {
            vml.Pageloaded();
        }

        #endregion
    }
}
