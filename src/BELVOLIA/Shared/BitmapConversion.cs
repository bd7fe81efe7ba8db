using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;

namespace BELVOLIA.Shared
{
    /// <summary>
    /// Hands GDI+ bitmaps (e.g. the QR code of the router WLAN) to WPF.
    /// </summary>
    internal static class BitmapConversion
    {
        /// <summary>
        /// A frozen copy of the bitmap, usable on any thread.
        /// </summary>
        public static BitmapSource ToWpfBitmap(Bitmap bitmap)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                stream.Position = 0;

                BitmapImage result = new BitmapImage();
                result.BeginInit();
                result.CacheOption = BitmapCacheOption.OnLoad;
                result.StreamSource = stream;
                result.EndInit();
                result.Freeze();
                return result;
            }
        }
    }
}
