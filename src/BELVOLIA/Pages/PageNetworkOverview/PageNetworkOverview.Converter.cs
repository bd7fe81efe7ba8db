/*
 * Orders wrapped network-device view models and converts device categories, group descriptors and
 * time spans into the header text, icons, visibility and time strings that the overview page binds
 * to. The comparer checks its criteria one after another and returns at the first one that
 * separates the two items. Each converter tests the incoming value's type with "is" and falls back
 * to null, an empty string or Collapsed when the value doesn't match. The converters are one-way:
 * ConvertBack throws, returns the value unchanged or returns null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using ObmeRia.View.Helper;
using ObmeRia.MView;
using DatabindingHelper = ObmeRia.MView.DatabindingHelper;

namespace BELVOLIA.Pages.PageNetworkOverview
{
	#region Sorter
	internal class SorterTypeAndName : System.Collections.IComparer
	{
		#region members

		#endregion

		#region constructor/destructor
		public SorterTypeAndName() : base()
		{

		}
		#endregion

		#region methods


		#region IComparer Members

		/// <summary>
		/// Returns 0 when either argument is not a wrapped VMDNetworkDevice, so such items count as
		/// equal. A wrapper with a null Value sorts after one with a device.
		/// </summary>
		public int Compare(object x, object y)
		{
			int sorter = 0;
			DatabindingHelper.MViewType<VMDNetworkDevice> propx = x as DatabindingHelper.MViewType<VMDNetworkDevice>;
			DatabindingHelper.MViewType<VMDNetworkDevice> propy = y as DatabindingHelper.MViewType<VMDNetworkDevice>;

			if (propx != null && propy != null)
			{
				if (propx.Value == null && propy.Value == null)
				{
					return 0;
				}

				if (propx.Value == null && propy.Value != null)
				{
					return 1;
				}

				if (propx.Value != null && propy.Value == null)
				{
					return (-1);
				}

				// Devices in the active adapter's subnet sort first. When both are in it or
				// neither is, the later criteria decide.
				bool localSubNet_x = propx.Value.IsInSameSubnetAsActiveAdapter;
				bool localSubNet_y = propy.Value.IsInSameSubnetAsActiveAdapter;

				if ((localSubNet_x == true) && (localSubNet_y == true))
				{
					sorter = 0;
				}
				else if ((localSubNet_x == true) && (localSubNet_y == false))
				{
					return (-1);
				}
				else if ((localSubNet_x == false) && (localSubNet_y == true))
				{
					return (1);
				}
				else if ((localSubNet_x == false) && (localSubNet_y == false))
				{
					sorter = 0;
				}

				// Check connection name
				sorter = String.Compare(propx.Value.Category.CategoryName, propy.Value.Category.CategoryName);
				// The first nonzero result decides the order, beginning with the category name.
				// Every later check runs only for devices in the same category.
				if (sorter != 0)
				{
					return sorter;
				}

				// Check default gateway
				if ((propx.Value.Type == MVNetworkDeviceType.DefaultGateway) && (propy.Value.Type != MVNetworkDeviceType.DefaultGateway))
				{
					// The default gateway sorts ahead of every other device of its category.
					return (-1);
				}
				else if ((propx.Value.Type != MVNetworkDeviceType.DefaultGateway) && (propy.Value.Type == MVNetworkDeviceType.DefaultGateway))
				{
					return (1);
				}

				//Check infrastructure
				if ((propx.Value.IsNetworkInfrastructureDevice == true) && (propy.Value.IsNetworkInfrastructureDevice == false))
				{
					// Infrastructure devices sort after the others. Example: same subnet state,
					// same category, neither is a gateway, x is infrastructure and y is not, so
					// the result is 1 and x follows y.
					return (1);
				}
				else if ((propx.Value.IsNetworkInfrastructureDevice == false) && (propy.Value.IsNetworkInfrastructureDevice == true))
				{
					return (-1);
				}

				// check wether Device is signaled or not
				if ((propx.Value.IsSignaled == true) && (propy.Value.IsSignaled == false))
				{
					// Signaled devices sort before unsignaled ones.
					return (-1);
				}
				else if ((propx.Value.IsSignaled == false) && (propy.Value.IsSignaled == true))
				{
					return (1);
				}

				// check visibility state of network devices
				if ((propx.Value.VisibilityState == MVNetworkDeviceVisibility.Hidden) && (propy.Value.VisibilityState != MVNetworkDeviceVisibility.Hidden))
				{
					// Hidden devices sort before non-hidden ones.
					return (-1);
				}
				else if ((propx.Value.VisibilityState != MVNetworkDeviceVisibility.Hidden) && (propy.Value.VisibilityState == MVNetworkDeviceVisibility.Hidden))
				{
					return (1);
				}

				// The final tie-breaker is the culture-sensitive String.Compare of the view names,
				// which orders a null name before any non-null one.
				sorter = String.Compare(propx.Value.ViewName, propy.Value.ViewName);
			}

			return sorter;
		}
		#endregion
		#endregion
	}
	#endregion

	#region Converter
	#region ConverterTimespanToString
	internal class ConverterTimespanToString : IValueConverter
	{
		// Returns a String, representing the Timespan in ' xxxd xxh xxm' format.
		// If hours, minutes and seconds are all 0, an empty string is returned
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{

			if (value == null)
			{
				return null;
			}


			if (value is TimeSpan)
			{

				TimeSpan timer = (System.TimeSpan)value;

				// Only the hours, minutes and seconds parts are tested, so a span of exactly 2
				// days returns an empty string. A span of 30 seconds gives zero hours and zero
				// minutes, not an empty string.
				if ((timer.Hours == 0) && (timer.Minutes == 0) && (timer.Seconds == 0))
				{
					return String.Empty;
				}
				else
				{
					String output = String.Empty;
					String output2;
					// The day count and its suffix are prepended only for positive days. Example:
					// 1 day 3 h 5 m gives "1" + days suffix + "03" + hours suffix + "05".
					if (timer.Days > 0)
					{
						output2 = timer.Days.ToString();
						output = output2 + PAGENETOVERVIEWRES.NetworkOverviewTimeAddonDays;
					}
					output2 = timer.Hours.ToString();
					output = output + output2.PadLeft(2, '0') + PAGENETOVERVIEWRES.NetworkOverviewTimeAddonHours;
					output2 = timer.Minutes.ToString();
					// Minutes get no suffix, and seconds never appear in the output.
					output = output + output2.PadLeft(2, '0');
					return output;
				}
			}
			else
			{
				// Any value that is not a TimeSpan gives null rather than a string.
				return null;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter,
			   CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
	#endregion
	#region ConverterHeaderNameTopo2String
	internal class ConverterHeaderNameTopo2String : IValueConverter
	{
		#region IValueConverter

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{

			string ret = "";

			if (value == null)
			{
				return ret;
			}

			// Infrastructure categories show the all-networks resource text, and every other
			// category shows its ConnectionName. A non-category value keeps the empty string.
			if (value is VMDNetworkDeviceCategory)
			{
				VMDNetworkDeviceCategory category = (VMDNetworkDeviceCategory)value;

				if (category.IsInfrastructure)
				{
					ret = PAGENETOVERVIEWRES.NetworkOverviewNetworkCategoryAllNetworks;
				}
				else
				{
					ret = category.ConnectionName;
				}
			}

			return ret;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Returns the displayed value unchanged and does not rebuild a category.
			return value;
		}
		#endregion
	}
	#endregion
	#region ConverterHeaderNameListView2String
	internal class ConverterHeaderNameListView2String : IValueConverter
	{
		#region IValueConverter

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{

			string ret = "";

			if (value == null)
			{
				return ret;
			}

			if (value is VMDNetworkDeviceListCategory)
			{
				VMDNetworkDeviceListCategory nwGroup = (VMDNetworkDeviceListCategory)value;

				// The group helper picks the base label. An unlisted helper value leaves the label
				// empty.
				switch (nwGroup.ListViewGroupHelper)
				{
					case MVNetworkDeviceListViewGroupHelper.FirstGroup:
						ret = nwGroup.ConnectionName;
						break;
					case MVNetworkDeviceListViewGroupHelper.SecondGroup:
						ret = PAGENETOVERVIEWRES.NetworkOverviewListViewGroupHeaderUnknown;
						break;
					case MVNetworkDeviceListViewGroupHelper.ThirdGroup:
						ret = PAGENETOVERVIEWRES.NetworkOverviewListViewGroupHeaderOtherNetwork;
						break;
					default:
						break;
				}// end switch

				// The flag checks run after the switch, so the last matching one wins: an internet
				// device gets the online header even if it is also infrastructure and a first
				// group.
				if (nwGroup.IsInfrastructure)
				{
					ret = PAGENETOVERVIEWRES.NetworkOverviewNetworkCategoryAllNetworks;
				}

				if (nwGroup.IsInetDevice)
				{
					ret = PAGENETOVERVIEWRES.NetworkOverviewListViewGroupHeaderOnline;
				}
			}

			return ret;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value;
		}
		#endregion
	}
	#endregion
	#region ConverterNetworkDeviceCategory2GroupImage
	internal class ConverterNetworkDeviceCategory2GroupImage : IValueConverter
	{
		#region IValueConverter

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null)
			{
				return null;
			}
			// The loader is created before the type test, so a value that is not a category still
			// reaches ProvideValue with no image assigned.
			ImageLoaderExt imgLoader = new ImageLoaderExt();

			if (value is VMDNetworkDeviceCategory)
			{
				VMDNetworkDeviceCategory category = (VMDNetworkDeviceCategory)value;

				// WLAN categories get the wifi icon, and all others get the router icon.
				if (category.IsWLAN)
				{
					imgLoader.Image = ImagesEnum.csd16x16_wifi;

				}
				else
				{
					imgLoader.Image = ImagesEnum.csd16x16_network_router_24;
				}
			}

			// ProvideValue is called with a null service provider.
			return imgLoader.ProvideValue(null);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
		#endregion
	}
	#endregion
	#region ConverterNetworkDeviceListCategory2GroupImage
	internal class ConverterNetworkDeviceListCategory2GroupImage : IValueConverter
	{
		#region IValueConverter

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null)
			{
				return null;
			}
			ImageLoaderExt imgLoader = new ImageLoaderExt();

			if (value is VMDNetworkDeviceListCategory)
			{
				VMDNetworkDeviceListCategory nwGroup = (VMDNetworkDeviceListCategory)value;

				// First groups get a wifi or router icon depending on IsWLAN. Second groups get
				// the question mark and third groups the LAN icon. Any other helper value leaves
				// the image unset.
				switch (nwGroup.ListViewGroupHelper)
				{
					case MVNetworkDeviceListViewGroupHelper.FirstGroup:
						if (nwGroup.IsWLAN)
						{
							imgLoader.Image = ImagesEnum.csd16x16_wifi;

						}
						else
						{
							imgLoader.Image = ImagesEnum.csd16x16_network_router_24;
						}
						break;
					case MVNetworkDeviceListViewGroupHelper.SecondGroup:
						imgLoader.Image = ImagesEnum.csd16x16_Question_mark;
						break;
					case MVNetworkDeviceListViewGroupHelper.ThirdGroup:
						imgLoader.Image = ImagesEnum.csd16x16_Lan;
						break;
					default:
						break;
				}// end switch

				// The later flags override the switch result: infrastructure clears the image, and
				// the internet flag sets the online icon last, so it wins over both.
				if (nwGroup.IsInfrastructure)
				{
					imgLoader.Image = null;
				}

				if (nwGroup.IsInetDevice)
				{
					imgLoader.Image = ImagesEnum.csd16x16_Onlinesmall;
				}
			}

			return imgLoader.ProvideValue(null);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
		#endregion
	}
	#endregion
	#region ConverterNetworkDeviceListCategory2MarginElementVisibility
	internal class ConverterNetworkDeviceListCategory2MarginElementVisibility : IValueConverter
	{
		#region IValueConverter

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null)
			{
				return null;
			}

			if (value is VMDNetworkDeviceListCategory)
			{
				VMDNetworkDeviceListCategory nwGroup = (VMDNetworkDeviceListCategory)value;
				// The list category is used through its VMDNetworkDeviceCategory view. Only the
				// infrastructure flag is read from it.
				VMDNetworkDeviceCategory category = nwGroup;

				if (category.IsInfrastructure)
				{
					// Only infrastructure groups show the margin element. Other groups and
					// non-group values collapse it, while a null value returns null instead of
					// Collapsed.
					return Visibility.Visible;
				}
			}

			return Visibility.Collapsed;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The visibility is derived only from the group, so converting back is rejected.
			throw new NotSupportedException();
		}
		#endregion
	}
	#endregion
	#endregion
}
