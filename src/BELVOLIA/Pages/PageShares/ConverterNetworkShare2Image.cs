/*
 * Chooses the 24px list icon for a VMDNetworkShare: the network printer image when IsPrinter is
 * set, otherwise the network share image.
 */
using System;
using System.Windows.Data;

namespace BELVOLIA.Pages.PageShares
{
    class ConverterNetworkShare2Image : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
                                    System.Globalization.CultureInfo culture)
        {
            if(value == null)
                return null;

            // Null and any value that is not a VMDNetworkShare return null, so the bound image
            // stays empty.
            if (value is ObmeRia.MView.VMDNetworkShare)
            {
                ObmeRia.MView.VMDNetworkShare vmd = (ObmeRia.MView.VMDNetworkShare)value;
                
                // ImageLoaderExt is given the chosen ImagesEnum entry, and its ProvideValue
                // result, not the enum itself, is what the binding receives.
                ObmeRia.View.Helper.ImageLoaderExt img = new ObmeRia.View.Helper.ImageLoaderExt();
                if (vmd.IsPrinter)
                {
                    img.Image = ObmeRia.View.Helper.ImagesEnum.Network_Printer_24px; 
                    return img.ProvideValue(null);
                }
                else
                {
                    img.Image = ObmeRia.View.Helper.ImagesEnum.Network_Share_24px;
                    return img.ProvideValue(null);
                }
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                    System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
