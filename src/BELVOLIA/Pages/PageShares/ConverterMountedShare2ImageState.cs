/*
 * Picks a 24px status icon for a VMDNetworkShare row, or null for no icon. A mounted share element
 * gets the create-connection icon only while it is unsignaled or not EXISTENT. A default printer
 * gets the default-printer icon, and any other printer that is not installed gets the load icon.
 * Null values, other types and all remaining cases yield null.
 */
using System;
using System.Windows.Data;
using ObmeRia.View.Helper;
using ObmeRia.MView;

namespace BELVOLIA.Pages.PageShares
{
    class ConverterMountedShare2ImageState : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
                                    System.Globalization.CultureInfo culture)
        {
            if(value == null)
                return null;

            if (value is VMDNetworkShare)
            {
                VMDNetworkShare vmd = (VMDNetworkShare)value;

                ImageLoaderExt img = new ImageLoaderExt();
                // A mounted share element returns from inside this branch in both cases, so the
                // printer checks below never apply to it.
                if (vmd.IsMountedShareElement)
                {
                    if(!vmd.IsSignaled || vmd.VisibilityState != MVNetworkDeviceVisibility.EXISTENT)
                    {
                        img.Image = ImagesEnum.Shares_create_connection_24px;
                        return img.ProvideValue(null);
                    }
                    return null;
                }
                else if (vmd.IsPrinter)
                {
                    // The default-printer icon wins over the not-installed check below, because
                    // this branch returns first.
                    if(vmd.IsPrinterDefault)
                    {
                        img.Image = ImagesEnum.Shares_create_connection_default_printer_24px;
                        return img.ProvideValue(null);
                    }
                }
                
                if(vmd.IsPrinter && !vmd.IsPrinterInstalled)
                {
                    img.Image = ImagesEnum.Shares_load_connection_printer_24px;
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
