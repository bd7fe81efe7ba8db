/*
 * Loads a notification icon from the app data folder. The file is named after the
 * NotificationIconType value plus .png and sits under pushinfodb\icons. If no path can be built,
 * or the image fails to load, the result is null.
 */
using Fendavel.MSystemHlp;
using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace DlgManagerNS.Pages.PageDlgNotificationSystem
{
    internal class CustomImageLoader
    {
        private const string _pushinfoDBIconsFolder = @"pushinfodb\icons";
        private const string _imageFormat = ".png";

        /// <summary>
        /// When Config.AppDataBaseFolder is null or empty, that value is returned unchanged. A
        /// SecurityException or ArgumentException is swallowed, and the method returns the path as
        /// far as it had been built.
        /// </summary>
        private static string GetPathToCustomImage(string customImageFileName)
        {
            string contactImagePath = null;

            try
            {
                contactImagePath = Config.AppDataBaseFolder;
                if (!string.IsNullOrEmpty(contactImagePath))
                {
                    contactImagePath = Path.Combine(contactImagePath, _pushinfoDBIconsFolder);
                    contactImagePath = Path.Combine(contactImagePath, customImageFileName);
                }
            }
            catch (System.Security.SecurityException)
            {
            }
            catch (ArgumentException)
            {
            }
            return contactImagePath;
        }

        public static ImageSource GetCustomImage(NotificationSystem.NotificationIconType customImageID)
        {
            ImageSource imageSource = null;

            // Example: InfoMsgHint becomes "InfoMsgHint.png", giving the path <base
            // folder>\pushinfodb\icons\InfoMsgHint.png.
            string imageFilename = GetPathToCustomImage($"{customImageID}{_imageFormat}");
            if (imageFilename == null)
            {
                return imageSource;
            }
            // Any exception from building the Uri or the BitmapImage is caught, and the caller
            // gets null instead of an image.
            try
            {
                imageSource = new BitmapImage(new Uri(imageFilename));
            }
            catch (Exception)
            {
            }
            return imageSource;
        }
    }
}
