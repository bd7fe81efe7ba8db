/*
 * Converts a super category ID into an image for data binding: ID 0 gets the home icon, 1 gets the
 * tools icon, and any other integer gets the transparent printer icon. Null and non-integer values
 * produce no image.
 */
using System;
using System.Windows.Data;
using ObmeRia.View.Helper;

namespace BELVOLIA.Pages.PageInetLinks
{
    public class ConverterSuperCategoryID2Image : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (null == value)
            {
                return null;
            }

            // Only a boxed int matches. A long or the string "0" falls through and returns null.
            if (value is int)
            {
                int intValue = (int)value;

                var imageSource = new ImageLoaderExt();

                // For example, 1 gives the tools icon, while 2 or -1 both take the default printer
                // icon.
                switch (intValue)
                {
                    case 0: imageSource.Image = ImagesEnum.WebsiteIconHomeIcon; break;

                    case 1: imageSource.Image = ImagesEnum.WebsiteIconToolsIcon; break;

                    default: imageSource.Image = ImagesEnum.TransparentPrinter16_16;  break;
                }

                // ProvideValue is called with a null service provider to get the image object out
                // of the loader.
                return imageSource.ProvideValue(null);

            }

            return null;
            
        }

        /// <summary>
        /// Converting back always throws, so this converter only supports one-way bindings.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
