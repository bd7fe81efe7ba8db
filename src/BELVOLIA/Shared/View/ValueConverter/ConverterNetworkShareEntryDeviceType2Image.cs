/*
 * Binding converter that picks an icon for a network share from its device type and state, and
 * returns the loaded image. Types fall into four groups: local storage, NAS with USB, DLNA server,
 * and everything else. Within each group the same three-step test picks one of three images.
 */
using System;
using System.Windows.Data;
using ObmeRia.MView;
using ObmeRia.View.Helper;


namespace BELVOLIA.Shared.View.ValueConverter
{
    public class ConverterNetworkShareEntryDeviceType2Image : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // Null and values that are not a VMDNetworkShare both give null.
            if (null == value)
                return null;
            if (value is VMDNetworkShare)
            {
                VMDNetworkShare networkShare = (VMDNetworkShare)value;
                ImageLoaderExt imageLoader = new ImageLoaderExt();

                // In each group, an unsignaled share gets the first image regardless of
                // VisibilityState. A signaled MOUNTABLE share gets the second image, and any other
                // visibility gets the third.
                if (networkShare.Type == MVNetworkDeviceType.FB_Storage 
                    || networkShare.Type == MVNetworkDeviceType.LocalDrive)
                {
                    if (!networkShare.IsSignaled)
                        imageLoader.Image = ImagesEnum.Dev_Local_Disk_Offline_org_24x16;
                    else if (networkShare.VisibilityState == MVNetworkDeviceVisibility.MOUNTABLE)
                        imageLoader.Image = ImagesEnum.Dev_Local_Disk_org_24_x_16;
                    else
                        imageLoader.Image = ImagesEnum.Dev_Local_Disk_Unmount_org_24x16;
                }
                else if (networkShare.Type == MVNetworkDeviceType.NAS
                    || networkShare.Type == MVNetworkDeviceType.USB)
                {
                    if (!networkShare.IsSignaled)
                        imageLoader.Image = ImagesEnum.Dev_NAS_Offline_org_48x32;
                    else if (networkShare.VisibilityState == MVNetworkDeviceVisibility.MOUNTABLE)
                        imageLoader.Image = ImagesEnum.Dev_NAS_Unmount_org_48x32;
                    else
                        imageLoader.Image = ImagesEnum.Dev_NAS_org_48;
                }else if (networkShare.Type == MVNetworkDeviceType.DLNAServer)
                {
                    if (!networkShare.IsSignaled)
                        imageLoader.Image = ImagesEnum.Dev_A301_not_ok_org_32;
                    else if (networkShare.VisibilityState == MVNetworkDeviceVisibility.MOUNTABLE)
                        imageLoader.Image = ImagesEnum.Dev_A301_yes_ok_org_32;
                    else
                        imageLoader.Image = ImagesEnum.Dev_A301_ok_org_32;
                }
                else
                {
                    // Any type not named in the earlier branches lands here.
                    if (!networkShare.IsSignaled)
                        imageLoader.Image = ImagesEnum.Dev_Local_Disk_Global_Offline_Org_48x32;
                    else if (networkShare.VisibilityState == MVNetworkDeviceVisibility.MOUNTABLE)
                        imageLoader.Image = ImagesEnum.Dev_Local_Disk_Mountable_Org_48x32;
                    else
                        imageLoader.Image = ImagesEnum.Dev_Local_Disk_Global_Org_48x32;
                }

                // The markup extension is driven from code rather than XAML, so ProvideValue
                // receives a null service provider.
                return imageLoader.ProvideValue(null);
            }
            else
                return null;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
