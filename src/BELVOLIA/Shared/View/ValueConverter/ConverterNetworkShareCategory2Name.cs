/*
 * Binding converter that builds a display name for a network share category from the device data
 * in its ImageNameContainer. USB and HomePlug devices use their own name fields with fallbacks.
 * Every other device runs through a fixed chain of checks, and the first match picks the text.
 * Converting back is not supported.
 */
using System;
using System.Windows.Data;
using ObmeRia.MView;
using System.Text;

namespace BELVOLIA.Shared.View.ValueConverter
{
    public partial class ConverterNetworkShareCategory2Name : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // Null in gives null out. A non-null value of any other type falls through to the
            // empty string at the end instead.
            if (null == value)
                return null;

            if (value is VMDNetworkShareCategory)
            {
                var sbuilder = new StringBuilder();
                VMDNetworkShareCategory category = (VMDNetworkShareCategory)value;
                var imageNameContainer = category.ImageNameContainer;
                // Without a container, only the category's own name is available.
                if (null == imageNameContainer)
                    return sbuilder.Append(category.CategoryName).ToString();

                // The device type is checked first, so USB and HomePlug never reach the flag chain
                // below. For other types, a known HTTP device type wins over the UPnP and model
                // flags. Those flags are tested in written order, so a container with several
                // flags set gets the name for the first one, and Name is the last fallback. USB
                // uses the router model name when it is set, else Name; for example, an empty
                // TR64RouterModelName gives Name.
                if (MVNetworkDeviceType.USB == imageNameContainer.Type)
                {
                    if (!String.IsNullOrEmpty(imageNameContainer.TR64RouterModelName))
                        sbuilder.Append(imageNameContainer.TR64RouterModelName);
                    else
                        sbuilder.Append(imageNameContainer.Name);
                }
                else if ( MVNetworkDeviceType.HomePlug == imageNameContainer.Type)
                {
                    // Description first, then manufacturer, then the NameHomePlug text; null and
                    // empty strings both count as missing.
                    if (!String.IsNullOrEmpty(imageNameContainer.HomePlugDescription))
                        sbuilder.Append(imageNameContainer.HomePlugDescription);
                    else if (!String.IsNullOrEmpty(imageNameContainer.HomePlugManufacturer))
                        sbuilder.Append(imageNameContainer.HomePlugManufacturer);
                    else
                        sbuilder.Append(NameHomePlug);
                }
                else if (null != imageNameContainer.HTTPInfo 
                    && imageNameContainer.HTTPInfo.HttpNetworkDeviceType != MVNetworkDeviceHTTPDeviceType.NOT_ASSIGNED)
                    sbuilder.Append(imageNameContainer.HTTPInfo.GetNetworkDeviceTypeString());
                else if (imageNameContainer.UPnPIsFritzBox3170)
                    sbuilder.Append(MCommon.Helper.IPMacHelper.FritzBox3170Name);
                else if (imageNameContainer.UPnPIsFritzBox3270)
                    sbuilder.Append(MCommon.Helper.IPMacHelper.FritzBox3270Name);
                else if (imageNameContainer.UPnPIsFritzBox7170)
                    sbuilder.Append(MCommon.Helper.IPMacHelper.FritzBox7170Name);
                else if (imageNameContainer.UPnPIsFritzBox7270)
                    sbuilder.Append(MCommon.Helper.IPMacHelper.FritzBox7270Name);
                else if (imageNameContainer.UPnPIsFritzBox7390)
                    sbuilder.Append(MCommon.Helper.IPMacHelper.FritzBox7390Name);
                else if (imageNameContainer.UPnPIsFritzBox3370)
                    sbuilder.Append(MCommon.Helper.IPMacHelper.FritzBox3370Name);
                else if (imageNameContainer.IsSpeedportW100Repeater)
                    sbuilder.Append(MCommon.Helper.IPMacHelper.SpeedportW100RepeaterName);
                else if (imageNameContainer.IsSpeedportLTERouter)
                    sbuilder.Append(MCommon.Helper.IPMacHelper.SpeedportLTERouterName);
                else if (imageNameContainer.IsSpeedportLTE2_Router)
                    sbuilder.Append(MCommon.Helper.IPMacHelper.SpeedportLTE2_RouterName);
                else if (imageNameContainer.IsFritzBox)
                    sbuilder.Append(MCommon.Helper.IPMacHelper.FritzBoxName);
                else
                    sbuilder.Append(imageNameContainer.Name);

                // Only one piece is ever appended, so the result is exactly that text.
                return sbuilder.ToString();
            }

            return "";
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // Any binding that writes back through this converter throws.
            throw new NotImplementedException();
        }
    }
}
