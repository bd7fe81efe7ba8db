/*
 * Turns solution-error detail enum values into WPF binding results. Two converters map
 * SolutionErrorDetailsOverlayState and SolutionErrorDetailsImage values to images: each sets an
 * ImagesEnum member on a new ImageLoaderExt and returns what its ProvideValue gives. A third
 * converter maps SolutionErrorDetailsImage values to uniform margins.
 * VMDAccErrSolutionErrorDetailsControl holds one overlay state and one image value for each of
 * three images and for the two lines between them, which are the kinds of values these converters
 * take. All three converters work one way only, and their ConvertBack throws.
 */
using ObmeRia.View.Helper;
using System;
using System.Windows.Data;
using System.Windows.Markup;

namespace ObmeRia.View.Controls
{
    /// <summary>
    /// These are plain auto-properties with no dependency-property registration. They hold a state
    /// and an image for Image0, Image1 and Image2, and for the lines joining 0 to 1 and 1 to 2.
    /// </summary>
    public class VMDAccErrSolutionErrorDetailsControl : System.Windows.DependencyObject
    {
        public SolutionErrorDetailsOverlayState Image0State { get; set; }
        public SolutionErrorDetailsOverlayState Image1State { get; set; }
        public SolutionErrorDetailsOverlayState Image2State { get; set; }

        public SolutionErrorDetailsOverlayState LineImage0to_LineImage1State { get; set; }
        public SolutionErrorDetailsOverlayState LineImage1to_LineImage2State { get; set; }

        public SolutionErrorDetailsImage Image0 { get; set; }
        public SolutionErrorDetailsImage Image1 { get; set; }
        public SolutionErrorDetailsImage Image2 { get; set; }

        public SolutionErrorDetailsImage LineImage0to_LineImage1 { get; set; }
        public SolutionErrorDetailsImage LineImage1to_LineImage2 { get; set; }
    }

    public class ConverterSolutionErrorDetailsOverlayStateEnum2Image : IValueConverter
    {
        /// <summary>
        /// Returns null for null and for any value that is not a SolutionErrorDetailsOverlayState.
        /// Otherwise it builds a new ImageLoaderExt on every call, and the switch picks its image.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return null;

            if (value is SolutionErrorDetailsOverlayState)
            {
                SolutionErrorDetailsOverlayState state = (SolutionErrorDetailsOverlayState)value;

                ImageLoaderExt imageLoader = new ObmeRia.View.Helper.ImageLoaderExt();

                switch (state)
                {
                    case SolutionErrorDetailsOverlayState.X: imageLoader.Image = ImagesEnum.CloseSym_95_14_RED;  break;
                    case SolutionErrorDetailsOverlayState.OK: imageLoader.Image = ImagesEnum.GruenerHaken1_97;  break;         
                    case SolutionErrorDetailsOverlayState.Attention: imageLoader.Image = ImagesEnum.Hinweis_82a;  break;           
                    // Nothing, like any enum value not listed, leaves Image unset. The result is
                    // then whatever ProvideValue yields for a loader with no image.
                    case SolutionErrorDetailsOverlayState.Nothing: break;
                }

                // ProvideValue gets a null IServiceProvider, and the loader's result for the
                // chosen image becomes the converter's return value.
                return imageLoader.ProvideValue(null);
            }

            return null;
        }

        /// <summary>
        /// Any attempt to write a value back through this converter throws NotImplementedException.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class ConverterSolutionErrorDetailsImageEnum2Image : IValueConverter
    {
        /// <summary>
        /// Follows the same pattern as the overlay converter, keyed on SolutionErrorDetailsImage.
        /// Null or a value of another type gives null; otherwise a new ImageLoaderExt is built per
        /// call.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return null;

            if (value is SolutionErrorDetailsImage)
            {
                SolutionErrorDetailsImage solutionErrorDetailsImage = (SolutionErrorDetailsImage)value;

                ImageLoaderExt imageLoader = new ObmeRia.View.Helper.ImageLoaderExt();

                switch (solutionErrorDetailsImage)
                {
                    case SolutionErrorDetailsImage.XMiddle: imageLoader.Image = ImagesEnum.CloseSym2_95_RED; break;
                    case SolutionErrorDetailsImage.LANRouter: imageLoader.Image = ImagesEnum.ModemRouter_14; break;
                    case SolutionErrorDetailsImage.WLANRouter: imageLoader.Image = ImagesEnum.WLANRouter_17;  break;           
                    case SolutionErrorDetailsImage.Attention: imageLoader.Image = ImagesEnum.Achtung_91;  break;             
                    case SolutionErrorDetailsImage.OwnPC: imageLoader.Image = ImagesEnum.Eigener_Computer_12a;  break; 
                    case SolutionErrorDetailsImage.LAN: imageLoader.Image = ImagesEnum.Verbunden_30a;  break;
                    case SolutionErrorDetailsImage.WLAN: imageLoader.Image = ImagesEnum.WLANVerbindung_18;  break;
                    case SolutionErrorDetailsImage.KachelHoriLine: imageLoader.Image = ImagesEnum.kachel_hor;  break;         
                    case SolutionErrorDetailsImage.KachelHoriWLANLine: imageLoader.Image = ImagesEnum.kachel_wlan_hor;  break;    
                    case SolutionErrorDetailsImage.RAS_Verbindung: imageLoader.Image = ImagesEnum.Einwahlverb_16; break;
                    case SolutionErrorDetailsImage.Weltkugel: imageLoader.Image = ImagesEnum.Internet_13; break;
                    // Nothing and X set no image, so the loader is returned with Image unset. X
                    // still gets a margin of 15 from ConverterAddMargin2Image.
                    case SolutionErrorDetailsImage.Nothing: break;
                    case SolutionErrorDetailsImage.X: break;
                }

                return imageLoader.ProvideValue(null);
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class ConverterAddMargin2Image : IValueConverter
    {
        /// <summary>
        /// Maps a SolutionErrorDetailsImage to a Thickness with the same value on all four sides.
        /// For example, XMiddle gives 18 on left, top, right and bottom, and OwnPC gives 5. A null
        /// value gives null.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return null;

            SolutionErrorDetailsImage solutionErrorDetailsImage = (SolutionErrorDetailsImage)value;

            // The margin starts at zero, so any enum value not named in the switch ends with a
            // zero margin.
            System.Windows.Thickness margin = new System.Windows.Thickness(0);

            if (value is SolutionErrorDetailsImage)
            {
                switch (solutionErrorDetailsImage)
                {
                    // Nothing and the two Kachel line values get zero, the same as the starting
                    // value.
                    case SolutionErrorDetailsImage.Nothing: margin = new System.Windows.Thickness(0); break;
                    case SolutionErrorDetailsImage.X: margin = new System.Windows.Thickness(15); break;
                    case SolutionErrorDetailsImage.XMiddle: margin = new System.Windows.Thickness(18); break;
                    case SolutionErrorDetailsImage.Attention: margin = new System.Windows.Thickness(12); break;
                    case SolutionErrorDetailsImage.KachelHoriLine: margin = new System.Windows.Thickness(0); break;
                    case SolutionErrorDetailsImage.KachelHoriWLANLine: margin = new System.Windows.Thickness(0); break;
                    case SolutionErrorDetailsImage.LANRouter: margin = new System.Windows.Thickness(12); break;
                    case SolutionErrorDetailsImage.WLANRouter: margin = new System.Windows.Thickness(12); break;
                    case SolutionErrorDetailsImage.OwnPC: margin = new System.Windows.Thickness(5); break;
                    case SolutionErrorDetailsImage.LAN: margin = new System.Windows.Thickness(15); break;
                    case SolutionErrorDetailsImage.WLAN: margin = new System.Windows.Thickness(15); break;
                    case SolutionErrorDetailsImage.RAS_Verbindung: margin = new System.Windows.Thickness(10); break;
                    case SolutionErrorDetailsImage.Weltkugel: margin = new System.Windows.Thickness(10); break;
                }

                return margin;
            }


            return null;
        }

        /// <summary>
        /// Like the other two converters, this one is one-way; ConvertBack always throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }


}
