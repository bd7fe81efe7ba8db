/*
 * Sorting and display helpers for the network overview card. SorterTypeAndName is an IComparer for
 * MViewType<VMDNetworkDevice> wrappers that orders devices by subnet, category name, device kind,
 * signal state, visibility and finally view name. The converters turn bound values into what the
 * view shows: a time span into a short hours-and-minutes text, device categories and list
 * categories into group header texts and group icons, and a list category into the visibility of a
 * margin element. None of them converts back to a source value: ConvertBack throws, returns null
 * or returns its input.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Data;
using Fendavel.MSystemHlp;
using ObmeRia;
using ObmeRia.MView;
using MViewB = ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using Microsoft.Win32;
using T = BELVOLIA;
using S = BELVOLIA.Shared;
using ObmeRia.View.Helper;

namespace BELVOLIA.OM2bPages.Card_NetworkOverview
{
    /// <summary>
    /// Sortier Komparator
    /// </summary>
    class SorterTypeAndName : IComparer
    {
        #region IComparer Members

        /// <summary>
        /// A negative result sorts x first. If either argument is not an
        /// MViewType&lt;VMDNetworkDevice&gt;, the result is 0, so such items count as equal to
        /// everything.
        /// </summary>
        public int Compare(object x, object y)
        {
            // Compare
            int result = 0;

            // Cat1 ... passed obj.
            MViewB.DatabindingHelper.MViewType<VMDNetworkDevice> cat1 = x as MViewB.DatabindingHelper.MViewType<VMDNetworkDevice>;
            MViewB.DatabindingHelper.MViewType<VMDNetworkDevice> cat2 = y as MViewB.DatabindingHelper.MViewType<VMDNetworkDevice>;

            // pass incorrect obj.
            if ( cat1 != null && cat2 != null )
            {

                //---------------------------
                // First, do a null check.
                if ( cat1.Value == null && cat2.Value == null )
                {
                    // Return 0 is but still two null objects.
                    return 0;
                }

                // A wrapper with a null Value sorts after one with a value, so empty entries
                // gather at the end.
                if ( cat1.Value == null && cat2.Value != null )
                {
                    return 1;
                }
                if ( cat1.Value != null && cat2.Value == null )
                {
                    return -1;
                }


                //---------------------------
                // subnetz seperator
                bool cat1IsInSameSubnetAsActiveAdapter = cat1.Value.IsInSameSubnetAsActiveAdapter;
                bool cat2IsInSameSubnetAsActiveAdapter = cat2.Value.IsInSameSubnetAsActiveAdapter;

                // Devices in the same subnet as the active adapter come first; when both give the
                // same answer, the comparison goes on to the category name.
                if ( cat1IsInSameSubnetAsActiveAdapter && cat2IsInSameSubnetAsActiveAdapter )
                {
                    result = 0;
                }
                else if ( cat1IsInSameSubnetAsActiveAdapter && !cat2IsInSameSubnetAsActiveAdapter )
                {
                    return -1;
                }
                else if ( !cat1IsInSameSubnetAsActiveAdapter && cat2IsInSameSubnetAsActiveAdapter )
                {
                    return 1;
                }
                else if ( !cat1IsInSameSubnetAsActiveAdapter && !cat2IsInSameSubnetAsActiveAdapter )
                {
                    result = 0;
                }



                // string compare
                result = string.Compare( cat1.Value.Category.CategoryName, cat2.Value.Category.CategoryName );
                // Return result.
                if ( result != 0 )
                {
                    // A non-zero category comparison ends here; string.Compare is
                    // culture-sensitive and puts a null name before any text.
                    return result;
                }


                //---------------------------
                // sub cat compare
                if ( cat1.Value.Type == MVNetworkDeviceType.Computer && cat2.Value.Type != MVNetworkDeviceType.Computer )
                {
                    // Within one category, computers come before all other device kinds, and
                    // network infrastructure devices come after the rest.
                    return -1;
                }
                if ( cat1.Value.Type != MVNetworkDeviceType.Computer && cat2.Value.Type == MVNetworkDeviceType.Computer )
                {
                    return 1;
                }

                if ( cat1.Value.IsNetworkInfrastructureDevice && !cat2.Value.IsNetworkInfrastructureDevice )
                {
                    return 1;
                }
                if ( !cat1.Value.IsNetworkInfrastructureDevice && cat2.Value.IsNetworkInfrastructureDevice )
                {
                    return -1;
                }


                //---------------------------
                // extended compare tests
                if ( cat1.Value.IsSignaled && !cat2.Value.IsSignaled )
                {
                    // Signaled devices come before unsignaled ones.
                    return -1;
                }
                if ( !cat1.Value.IsSignaled && cat2.Value.IsSignaled )
                {
                    return 1;
                }



                // Devices whose VisibilityState is NotVisible are placed ahead of all other
                // visibility states.
                if ( cat1.Value.VisibilityState == MVNetworkDeviceVisibility.NotVisible && cat2.Value.VisibilityState != MVNetworkDeviceVisibility.NotVisible )
                {
                    return -1;
                }
                if ( cat1.Value.VisibilityState != MVNetworkDeviceVisibility.NotVisible && cat2.Value.VisibilityState == MVNetworkDeviceVisibility.NotVisible )
                {
                    return 1;
                }


                //---------------------------
                // endif ellse: sub cat compare
                result = string.Compare( cat1.Value.ViewName, cat2.Value.ViewName );
            }

            // Example: two computers in the same subnet and category, both unsignaled and visible,
            // fall through to ViewName, so the one whose name sorts first alphabetically comes
            // first.
            return result;
        }

        #endregion
    }

    /// <summary>
    /// 00:04:51 -> 00:04
    /// a more human redable form => shorten displayed string
    /// </summary>
    class ConverterTimespanToString : System.Windows.Data.IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Formats a TimeSpan for display; null gives null, and so does any value that is not a
        /// TimeSpan.
        /// </summary>
        public object Convert( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            // null flut
            if ( value == null )
            {
                return null;
            }

            // se value
            if ( value is TimeSpan )
            {
                TimeSpan test = (TimeSpan)value;

                // A span whose hour, minute and second parts are all zero shows as an empty
                // string, for example 00:00:00.
                if ( test.Hours == 0 && test.Minutes == 0 && test.Seconds == 0 )
                {
                    return string.Empty;
                }
                else
                {
                    string tempstr;
                    string returnvalue = string.Empty;

                    // days?
                    if ( test.Days > 0 )
                    {
                        // Days are written only when positive, followed by the value of
                        // A.R.B(51231), with no padding.
                        tempstr = test.Days.ToString();
                        returnvalue = tempstr + A.R.B(51231);
                    }

                    // Hours and minutes are padded to two digits and separated by the value of
                    // A.R.B(51240); seconds are dropped. Example: 00:04:51 gives "00", that
                    // separator, then "04"; 1.02:05:00 gives "1", the day text, "02", the
                    // separator and "05".
                    tempstr = test.Hours.ToString();
                    returnvalue = returnvalue + tempstr.PadLeft( 2, '0' ) + A.R.B(51240);

                    tempstr = test.Minutes.ToString();
                    returnvalue = returnvalue + tempstr.PadLeft( 2, '0' );
                    return returnvalue;
                }
            }
            return null;
        }

        public object ConvertBack( object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            // Only one-way binding is supported.
            throw new System.NotSupportedException();
        }

        #endregion
    }

    /// <summary>
    /// add dynamically into a grid converter
    /// </summary>
    class ConverterHeaderNameTopo2String : System.Windows.Data.IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Returns an empty string for null or for values that are not a VMDNetworkDeviceCategory;
        /// infrastructure categories get the fixed text A.R.B(51243), all others their
        /// ConnectionName.
        /// </summary>
        public object Convert( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            string result = "";

            // null flut
            if ( value == null )
            {
                return result;
            }

            // if the value is of the correct type, double-check before we call method
            if ( value is MViewB.VMDNetworkDeviceCategory )
            {
                MViewB.VMDNetworkDeviceCategory category = (MViewB.VMDNetworkDeviceCategory)value;
                if ( category.IsInfrastructure )
                {
                    result = A.R.B(51243);
                }
                else
                {
                    result = category.ConnectionName;
                }
            }

            // returns the new text for the header
            return result;
        }

        public object ConvertBack( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            // The header text is handed back unchanged; no category is rebuilt from it.
            return value;
        }

        #endregion
    }

    /// <summary>
    /// add dynamically into a datagrid converter
    /// </summary>
    class ConverterHeaderNameListView2String : System.Windows.Data.IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Builds the group header of a list category in two steps: ListViewGroupHelper picks a
        /// text, then the infrastructure and internet-device flags replace it. Null and other types
        /// give an empty string.
        /// </summary>
        public object Convert( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            string result = "";

            // null flut
            if ( value == null )
            {
                return result;
            }


            // if the value is of the correct type, double-check before we call method
            if ( value is MViewB.VMDNetworkDeviceListCategory )
            {
                MViewB.VMDNetworkDeviceListCategory category = (MViewB.VMDNetworkDeviceListCategory)value;

                switch ( category.ListViewGroupHelper )
                {
                    case MVNetworkDeviceListViewGroupHelper.NetworkDevice:
                        // NetworkDevice groups show the connection name; SignalStrength and
                        // ProblemReporter get fixed texts, and NONE leaves the empty string.
                        result = category.ConnectionName;
                        break;

                    case MVNetworkDeviceListViewGroupHelper.SignalStrength:
                        result = A.R.B(51286);
                        break;

                    case MVNetworkDeviceListViewGroupHelper.ProblemReporter:
                        result = A.R.B(51317);
                        break;

                    case MVNetworkDeviceListViewGroupHelper.NONE:
                        break;
                }

                // Sub Cats
                if ( category.IsInfrastructure )
                {
                    // The flags are tested after the switch, so they win over it, and IsInetDevice
                    // is tested last: a category with both flags shows A.R.B(51364).
                    result = A.R.B(51243);
                }

                if ( category.IsInetDevice )
                {
                    result = A.R.B(51364);
                }
            }

            // returns the new text for the header
            return result;
        }

        public object ConvertBack( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            return value;
        }

        #endregion
    }

    /// <summary>
    /// Switch fot connectionIcon2GroupImage of networkDevice
    /// </summary>
    class ConverterNetworkDeviceCategory2GroupImage : System.Windows.Data.IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Picks the group icon for a device category: WLAN categories get the WLAN icon, every
        /// other category the LAN icon. Null gives null; for any other type the ImageLoaderExt's
        /// ProvideValue result is returned with no image set.
        /// </summary>
        public object Convert( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            if ( value == null )
            {
                return null;
            }

            // Image object.
            ImageLoaderExt iex = new ImageLoaderExt();

            // if the value is of the correct type, double-check before we call method
            if ( value is MViewB.VMDNetworkDeviceCategory )
            {
                if ( ((MViewB.VMDNetworkDeviceCategory)value).IsWLAN )
                {
                    iex.Image = ImagesEnum.Class_24x24_WLAN;
                }
                else
                {
                    iex.Image = ImagesEnum.Class_24x24_LAN;
                }
            }


            return iex.ProvideValue( null );
        }

        public object ConvertBack( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            return null;
        }

        #endregion
    }

    /// <summary>
    /// Switch fot connectionIcon2GroupImage of networkDevice
    /// </summary>
    class ConverterNetworkDeviceListCategory2GroupImage : System.Windows.Data.IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Icon counterpart of ConverterHeaderNameListView2String: the group helper picks the
        /// image, WLAN or LAN for device groups, M_zeigen for signal strength and Class_1 for the
        /// problem reporter group, while NONE sets none.
        /// </summary>
        public object Convert( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            if ( value == null )
            {
                return null;
            }

            // Image object.
            ImageLoaderExt iex = new ImageLoaderExt();

            // if the value is of the correct type, double-check before we call method
            if ( value is MViewB.VMDNetworkDeviceListCategory )
            {
                MViewB.VMDNetworkDeviceListCategory category = (MViewB.VMDNetworkDeviceListCategory)value;

                switch ( category.ListViewGroupHelper )
                {
                    case MVNetworkDeviceListViewGroupHelper.NetworkDevice:
                        if ( category.IsWLAN )
                        {
                            iex.Image = ImagesEnum.Class_24x24_WLAN;
                        }
                        else
                        {
                            iex.Image = ImagesEnum.Class_24x24_LAN;
                        }
                        break;

                    case MVNetworkDeviceListViewGroupHelper.SignalStrength:
                        iex.Image = ImagesEnum.M_zeigen;
                        break;

                    case MVNetworkDeviceListViewGroupHelper.ProblemReporter:
                        iex.Image = ImagesEnum.Class_1;
                        break;

                    case MVNetworkDeviceListViewGroupHelper.NONE:
                        break;
                }

                // Sub Cats
                if ( category.IsInfrastructure )
                {
                    // The flag overrides come after the switch in the same order as for the header
                    // text: infrastructure categories get no image, and an internet-device
                    // category gets the internet icon even when it is also infrastructure.
                    iex.Image = null;
                }

                if ( category.IsInetDevice )
                {
                    iex.Image = ImagesEnum.CG_25_6x24_Internet;
                }
            }


            return iex.ProvideValue( null );
        }

        public object ConvertBack( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            return null;
        }

        #endregion
    }

    class ConverterNetworkDeviceListCategory2MarginElementVisibility : System.Windows.Data.IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Shows the margin element only for list categories marked IsInfrastructure; null gives
        /// null and every other value Collapsed, which takes the element out of layout as well as
        /// hiding it.
        /// </summary>
        public object Convert( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            if ( value == null )
            {
                return null;
            }

            // if the value is of the correct type, double-check before we call method
            if ( value is MViewB.VMDNetworkDeviceListCategory && ((MViewB.VMDNetworkDeviceListCategory)value).IsInfrastructure )
            {
                return System.Windows.Visibility.Visible;
            }



            return System.Windows.Visibility.Collapsed;
        }

        public object ConvertBack( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            throw new System.NotSupportedException();
        }

        #endregion
    }


}
